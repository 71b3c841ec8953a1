using UnityEngine;

public class DraggableShelfScript : MonoBehaviour {

	//Product to generate when mouse up
	public GameObject product;

	//Placeholder product to show location of generated product
	public GameObject placeholderProduct;
	/// <summary>
	/// Non-null only between press and release; Update makes it follow the pointer in that time.
	/// </summary>
	private GameObject placeholderProductInstance;

	//Spawn point below which product can not be generated
	private GameObject spawnPoint;

	//Area from mouse down to mouse up
	private Vector2 startingPosition;
	private Vector2 endingPosition;

	// Use this for initialization
	void Start () {
		// Looked up by name once; a scene without "PizzaSpawnPoint" makes OnMouseUp throw.
		spawnPoint = GameObject.Find ("PizzaSpawnPoint");
	}
	
	// Update is called once per frame
	void Update () {

		//If placeholder product instance is not null then place the product wherever the mouse is
		if (placeholderProductInstance != null) {
			

			Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			placeholderProductInstance.transform.position = new Vector3 (position.x, position.y, 0);
		}
	}
    
	//When mouse is down instantiate the placeholder product and remember where the down point was instantiated
	public void OnMouseDown() {
		startingPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		placeholderProductInstance = Instantiate (placeholderProduct, startingPosition, Camera.main.transform.rotation);
	}

	//When the mouse is up
	public void OnMouseUp() {

		//Save the mouse up position into an endingposition
		Vector2 endingPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		//If mouse up position is above spawn area then generate product,
		//get parents onto the shelves generation counter and search for arrow
		//if arrow not null destroy it
		//if the mouse up position is in the spawn area destroy the placeholder
		if (endingPosition.y > spawnPoint.transform.position.y) {
			// Needs a parent that has ShelfProductGenerationCounter, otherwise cs is null and the
			// next line throws after the product is already spawned.
			Instantiate (product, endingPosition, Camera.main.transform.rotation);
			ShelfProductGenerationCounter cs = (ShelfProductGenerationCounter) transform.parent.GetComponent (typeof(ShelfProductGenerationCounter));
			cs.generatedProduct = true;

			// Only a direct child named "arrow" of the parent is removed, so the hint disappears
			// once the shelf has produced a product.
			Transform arrow = transform.parent.Find ("arrow");
			if (arrow != null) {
				Destroy (arrow.gameObject);
			}


			Destroy (placeholderProductInstance);
		} else {
			Destroy (placeholderProductInstance);
		}
	}

}
