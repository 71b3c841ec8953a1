using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour {
	
	public Text userIdText;

	//This method initializes Facebook services
	void Awake() {
		
		// Init runs only once per app; later loads of this object only report activation.
		if (!FB.IsInitialized) {
			// Start fb services
			FB.Init(null, null, null);
		} else {
			// Activates the app
			FB.ActivateApp();
		}
	}

	//Method to log in to facebook
	public void LogIn() {
		FB.LogInWithPublishPermissions(null, OnLogIn);
	}

	//Method to share the game to players on facebook
	public void Share() {

        FB.FeedShare(
            string.Empty,
            new Uri("https://www.market-rush.example/"),
            "Check out this game",
            string.Empty, // action name, the text on success page
            string.Empty, // action link, the link on success page
            null, // media source
            "http://www.game-studio.example/img/High_res_icon.png", // media
            OnShare);
	}

	private void OnShare(IShareResult result) {
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink error: " + result.Error);
		} else if (!String.IsNullOrEmpty(result.PostId)) {
		Debug.Log(result.PostId);
		} else {
		Debug.Log("Share succeed");
		}
	}

	//Method that checks if user is authenticated through facebook
	private void OnLogIn (ILoginResult result) {

		//Checks if player logged in to facebook
		if (FB.IsLoggedIn) {

			AccessToken token = AccessToken.CurrentAccessToken;

			// Shows the numeric user id, not a name.
			userIdText.text = token.UserId;
		} else {
			Debug.Log ("Cancelled Login");
		}
	}

}
