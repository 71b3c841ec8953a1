using UnityEngine;

/// <summary>
/// Forwards a press on the object named "pizza_0_spawn_area" to its DraggableShelfScript, so the
/// drag can start even when this object's collider is the one that receives the click.
/// </summary>
public class GoThroughDisabledArea : MonoBehaviour {

	DraggableShelfScript script;

	private void OnMouseDown() {
		//Uses raycast to see if there are any colliders within a certain area
		RaycastHit2D[] hits = Physics2D.RaycastAll (new Vector2 (Camera.main.ScreenToWorldPoint (Input.mousePosition).x, Camera.main.ScreenToWorldPoint (Input.mousePosition).y), Vector2.zero,0);
        
		//Loops through the hits from raycast
		for (int i = 0; i < hits.Length; i++) {

			//Checks if hit is null and checks if hit game object is the spawn area, that determins the selction of the pizza
			//and starts dragging
			if (hits [i].collider != null && hits[i].collider.gameObject.name.Equals("pizza_0_spawn_area")) {
				//Tries to find DraggableShelfScript class and call it
				script = (DraggableShelfScript) hits [i].collider.gameObject.GetComponent (typeof(DraggableShelfScript));
				script.OnMouseDown ();
				break;
			}
		}
	}

	private void OnMouseUp() {

		//Checks if script is null, if not pass on the onmouseup event to other script
		if (script != null) {
			// Only the script found by the last press gets the release; it stays set after the
			// release, so a later release without a matching hit still reaches it.
			script.OnMouseUp ();
		}
	}
}
