/*
 * Handles what the player's body touches and how it grows. Border hits play a bounce sound and
 * push the body off the wall. Enemy hits kill the player if the enemy is larger; otherwise they
 * kill the enemy, scatter dots and grow the player. Triggers collect dots, crystals and magnets,
 * and reaching first place by collecting ends the round as a win. On death, the screen is captured
 * at end of frame, the player's dots are scattered, the body is hidden and GameManager is called
 * after a delay. Keys in Update trigger growth, death, home, extra dots, mass collection and the
 * magnet.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PointGrabber : MonoBehaviour
{
	public GlobalConstantManager _GlobalConstantManagerRef;

	public DotSpawner _DotSpawnerRef;

	public Animator _playerGrowAnim;

	public Animator _magnetAnimator;

	/// <summary>
	/// Growth steps for the body and the camera; both shrink after each growth down to a floor.
	/// </summary>
	private float sizeIncrease, camSizeIncrease;
	private float sizeDecrease;
	private float magnetTime;

	private Camera mainCam;

	/// <summary>
	/// Kept so that a new magnet restarts the timer instead of running a second one.
	/// </summary>
	private Coroutine magnetCoroutine;

	public GameObject _DisplayEffectGameOver;


	/// <summary>
	/// PlayCollectSund toggles this to space out the dot sound.
	/// </summary>
	private bool playCollectSound = true;

	void Start()
	{
		mainCam = Camera.main;
		// Read in Start, so GlobalConstantManager's instance must already exist.
		sizeIncrease = GlobalConstantManager._instance.PLAYER_ENEMY_SIZE_INCREASE_VALUE;
		sizeDecrease = GlobalConstantManager._instance.PLAYER_ENEMY_DECREASE_SIZE_VALUE_PER_DOT;
		camSizeIncrease = GlobalConstantManager._instance.CAM_INCREASE_VALUE;
	}

	void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			_IncreasePlayerSize();
		}

		if (Input.GetKeyDown(KeyCode.D))
		{
			PlayerDied();
		}

		if (Input.GetKeyDown(KeyCode.H))
		{
			UIManager._instance.GoHome();
		}

		if (Input.GetKeyDown(KeyCode.S))
		{
			DotSpawner._instance.debugHandleAddDots();
		}

		if (Input.GetKeyDown(KeyCode.G))
		{
			// Collects 250 dots with no GameObject, so nothing is respawned.
			for (int i = 0; i < 250; i++)
				CollectDot();
		}

		if (Input.GetKeyDown(KeyCode.M))
		{
			RestartMagnet();
		}
	}

	private void OnCollisionEnter2D(Collision2D _CollidedPoint)
	{
		// thud sound
		GameObject sceneobject = _CollidedPoint.collider.gameObject;

		if (sceneobject.CompareTag("border"))
		{
			Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
			// velocity lower is softer hit
			float bounceLevel = rb.velocity.magnitude / 16;
			Au.dio.playGameplaySound(So.und.Bounce, bounceLevel);
		}

		if (sceneobject.CompareTag("enemy"))
		{
			// Vibrate
			if (LocalPlayerPrefs._instance.Vibrate)
			{
				Handheld.Vibrate();
			}

			float ratio;
			float playerScale = transform.localScale.x;
			float enemyScale = sceneobject.gameObject.transform.localScale.x;

			if (playerScale >= enemyScale)
			{
				ratio = enemyScale / playerScale;
			}
			else
			{
				ratio = playerScale / enemyScale;
			}

			// Equal sizes count as a win for the player.
			if (playerScale < enemyScale)
			{
				PlayerDied(sceneobject.gameObject);
			}
			else
			{
				// Play Player kills Enemy Sound
				Au.dio.playGameplaySound(So.und.PlayerDied, 0.5f);
				// Generate Dots
				int dotsToSpawn = Mathf.RoundToInt((enemyScale - 0.9f) / 0.1f);
				// The dot count matches the enemy's scale above 0.9 in 0.1 steps; a scale of 1.5
				// gives 6 dots.
				DotSpawner._instance._SpawnDotsOnenemyDeath(sceneobject, dotsToSpawn, gameObject);
				LocalPlayerPrefs._instance.TotalenEmiesKilled = 1;
				ScoreManager._instance._IncreaseEnemyKills(1);
				// Reset Dot
				sceneobject.GetComponent<EnemyBehaviourController>()._ResetDot();

				_playerGrowAnim.SetTrigger("play");
				_IncreasePlayerSize();
			}
		}
	}

	private void OnCollisionStay2D(Collision2D _CollidedPoint)
	{
		GameObject sceneobject = _CollidedPoint.collider.gameObject;

		if (sceneobject.CompareTag("border"))
		{
			// While touching a border, the body is pushed outward along the contact normal at the
			// contact point, three times the normal's length.
			gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(_CollidedPoint.contacts[0].normal * 3, _CollidedPoint.contacts[0].point);
		}
	}

	private void OnTriggerEnter2D(Collider2D _CollidedPoint)
	{
		GameObject collidedGo = _CollidedPoint.gameObject;

		if (collidedGo.CompareTag("collectible_dot"))
		{
			CollectDot(collidedGo);
		}
		else if (collidedGo.CompareTag("collectible_crystal"))
		{
			CollectCrystal(collidedGo);
		}
		else if (collidedGo.CompareTag("collectible_magnet"))
		{
			CollectMagnet(collidedGo);
		}
	}

	private void OnTriggerStay2D(Collider2D _CollidedPoint)
	{
		GameObject collidedGo = _CollidedPoint.gameObject;
		// Dots still overlapping in later physics steps are collected as well.
		if (collidedGo.CompareTag("collectible_dot"))
		{
			CollectDot(collidedGo);
		}
	}

	private void PlayerDied(GameObject enemy = null, bool isGameWon = false)
	{
		// The death work runs later, in TakeSnapshot, after the frame has rendered.
		StartCoroutine(TakeSnapshot(Screen.width, Screen.height, isGameWon));

		GameManager._instance._isMagnetOn = false;
	}

	public IEnumerator TakeSnapshot(int width, int height, bool isGameWon = false)
	{
		// ReadPixels needs a finished frame, so the capture waits for end of frame and then copies
		// the whole screen into an RGB texture.
		yield return new WaitForEndOfFrame();
		var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();

		UIManager._instance.screenshot = texture;

		Au.dio.playGameplaySound(So.und.PlayerDied, 0.9f);
		ScoreManager._instance.GameoverPlace = 0;

		// Spawn dots on player death
		int dotsToSpawn = Mathf.RoundToInt((gameObject.transform.localScale.x - 0.9f) / 0.1f);
		// The player scatters dots by the same scale formula used for enemies.
		DotSpawner._instance._SpawnDotsOnenemyDeath(gameObject, dotsToSpawn, null);
		gameObject.SetActive(false);

		if (isGameWon)
		{
			// GameManager hears of the win or loss GAME_OVER_DELAY_TIME seconds later.
			Invoke("DelayedGameWon", GlobalConstantManager._instance.GAME_OVER_DELAY_TIME);
		}
		else
		{
			Invoke("DelayedGameOver", GlobalConstantManager._instance.GAME_OVER_DELAY_TIME);
		}
	}

	private void DelayedGameOver()
	{
		// Game Over
		GameManager._instance._GameOver();
	}

	private void DelayedGameWon()
	{
		// Game Won
		GameManager._instance._GameWon();
	}

	public void PlayerRevive()
	{
		// Enabling Player
		gameObject.SetActive(true);
		// Reactivates the body, then blinks it with its collider off.
		StartCoroutine(PlayerInvincible());
	}

	IEnumerator PlayerInvincible()
	{
		// remove collider
		gameObject.GetComponent<Collider2D>().enabled = false;

		SpriteRenderer spriteRend = PlayerController._instance.playerEmoji.GetComponent<SpriteRenderer>();
		Color currentColor = spriteRend.color;
		var transparentColor = new Color(currentColor.r, currentColor.g, currentColor.b, 0);

		float waitTime = 0.5f;
		float counter = 0;
		float blinkTime = 0.1f;


		// Each cycle waits two blinks but adds only one frame's deltaTime to the counter, so at 60
		// fps about 30 cycles run. blinkTime drops by 0.005 each cycle, so the blinking speeds up.
		while (counter < waitTime)
		{
			yield return new WaitForSeconds(blinkTime);
			spriteRend.color = transparentColor;
			yield return new WaitForSeconds(blinkTime);
			spriteRend.color = currentColor;
			counter += Time.deltaTime;

			blinkTime -= 0.005f;
			yield return null;
		}

		// The collider returns only after blinking, so nothing hits the player during it.
		gameObject.GetComponent<Collider2D>().enabled = true;
	}


	private void CollectDot(GameObject _CollidedGO = null)
	{
		// Dot Sound
		StartCoroutine(PlayCollectSund());

		LocalPlayerPrefs._instance.TotalDotsEaten = 1;

		// If dot is collected respawn dot tagged gameobject (dot)
		if (_CollidedGO != null)
		{
			// A null dot, as from the G key, skips respawning.
			DotSpawner._instance._RespawnDot(_CollidedGO);
		}

		// Increase Score
		PlayerController._instance._Updatescore();

		// Slightly Increase player size
		_IncreasePlayerSize();

		// Reaching leaderboard position 1 through collecting ends the round as a win.
		if (ScoreBoard._instance.playerPosition == 1)
		{
			PlayerDied(null, true);
		}
	}

	private void CollectCrystal(GameObject _CollidedGO)
	{
		// Sound
		Au.dio.playGameplaySound(So.und.CrystalCollect, 0.5f);

		// Display the "+1" point UI
		_DotSpawnerRef._SpawnScorePrefab(gameObject);

		// Respawn New Crystal
		DotSpawner._instance._RespawnCrystal(_CollidedGO);

		// Crystal Count change
		ScoreManager._instance._IncreaseGems(1);
		// The gem count rises by one in both ScoreManager and the UI.
		UIManager._instance._UpdateCrystals(1);
	}

	private void CollectMagnet(GameObject _CollidedGO)
	{
		Au.dio.playGameplaySound(So.und.MagnetCollect, 0.5f);
		DotSpawner._instance._RespawnMagnet(_CollidedGO);
		RestartMagnet();
	}

	private void RestartMagnet()
	{
		// Stopping the old coroutine first keeps its delayed switch-off from cutting the new
		// magnet short.
		if (magnetCoroutine != null)
		{
			StopCoroutine(magnetCoroutine);
		}

		magnetCoroutine = StartCoroutine(EnableMagnet());
	}

	// Magnet coroutine
	IEnumerator EnableMagnet()
	{
		_magnetAnimator.SetBool("MagnetActive", true);
		GameManager._instance._isMagnetOn = true;
		// The duration comes from GlobalManager; the on flag lives on GameManager and is also
		// cleared in PlayerDied.
		yield return new WaitForSeconds(GlobalManager._instance.magnetDuration);
		_magnetAnimator.SetBool("MagnetActive", false);
		GameManager._instance._isMagnetOn = false;
	}

	// Used to increase the player size after collecting every point
	public void _IncreasePlayerSize()
	{
		// Growth happens only while scale is at or below PLAYER_ENEMY_MAX_SIZE, so the last step
		// can pass the limit by one sizeIncrease. Example: with steps of 0.1 and sizeDecrease
		// 0.02, growth goes 0.1, 0.08, 0.06 and so on, down to 0.01. The camera's step falls by
		// 0.001 to a floor of 0.005.
		if (transform.localScale.x <= GlobalConstantManager._instance.PLAYER_ENEMY_MAX_SIZE)
		{
			transform.localScale = new Vector3(transform.localScale.x + sizeIncrease, transform.localScale.y + sizeIncrease, transform.localScale.z + sizeIncrease);
			sizeIncrease -= sizeDecrease;

			if (sizeIncrease < 0.01f)
			{
				sizeIncrease = 0.01f;
			}

			mainCam.orthographicSize += camSizeIncrease;
			// camSizeIncrease like sizeIncrease
			camSizeIncrease -= 0.001f;

			if (camSizeIncrease < 0.005f)
				camSizeIncrease = 0.005f;


			//Invoke camera to _updateCamera and enable even when the game is off
			CameraFollow._instance._updateCamera();

			// Each growth also lowers the player's maximum launch force.
			PlayerController._instance._DecreaseMaxSpeed();
		}

	}

	/// <summary>
	/// Builds and plays a legacy clip that, over 0.3 seconds, shrinks the object to zero while
	/// moving it to this player's position. iTween is stopped first, and the object needs an
	/// Animation component.
	/// </summary>
	public void _CreateAnimation(GameObject _Go)
	{
		// Disable Itween from the Go
		iTween.Stop(_Go);

		// Animation
		Animation _Anim = _Go.GetComponent<Animation>();
		// Curve
		// Scale
		AnimationCurve _ScaleCurve_X = AnimationCurve.Linear(0, _Go.transform.localScale.x, 0.3f, 0f);
		AnimationCurve _ScaleCurve_Y = AnimationCurve.Linear(0, _Go.transform.localScale.y, 0.3f, 0f);
		// Position
		AnimationCurve _PositionCurve_X = AnimationCurve.Linear(0, _Go.transform.position.x, 0.3f, transform.position.x);
		AnimationCurve _PositionCurve_Y = AnimationCurve.Linear(0, _Go.transform.position.y, 0.3f, transform.position.y);

		// Clip
		AnimationClip _NewClip = new AnimationClip();
		// The Animation component plays only clips marked legacy.
		_NewClip.legacy = true;
		_NewClip.SetCurve("", typeof(Transform), "localScale.x", _ScaleCurve_X);
		_NewClip.SetCurve("", typeof(Transform), "localScale.y", _ScaleCurve_Y);

		_NewClip.SetCurve("", typeof(Transform), "position.x", _PositionCurve_X);
		_NewClip.SetCurve("", typeof(Transform), "position.y", _PositionCurve_Y);

		_Anim.AddClip(_NewClip, "test");

		_Anim.Play("test");
	}

	public void _GenerateNewClone()
	{
		_DotSpawnerRef._SpawnDot();
	}

	public void _GenerateNewCrystal()
	{
		_DotSpawnerRef._SpawnCrystal();
	}

	/// <summary>
	/// A call that finds the flag set clears it, plays the sound, waits 0.05 seconds and then flips
	/// the flag back. A call that finds the flag clear skips the sound and only flips the flag.
	/// </summary>
	private IEnumerator PlayCollectSund()
	{
		if (playCollectSound)
		{
			playCollectSound = !playCollectSound;
			Au.dio.playRandomSound(So.und.DotCollect, 1.3f);
			yield return new WaitForSeconds(0.05f);
		}

		playCollectSound = !playCollectSound;

		yield return null;
	}
}
