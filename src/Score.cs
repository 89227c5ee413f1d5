/*
 * Tracks the score for the running scene and the best score stored in PlayerPrefs under HighScore.
 * Bat reports kills through enemyKilled, and saveScore ends the round, shows the game-over UI and
 * sets gameOver. After that, Update reloads the current scene on a touch released below world y
 * 13.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour {

    public Text scoreText;
    public Text highScoreText;
    public Text gameOverText;
    int score;
    /// <summary>
    /// Read once in Start and not raised during play, so enemyKilled and saveScore compare against
    /// the best from before this round.
    /// </summary>
    public static int highScore;
    public bool gameOver;
    public GameObject menuButton;

    // Use this for initialization
    void Start () {
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        scoreText.text = "Score: 0";
        highScoreText.text = "High Score: " + highScore.ToString();
        score = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (gameOver)
        {
            if(Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    float touchY = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y;
                    if (touchY < 13f)
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                }
            }
        }
	}

    public void enemyKilled(int bonus)
    {
        score += bonus;
        scoreText.text = "Score: " + score.ToString();
        if (score > highScore)
        {
            highScoreText.text = "High Score: " + score.ToString();
        }
    }

    public void saveScore()
    {
        menuButton.SetActive(true);
        gameOverText.gameObject.SetActive(true);
        if(highScore < score)
            PlayerPrefs.SetInt("HighScore", score);
        gameOver = true;
    }

    public void mainMenu()
    {
        SceneManager.LoadScene("mainmenu");
    }
}
