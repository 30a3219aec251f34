/*
 * Holds game-wide state as statics. DoNotRun gates play, and each update method checks it first;
 * StopPlayer freezes only the player's physics. The per-male, per-female and sea scorpion record
 * arrays are filled and read by the other scripts, and the layout constants fix where things
 * spawn, wander and patrol. Two coin-flip helpers serve any caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Global : MonoBehaviour
{
    /// <summary>
    /// Starts true so nothing moves until the start menu clears it; EndGame sets it back to true.
    /// </summary>
    public static bool DoNotRun = true;
    
	/// <summary>
	/// Indexed by (int)enumEndGame, so the strings must stay in the enum's order: ESCAPE, EATEN,
	/// LOSE, WIN.
	/// </summary>
	public static List<string> EndGameStrings = new List<string>
	{
		"The game has been ended with the ESC key...\nYou have 2 minutes of feeling incomplete...",
		"You have been eaten by a SeaScorpion.\nYou have been penalized 2 minutes of feeling smaller...",
		"There are no more Virgins.\nYour blood line will die out.\nYou have 2 minutes of feeling that the end has come...",
		"You have mated with a Virgin.\nYour blood line will carry on.\nYou have been awarded 2 minutes of feeling complete..."
	};
	
	public enum enumEndGame
	{
		ESCAPE,
		EATEN,
		LOSE,
		WIN
	}
	public enumEndGame EndGame;
	
	public const float MALE_START_Y = 4f;
    public const float ISLAND_START_Y = 8f;
    public const float ISLAND_DELTA_Y = 24f;
    public const int NUMBER_ISLANDS = 3;
    /// <summary>
    /// Read in pairs by SeaScorpionMasterScript, so there must be two points per scorpion: scorpion
    /// i patrols between entries 2i and 2i+1, for example scorpion 1 between (4,52) and (60,52).
    /// </summary>
    public static List<Vector2> SEA_SCORPION_POINTS = new List<Vector2>
    {
		new Vector2(4f, 28f),
	    new Vector2(60f, 28f),
	    new Vector2(4f, 52f),
	    new Vector2(60f, 52f)
    };
    
	public const float FEMALE_START_Y = 76f;
    public const float FEMALE_MIN_X = 2f;
    public const float FEMALE_MAX_X = 62f;
    public const float FEMALE_MIN_Y = 73f;
    public const float FEMALE_MAX_Y = 79f;
	
    public const float CAMERA_MAX_X = 49.78f;
    public const float CAMERA_MIN_X = 14.22f;
    public const float CAMERA_MAX_Y = 72f;   
    public const float CAMERA_MIN_Y = 8f;   
	public const float CAMERA_Z = -10f;

    public const int NUMBER_MALES = 7;
    /// <summary>
    /// The code treats entry 0 as the player, reached through PS, and every other entry through
    /// TMS. When alive is false, the male can no longer be paired for mating or chased by
    /// scorpions.
    /// </summary>
    public struct strucMale
    {
        public bool alive;
        public bool havingSex;
        public GameObject GO;
        public PlayerScript PS;
        public TrilobiteScript TS;
        public TrilobiteMaleScript TMS;
        public Vector2 startPos;
        public GameObject targetFemale;
        public SpriteRenderer BodySR;
        public Color BodyColor;
    }
    public static strucMale[] Males;

    public const int NUMBER_FEMALES = 3;
    /// <summary>
    /// virgin decides win or loss in TrilobiteActionScript; havingSex keeps the female out of new
    /// pairings and stops her own wandering.
    /// </summary>
    public struct strucFemale
    {
        public bool havingSex;
        public bool virgin;
        public GameObject GO;
        public TrilobiteScript TS;
        public TrilobiteFemaleScript TFS;
        public Vector2 startPos;
        public SpriteRenderer BodySR;
    }
    public static strucFemale[] Females;

    public const int NUMBER_SEA_SCORPIONS = 2;
    // ---------------- Structure Route -------------------------
    public struct strucSeaScorpion
    {
        public GameObject GO;
        public SeaScorpionScript SSS;
        public Vector2 leftPoint;
        public Vector2 rightPoint;
    }
    public static strucSeaScorpion[] SeaScorpions;
    

    /// <summary>
    /// Set when a scorpion grabs the player so PlayerScript skips its physics; each
    /// SeaScorpionScript.Initialize clears it.
    /// </summary>
    public static bool StopPlayer = false;

    public static bool GetRandomBool()
    {
        // The integer Range excludes its upper bound, so this returns 0 or 1 with equal chance.
        if (UnityEngine.Random.Range(0, 2) == 0) return false;
        
        return true;
    }

    public static float GetRandomSign()
    {
        if (UnityEngine.Random.Range(0, 2) == 0) return -1f;
        
        return 1f;
    }
}
