using UnityEngine;

public class ProductInCart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each object on the "product" layer that enters this trigger scores one point.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {        
        if (collision.gameObject.layer == LayerMask.NameToLayer("product"))
        {
            Object.FindObjectOfType<GameManager>().increaseScore();            
        }
    }
}
