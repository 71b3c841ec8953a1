using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    public GameObject objectDestructionPoint;
    // Start is called before the first frame update
    void Start()
    {
        objectDestructionPoint = GameObject.Find("ObjectDestructionPoint");
    }

    // Update is called once per frame
    void Update()
    {
        // Removes objects once they scroll past the marker's x so off-screen objects do not pile
        // up.
        if (transform.position.x < objectDestructionPoint.transform.position.x)
        {
            Destroy(gameObject);
        }
    }
}
