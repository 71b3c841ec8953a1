using UnityEngine;

/// <summary>
/// Has no behaviour; both handlers are empty.
/// </summary>
public class Product : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
