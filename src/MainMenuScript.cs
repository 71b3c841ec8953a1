/*
 * Drives the main menu. Each time a scene loads, it resets lives, activates Play Games, shows a
 * banner and syncs the music button. Starting the game or opening leaderboards or achievements
 * first checks whether the local user is signed in. If not, ConnectToGoogleServices shows a
 * loading panel, signs in, and on success calls the requesting method again, chosen by a name
 * string. A failed sign-in still lets the game start, but the leaderboard and achievement requests
 * go no further; the Play Games version is read through Android's package manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    public Sprite musicOnImage;
    public Sprite musicOffImage;
    public GameObject musicButton;
    public GameObject howToPlayPanel;
    public GameObject creditsPanel;
    public GameObject loadingScreenPanel;
    AdManager adManager;

    /// <summary>
    /// Runs from the sceneLoaded handler rather than Start, so it repeats on every scene load while
    /// this object is enabled.
    /// </summary>
    public void init() 
    {
        ScoreTracker.Lives = 1;
        GooglePlayGames.PlayGamesPlatform.Activate();

        adManager = GameObject.Find("AdManager").GetComponent<AdManager>();
        adManager.createBannerAd();
        
        if (AudioListener.pause)
        {
            musicButton.GetComponent<Image>().sprite = musicOffImage;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOnImage;
        }
       
        
    }

    public void startGame() 
    {
        int playGamesVersionCode = 0;

        // If the Java lookup throws, the code stays 0, which is below the threshold, so the game
        // starts without a sign-in attempt.
        try 
        {
            playGamesVersionCode = GetPlayGamesVersionCode();
        }
        catch (Exception) 
        {
            
        }
        
        // only bother signing in if the user's version of PlayGames will support it
        if (playGamesVersionCode >= 52250038)
        {
            if (Social.localUser.authenticated)
            {
                adManager.destroyBannerView();
                SceneManager.LoadScene("game");
            }
            else {
                // After a successful sign-in this method runs again and then takes the
                // authenticated branch.
                ConnectToGoogleServices("startGame");
            }
        
        }
        else
        {
            adManager.destroyBannerView();
            SceneManager.LoadScene("game");
        }

    }

    /// <summary>
    /// Used when sign-in fails so the player can still play.
    /// </summary>
    public void startGameAnyway() {
        adManager.destroyBannerView();
        SceneManager.LoadScene("game");
    }

    public void showLeaderboards() {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else {
            ConnectToGoogleServices("showLeaderboards");
        }

    }

    public void showAchievements() {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else {
            ConnectToGoogleServices("showAchievements");
        }
    }

    public void showHelpPanel() 
    {
        howToPlayPanel.SetActive(true);
    }

    public void hideHelpPanel() 
    {
        howToPlayPanel.SetActive(false);
    }

    public void showCreditsPanel()
    {
        creditsPanel.SetActive(true);
    }
    
    public void hideCreditsPanel()
    {
        creditsPanel.SetActive(false);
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
    
    public void quitGame() 
    {        
        Application.Quit();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the handler from running for a
        // disabled or destroyed menu.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        init();
    }

    public void ConnectToGoogleServices(string showPanel) {
        
        // The callback hides this panel again whatever the sign-in result.
        loadingScreenPanel.SetActive(true);

        // sign the user into Google Play games - all we do is sign the user in, we don't request Google drive access or server
        // authorization
        Social.localUser.Authenticate((bool success) =>
        {
            loadingScreenPanel.SetActive(false);

            // The string names the action to resume; the gravity call casts Social.Active to the
            // Play Games platform, which Activate in init made the active one.
            if (success && showPanel == "showLeaderboards")
            {
                // set the position of the Google Play popup windows
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SetGravityForPopups(GooglePlayGames.BasicApi.Gravity.BOTTOM);
                showLeaderboards();
            }
            else if (success && showPanel == "showAchievements")
            {
                // set the position of the Google Play popup windows
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SetGravityForPopups(GooglePlayGames.BasicApi.Gravity.BOTTOM);
                showAchievements();
            }
            else if (success && showPanel == "startGame")
            {
                // set the position of the Google Play popup windows
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).SetGravityForPopups(GooglePlayGames.BasicApi.Gravity.BOTTOM);
                startGame();
            }
            
            // Only startGame has a fallback on failure; a failed leaderboard or achievement
            // request just closes the loading panel.
            if(!success && showPanel == "startGame")
            {
                startGameAnyway();
            }
            
        });
    }

    /// <summary>
    /// Asks Android's PackageManager, through JNI, for the Play Games package info; getPackageInfo
    /// can throw when the package is missing, and startGame catches that.
    /// </summary>
    public static int GetPlayGamesVersionCode()
	{
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.google.android.play.games", 0);
		return packageInfo.Get<int>("versionCode");
	}

    /// <summary>
    /// Reads the same package info as above but returns its version name string.
    /// </summary>
    public static string GetPlayGamesVersionName()
	{
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.google.android.play.games", 0);
		return packageInfo.Get<string>("versionName");
	}
    
}
