/*
 * Runs one play session of the game scene. It shows score and lives from the static ScoreTracker,
 * pauses time until the player taps, and adds points when products land in the cart. A dropped
 * product or a missed stand starts the game-over coroutine, which spends a life and shows either a
 * continue button or an ad-for-lives button. From there the scene is reloaded with the score kept
 * or reset, or the main menu is loaded. Lives, score and the bonus flag live in ScoreTracker so
 * they survive these reloads, and the AdManager is given a reference back to this object.
 */
using System.Collections;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
 

public class GameManager : MonoBehaviour
{
    public Text scoreText;
    public Sprite musicOnImage;
    public Sprite musicOffImage;
    public GameObject musicButton;
    public GameObject extraLife;
    public GameObject extraLifeSpawnPoint;
    public AudioClip pointScoredSound;
    public AudioClip gameOverSound;
    public AudioClip bonusLifeSound;
    public AudioClip grabSound;
    AudioSource audioSource;
    /// <summary>
    /// Set when the game-over screen opens and never cleared in this class; callers check it so
    /// repeated triggers do not start the game-over coroutine again.
    /// </summary>
    public bool gameOverScreenShown;
    TwitterManager twitterManager;
    GameObject gameOverScreen;
    GameObject gameOverScreenButtons;
    GameObject gameOverScreenBonusLivesButton;
    GameObject gameOverScreenContinueButton;
    GameObject gameoverScreenCantLoadAd;
    AdManager adManager;

    void Start () 
    {
        // Score and lives come from ScoreTracker, so after a continue the reloaded scene shows the
        // carried-over values.
        GameObject.Find("Canvas").transform.Find("Score").GetComponent<Text>().text = ScoreTracker.Score.ToString();
        GameObject.Find("Canvas").transform.Find("Lives").GetComponent<Text>().text = ScoreTracker.Lives.ToString();

        gameOverScreen = GameObject.Find("Canvas").transform.Find("GameOverScreen").gameObject;
        gameOverScreenButtons = gameOverScreen.transform.Find("GameOverScreenButtons").gameObject;
        gameOverScreenBonusLivesButton = gameOverScreenButtons.transform.Find("ExtraLife").gameObject;
        gameOverScreenContinueButton = gameOverScreenButtons.transform.Find("Continue").gameObject;
        gameoverScreenCantLoadAd = gameOverScreenButtons.transform.Find("CantLoadAd").gameObject;

        twitterManager = GameObject.Find("TwitterManager").GetComponent<TwitterManager>();
                
        adManager = GameObject.Find("AdManager").GetComponent<AdManager>();
        // AdManager is found by name on every scene start and handed this instance before any ad
        // call is made.
        adManager.setGameManager(this);
        
        adManager.createBannerAd();

        // Requests an interstitial only when none is ready; whether one is ready later decides if
        // the bonus-lives button appears.
        if (!adManager.isInterstitialLoaded())
        {
            adManager.loadInterstitialAdd();
        }

        audioSource = GetComponent<AudioSource>();
        // The button sprite follows the global AudioListener.pause, which outlasts scene loads, so
        // it matches whatever the menu last set.
        if (AudioListener.pause)
        {            
            musicButton.GetComponent<Image>().sprite = musicOffImage;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOnImage;
        }
        
        // Gameplay stays frozen until tapToStart sets the time scale back to 1.
        Time.timeScale = 0f;

    }
    
    public void tapToStart()
    {
        GameObject.Find("TapToStart").SetActive(false);
        Time.timeScale = 1f;
    }

