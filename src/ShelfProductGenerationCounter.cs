/*
 * Ends the game with a missed-stand message once this stand passes the marker while its public
 * generatedProduct flag is still false and no game-over screen is already showing.
 */
using UnityEngine;

public class ShelfProductGenerationCounter : MonoBehaviour
{
    public bool generatedProduct;
    GameObject missedShelfGameOverPoint;
    GameManager gameManager;

    void Start()
    {        
        missedShelfGameOverPoint = GameObject.Find("MissedShelfGameOverPoint");
        generatedProduct = false;
        gameManager = GameObject.Find("Canvas").GetComponent<GameManager>();
    }

    void Update()
    {        
        if (transform.position.x < missedShelfGameOverPoint.transform.position.x && !generatedProduct && !gameManager.gameOverScreenShown)
        {
            StartCoroutine(gameManager.showGameOverScreen("You missed a stand."));
        }
    }
}
