/*
 * Shows a remaining tap count and ends the game when a decrease is asked for at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapsCount : MonoBehaviour {
	
	
	public Text _tapCountText;
	public static TapsCount _instance;

	public int TapCount = 3;

	void Awake ()
	{
		_instance = this;
	}

	void Update ()
	{
		if (gameObject.activeSelf) {
			_tapCountText.text = TapCount.ToString();
		}
	}

	/// <summary>
	/// Increases the remaining tap count
	/// </summary>
	public void IncreaseTapCount ()
	{
		TapCount++;
	}

	public void DecreaseTapCount(){
		// From 3, three calls reach 0; the fourth, made at 0, triggers game over.
		if (TapCount >= 1) {
			TapCount -= 1;
		} else if (TapCount == 0) {
			_GameOver ();
		}
	}

	public void _GameOver(){
		PlayerController._instance.gameObject.GetComponent<Rigidbody2D>().constraints = 
			RigidbodyConstraints2D.FreezeAll;
		PlayerController._instance.gameObject.transform.GetChild(1).gameObject.SetActive(true);
		ScoreManager._instance.GameoverPlace = 0;
		// Invoke looks the method up by name, so renaming _GameOverNow breaks the one-second
		// delayed call.
		Invoke ("_GameOverNow", 1f);
	}

	public void _GameOverNow(){
		GameManager._instance._GameOver ();
	}
	
}
