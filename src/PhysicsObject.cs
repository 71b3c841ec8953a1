using UnityEngine;

public class PhysicsObject : MonoBehaviour
{
    protected Rigidbody2D rb2d;
    protected Vector2 velocity;
    public float gravityModifier = 1f;

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Custom gravity that moves only along y, scaled by gravityModifier, and sets the body's
    /// position directly.
    /// </summary>
    void FixedUpdate() 
    {
        velocity += gravityModifier * Physics2D.gravity * Time.deltaTime;
        var deltaPosition = velocity * Time.deltaTime;
        var moveAlongGround = Vector2.up * deltaPosition.y;
        
        Movement(moveAlongGround);
    }

    void Movement(Vector2 move) 
    {
        rb2d.position = rb2d.position + move;
    }
}
