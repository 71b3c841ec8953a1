using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scores by username, then by score type.
/// </summary>
public class Leaderboard : MonoBehaviour
{
    private Dictionary<string, Dictionary<string, int>> playerScores;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void init() {
        if (playerScores != null) {
            return;
        }

        playerScores = new Dictionary<string, Dictionary<string, int>>();
    }


    // returns the score for the given username and score type
    public int getScore(string username, string scoreType) {
        init();

        // A username or score type that is not stored throws KeyNotFoundException, and nothing
        // here ever adds an entry.
        return playerScores[username][scoreType];
    }

}
