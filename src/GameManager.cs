/*
 * Holds the round flags that every script reads through the static instance: the first tap starts
 * spawning and hides the tap images, the game-over panel follows gameOver, every ten arrows the
 * spawn delay drops, and addToAds counts losses in PlayerPrefs to show ads now and then.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject[] tapImages;
    public GameObject gameOverPanel;
    public int arrowsSpawned = 0;
    public bool gameStart = false;
    public bool gameOver = false;
    public int playedAd = 0;

    // Start is called before the first frame update
    void Start()
    {


        if (instance == null)
        {
            instance = this;
        }
        if (!PlayerPrefs.HasKey("AdPlayed"))
        {
            PlayerPrefs.SetInt("AdPlayed", 0);
        }
        playedAd = PlayerPrefs.GetInt("AdPlayed");
    }

    // Update is called once per frame
    void Update()
    {
        gameOverPanel.SetActive(gameOver);
        if (Input.GetMouseButtonDown(0) && gameStart == false && gameOver == false)
        {
            ArrowSpawner.instance.startSpawning();
            gameStart = true;
            foreach (GameObject i in tapImages)
            {
                i.SetActive(false);
            }
        }

        // Starting from a delay of 2, each batch of ten arrows takes off 0.1, which stops after
        // about 15 steps, once the delay is no longer above 0.5.
        if(arrowsSpawned >= 10 && ArrowSpawner.instance.spawnDelay > 0.5f)
        {
            ArrowSpawner.instance.stopSpawning();
            ArrowSpawner.instance.spawnDelay-= 0.1f;
            ArrowSpawner.instance.startSpawning();
            arrowsSpawned = 0;
        }

    }
    public void addToAds()
    {
        // An ad is tried only while the count is 0, so calls 1, 12 and 23 try one, giving a cycle
        // of 11 calls.
        if (playedAd > 10)
        {
            playedAd = 0;
        }
        if (playedAd == 0)
        {
            ShowAd();
        }
        playedAd++;
        PlayerPrefs.SetInt("AdPlayed", playedAd);
    }
    public void restartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
            PlayerPrefs.SetInt("AdPlayed", playedAd);
        }
    }
    public void exitGame()
    {
        Application.Quit();
    }
}
