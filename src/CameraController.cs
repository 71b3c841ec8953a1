using UnityEngine;

public class CameraController : MonoBehaviour {

	public PlayerScript thePlayer;

	private Vector3 lastPlayerPosition;
	private float distanceToMove;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate() {

		// Moves right at 5 world units per second; inside FixedUpdate deltaTime equals the fixed
		// timestep, so speed does not depend on frame rate.
		transform.Translate (Vector3.right * 5 * Time.deltaTime);	
	}
}
