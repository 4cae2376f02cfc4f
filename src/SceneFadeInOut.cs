/*
 * Keeps one persistent overlay that fades between scenes. Loading records the current scene,
 * raises the static will-load event, waits, loads asynchronously and raises the was-loaded event;
 * the subscribed instance fades its panel and text to black and back in coroutines. A duplicate in
 * a new scene raises the was-loaded event, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneFadeInOut : MonoBehaviour {

	public static SceneFadeInOut _instance = null;

	public GameObject panel;
	public Image panelImage;

	public Text loadingText;
	public Color textColor;
	public Color textClearColor;

	float fadeSpeed = 0.001f;
	float fadeAmount = 0.3f;
	string previousScene = "HOME";

	public string PreviousScene {
		get {
			return previousScene;
		}
	}

	void Awake ()
	{
		// Raised before the duplicate check, so a copy placed in a newly loaded scene still
		// triggers the persisting instance's fade to clear.
		if (OnLevelWasLoaded != null) {
			OnLevelWasLoaded ();
		}
		if (_instance != null) {
			Destroy (gameObject);
			return;
		}
		_instance = this;

		DontDestroyOnLoad (this.gameObject);

		if (panelImage.enabled == true) {
			FadeToClear ();
		}
	}

	void Start ()
	{
		InitListeners ();
	}

	void InitListeners ()
	{
		OnLevelWillBeLoaded += FadeToBlack;
		OnLevelWasLoaded += FadeToClear;
	}

	public delegate void LevelWillBeLoaded ();
	public static event LevelWillBeLoaded OnLevelWillBeLoaded;
	public delegate void LevelWasLoaded ();
	public static event LevelWasLoaded OnLevelWasLoaded;

	/// <summary>
	/// Calling this method will start scene loading
	/// </summary>
	/// <param name="levelToLoad">Level to load.</param>
	public void _LoadScene (string levelToLoad)
	{
		// Recorded before loading so _LoadPreviousScene can return here; _LoadPreviousScene itself
		// does not update it.
		previousScene = SceneManager.GetActiveScene ().name;
		StartCoroutine (loadScene (levelToLoad));
	}

	public void _LoadPreviousScene ()
	{
		StartCoroutine (loadScene (previousScene));
	}

	IEnumerator loadScene (string levelToLoad)
	{
		if (OnLevelWillBeLoaded != null) {
			OnLevelWillBeLoaded ();
		}
		// The short wait lets the fade to black make progress before the scene swap starts.
		yield return new WaitForSeconds (0.2f);
		yield return SceneManager.LoadSceneAsync (levelToLoad);
		if (OnLevelWasLoaded != null) {
			OnLevelWasLoaded ();
		}
	}

	void FadeToBlack ()
	{
		StartCoroutine (fadeToBlack ());
	}

	void FadeToClear ()
	{
		StartCoroutine (fadeToClear ());
	}

	IEnumerator fadeToBlack ()
	{
		panelImage.color = Color.clear;
		loadingText.color = textClearColor;

		//Enabling both panel and loading text
		panelImage.enabled = loadingText.enabled = true;
		float alpha = 0;
		// Steps of 0.3 assign alpha 0, 0.3, 0.6, 0.9, 1.2; the loop tests the previous value, so
		// it stops after 1.2 and full black is set.
		while (panelImage.color.a < 0.96f) {
			panelImage.color = new Color (0f, 0f, 0f, alpha);
			loadingText.color = new Color (textColor.r, textColor.g, textColor.b, alpha);
			alpha += fadeAmount;
			yield return new WaitForSeconds (fadeSpeed);
		}
		panelImage.color = Color.black;
		loadingText.color = textColor;

	}

	IEnumerator fadeToClear ()
	{
		//Showing Background
		float alpha = 1;
		while (panelImage.color.a > 0.04f) {
			panelImage.color = new Color (0f, 0f, 0f, alpha);
			loadingText.color = new Color (textColor.r, textColor.g, textColor.b, alpha);
			// Steps are 0.06, a fifth of the fade-in step, so clearing takes about five times as
			// many waits.
			alpha -= fadeAmount / 5;
			yield return new WaitForSeconds (fadeSpeed);
		}

		panelImage.color = Color.clear;
		loadingText.color = textClearColor;


		//Disabling both panel and loading text
		panelImage.enabled = loadingText.enabled = false;
	}


	IEnumerator SimpleFadeIn ()
	{
		//Show background
		panelImage.color = Color.clear;
		panelImage.enabled = true;
		float alpha = 0;
		while (panelImage.color.a < 0.96f) {
			panelImage.color = new Color (0f, 0f, 0f, alpha);

			alpha += fadeAmount;
			yield return new WaitForSeconds (fadeSpeed);
		}
		panelImage.color = Color.black;
	}
}
