using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideoAd;
    private InterstitialAd interstitial;

    private GameManager gameManager;
    

    public AdManager Instance { get; set; }

    void Start() {
        // Instance is a per-object property, not static, so other scripts cannot reach it through
        // the class.
        Instance = this;
        DontDestroyOnLoad (gameObject);

        loadInterstitialAdd ();

        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        loadRewardBasedAd ();
    }

	public void setGameManager(GameManager gameManager) {
		this.gameManager = gameManager;
	}

	//Displays interstitial ad
	public void showInterstitialAd() {
		// Assumes Start has already run loadInterstitialAdd; before that, interstitial is null.
		interstitial.Show ();
	}

	public bool isInterstitialLoaded() {
		return interstitial.IsLoaded ();
	}

	//Loads interstitial ad on start
	public void loadInterstitialAdd() {
		
		string interstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (interstitialId);

		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleOnAdOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleOnAdClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);

	}

	//Interstitial ads event handlers
	public void HandleOnAdLoaded(object sender, EventArgs args) {
		print ("HandleAdLoaded event received");
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print ("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleOnAdOpened(object sender, EventArgs args) {
		print ("HandleAdOpened event received");
	}
    //When ad is closed player can resume playing
	public void HandleOnAdClosed (object sender, EventArgs args) {

		// Needs setGameManager to have been called first, or this throws when the ad closes.
		gameManager.resetGameWithScore ();
		print ("HandleAdClosed event received");
	}

	public void HandleOnAdLeftApplication(object sender, EventArgs args) {
		print ("HandleAdLeftApplication event received");
	}
  
	public void HandleOnAdLeavingApplication(object sender, EventArgs args) {
		print ("HandleOnAdLeavingApplication event received");
	}

	//Method to show rewarded ad
	public void showRewardBasedAd(){

		//Checks if ad is loaded if yes then shows, if not nothing happens
		if (rewardBasedVideoAd.IsLoaded ()) {
			rewardBasedVideoAd.Show ();
		}
	}

	//Method to load rewarded ad
	public void loadRewardBasedAd() {
		
        string firstAddId = "YOUR_REWARDED_AD_UNIT_ID";
		AdRequest request = new AdRequest.Builder().Build();
		this.rewardBasedVideoAd.LoadAd(request, firstAddId);

	}
		
	//Event handlers
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
		print ("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		print ("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
		print ("HandleRewardBasedVideoOpened event received");
	}

	//When ad is started the audio pauses
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {

        // Audio is paused for the whole app while the video plays and resumed in
        // HandleRewardBasedVideoClosed.
        AudioListener.pause = true;
		print ("HandleRewardBasedVideoStarted event received");
	}
    
	//When closed the ad is reloaded and the audio resumes
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		
        //Reloads ad
		this.loadRewardBasedAd();
		AudioListener.pause = false;
		print ("HandleRewardBasedVideoClosed event received");
	}
	
	//When rewarded the game is reset
	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {

		print("RESTARTING LEVEL!!");

		// The restart happens on the reward event, separately from the close event, so the game is
		// reset even if the video is closed later.
		gameManager.resetGameWithScore ();

        string type = args.Type;

	    double amount = args.Amount;
	    print (
	        "HandleRewardBasedVideoRewarded event received for "
	        + amount.ToString() + " " + type);
	}

	public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
  	{
		print ("HandleRewardBasedVideoLeftApplication event received");
  	}

	//Checks if ad is ready/loaded
	public bool isAdLoaded() {
		return rewardBasedVideoAd.IsLoaded ();
	}

	//Method that creates banner ad and loads it 
	public void createBannerAd() {

		// Each call makes a new banner and drops the reference to the old one without destroying
		// it.
		bannerView = new BannerView ("YOUR_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	//Method that destroys banner ad
	public void destroyBannerView() {
		// Hide, show and destroy all need createBannerAd to have run first.
		bannerView.Destroy ();
	}

	//Method that hides banner ad
	public void hideBannerView() {
		bannerView.Hide ();
	}

	//Method that shows banner ad
	public void showBannerView() {
		bannerView.Show ();
	}
}