    void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            showMainMenu();
        }
    }

    public void muteMusic()
    {
        if (AudioListener.pause)
        {
            musicButton.GetComponent<Image>().sprite = musicOnImage;
            AudioListener.pause = false;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOffImage;
            AudioListener.pause = true;
        }
    }

    public void increaseScore()
    {
        audioSource.PlayOneShot(pointScoredSound);

        ScoreTracker.Score++;
        scoreText.text = ScoreTracker.Score.ToString();

        decideIfExtraLifeSpawns();
    }

    void decideIfExtraLifeSpawns() 
    {   
        // Random.Range(0, 100) with ints returns 0 to 99, so only 0 passes: once the score is
        // above 10, each new point has a 1 in 100 chance of spawning an extra life.
        if (ScoreTracker.Score > 10 && UnityEngine.Random.Range(0, 100) <= 0)
        {
            Vector3 extraLifeSpawnLoc = new Vector3(extraLifeSpawnPoint.transform.position.x, extraLifeSpawnPoint.transform.position.y, extraLifeSpawnPoint.transform.position.z);
            // The spawn copy keeps the marker's x and y but fixes z at 1.
            extraLifeSpawnLoc.z = 1f;
            Instantiate(extraLife, extraLifeSpawnLoc, extraLifeSpawnPoint.transform.rotation);
        }
    }

    public void rate() 
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.cyvelin.marketrush");
    }

    public void resetGame()
    {
        ScoreTracker.UsedBonusLives = false;
        ScoreTracker.Lives = 1;
        adManager.destroyBannerView();
        SceneManager.LoadScene("game");
        // LoadScene completes on a later frame, so this reset still happens before the new scene's
        // Start reads the score.
        ScoreTracker.Score = 0;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Reloads without touching ScoreTracker, so score, lives and the bonus flag carry into the
    /// next round.
    /// </summary>
    public void resetGameWithScore()
    {
        adManager.destroyBannerView();
        SceneManager.LoadScene("game");
        Time.timeScale = 1f;
    }

    public void showMainMenu()
    {
        ScoreTracker.Lives = 1;
        ScoreTracker.UsedBonusLives = false;
        ScoreTracker.Score = 0;
        adManager.destroyBannerView();
        Destroy(GameObject.Find("game_music"));        
        SceneManager.LoadScene("main_menu");    
        
        // Time scale is global and outlasts scene loads, so it is restored here; otherwise the
        // menu would open frozen after a pause or game over.
        if(Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }
    }

    public IEnumerator showGameOverScreen(string gameOverMessage)
    {
        // The life is spent first, so the checks below see what remains: with 1 life it drops to
        // 0, the continue button hides, and the bonus button shows only if an interstitial is
        // loaded and bonus lives were not yet used this run.
        ScoreTracker.Lives--;

        if (adManager.isInterstitialLoaded() && !ScoreTracker.UsedBonusLives && ScoreTracker.Lives < 1)
        {
            gameOverScreenBonusLivesButton.SetActive(true);
        }
        else
        {
            gameOverScreenBonusLivesButton.SetActive(false);
        }

        if (ScoreTracker.Lives > 0)
        {
            gameOverScreenContinueButton.SetActive(true);
        }
        else
        {
            gameOverScreenContinueButton.SetActive(false);
        }
        
        audioSource.PlayOneShot(gameOverSound);
        
        handleAchievements();
        handleLeaderboards();

        gameOverScreenShown = true;
        // Freezes gameplay; the wait below uses real time because a scaled wait would never finish
        // while the time scale is 0.
        Time.timeScale = 0f;

        GameObject.Find("Canvas").transform.Find("Lives").GetComponent<Text>().text = ScoreTracker.Lives.ToString();

        gameOverScreen.transform.Find("LivesNumber").GetComponent<Text>().text = ScoreTracker.Lives.ToString();
        gameOverScreen.transform.Find("ScoreNumber").GetComponent<Text>().text = ScoreTracker.Score.ToString();
        gameOverScreen.transform.Find("gameOverMessage").GetComponent<Text>().text = gameOverMessage;
        gameOverScreen.SetActive(true);
        
        // The buttons appear one second after the screen, counted in real time.
        yield return new WaitForSecondsRealtime(1f);
        
        gameOverScreenButtons.SetActive(true);
    }

    void handleAchievements() 
    {       
        // The report callback ignores its result, so a failed report is neither retried nor shown.
        System.Action<bool> myFunction = delegate (bool success)
        {
            return;
        };

        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Thresholds are cumulative and checked on every game over: a score of 120 reports the
            // 10, 30, 50 and 100 achievements each time.
            if(ScoreTracker.Score >= 10)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_10", 100.0, myFunction);
            }
            if(ScoreTracker.Score >= 30)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_30", 100.0, myFunction);
            }
            if(ScoreTracker.Score >= 50)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_50", 100.0, myFunction);
            }
            if(ScoreTracker.Score >= 100)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_100", 100.0, myFunction);
            }           
            if(ScoreTracker.Score >= 500)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_500", 100.0, myFunction);
            }
            if(ScoreTracker.Score >= 1000)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_1000", 100.0, myFunction);
            }
            if(ScoreTracker.Score >= 1500)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_1500", 100.0, myFunction);
            }
            if(ScoreTracker.Score >= 2000)
            {
                Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_2000", 100.0, myFunction);
            }
        }
    }

    void handleLeaderboards()
    {
        System.Action<bool> myFunction = delegate (bool success)
        {
            return;          
        };

        // Sends the score only for a signed-in Play Games user; otherwise nothing is reported.
        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ReportScore(ScoreTracker.Score, "LEADERBOARD_ID", myFunction);
        }
    }

    public void tweet()
    {
        twitterManager.startLogin();
    }

    public void showInterstitial()
    {
        // Lives are added and the bonus flag set before the ad is shown, whatever happens in the
        // ad itself; with 0 lives this leaves 2.
        if (adManager.isInterstitialLoaded())
        {
            ScoreTracker.UsedBonusLives = true;
            ScoreTracker.Lives += 2;

            GameObject.Find("Canvas").transform.Find("Lives").GetComponent<Text>().text = ScoreTracker.Lives.ToString();

            adManager.showInterstitialAd();
        }
    }

    public int getScore()
    {
        return ScoreTracker.Score;
    }
    
    /// <summary>
    /// Called when the extra life is tapped; it updates the on-screen lives count but not the
    /// game-over screen's count.
    /// </summary>
    public void getBonusLife()
    {
        audioSource.PlayOneShot(bonusLifeSound);
        ScoreTracker.Lives ++;
        GameObject.Find("Canvas").transform.Find("Lives").GetComponent<Text>().text = ScoreTracker.Lives.ToString();
    }

    public void playSoundGrabProduct()
    {
        audioSource.PlayOneShot(grabSound);
    }
}
