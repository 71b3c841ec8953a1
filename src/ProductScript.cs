/*
 * Each product plays the grab sound when created and removes itself after 10 seconds. It ends the
 * game if it falls below the floor marker before the game-over screen is up.
 */
using UnityEngine;

public class ProductScript : MonoBehaviour
{
    public GameObject floorPoint;
    GameManager gameManager;

    float timeUntilDestruction = 10f;

    void Start()
    {
        floorPoint = GameObject.Find("FloorPoint");
        gameManager = GameObject.Find("Canvas").GetComponent<GameManager>();
        
        gameManager.playSoundGrabProduct();
    }

    void Update()
    {
        timeUntilDestruction -= Time.deltaTime;

        if (timeUntilDestruction < 0f)
        {
            Destroy(gameObject);
        }

        if (transform.position.y < floorPoint.transform.position.y && !gameManager.gameOverScreenShown)
        {
            StartCoroutine(gameManager.showGameOverScreen("You dropped a product on the floor."));
        }
    }
}
