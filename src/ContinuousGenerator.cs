using UnityEngine;

public class ContinuousGenerator : MonoBehaviour {

	public GameObject[] objectToGenerate;
	public Transform generationPoint;

	private float objectWidth;

	// Use this for initialization
	void Start () {
		// Every prefab is placed with the width of the first one's BoxCollider2D, so all entries
		// should be that wide or pieces overlap or leave gaps.
		objectWidth = objectToGenerate [0].GetComponent<BoxCollider2D> ().size.x;
	}
	
	// Update is called once per frame
	void Update () {

		//Checks if game object transform is less than generation point transform
		if (transform.position.x < generationPoint.position.x) {

			//Changes transform.x to be increased by object width
			transform.position = new Vector3 (transform.position.x + objectWidth, transform.position.y, transform.position.z);

			//Gets a random object from the array
			int randomObjectToGenerate = Random.Range (0, objectToGenerate.Length);

			//Instantiates a random generated object
			Instantiate (objectToGenerate [randomObjectToGenerate], transform.position, transform.rotation);
		}
	}
}
