/*
 * Holds the selected game mode in a persistent singleton. Every Awake resets the mode to
 * ENDLESS_MODE, so a newly awoken copy discards any mode chosen earlier.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour {

	public static ModeManager _instance; 

	/// <summary>
	/// Each mode has a fixed integer value from 0 to 2.
	/// </summary>
	public enum Mode { ENDLESS_MODE=0, TIME_AATACK_MODE=1 , MOVES_MODE=2 };

	public Mode GAME_MODE;

    //Awake is called before Start(). 
    //This is useful if you want to be sure your 
    //Singleton has been initialized by the time 
    //every other objects hit their Start() functions.

    void Awake () 
	{
		if (_instance == null) {

			_instance = this;

            //Make this object persist between Scene transitions

			DontDestroyOnLoad(gameObject);

		} else {

			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);

		}
		GAME_MODE = ModeManager.Mode.ENDLESS_MODE;

    }

}
