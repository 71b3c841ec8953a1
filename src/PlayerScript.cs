/*
 * Sets the player's horizontal speed every frame from the current score while keeping its vertical
 * velocity. Below 10 points it runs at a steady 5. From 10 to 250 it alternates between 6 and 4,
 * and above 250 between 6.5 and 4, using two scene markers found by name as the switch points.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public float moveSpeed;
    public GameObject fastSpeedPoint;
    public GameObject slowSpeedPoint;

    private float slowSpeed = 4f;  
    private float normalSpeed = 5f;   
    private float fastSpeed = 6f;
    private float extraFastSpeed = 6.5f;
    /// <summary>
    /// Starts true, and between the two markers it keeps its last value: with FastSpeedPoint left
    /// of SlowSpeedPoint, the player speeds up until passing SlowSpeedPoint, then slows until
    /// falling behind FastSpeedPoint.
    /// </summary>
    private bool rested = true;
    Rigidbody2D theRB;
    GameManager gameManager;

    Transform productInCartMarker;

    // Start is called before the first frame update
    void Start()
    {
        theRB = GetComponent<Rigidbody2D>();
        fastSpeedPoint = GameObject.Find("FastSpeedPoint");
        slowSpeedPoint = GameObject.Find("SlowSpeedPoint");
        gameManager = GameObject.Find("Canvas").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.getScore() < 10) 
        {
            // Score under 10 gives a constant normal speed, and rested is not updated.
            theRB.velocity = new Vector2(normalSpeed, theRB.velocity.y);
        } 
        else if (gameManager.getScore() >= 10 && gameManager.getScore() <= 250) 
        {
            if(transform.position.x < fastSpeedPoint.transform.position.x)
            {
                rested = true;
            }
            else if (transform.position.x > slowSpeedPoint.transform.position.x) 
            {                
                rested = false;
            }
            
            if(rested)
            {
                theRB.velocity = new Vector2(fastSpeed, theRB.velocity.y);
            }
            else
            {
                theRB.velocity = new Vector2(slowSpeed, theRB.velocity.y);
            }
        }
        else 
        {
            if(transform.position.x < fastSpeedPoint.transform.position.x)
            {
                rested = true;
            }
            else if (transform.position.x > slowSpeedPoint.transform.position.x) 
            {                
                rested = false;
            }
            
            if(rested)
            {
                theRB.velocity = new Vector2(extraFastSpeed, theRB.velocity.y);
            }
            else
            {
                theRB.velocity = new Vector2(slowSpeed, theRB.velocity.y);
            }
        }
    }
}
