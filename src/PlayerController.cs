/*
 * Aims and launches the player's body as a singleton. Between shots the Rigidbody2D spins, and its
 * direction flips after each launch. Holding a touch charges force, shown on a fill image. Update
 * turns touch phases into the flags _IsMouseDown, _shouldShoot and _shouldHoldTap, and
 * HandleCharging acts on them: it freezes the body while charging and launches through
 * _AddForceToPlayer on release or at full charge. MouseClicked, MouseDragged and ReleaseMouse give
 * a separate drag-to-aim path. Setup reads tuning values from GlobalConstantManager, picks the
 * emoji sprite from the saved selection and resets the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; the other scripts here reach the player through it.
	/// </summary>
	public static PlayerController _instance;

	public Image _ImageForceProgress;

	public GameObject playerEmoji;

	public int _CurrentColorIndex;

	public Sprite _PlayerEmojiSprite;

	private float _minForce;

	private float _maxForce;

	private float _rotateSpeed;

	private float _chargePower;

	private Rigidbody2D _PlayerRigidbody2D;

	private SpriteRenderer _ArrowSpriteRendere;

	/// <summary>
	/// Makes GameManager's first-interaction call happen once per instance.
	/// </summary>
	private bool isPlayerMoved;

	private float _forceStrength;

	/// <summary>
	/// Spin direction between shots; each launch flips it.
	/// </summary>
	private bool _isPositive = true;

	public bool _IsMouseDown;

	private bool _isTapped;

	public bool _shouldShoot;

	public bool _shouldHoldTap;

	public bool _slingShotEnabled = true;

	public bool didClick;

	public bool didDrag;

	Vector2 mouseStartPosition;
	Vector2 mouseDragPosition;
	Vector2 mouseEndPosition;

	float ballVelocityX;
	float ballVelocityY;

	public float constantSpeed;

	Audio chargeSound;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// A newer instance wins: the old object is destroyed immediately, and this one is kept
			// across scene loads.
			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		_PlayerRigidbody2D = GetComponent<Rigidbody2D>();
		// The arrow must be the first child and carry a SpriteRenderer; _InitializePlayerDot
		// colours it.
		_ArrowSpriteRendere = transform.GetChild(0).GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start()
	{
		_InitializePlayerDot();
		// _minForce is only loaded inside _InitializePlayerDot, so that call has to come first.
		_forceStrength = _minForce;
	}

	void Update()
	{
		_HandleUserTap();

		HandleCharging();
	}

	void HandleCharging()
	{
		// While not charging, the body turns at _rotateSpeed degrees per second, in the direction
		// _isPositive selects.
		if (_isPositive)
		{
			if (!_IsMouseDown)
				_PlayerRigidbody2D.MoveRotation(_PlayerRigidbody2D.rotation + _rotateSpeed * Time.deltaTime);
		}
		else if (!_isPositive)
		{
			if (!_IsMouseDown)
				_PlayerRigidbody2D.MoveRotation(_PlayerRigidbody2D.rotation - _rotateSpeed * Time.deltaTime);
		}

		if (_IsMouseDown)
		{
			if (!_shouldShoot)
			{
				// Charge grows per frame, not per second. Example: with _minForce 10, _maxForce 50
				// and _chargePower 1, the bar fills after 40 frames.
				_forceStrength += _chargePower;

				_FillForceImage(_forceStrength / _maxForce);

				// Zeroing velocity and freezing all constraints holds the body still while it
				// charges.
				_PlayerRigidbody2D.velocity = Vector2.zero;
				_PlayerRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
			}
		}

		// Releasing the touch fires with whatever force has built up, then resets the charge.
		if (_IsMouseDown && _shouldShoot)
		{
			_PlayerRigidbody2D.constraints = RigidbodyConstraints2D.None;
			_AddForceToPlayer(_forceStrength);
			// unfill
			_UnfillForceImage();
			// reset _ForceStrength value
			_forceStrength = _minForce;

			_IsMouseDown = false;
			_shouldShoot = false;
		}

		else if (_forceStrength >= _maxForce)
		{
			// Full charge fires without waiting for release. It also clears _shouldHoldTap, so the
			// later Ended touch does not request a second shot.
			if (_IsMouseDown)
			{
				_PlayerRigidbody2D.constraints = RigidbodyConstraints2D.None;
				_AddForceToPlayer(_forceStrength);
				// unfill
				_UnfillForceImage();
				// reset _ForceStrength value
				_forceStrength = _minForce;

				_IsMouseDown = false;
				_shouldShoot = false;
				_shouldHoldTap = false;
			}
		}

	}

	// Handle user tap state
	void _HandleUserTap()
	{
		// Only the first touch is read. Began starts a hold and the charge sound, Stationary keeps
		// charging, and Ended during a hold requests a shot for HandleCharging.
		if(Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				_shouldHoldTap = true;
				_IsMouseDown = true;
				// The sound is kept so that _AddForceToPlayer can stop it at launch.
				chargeSound = Au.dio.playSound(So.und.PlayerCharge, 0.2f);
			}
		}

		if(_shouldHoldTap == true && Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				_IsMouseDown = true;

			}

		}

		if (_IsMouseDown == true && _shouldHoldTap == true && Input.touchCount > 0)
		{

			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				_shouldShoot = true;

				_shouldHoldTap = false;
			}

		}
	}

	//////////////// CLICK DRAG TEST ///////////////////////////


	public void MouseClicked()
	{
		// Records where the drag starts. With the menu's stop-on-tap option, the body also freezes
		// until ReleaseMouse.
		mouseStartPosition = Input.mousePosition;
		didClick = true;

		if(MainMenuUIManager._instance._StopOnTap)
		{
			Debug.Log("Freeze");
			_PlayerRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
		}

	}


	public void MouseDragged()
	{
		didDrag = true;
		mouseDragPosition = Input.mousePosition;

		float velX = mouseDragPosition.x - mouseStartPosition.x;
		float velY = mouseDragPosition.y - mouseStartPosition.y;

		// A zero vertical drag is nudged to 0.01, so a drag straight left gives an angle just
		// under 180 rather than exactly 180.
		if (velY == 0)
		{
			velY = 0.01f;
		}

		// Drag angle in degrees; adding 180 turns the body away from the drag. Example: dragging
		// straight down gives -90, so the body faces 90, upward.
		float finalAngle = 180 / Mathf.PI * Mathf.Atan2(velY, velX);
		Debug.Log(finalAngle);
		// Force is ten times the drag length in screen pixels, so a 5 pixel drag gives 50.
		_forceStrength = Vector2.Distance(mouseStartPosition, mouseDragPosition) * 10;


		// Drags too short to reach _minForce neither turn the body nor fill the bar.
		if (_forceStrength >= _minForce)
		{

			_PlayerRigidbody2D.transform.rotation = Quaternion.Euler(0, 0, finalAngle+180);
            _FillForceImage(_forceStrength / _maxForce);
        }

	}

	public void ReleaseMouse()
	{
		mouseEndPosition = Input.mousePosition;

		ballVelocityX = mouseStartPosition.x - mouseEndPosition.x;
		ballVelocityY = mouseStartPosition.y - mouseEndPosition.y;

		_PlayerRigidbody2D.constraints = RigidbodyConstraints2D.None;

		// Force is clamped into the range _minForce to _maxForce before the launch.
		if (_forceStrength < _minForce)
		{
			_forceStrength = _minForce;
		}

		if (_forceStrength > _maxForce)
		{
			_forceStrength = _maxForce;
		}

		_AddForceToPlayer(_forceStrength);

        // unfill
        _UnfillForceImage();

	    _forceStrength = _minForce;

		_IsMouseDown = false;
		_shouldShoot = false;
		didClick = false;
		didDrag = false;
	}


	////////////////////////////////////////////////////////////
	// Add Force to the PLayer
	public void _AddForceToPlayer(float _recievedForceStrength)
	{
		// get variable for audio level
		float volumeLevel = _recievedForceStrength / GlobalConstantManager._instance.MAX_FORCE_VALUE_FOR_DOT / 2;
		// Stop charge sound
		if (chargeSound != null) { chargeSound.Stop(); }
		// Play shoot sound
		Au.dio.playSound(So.und.PlayerMove, volumeLevel);

		// Invoke dot movement
		if (!isPlayerMoved)
		{
			// Only the first launch of this instance notifies GameManager.
			GameManager._instance._OnPlayerInteraction();
			isPlayerMoved = true;
		}

		// Clearing velocity first makes each launch independent of the body's current motion.
		_PlayerRigidbody2D.velocity = Vector2.zero;

		// Add force to the player
		_PlayerRigidbody2D.AddRelativeForce(Vector2.right * _recievedForceStrength);
		// flip positive
		_isPositive = !_isPositive;
	}

	// Fill FillAmount of Image
	public void _FillForceImage(float _Progress)
	{
		// Values above 1 are ignored, so the bar keeps its last value instead of being written
		// past full.
		if (_Progress <= 1)
		{
			_ImageForceProgress.fillAmount = _Progress;
		}
	}

	public void _UnfillForceImage()
	{
		_ImageForceProgress.fillAmount = 0;
	}


	/// <summary>
	/// Loads the force range, spin speed and charge rate, so it must run before any charging. A
	/// SelectedTattoo of -3, -2 or -1 picks the _defaultCharacter, _fb_RewardCharacter or
	/// _instagram_RewardCharacter sprite; any other value indexes _tattoosList.
	/// </summary>
	public void _InitializePlayerDot()
	{
		_minForce = GlobalConstantManager._instance.MIN_FORCE_VALUE_FOR_DOT;
		_maxForce = GlobalConstantManager._instance.MAX_FORCE_VALUE_FOR_DOT;
		_rotateSpeed = GlobalConstantManager._instance.ARROW_ROTATING_SPEED;
		_chargePower = GlobalConstantManager._instance.CHARGE_POWER;

		// set default progress bar color
		_ImageForceProgress.color = GlobalConstantManager._instance._Colors[0].Color_Value;
		// set default arrow color
		_ArrowSpriteRendere.color = GlobalConstantManager._instance._Colors[1].Color_Value;
		// Select random _CurrentColorIndex
		_CurrentColorIndex = UnityEngine.Random.Range(3, 7);

		// Assign emoji
		// Default
		if(LocalPlayerPrefs._instance.SelectedTattoo == -3)
		{
			_PlayerEmojiSprite = TattooManager._instance._defaultCharacter._tattooSprite;
		}
		// FB_Reward
		else if (LocalPlayerPrefs._instance.SelectedTattoo == -2)
		{
			_PlayerEmojiSprite = TattooManager._instance._fb_RewardCharacter._tattooSprite;
		}
		// Insta_Reward
		else if (LocalPlayerPrefs._instance.SelectedTattoo == -1)
		{
			_PlayerEmojiSprite = TattooManager._instance._instagram_RewardCharacter._tattooSprite;
		}
		// Regular
		else
		{
			_PlayerEmojiSprite = TattooManager._instance._tattoosList[LocalPlayerPrefs._instance.SelectedTattoo]._tattooSprite;
		}

		playerEmoji.GetComponent<SpriteRenderer>().sprite = _PlayerEmojiSprite;
		// Change name in the leaderboard
		ScoreBoard._instance._UpdateLeaderboard(LocalPlayerPrefs._instance.PlayerName, 1);
		// Reset Score
		ResetScore();
		//Change Color at the start
		_SetRandomColor();
	}

	/// <summary>
	/// Clears ScoreManager's scores and pushes the resulting score to the leaderboard under the
	/// saved player name.
	/// </summary>
	public void ResetScore()
	{
		// Reset ScoreManager score
		ScoreManager._instance.ResetScores();

		// Display Current Score
		int score = ScoreManager._instance._GetCurrentScore();
		ScoreBoard._instance._UpdateLeaderboard(LocalPlayerPrefs._instance.PlayerName, score);
	}
	// Update Score
	public void _Updatescore()
	{
		// Increase Score
		ScoreManager._instance._IncreaseScore(1);

		// display score
		int score = ScoreManager._instance._GetCurrentScore();
		ScoreBoard._instance._UpdateLeaderboard(LocalPlayerPrefs._instance.PlayerName, score);
	}
	// Invoked to decrease max speed value on collecting a point
	public void _DecreaseMaxSpeed()
	{
		_maxForce = _maxForce - GlobalConstantManager._instance.DECREASE_FORCE_VALUE_PER_DOT;

		// Each point lowers the maximum force, but never below half of MAX_FORCE_VALUE_FOR_DOT.
		// Example: with 100 and a step of 5, it goes 95, 90 and so on, stopping at 50.
		if (_maxForce < GlobalConstantManager._instance.MAX_FORCE_VALUE_FOR_DOT / 2)
		{
			_maxForce = GlobalConstantManager._instance.MAX_FORCE_VALUE_FOR_DOT / 2;
		}

		// This also removes any freeze left from charging or stop-on-tap.
		_PlayerRigidbody2D.constraints = RigidbodyConstraints2D.None;
	}



	// Invoked to change the Color state of the game
	public void _SetRandomColor()
	{
		// Replaces the index with RandomnessManager's pick; _GetCurrentPlayerColor returns this
		// value.
		_CurrentColorIndex = RandomnessManager._instance._GetRandomColor();
	}
	// Return the Current  Color state of the game
	public int _GetCurrentPlayerColor()
	{
		return _CurrentColorIndex;
	}
}
