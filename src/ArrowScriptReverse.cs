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

		// Turns back once past a limit, so the arrow bounces within the band.
		if (this.transform.position.y > topLimit) {
			direction = -1;
		} else if (this.transform.position.y < bottomLimit) {
			direction = 1;
		}

		Vector3 temp = Vector3.up * direction * speed * Time.deltaTime;
		this.transform.Translate (temp);
	}
}
