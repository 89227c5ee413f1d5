// The start does the engine's part: builds the scenes in code and runs a frame for each typed command.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs at the end of the frame after LoadScene, once Engine.Frame has cleared all
/// objects and coroutines, so it starts from an empty world.
/// </summary>
public static class Program
{
    public static void RegisterScenes()
    {
        Engine.scenes["mainmenu"] = () =>
        {
            var canvas = new GameObject("Canvas");
            // Parenting lets the "Canvas/Button" path in the play command match.
            new GameObject("Button").transform.parent = canvas.transform;
            var buttons = canvas.AddComponent<Buttons>();
            buttons.spotLight = new GameObject("Spot Light").AddComponent<Light>();
            buttons.minLightAngle = 52;
            buttons.maxLightAngle = 179;
        };
        Engine.scenes["Main"] = () =>
        {
            // The camera shows y -15 to 15; walls enclose x -3 to 3, y -10.5 to 10.5.
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 15;
            Box("Row", 0, 11, 8, 1);
            Box("Row", 0, -11, 8, 1);
            Box("Collumn", -3.5f, 0, 1, 23);
            Box("Collumn", 3.5f, 0, 1, 23);
            var enemies = new GameObject("Enemies");
            // Paired by index: Moth 0 at (0, 1.2), Moth 1 at (-2, 6), Moth 4 at (1, -7).
            float[] xs = { 0, -2, 2, -1, 1 }, ys = { 1.2f, 6, 3, -4, -7 };
            for (int i = 0; i < xs.Length; i++)
            {
                var moth = Box("Enemy", xs[i], ys[i], 1, 1);
                moth.name = "Moth " + i;
                moth.transform.parent = enemies.transform;
                // Engine.Frame moves each Rigidbody2D by velocity times 0.02 per frame.
                moth.AddComponent<Rigidbody2D>();
                moth.AddComponent<Animator>();
                moth.AddComponent<Enemy>().score = 10;
                moth.AddComponent<EnemyFly>();
            }
            var score = new GameObject("Score").AddComponent<Score>();
            score.scoreText = Label("Score Text");
            score.highScoreText = Label("High Score Text");
            score.gameOverText = Label("Game Over Text");
            score.gameOverText.text = "Game Over";
            // Inactive objects are skipped by GameObject.Find, so the "menu" command does nothing
            // until this button is switched on.
            score.gameOverText.gameObject.SetActive(false);
            score.menuButton = new GameObject("Menu Button");
            score.menuButton.SetActive(false);
            var bat = new GameObject("Bat").AddComponent<Bat>();
            bat.spotLight = new GameObject("Spot Light").AddComponent<Light>();
            bat.target = new GameObject("Target");
            bat.score = score;
            bat.seenTime = 1;
            bat.minimumSeenTime = 0.5f;
        };
    }

    /// <summary>
    /// The collider is centred on the position: Box("Row", 0, 11, 8, 1) covers x -4 to 4 and y 10.5
    /// to 11.5.
    /// </summary>
    static GameObject Box(string tag, float x, float y, float width, float height)
    {
        var box = new GameObject(tag) { tag = tag };
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<Collider2D>().size = new Vector2(width, height);
        return box;
    }

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    static void Main()
    {
        RegisterScenes();
        // LoadScene only records the name; this frame builds the menu at its end, and its scripts
        // get Start on the next frame.
        SceneManager.LoadScene("mainmenu");
        Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // A blank line gives no words, so no case matches and one plain frame runs.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            switch (words.FirstOrDefault())
            {
                case "play" when GameObject.Find("Canvas/Button") != null: GameObject.Find("Canvas").GetComponent<Buttons>().playButton(); break;
                // Without both coordinates the tap lands at the centre, (240, 400); Frame clears
                // touches, so it is seen for one frame.
                case "tap": Input.touches.Add(new Touch { phase = TouchPhase.Ended, position = words.Length > 2 ? new Vector2(float.Parse(words[1]), float.Parse(words[2])) : new Vector2(Screen.width / 2, Screen.height / 2) }); break;
                case "space": Input.keys.Add(KeyCode.Space); break;
                case "down": Input.keys.Add(KeyCode.DownArrow); break;
                case "over": GameObject.Find("Bat")?.SendMessage("gameOver"); break;
                case "menu" when GameObject.Find("Menu Button") != null: GameObject.Find("Score").GetComponent<Score>().mainMenu(); break;
                // Seconds over 0.02, rounded: "wait 1.5" runs 75 frames, zero or less runs none,
                // and a missing number throws.
                case "wait": frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime); break;
            }
            for (int i = 0; i < frames; i++)
                Engine.Frame();
            // Reports the first active Light, the bat's position and selection if a Bat is active,
            // and every active Text.
            var bat = Engine.Active<Bat>().FirstOrDefault();
            Console.WriteLine(SceneManager.GetActiveScene().name + ": light " + Engine.Active<Light>()[0].spotAngle.ToString("0.##")
                + (bat == null ? "" : ", bat at " + bat.transform.position + ", selected " + (bat.selectedEnemy?.name ?? "none"))
                + string.Concat(Engine.Active<Text>().Select(t => " | " + t.text)));
        }
    }
}
