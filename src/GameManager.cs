/*
 * A persistent singleton that drives the game lifecycle. StartGame re-enables audio and resets
 * ChallengeManager, and _Revive resumes the current run. _GameOver and _GameWon stop play, mute
 * the mixer, submit the stored highscore to the Google Play leaderboard and choose the game-over
 * menu. On a death, HandleDeathNumber weighs crystal gifts, a revive offer, rewarded videos and
 * interstitials against the death counts. The challenge check runs at the end unless a revive was
 * offered.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager _instance = null;

	public bool _startGame;
	public bool _gameRunning;
	public bool _isRevive;
	public bool _challengeCheck;
	public bool _isMagnetOn;
	public GameObject player;
	[SerializeField]
	public static int deathCount;
	/// <summary>
	/// Once true, HandleDeathNumber offers no further revive.
	/// </summary>
	public bool showedRevive;

	void Awake()
	{
		if (_instance == null)
		{
			//If I am the first instance, make me the Singleton
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} else
		{
			//If a Singleton already exists and you find
			//another reference in scene, destroy it!
			DestroyImmediate (_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad (gameObject);
		}
		// Requests a rewarded ad up front so one can be available when the game-over menu is
		// built.
		Heyzap.HZIncentivizedAd.Fetch ();
	}


	void Start ()
	{
		// immediately start game
		StartGame();


	}

	public void StartGame ()
	{
		_startGame = true;
		_gameRunning = true;
		_isRevive = false;

		Au.dio.UpdateMixer (true); // important! reenables mixer!
		Au.dio.playSound (So.und.GameStart);
		// Reset reloads the goal and clears the in-game flag, so challenge progress can be counted
		// once in the new game.
		ChallengeManager._instance.Reset ();
	}

	public void _OnPlayerInteraction ()
	{
		// hide ui text
		UIManager._instance._HideInstructionText ();
	}

	public void _Revive ()
	{

		_isRevive = true;
		_gameRunning = true;
		// Undoes the increment from HandleDeathNumber, so a revived death does not count toward
		// the ad schedule.
		deathCount--;
		Au.dio.UpdateMixer (true); // important! reenables mixer!
		Au.dio.playSound (So.und.GameStart);
		UIManager._instance._ShowGameOverMenu (true, GameOverButton.Restart, 0, false);
		UIManager._instance._ShowGameplayUI (true);
		player.GetComponent<PointGrabber> ().PlayerRevive ();
		player.transform.localPosition = new Vector3 (0, 0, 0);

	}

	public void _GameOver ()
	{
		_gameRunning = false;
		Au.dio.playSound (So.und.GameOver);
		Au.dio.UpdateMixer (false);
		HandleDeathNumber ();
		SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(GlobalManager._instance.GoogleLeaderboardID, LocalPlayerPrefs._instance.Highscore, string.Empty);
	}
	public void _GameWon ()
	{
		_gameRunning = false;
		Au.dio.playSound (So.und.GameStart);
		Au.dio.UpdateMixer (false);
		HandleGameWon ();
		SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.SubmitScoreById(GlobalManager._instance.GoogleLeaderboardID, LocalPlayerPrefs._instance.Highscore, string.Empty);
	}

	void HandleGameWon ()
	{
		AnalyticsGameOver ();
		// A win always runs the game-over challenge check, after the restart menu is shown.
		_challengeCheck = true;
		//restart is deafult. if you want a custom behavior, do it here.
		UIManager._instance._ShowGameOverMenu (false, GameOverButton.Restart, 0, true);
		HandleChallenges (_challengeCheck);
	}

	void HandleDeathNumber ()
	{
		AnalyticsGameOver ();
		deathCount++;
		LocalPlayerPrefs._instance.DeathCounter = deathCount;
		int _tempDeathCount = deathCount;
		bool _showRestart = false;

		_challengeCheck = true;

		//enable banner after the first death
		if (_tempDeathCount == 1 && LocalPlayerPrefs._instance.AdsRemoved != true)
		{
			Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions() { Position = "bottom" });
		}

		bool _canShowAds = false;
		if (Heyzap.HZIncentivizedAd.IsAvailable () || Heyzap.HZInterstitialAd.IsAvailable ())
		{
			_canShowAds = true;
		}


		//give crystals
		if (_showRestart != true)
		{
			// Gifts follow the persisted TotalDeaths, not this session's count. The initial gift
			// leaves the stored bonus at the initial value, and later gifts, one every
			// Free_Crystal_Gift_After_Normal_Rounds deaths, count down from it, clamped up to the
			// minimum. E.g. initial 50, decrease 10 and minimum 20 give 40, 30, 20, 20.
			if (LocalPlayerPrefs._instance.TotalDeaths == GlobalManager._instance.Free_Crystal_Gift_After_Initial_Rounds)
			{
				Debug.Log ("give initial bonus");
				UIManager._instance._ShowGameOverMenu (false, GameOverButton.Gift, GlobalManager._instance.Free_Crystal_Gift_Initial_Value, false); 
				_showRestart = true;
				LocalPlayerPrefs._instance.CrystalBonusValue = LocalPlayerPrefs._instance.CrystalBonusValue - GlobalManager._instance.Free_Crystal_Gift_Decrease_Value;
				LocalPlayerPrefs._instance.CrystalBonusValue = GlobalManager._instance.Free_Crystal_Gift_Initial_Value;
			}
			else if (LocalPlayerPrefs._instance.TotalDeaths % GlobalManager._instance.Free_Crystal_Gift_After_Normal_Rounds == 0 && LocalPlayerPrefs._instance.TotalDeaths != 0)
			{
				Debug.Log ("give bonus after"+LocalPlayerPrefs._instance.TotalDeaths.ToString()+"  rounds");
				LocalPlayerPrefs._instance.CrystalBonusValue = LocalPlayerPrefs._instance.CrystalBonusValue - GlobalManager._instance.Free_Crystal_Gift_Decrease_Value;
				if (LocalPlayerPrefs._instance.CrystalBonusValue < GlobalManager._instance.Free_Crystal_Gift_Minimum_Value)
				{
					LocalPlayerPrefs._instance.CrystalBonusValue = GlobalManager._instance.Free_Crystal_Gift_Minimum_Value;
				}
				if (LocalPlayerPrefs._instance.CrystalBonusValue == 0)
				{
					LocalPlayerPrefs._instance.CrystalBonusValue = GlobalManager._instance.Free_Crystal_Gift_Minimum_Value;
				}
				UIManager._instance._ShowGameOverMenu (false, GameOverButton.Gift, LocalPlayerPrefs._instance.CrystalBonusValue, false); 
				_showRestart = true;
			}
		}


		//show revive at certain score
		if (_canShowAds == true)
		{
			
			// A revive is offered once, when an ad can be shown and the score reaches the minimum;
			// the challenge check is then skipped because the run may continue.
			if (ScoreManager._instance._GetCurrentScore () >= GlobalManager._instance.Minimum_Revive_Score && showedRevive != true)
			{
				if (_tempDeathCount % GlobalManager._instance.Show_Video_After_Games == 0 || _tempDeathCount % GlobalManager._instance.Show_Intestitial_After_Games == 0)
				{
					UIManager._instance._deaths.text = "Deaths: " + deathCount.ToString () + " show r/i, but revive";
				} 
				else
				{
					UIManager._instance._deaths.text = "Deaths: " + deathCount.ToString () + " show revive";
				}

				showedRevive = true;

				_challengeCheck = false;
				UIManager._instance._ShowGameOverMenu (false, GameOverButton.Revive, 0, false);
				_showRestart = true;
			}

			//show rewarded video on every n-th game, before the interstitial
			if (_tempDeathCount % GlobalManager._instance.Show_Video_After_Games == 0 && (_showRestart == false))
			{
				Debug.Log ("Show Rewarded");
				UIManager._instance._deaths.text = "Deaths: " + deathCount.ToString () + " show rewarded";
				UIManager._instance._ShowGameOverMenu (false, GameOverButton.VideoReward, GlobalManager._instance.Video_Crystal_Reward, false);
				_showRestart = true;
			} 
			else if (_tempDeathCount % GlobalManager._instance.Show_Intestitial_After_Games == 0 && (_showRestart == false))
			{
				Debug.Log ("Show interstitials");
				if(LocalPlayerPrefs._instance.AdsRemoved != true)
				{
					UIManager._instance._deaths.text = "Deaths: " + deathCount.ToString () + " show interstitial";
					MyAdManager._instance._ShowInterstitial ();
				}
				_ResetDeathCount ();
			}
		}

		// With nothing else shown, a tattoo unlock is offered if it is affordable and not
		// everything is unlocked, else a plain restart.
		if (_showRestart != true)
		{
			if (LocalPlayerPrefs._instance.AllEmojisUnlocked == false && LocalPlayerPrefs._instance.Crystals >= GlobalManager._instance.Tatoo_Price)
			{
				UIManager._instance._ShowGameOverMenu (false, GameOverButton.UnlockTattoo, 0, false);
			} 
			else
			{
				UIManager._instance._ShowGameOverMenu (false, GameOverButton.Restart, 0, false);
			}
		}

		HandleChallenges (_challengeCheck);
	}

	/// <summary>
	/// Passing false skips the game-over challenge check entirely.
	/// </summary>
	public void HandleChallenges (bool shouldICheck)
	{

		if (shouldICheck != true)
		{
			return;
		}


		_challengeCheck = true;
		ChallengeManager._instance.CheckCurrentChallenge (true);
	}

	public void _ResetDeathCount ()
	{
		deathCount = 0;
	}

	void AnalyticsGameOver ()
	{
		int _score = ScoreManager._instance._GetCurrentScore ();
		int _place = ScoreManager._instance.GameoverPlace;
		CustomAnalyticsEvents._instance.OnGameEnd (_score, _place);
	}
}
