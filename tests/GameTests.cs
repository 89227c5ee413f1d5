/*
 * Xunit tests that drive the scenes frame by frame through Engine.Frame, without Main. Load saves
 * the given high score, registers the scenes and requests one; its first frame builds the scene
 * and its second runs the new scripts' Start and first Update. Engine, Input and the PlayerPrefs
 * file are static state shared by all tests, so each one begins with Load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static void Load(string scene, int highScore = 0)
    {
        PlayerPrefs.SetInt("HighScore", highScore);
        Program.RegisterScenes();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Frames run until the summed time reaches the given seconds, about seconds / 0.02 of them.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Time.deltaTime)
            Engine.Frame();
    }

    /// <summary>
    /// Touches at x 240 and the given height, centre 400 by default; the touch lasts only the frame
    /// run here.
    /// </summary>
    static void Tap(float y = Screen.height / 2)
    {
        Input.touches.Add(new Touch { phase = TouchPhase.Ended, position = new Vector2(Screen.width / 2, y) });
        Engine.Frame();
    }

    /// <summary>
    /// Throws NullReferenceException when no active object has that name, since Find then returns
    /// null.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void PlayClosesAndOpensTheLightThenOpensMain()
    {
        Load("mainmenu");
        var light = Get<Light>("Spot Light");
        Get<Buttons>("Canvas").playButton();
        Assert.Null(GameObject.Find("Canvas/Button"));
        float least = 179;
        // Samples the angle before each of 105 frames and keeps the lowest, which must reach 1
        // while the angle ends at 52.
        for (int i = 0; i < 105; i++, Engine.Frame())
            least = System.Math.Min(least, light.spotAngle);
        Assert.Equal(1, least);
        Assert.Equal(52, light.spotAngle);
        Run(0.4f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HuntKillsTheEnemyInReach()
    {
        Load("Main");
        Run(0.5f);
        var bat = Get<Bat>("Bat");
        var enemy = bat.selectedEnemy;
        var end = enemy.transform.position;
        Assert.Equal(enemy.transform, bat.target.transform.parent);
        Tap();
        Assert.Equal("killEnemy", enemy.GetComponent<Animator>().state);
        Run(1.2f);
        Assert.Equal(end, bat.transform.position);
        Assert.Equal(-9, enemy.transform.position.y);
        Assert.Equal("Score: 10", Get<Text>("Score Text").text);
        // One kill is expected to lower the seen time from the scene's 1 by 0.025.
        Assert.Equal(1 - 0.025f, bat.seenTime);
        Assert.True(bat.target.activeSelf);
    }

    [Fact]
    public void EnemyTurnsAtWallsAndResumesTurned()
    {
        Load("Main");
        var moth = GameObject.Find("Moth 1");
        var fly = moth.GetComponent<EnemyFly>();
        // Heading up and right at 5 per second, 0.1 per frame, the moth's edges reach the column
        // at x 3 and the row at y 10.5 well within the 0.2 seconds run.
        moth.transform.position = new Vector3(2.4f, 9.9f, 0);
        fly.speedX = fly.speedY = 5;
        fly.startObject();
        Run(0.2f);
        Assert.True(moth.transform.position.x < 2.4f && moth.transform.position.y < 9.9f);
        fly.stopObject();
        fly.startObject();
        Assert.Equal(new Vector2(-5, -5), moth.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void GameOverSavesABeatenHighScoreAndALowTapRestarts()
    {
        Load("Main");
        Run(0.5f);
        Tap();
        Run(1.2f);
        GameObject.Find("Bat").SendMessage("gameOver");
        Assert.NotNull(GameObject.Find("Game Over Text"));
        Assert.NotNull(GameObject.Find("Menu Button"));
        Tap(0);
        // The extra frame runs Start on scripts of a scene rebuilt at the end of the tap's frame.
        Engine.Frame();
        Assert.Equal("Score: 0", Get<Text>("Score Text").text);
        Assert.Equal("High Score: 10", Get<Text>("High Score Text").text);
    }

    [Fact]
    public void MenuButtonOpensMainMenu()
    {
        Load("Main");
        Get<Score>("Score").mainMenu();
        Engine.Frame();
        Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void KeysWidenAndNarrowTheLight()
    {
        Load("Main");
        Input.keys.Add(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(53, Get<Light>("Spot Light").spotAngle);
        Input.keys.Add(KeyCode.DownArrow);
        Engine.Frame();
        Assert.Equal(52, Get<Light>("Spot Light").spotAngle);
    }

    [Fact]
    public void BatIgnoresEarlyTapsSpawnsAboveFromBelowAndStopsAtMinimumSeenTime()
    {
        Load("Main");
        Run(0.2f);
        var bat = Get<Bat>("Bat");
        var enemy = bat.selectedEnemy;
        Tap();
        Run(0.3f);
        // default(Vector3) is (0, 0, 0), so the earlier tap left the bat unmoved.
        Assert.Equal(default(Vector3), bat.transform.position);
        bat.minimumSeenTime = bat.seenTime;
        bat.transform.position = new Vector3(0, -0.1f, 0);
        Tap();
        Run(1.2f);
        Assert.Equal(9, enemy.transform.position.y);
        Assert.Equal(1, bat.seenTime);
    }

    [Fact]
    public void UnbeatenHighScoreStaysAndAHighTapDoesNotRestart()
    {
        Load("Main", 30);
        var score = Get<Score>("Score");
        GameObject.Find("Bat").SendMessage("gameOver");
        Tap(Screen.height);
        // The same Score object means the scene was not rebuilt.
        Assert.Same(score, Get<Score>("Score"));
        Assert.Equal(30, PlayerPrefs.GetInt("HighScore", 0));
    }
}
