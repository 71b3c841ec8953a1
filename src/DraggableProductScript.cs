using UnityEngine;

public class DraggableProductScript : MonoBehaviour {

	public GameObject floorPoint;
	private GameObject gameOverScreen;
	private bool gameOverScreenShown = false;

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	private float timeUntilDestruction = 30f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

}
