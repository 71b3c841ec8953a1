using UnityEngine;

public class MusicScript : MonoBehaviour {

	//Public game music object
	public GameObject musicPlayer;

	//This acts as a Singleton and doesn't create duplicates
	void Awake () {

		//Finds the game music object if it exists
		musicPlayer = GameObject.Find("game_music");

		//Uses this object if it doesn't exist and gives it a name;
		if (musicPlayer == null) {
			// The first copy to wake keeps itself under the fixed name and survives scene loads; a
			// later copy that finds it destroys itself, so only one player keeps the music going.
			musicPlayer = this.gameObject;
			musicPlayer.name = "game_music";
			DontDestroyOnLoad (musicPlayer);

		} else if (this.gameObject.name != "game_music") {

			Destroy (this.gameObject);
		}
	}
}
