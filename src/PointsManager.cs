/*
 * Keeps the round's points in memory, redraws the score labels each frame and shows the stored
 * high score at start; saveHighScore writes the points only when no high score exists or the
 * points exceed it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsManager : MonoBehaviour
{
    public static PointsManager instance;

    private int points;
    public Text score;
    public Text highScore;
    public Text gameOverScore;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        // If the key is missing, 0 is shown but nothing is written.
        if (PlayerPrefs.HasKey("HighScore"))
        {
            highScore.text = "High Score: " + PlayerPrefs.GetInt("HighScore");
        }
        else
        {
            highScore.text = "High Score: 0";
        }
    }

    // Update is called once per frame
    void Update()
    {
        score.text = "Score: " + points;
        gameOverScore.text = "Your Score: " + points;
    }
    /// <summary>
    /// The short argument is widened and added to the int total.
    /// </summary>
    public void addPoint(short point)
    {
        points += point;
    }
    public void saveHighScore()
    {
        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", points);
        }
        else
        {
            if(PlayerPrefs.GetInt("HighScore") < points)
            {
                PlayerPrefs.SetInt("HighScore", points);
            }
        }
    }

}
