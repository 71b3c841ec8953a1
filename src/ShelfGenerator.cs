/*
 * Keeps the level ahead of the player. Whenever this generator falls behind the generation point,
 * it steps right by one shelf width plus the gap and spawns a random shelf or spacer there.
 */
using UnityEngine;

public class ShelfGenerator : MonoBehaviour
{
    public GameObject[] theShelves;
    public GameObject[] spacers;
    public Transform generationPoint;
    public float distanceBetween;

    int generatedShelvesCount = 0;
    int increaseSpacerChanceCounter = 0;

    float shelfWidth;

    void Start()
    {        
        shelfWidth = theShelves[0].transform.Find("ground").GetComponent<BoxCollider2D>().size.x;
    }

    void Update()
    {
        if (transform.position.x < generationPoint.position.x)
        {
            transform.position = new Vector3(transform.position.x + shelfWidth + distanceBetween, transform.position.y, transform.position.z);
                        
            // The first six placements are always shelves. After that, the spacer chance is 10
            // percent plus one for each shelf since the last spacer: after three shelves, Range(1,
            // 101) must roll 13 or less.
            if (generatedShelvesCount > 5) 
            {            
                // 1 - 100
                if (UnityEngine.Random.Range (1, 101) <= 10 + increaseSpacerChanceCounter) 
                {
                    //spacers have a small chance of spawning that increases in likelihood        
                    int randomSpacerIndex = UnityEngine.Random.Range(0, spacers.Length);
                    Instantiate(spacers[randomSpacerIndex], transform.position, transform.rotation);
                    increaseSpacerChanceCounter = 0;
                }
                else 
                {
                    spawnShelf();
                    increaseSpacerChanceCounter ++;
                }
            }
            else 
            {
                //first shelves that spawn must be normal            
                spawnShelf();
            }
        }        
    }

    void spawnShelf() 
    {
        int randomShelfIndex = UnityEngine.Random.Range(0, theShelves.Length);
        Instantiate(theShelves[randomShelfIndex], transform.position, transform.rotation);
        // Only shelves are counted, so spacers do not advance the six-shelf start.
        generatedShelvesCount ++;
    }
}
