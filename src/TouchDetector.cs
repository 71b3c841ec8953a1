using UnityEngine;

/// <summary>
/// Lets the player take the extra life: a tap on it gives a bonus life and removes it.
/// </summary>
public class TouchDetector : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnMouseDown()
    {
        GameObject.Find("Canvas").GetComponent<GameManager>().getBonusLife();
        Destroy(gameObject);
    }
}
