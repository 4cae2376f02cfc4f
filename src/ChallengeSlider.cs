/*
 * Empty behaviour; Start and Update do nothing each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeSlider : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
