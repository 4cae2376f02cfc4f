/*
 * Counts a round down each frame, shows it rounded to whole seconds, and ends the game once when
 * it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

	public static Timer _instance;

	public Text _TimerText;

	float time = 60f;

	bool _isGameOver;

	void Awake ()
	{
		_instance = this;
	}

	void Start ()
	{
		// The round length comes from the global constants, replacing the 60 set at declaration.
		time = GlobalConstantManager._instance.ROUND_TIME;

	}

	void Update ()
	{
		if (gameObject.activeSelf && !_isGameOver) {
			time -= Time.deltaTime;
			_TimerText.text = Mathf.RoundToInt (time).ToString ();
		}

		// The flag stops game over firing again on later frames while time stays at or below zero.
		if (time <= 0 && !_isGameOver) {
			_isGameOver = true;
			_GameOver ();
		}
	}

	/// <summary>
	/// Gives the time bonus.
	/// </summary>
	public void _GiveTimeBonus ()
	{
		time += GlobalConstantManager._instance.TIME_BONUS;
	}

	/// <summary>
	/// Freezes the player and ends the game after a short delay
	/// </summary>
	public void _GameOver ()
	{

		PlayerController._instance.gameObject.GetComponent<Rigidbody2D> ().constraints = 
			RigidbodyConstraints2D.FreezeAll;
		PlayerController._instance.gameObject.transform.GetChild (1).gameObject.SetActive (true);
		ScoreManager._instance.GameoverPlace = 0;
		Invoke ("_GameOverNow", 1f);
	}

	public void _GameOverNow ()
	{
		GameManager._instance._GameOver ();
	}
}
