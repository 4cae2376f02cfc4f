/*
 * Sizes the background sprite and the border object to the play area, converting
 * GlobalConstantManager's MAX_WIDTH and MAX_HEIGHT at 600 per unit.
 */
using UnityEngine;

public class GamePlayAreaManager : MonoBehaviour
{
	public GameObject background;
	public GameObject borders;
	private float UNITY_UNITS_EQUAL_TO_PIXEL = 600;
	public float backgroundMultiplier = 10;
	// Use this for initialization
	void Start ()
	{
		SpriteRenderer _renderer = background.GetComponent<SpriteRenderer> ();
		// E.g. a width of 6000 gives the borders a scale of 10 and, with the multiplier of 10, a
		// background 100 units wide; z reuses the width.
		_renderer.size = new Vector3 ((GlobalConstantManager._instance.MAX_WIDTH / UNITY_UNITS_EQUAL_TO_PIXEL)*backgroundMultiplier, (GlobalConstantManager._instance.MAX_HEIGHT / UNITY_UNITS_EQUAL_TO_PIXEL)*backgroundMultiplier,(GlobalConstantManager._instance.MAX_WIDTH / UNITY_UNITS_EQUAL_TO_PIXEL)*(backgroundMultiplier));
		
		
		borders.transform.localScale = new Vector3 (GlobalConstantManager._instance.MAX_WIDTH / UNITY_UNITS_EQUAL_TO_PIXEL, GlobalConstantManager._instance.MAX_HEIGHT / UNITY_UNITS_EQUAL_TO_PIXEL,GlobalConstantManager._instance.MAX_WIDTH / UNITY_UNITS_EQUAL_TO_PIXEL);
	}	
}
