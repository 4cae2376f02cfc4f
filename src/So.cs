using UnityEngine;

/// <summary>
/// Persistent holder of the game's sound clips, read as So.und.ClipName.
/// </summary>
public class So : MonoBehaviour
{
	public static So und;

	public AudioClip GameStart;
	public AudioClip GameOver;
	public AudioClip UiButtonClick;
	public AudioClip PlayerCharge;
	public AudioClip PlayerMove;
	public AudioClip PlayerDied;
	public AudioClip DotCollect;
	public AudioClip CrystalCollect;
	public AudioClip MagnetCollect;
	public AudioClip Bounce;
	public AudioClip CrystalReward;

	void Awake()
	{
		if (und != null)
		{
			DestroyImmediate(und.gameObject);
		}
		und = this;
		DontDestroyOnLoad(gameObject);
	}
}
