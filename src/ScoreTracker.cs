/*
 * Keeps score, lives and run flags in static properties so the values persist across scene loads;
 * Lives reads 0 until another class sets it.
 */
using UnityEngine;

public static class ScoreTracker 
{
    static bool usedBonusLives;
    static int numberOfRestartsWithoutContinuing;
    static int numberOfContinuesInARow;
    public static int Score { get; set; }
    public static bool UsedBonusLives {get; set;}
    public static int NumberOfRestartsWithoutContinuing {get; set;}
    public static int NumberOfContinuesInARow {get; set;}
    static int lives = 22;
    public static int Lives 
    { 
        get; 
        set; 
    }
}
