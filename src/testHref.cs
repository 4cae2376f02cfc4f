/*
 * Logs the name of each link clicked in its object's TextPic.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class testHref : MonoBehaviour
{

	//Used for href
	public TextPic textPic;

	void Awake () {
		textPic = GetComponent<TextPic> ();
	}
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one listener while enabled.
	/// </summary>
	void OnEnable ()
	{
		textPic.onHrefClick.AddListener (OnHrefClick);
	}

	void OnDisable ()
	{
		textPic.onHrefClick.RemoveListener (OnHrefClick);
	}

	void OnHrefClick (string hrefName)
	{

		Debug.Log ("Click on the " + hrefName);

	}

}
