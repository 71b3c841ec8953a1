using UnityEngine;

/// <summary>
/// Has no behaviour; both handlers are empty.
/// </summary>
public class TouchDetector : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
