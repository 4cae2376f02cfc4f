/*
 * Holds inspector-tuned gameplay constants in one persistent object that other scripts reach
 * through a static instance, so they read tuning values without holding a reference. Awake
 * registers the object and keeps it across scene loads. It then derives the world bounds from the
 * configured width and height. A later copy replaces an earlier one, so the values on the most
 * recently awoken component are the ones in effect. The bounds exist only after that Awake has
 * run.
 */
using UnityEngine;

public class GlobalConstantManager : MonoBehaviour {

	//--------------------------------
	// Singleton
	//--------------------------------
	public static GlobalConstantManager _instance = null;

    [Header("Dot Colors")]
    public Colors[] _Colors;



    [Header("GamePlay Settings")]
    public float MAX_HEIGHT;
    public float MAX_WIDTH;
    public float ROUND_TIME;
    public float TIME_BONUS;
    public float CAM_INCREASE_VALUE;
    public float SCALE_DIFFERENCE_TO_BOUNCE;
    public float GAME_OVER_DELAY_TIME;

    //Crystal Dot Variables
    [Header("Collectible Dots Prefrences")]
    public float GAP_BETWEEN_CLONS;
    public int MAX_INITIAL_CLONE_DOTS;
    public int MAX_INITIAL_CRYSTALS;
    public int MAX_INITIAL_MAGNETS;
    public int MAX_DOTS_ON_SPAWN_ANIMATION;

    //User's Variables
    [Header("Player and Enemy Prefrences")]
    public float PLAYER_ENEMY_SIZE_INCREASE_VALUE;
    public float PLAYER_ENEMY_DECREASE_SIZE_VALUE_PER_DOT;
    public float PLAYER_ENEMY_MAX_SIZE;

    [Header("Player Prefrences")]
    //Player Force Control Variable
    public float MAX_FORCE_VALUE_FOR_DOT;
    public float DECREASE_FORCE_VALUE_PER_DOT;
    public float MIN_FORCE_VALUE_FOR_DOT;
    public float ARROW_ROTATING_SPEED;
    public float CHARGE_POWER;

    [Header("Enemies Dot Prefrences")]
    public int MAX_INITIAL_ENEMIES;

    //Enemy Force Control Variable
    //Random between Min and Max 
    public float MAX_FORCE_ENEMY;
    public float MIN_FORCE_ENEMY;
    public bool Start_At_Random_Size;
    public float Max_Random_Size;

    [Header("Game mode instruction texts")]
    public string ENDLESS_MODE_INSTRUCTION_TEXT;

    public string TIMEAATACK_MODE_INSTRUCTION_TEXT;

    public string MOVES_MODE_INSTRUCTION_TEXT;

	
    /// <summary>
    /// Hidden from the inspector because Awake always overwrites these four bounds, so any value
    /// typed there would be lost.
    /// </summary>
    [HideInInspector]
    public float MAX_POSITIVE_X;
    [HideInInspector]
    //world bound X axis
    public float MAX_NEGATIVE_X;

    [HideInInspector]
    //world max bound 
    public float MAX_POSITIVE_Y;
    [HideInInspector]
    //world bound Y axis
    public float MAX_NEGATIVE_Y;

	void Awake () 
    {
		if (_instance == null) {

			_instance = this;
			DontDestroyOnLoad(gameObject);
		} 
        else 
        {
			// If an instance already exists, the older object is destroyed at once and this one
			// takes its place, so exactly one copy survives.
			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}

        //Calculate Boundation
        MAX_POSITIVE_X = MAX_WIDTH / 2f / 100f;
        // The positive X bound above is half the width divided by 100. For example, MAX_WIDTH 800
        // gives 4 and this line gives -4, so the horizontal area is centred on the origin.
        MAX_NEGATIVE_X = -MAX_POSITIVE_X;
        //Calculate Boundation
        MAX_POSITIVE_Y = MAX_HEIGHT / 2f / 100f;
        // The same rule applies vertically: MAX_HEIGHT 1280 gives a positive bound of 6.4 and a
        // negative bound of -6.4.
        MAX_NEGATIVE_Y = -MAX_POSITIVE_Y;
    }
}
