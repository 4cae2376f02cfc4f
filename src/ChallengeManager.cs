/*
 * Tracks the player's current challenge. It reads that challenge's goal from an XML asset, keyed
 * by the persisted challenge id, then checks the goal against ScoreManager totals both during play
 * and at game over. Progress is kept in LocalPlayerPrefs as a total step count and a
 * consecutive-row count. A full completion advances the id, clears both counts and reloads the
 * goal data, while a partial one only updates the UI. Reset must run before any check
 * (GameManager.StartGame calls it) so the goal fields and the once-per-game in-game flag are
 * fresh.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class ChallengeManager : MonoBehaviour {

	/// <summary>
	/// Singleton handle: Awake makes the newest instance the live one and destroys the previous
	/// instance's GameObject.
	/// </summary>
	public static ChallengeManager _instance;
	public TextAsset xmlRawChallenges;
	public int goalId;
	public string goalDescription = string.Empty;
	public string goalItem = string.Empty;
	/// <summary>
	/// The total the item must reach; for "place" it is the worst acceptable finishing place when
	/// goalMaxAmount is 0.
	/// </summary>
	public int goalMinAmount;
	/// <summary>
	/// A value above 0 turns on the upper limit and moves all counting for the goal to game over; 0
	/// means no upper limit.
	/// </summary>
	public int goalMaxAmount;
	/// <summary>
	/// Number of qualifying games needed in total; takes precedence over goalRows when both are
	/// above 0.
	/// </summary>
	public int goalSteps;
	/// <summary>
	/// Number of qualifying games needed in a row; a failing game at game over resets the row count
	/// to 0.
	/// </summary>
	public int goalRows;
	public int totalChallenges;
	public string previousGoalDescription = string.Empty;
	public bool challengeComplete;
	public bool challengePartComplete;
	/// <summary>
	/// Set once an in-game check has counted progress, so the same game is not counted again;
	/// cleared only by Reset.
	/// </summary>
	bool stopChecking;

	void Awake()
	{
		if (_instance == null)
		{
			//If I am the first instance, make me the Singleton
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			//If a Singleton already exists and you find
			//another reference in scene, destroy it!
			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
		Reset ();
	}

	/// <summary>
	/// Clears the completion flags and re-reads the goal for the persisted challenge id.
	/// </summary>
	public void Reset()
	{
		challengeComplete = false;
		challengePartComplete = false;
		stopChecking = false;
		GetChallengeData ();
	}

	public void GetChallengeData()
	{
		string xmlData = xmlRawChallenges.text;
		var currentChallenge = LocalPlayerPrefs._instance.CurrentChallengeId;
		XmlDocument doc = new XmlDocument ();
		// A null resolver stops the loader from fetching external DTDs or entities referenced by
		// the text.
		doc.XmlResolver = null;
		doc.Load (new StringReader (xmlData));
		//find count of Challenge tags
		totalChallenges = doc.SelectNodes ("Challenges/Challenge").Count;

		//collect goal data
		var xmlPath = "Challenges/Challenge[@id='" + currentChallenge + "']";
		// Selects the Challenge element whose id attribute equals the persisted id; with no match
		// the loop does not run and the previous goal values stay, and with several matches the
		// last one wins.
		XmlNodeList xmlGoals = doc.SelectNodes (xmlPath);
		foreach (XmlNode node in xmlGoals)
		{
			
			// SelectSingleNode returns null for a missing attribute, so a challenge lacking any of
			// these seven attributes throws when its InnerXml is read below.
			XmlNode xmlId = node.SelectSingleNode ("@id");
			XmlNode xmlDescription = node.SelectSingleNode ("@description");
			XmlNode xmlItem = node.SelectSingleNode ("@goal_item");
			XmlNode xmlMinItemAmount = node.SelectSingleNode ("@min_amount");
			XmlNode xmlMaxItemAmount = node.SelectSingleNode ("@max_amount");
			XmlNode xmlSteps = node.SelectSingleNode ("@steps");
			XmlNode xmlRows = node.SelectSingleNode ("@rows");

			goalId = int.Parse (xmlId.InnerXml);
			// Keeps the outgoing description before it is overwritten; when ChallengeComplete
			// loads the next challenge, this holds the one just solved.
			previousGoalDescription = goalDescription;
			goalDescription = xmlDescription.InnerXml.ToString ();
			goalItem = xmlItem.InnerXml.ToString ();
			goalMinAmount = int.Parse (xmlMinItemAmount.InnerXml);
			goalMaxAmount = int.Parse (xmlMaxItemAmount.InnerXml);
			goalSteps = int.Parse (xmlSteps.InnerXml);
			goalRows = int.Parse (xmlRows.InnerXml);
		}
	}

	/// <summary>
	/// GameManager.HandleChallenges calls this with isGameOver true; the in-game form returns early
	/// for goals with a maximum and otherwise counts at most once per game.
	/// </summary>
	public void CheckCurrentChallenge(bool isGameOver = false)
	{
		bool hasMaxItem = goalMaxAmount > 0;

		// game over. check complete
		if (isGameOver)
		{
			//check all wins and whether difficulty challenge
			switch (goalItem)
			{
			case "dots":
				int _currentScore = ScoreManager._instance._GetCurrentScore ();
				// A game below the minimum breaks a streak: the row count goes back to 0 while the
				// step count is kept.
				if (_currentScore < goalMinAmount)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = 0;
				}
				if (_currentScore >= goalMinAmount)
				{
					// Over the maximum the game counts for nothing, and the return skips the extra
					// ShowChallenges call at the end.
					if (hasMaxItem && _currentScore > goalMaxAmount)
					{
						UIManager._instance.ShowChallenges ();
						return;
					}
					
					if (goalSteps > 0)
					{
						// Goals without a maximum were already counted during play by the in-game
						// branch below, so only goals with a maximum are incremented here. The
						// check that follows still completes a goal whose count reached its target
						// mid-game. Example: goalSteps 3, count 2, maximum 0; the score reaches
						// the minimum in play, so the count becomes 3 and the slider shows. At
						// game over there is no increment, 3 == 3, and ChallengeComplete(false)
						// advances to the next challenge.
						if (goalMaxAmount > 0)
						{
							LocalPlayerPrefs._instance.CurrentChallengeCount = LocalPlayerPrefs._instance.CurrentChallengeCount + 1;
						}

						if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
					}
					else if (goalRows > 0)
					{
						if (goalMaxAmount > 0)
						{
							LocalPlayerPrefs._instance.CurrentChallengeRowCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount + 1;
						}
						
						if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
						
					}
					else
					{
						// With neither steps nor rows set, one qualifying game completes the
						// challenge; the return skips the second ShowChallenges call.
						ChallengeComplete (false);
						return;
					}
				}
				break;

			// Same rules as "dots", applied to the gem total.
			case "gems":
				int _currentGems = ScoreManager._instance._GetCurrentGems ();
				if (_currentGems < goalMinAmount)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = 0;
				}
				if (_currentGems >= goalMinAmount)
				{
					if (hasMaxItem && _currentGems > goalMaxAmount)
					{
						UIManager._instance.ShowChallenges ();
						return;
					}
					if (goalSteps > 0)
					{
						if (goalMaxAmount > 0)
						{
							LocalPlayerPrefs._instance.CurrentChallengeCount =LocalPlayerPrefs._instance.CurrentChallengeCount+ 1;
						}
						if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
					}
					else if (goalRows > 0)
					{
						if (goalMaxAmount > 0)
						{
							LocalPlayerPrefs._instance.CurrentChallengeRowCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount + 1;
						}
						
						if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
						{
							ChallengeComplete (false);
						} 
						else
						{
							ChallengeComplete (true);
						}
					}
					else
					{
						ChallengeComplete (false);
						return;
					}
				}
				break;

			// Same rules as "dots", applied to the enemy count.
			case "enemies":
				int _currentEnemies = ScoreManager._instance._GetCurrentEnemies ();
				if (_currentEnemies < goalMinAmount)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = 0;
				}
				if (_currentEnemies >= goalMinAmount)
				{
					if (hasMaxItem && _currentEnemies > goalMaxAmount)
					{
						UIManager._instance.ShowChallenges ();
						return;
					}
					if (goalSteps > 0)
					{
						if (goalMaxAmount > 0)
						{
							LocalPlayerPrefs._instance.CurrentChallengeCount = LocalPlayerPrefs._instance.CurrentChallengeCount + 1;
						}
						if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
					}
					else if (goalRows > 0)
					{
						if (goalMaxAmount > 0)
						{
							LocalPlayerPrefs._instance.CurrentChallengeRowCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount + 1;
						}
						
						if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
					}
					else
					{
						ChallengeComplete (false);
						return;
					}
				}
				break;

			// Lower places are better, and the target is goalMaxAmount when set, else
			// goalMinAmount. E.g. with minimum 3 and maximum 0, a finish of 2 counts and a finish
			// of 4 resets the row count.
			case "place":
				int _currentPlace = ScoreManager._instance.GameoverPlace;
				int _goalPlace = goalMinAmount;
				if (hasMaxItem)
				{
					_goalPlace = goalMaxAmount;
				}
				if (_currentPlace > _goalPlace)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = 0;
				}
				if (_currentPlace <= _goalPlace)
				{
					if (goalSteps > 0)
					{
						// Place is never counted in play, so every qualifying game increments here
						// whatever the maximum.
						LocalPlayerPrefs._instance.CurrentChallengeCount++;

						if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
					}
					else if (goalRows > 0)
					{
						LocalPlayerPrefs._instance.CurrentChallengeRowCount++;

						if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
						{
							ChallengeComplete (false);
						}
						else
						{
							ChallengeComplete (true);
						}
					}
					else
					{
						ChallengeComplete (false);
						return;
					}
				}
				break;

			default:
				Debug.Log ("Select correct challenge goal! " + goalItem + " doesn't exist.");
				UIManager._instance.ShowChallenges ();
				break;
			}
			// Every game-over path that ends in break arrives here, so the challenge UI is shown
			// even when the game did not qualify.
			UIManager._instance.ShowChallenges ();
			return;
		}

		// Goals with a maximum are judged only at game over, where the over-maximum check runs.
		if (goalMaxAmount > 0)
		{
			return;
		}

		// After one in-game success this game, further calls do nothing until Reset.
		if (stopChecking)
		{
			return;

		}

		// game not over
		switch (goalItem)
		{
		case "dots":
			int currentScore = ScoreManager._instance._GetCurrentScore ();
			// In play only reaching the minimum matters; a miss changes nothing, since row resets
			// happen at game over.
			if (currentScore >= goalMinAmount)
			{
				if (goalSteps > 0)
				{
					LocalPlayerPrefs._instance.CurrentChallengeCount = LocalPlayerPrefs._instance.CurrentChallengeCount + 1;

					if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
					{
						InGameChallengeComplete (false);
					}
					else
					{
						InGameChallengeComplete (true);
					}
				}
				else if (goalRows > 0)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount + 1;

					if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
					{
						InGameChallengeComplete (false);
					}
					else
					{
						InGameChallengeComplete (true);
					}
				}
				else
				{
					InGameChallengeComplete (false);
				}
			}
			break;
		case "gems":
			int currentGems = ScoreManager._instance._GetCurrentGems ();
			if (currentGems >= goalMinAmount)
			{
				if (goalSteps > 0)
				{
					LocalPlayerPrefs._instance.CurrentChallengeCount = LocalPlayerPrefs._instance.CurrentChallengeCount + 1;

					if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
					{
						InGameChallengeComplete (false);
					}
					else
					{
						InGameChallengeComplete (true);
					}
				}
				else if (goalRows > 0)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount + 1;

					if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
					{
						InGameChallengeComplete (false);
					}
					else
					{
						InGameChallengeComplete (true);
					}
				}
				else
				{
					InGameChallengeComplete (false);
				}
			}
			break;

		case "enemies":
			int currentEnemies = ScoreManager._instance._GetCurrentEnemies ();
			if (currentEnemies >= goalMinAmount)
			{
				if (goalSteps > 0)
				{
					LocalPlayerPrefs._instance.CurrentChallengeCount = LocalPlayerPrefs._instance.CurrentChallengeCount + 1;
					if (LocalPlayerPrefs._instance.CurrentChallengeCount == goalSteps)
					{
						InGameChallengeComplete (false);
					}
					else
					{
						InGameChallengeComplete (true);
					}
				}
				else if (goalRows > 0)
				{
					LocalPlayerPrefs._instance.CurrentChallengeRowCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount + 1;
					if (LocalPlayerPrefs._instance.CurrentChallengeRowCount == goalRows)
					{
						InGameChallengeComplete (false);
					}
					else
					{
						InGameChallengeComplete (true);
					}
				}
				else
				{
					InGameChallengeComplete (false);
				}
			}
			break;

		case "place":
			//do nothing while game in progress
			break;

		default:
			Debug.Log ("Select correct challenge goal! " + goalItem + " doesn't exist.");
			break;
		}
	}

	/// <summary>
	/// A full completion reports the solved id to analytics before incrementing it, zeroes both
	/// counters and loads the next goal. A partial one only sets the flags, and both end by
	/// refreshing the challenge UI.
	/// </summary>
	void ChallengeComplete(bool isChallengePart = false)
	{
		challengeComplete = !isChallengePart;
		challengePartComplete = isChallengePart;
		if (challengeComplete)
		{
			//analytics
			CustomAnalyticsEvents._instance.OnChallengeSolved(LocalPlayerPrefs._instance.CurrentChallengeId);
			LocalPlayerPrefs._instance.CurrentChallengeId = LocalPlayerPrefs._instance.CurrentChallengeId + 1;
			LocalPlayerPrefs._instance.CurrentChallengeCount = 0;
			LocalPlayerPrefs._instance.CurrentChallengeRowCount = 0;
			// The reload reads the new id, so the goal fields now describe the next challenge.
			GetChallengeData ();
		}
		UIManager._instance.ShowChallenges();
	}

	/// <summary>
	/// Shows the slider mid-game without advancing the id, which only happens at game over.
	/// Example: goalId 4, goalRows 3 and a row count of 1 give "Challenge 4: 1/3 complete!".
	/// </summary>
	void InGameChallengeComplete(bool isChallengePart = false)
	{
		stopChecking = true;
		challengeComplete = !isChallengePart;
		challengePartComplete = isChallengePart;
		var description = "Challenge " + goalId + " complete!";
		if (challengePartComplete)
		{
			int currentCount;
			int totalCount;
			// Rows take precedence for the progress text, while the checks above prefer steps; the
			// two agree whenever only one is set.
			if (goalRows > 0)
			{
				currentCount = LocalPlayerPrefs._instance.CurrentChallengeRowCount;
				totalCount = goalRows;
			}
			else
			{
				currentCount = LocalPlayerPrefs._instance.CurrentChallengeCount;
				totalCount = goalSteps;
			}
			description = "Challenge " + goalId + ": " + currentCount + "/" + totalCount + " complete!"; 
		}
		UIManager._instance._ShowChallengeSlider (description, goalDescription);
	}
}
