using UnityEngine;

/// <summary>
/// Has no behaviour; every handler is empty.
/// </summary>
public class GroundScript : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    private void OnCollisionEnter2D(Collision2D coll)
    {        
    }
}
