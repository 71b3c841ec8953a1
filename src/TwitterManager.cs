using System;
using UnityEngine;

public class TwitterManager : MonoBehaviour {

	//Opens the tweet page with the player's score, where the player signs in and posts it
	public void startLogin() {
		string tweetText = "I scored " + ScoreTracker.Score + " points! Can you beat me?";
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(tweetText));
	}
}
