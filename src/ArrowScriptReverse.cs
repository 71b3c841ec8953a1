using UnityEngine;

public class ArrowScriptReverse : MonoBehaviour {

	public float topLimit = 2.5f;
	public float bottomLimit = 1.0f;
	public float speed = 2f;
	private int direction = 1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// Opposite turning rule to ArrowScript: above topLimit it keeps going up, below
		// bottomLimit it keeps going down, so the arrow runs away from the band instead of
		// bouncing.
		if (this.transform.position.y > topLimit) {
			direction = 1;
		} else if (this.transform.position.y < bottomLimit) {
			direction = -1;
		}

		Vector3 temp = Vector3.up * direction * speed * Time.deltaTime;
		this.transform.Translate (temp);
	}
}
