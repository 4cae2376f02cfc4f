using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// Persistent singleton that mirrors saved progress and settings in fields; every setter writes
/// through to PlayerPrefsElite immediately.
/// </summary>
public class LocalPlayerPrefs : MonoBehaviour
{
	public static LocalPlayerPrefs _instance = null;

	/// <summary>
	/// Static and never saved, so it survives scene loads but goes back to 0 on restart and in
	/// setupVars.
	/// </summary>
	private static int lastEmojiUnlocked;

	/// <summary>
	/// Static so it outlives scene reloads and duplicate instances. It is 0 only until the first
	/// UpdateVars finishes, which limits the session increment to once per run.
	/// </summary>
	private static int sessionChecker;

	private int crystals;



	private int highscore;

	private int session;

	private int deathCounter;

	private int totalDeaths;

	private int gamesPlayed;

	private string language;



	private bool sounds;

	private bool vibrate;

	private int crystalBonusValue;

	private int selectedTattoo;

	private int[] unlockedEmojis;

	private int tattooPrice;

	private string playerName;

	private bool allEmojisUnlocked;

	private bool fbemojiUnlocked;

	private bool instagramEmojiUnlocked;

	private bool adsRemoved;

	private int challId;

	private int totalDotsEaten;

	private int totalEmiesKilled;

	private int challRowCount, challCount;

	private int[] mission_1;

	void Awake ()
	{
		//Check of there is any thing related to secure keys.
		if (!GameObject.Find ("SecureKeysManager")) {
			Debug.Log ("SecureKeysManager does't exist");
		} else if (PlayerPrefsElite.key.Length < 1) {
			Debug.Log ("keys does't exist");
		}


		if (_instance != null) {
			DestroyImmediate (gameObject);
			return;
		} else {
			
			_instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
		setupVars ();
	}

	/// <summary>
	/// Fields must hold defaults before UpdateVars, because its fallback branches save the current
	/// field values.
	/// </summary>
	void setupVars ()
	{
		crystals = 0;
		highscore = 0;
		session = 0;
		deathCounter = 0;
		totalDeaths = 0;
		gamesPlayed = 0;
		language = "en";

		sounds = true;
		vibrate = true;
		crystalBonusValue = 50;
		// Kept until the first emoji unlock, when UnlockRandomEmoji replaces it.
		selectedTattoo = -3;
		lastEmojiUnlocked = 0;
		tattooPrice = 100;
		playerName = "guest";

		allEmojisUnlocked = false;
		fbemojiUnlocked = false;
		instagramEmojiUnlocked = false;
		adsRemoved = false;
		totalDotsEaten = 0;
		totalEmiesKilled = 0;

		challId = 1;
		challRowCount = 0;
		challCount = 0;

		UpdateVars ();
	}

	//If vari is not stored we store it with default value
	//Here this function will make sure about all vars
	void UpdateVars ()
	{
		if (PlayerPrefsElite.VerifyInt ("highscore"))
			highscore = PlayerPrefsElite.GetInt ("highscore");
		else
			PlayerPrefsElite.SetInt ("highscore", highscore);

		if (PlayerPrefsElite.VerifyInt ("crystals"))
			crystals = PlayerPrefsElite.GetInt ("crystals");
		else
			PlayerPrefsElite.SetInt ("crystals", crystals);

		if (PlayerPrefsElite.VerifyInt ("crystalBonusValue"))
			crystalBonusValue = PlayerPrefsElite.GetInt ("crystalBonusValue");
		else
			PlayerPrefsElite.SetInt ("crystalBonusValue", crystalBonusValue);


		// The field keeps the count from before this run while storage gets one more. Stored 4
		// gives Session 4 and saves 5; with nothing stored, Session stays 0 and 1 is saved.
		if (sessionChecker == 0) {
			if (PlayerPrefsElite.VerifyInt ("sessions")) {
				session = PlayerPrefsElite.GetInt ("sessions");
				PlayerPrefsElite.SetInt ("sessions", session + 1);
			} else
				PlayerPrefsElite.SetInt ("sessions", session + 1);
		}

		if (PlayerPrefsElite.VerifyInt ("deathCounter"))
			deathCounter = PlayerPrefsElite.GetInt ("deathCounter");
		else
			PlayerPrefsElite.SetInt ("deathCounter", deathCounter);


		//Total deaths
		if (PlayerPrefsElite.VerifyInt ("totalDeaths"))
			totalDeaths = PlayerPrefsElite.GetInt ("totalDeaths");
		else
			PlayerPrefsElite.SetInt ("totalDeaths", totalDeaths);

		if (PlayerPrefsElite.VerifyBoolean ("sounds"))
			sounds = PlayerPrefsElite.GetBoolean ("sounds");
		else
			PlayerPrefsElite.SetBoolean ("sounds", sounds);

		if (PlayerPrefsElite.VerifyBoolean ("vibrate"))
			vibrate = PlayerPrefsElite.GetBoolean ("vibrate");
		else
			PlayerPrefsElite.SetBoolean ("vibrate", vibrate);

		if (PlayerPrefsElite.VerifyInt ("selectedTattoo"))
			selectedTattoo = PlayerPrefsElite.GetInt ("selectedTattoo");
		else
			PlayerPrefsElite.SetInt ("selectedTattoo", selectedTattoo);


		//player name
		if (PlayerPrefsElite.VerifyString ("playerName"))
			playerName = PlayerPrefsElite.GetString ("playerName");
		else {
			// Random.Range with ints excludes the maximum, so names run from guest_1000 to
			// guest_99998.
			playerName = RandomPlayerName ();
			PlayerPrefsElite.SetString ("playerName", playerName);
		}
		//Unlocking Emojis


		if (PlayerPrefsElite.VerifyArray ("unlockedEmojis")) {
			unlockedEmojis = PlayerPrefsElite.GetIntArray ("unlockedEmojis");

			//Check if new tattoos are there 
			EmojiCheck ();
		} else
			EmojiCheck (false);

		if (PlayerPrefsElite.VerifyBoolean ("allEmojisUnlocked"))
			allEmojisUnlocked = PlayerPrefsElite.GetBoolean ("allEmojisUnlocked");
		else
			PlayerPrefsElite.SetBoolean ("allEmojisUnlocked", allEmojisUnlocked);

		if (PlayerPrefsElite.VerifyBoolean ("fbemojiUnlocked"))
			fbemojiUnlocked = PlayerPrefsElite.GetBoolean ("fbemojiUnlocked");
		else
			PlayerPrefsElite.SetBoolean ("fbemojiUnlocked", fbemojiUnlocked);

		if (PlayerPrefsElite.VerifyBoolean ("instagramEmojiUnlocked"))
			instagramEmojiUnlocked = PlayerPrefsElite.GetBoolean ("instagramEmojiUnlocked");
		else
			PlayerPrefsElite.SetBoolean ("instagramEmojiUnlocked", instagramEmojiUnlocked);

		if (PlayerPrefsElite.VerifyBoolean ("adsRemoved"))
			adsRemoved = PlayerPrefsElite.GetBoolean ("adsRemoved");
		else
			PlayerPrefsElite.SetBoolean ("adsRemoved", adsRemoved);

		if (PlayerPrefsElite.VerifyString ("language"))
			language = PlayerPrefsElite.GetString ("language");
		else
			PlayerPrefsElite.SetString ("language", "en");


		if (PlayerPrefsElite.VerifyInt ("totalDotsEaten"))
			totalDotsEaten = PlayerPrefsElite.GetInt ("totalDotsEaten");
		else
			PlayerPrefsElite.SetInt ("totalDotsEaten", totalDotsEaten);

		// The key spelling must stay as is, or existing saves are no longer found.
		if (PlayerPrefsElite.VerifyInt ("totalenEmiesKilled"))
			totalEmiesKilled = PlayerPrefsElite.GetInt ("totalenEmiesKilled");
		else
			PlayerPrefsElite.SetInt ("totalenEmiesKilled", totalEmiesKilled);


		if (PlayerPrefsElite.VerifyInt ("challId"))
			challId = PlayerPrefsElite.GetInt ("challId");
		else
			PlayerPrefsElite.SetInt ("challId", challId);

		if (PlayerPrefsElite.VerifyInt ("challRowCount"))
			challRowCount = PlayerPrefsElite.GetInt ("challRowCount");
		else
			PlayerPrefsElite.SetInt ("challRowCount", challRowCount);

		if (PlayerPrefsElite.VerifyInt ("challCount"))
			challCount = PlayerPrefsElite.GetInt ("challCount");
		else
			PlayerPrefsElite.SetInt ("challCount", challCount);
		
		//Mark this run so the session is not incremented again
		sessionChecker++;
	}

	/// <summary>
	/// sessionChecker is already nonzero here, so the reload does not count another session. A new
	/// random name is made when none is stored.
	/// </summary>
	public void DeleteAllKeys ()
	{
		PlayerPrefs.DeleteAll ();
		setupVars ();
	}

	#region All Getters and Setters

	/// <summary>
	/// Player's highscore
	/// </summary>
	/// <value>The highscore.</value>
	public int Highscore {
		get{ 
			return highscore;
		}
		set {
			highscore = value;
			PlayerPrefsElite.SetInt ("highscore", highscore);
		}
	}

	/// <summary>
	/// Player's language
	/// </summary>
	/// <value>The language.</value>
	public string Language {
		get{
			// Reads storage on every access instead of returning the cached field.
			language = PlayerPrefsElite.GetString("language");
			return language;
		}
		set {
			language = value;
			PlayerPrefsElite.SetString ("language", language);
		}
	}

	/// <summary>
	/// Returns Total Sessions user played the game
	/// </summary>		/// <value>The session.</value>
	public int Session {
		get { 
			return session;
		}
		set {
			session = value;
			PlayerPrefsElite.SetInt ("sessions", session);
		}
	}

	/// <summary>
	/// User's total amount of crystals
	/// </summary>
	/// <value>The crystals.</value>
	public int Crystals {
		get { 
			return crystals;
		}
		set {
			crystals = value;
			PlayerPrefsElite.SetInt ("crystals", crystals);
		}
	}

	/// <summary>
	/// Counter of Deaths in current Session
	/// </summary>
	/// <value>The death counter.</value>
	public int DeathCounter {
		get { 
			return deathCounter;
		}
		// Every assignment, even to 0, also adds one to TotalDeaths.
		set {
			deathCounter = value;
			PlayerPrefsElite.SetInt ("deathCounter", deathCounter);

			//incrementing Total Deaths
			TotalDeaths++;
		}
	}

	/// <summary>
	/// Total count of deaths player has had till it crosses
	/// integrar maxvalue.
	/// </summary>
	/// <value>The total deaths.</value>
	public int TotalDeaths {
		get { 
			return totalDeaths;
		}
		set {
			totalDeaths = value;
			PlayerPrefsElite.SetInt ("totalDeaths", totalDeaths);
		}
	}

	/// <summary>
	/// player's sounds value, whether it is on or off.
	/// </summary>
	/// <value><c>true</c> if sounds; otherwise, <c>false</c>.</value>
	public bool Sounds {
		get{ 
			return sounds;
		}
		set {
			sounds = value;
			PlayerPrefsElite.SetBoolean ("sounds", sounds);
		}
	}

	/// <summary>
	/// player's vibrate value, whether it is on or off
	/// </summary>
	/// <value><c>true</c> if vibrate; otherwise, <c>false</c>.</value>
	public bool Vibrate {
		get{ 
			return vibrate;
		}
		set {
			vibrate = value;
			PlayerPrefsElite.SetBoolean ("vibrate", vibrate);
		}
	}

	/// <summary>
	/// [100] value of 1 crystal, so 50 will be 50% reduction and 200 would be 100% plus on cost.
	/// </summary>
	/// <value>The crystal bonus value.</value>
	public int CrystalBonusValue {
		get{ 
			return crystalBonusValue;
		}
		set {
			crystalBonusValue = value;
			PlayerPrefsElite.SetInt ("crystalBonusValue", crystalBonusValue);
		}
	}

	/// <summary>
	/// The currently selected tattoo
	/// </summary>
	/// <value>The selected tattoo.</value>
	public int SelectedTattoo {
		get{ 
			return selectedTattoo;
		}
		set {
			selectedTattoo = value;
			PlayerPrefsElite.SetInt ("selectedTattoo", selectedTattoo);			
		}
	}

	/// <summary>
	/// Not persisted; in this class only UnlockRandomEmoji sets it.
	/// </summary>
	public int LastEmojiUnlocked {
		get {
			return lastEmojiUnlocked;
		}
		set {
			lastEmojiUnlocked = value;
		}
	}

	/// <summary>
	/// Gets the unlocked emojis.
	/// </summary>
	/// <value>The unlocked emojis.</value>
	public int[] UnlockedEmojis {
		get{ 
			return unlockedEmojis;
		}
	}

	/// <summary>
	/// the amount user has to pay through crystals to unlock tatto
	/// </summary>
	/// <value>The tattoo price.</value>
	public int TattooPrice {
		get{ 
			return tattooPrice;
		}
	}

	public string PlayerName {
		get{ 
			return playerName;
		}set{
			playerName = value;
			//save the name locally
			PlayerPrefsElite.SetString ("playerName", playerName);
		}
	}



	public bool AllEmojisUnlocked {
		get {
			return allEmojisUnlocked;
		}
		set {
			allEmojisUnlocked = value;
			PlayerPrefsElite.SetBoolean ("allEmojisUnlocked", allEmojisUnlocked);
		}
	}

	public bool FBEmojiUnlocked {
		get {
			return fbemojiUnlocked;
		}
		// Setting either social flag refreshes TattooManager's emojis, so TattooManager._instance
		// must exist.
		set {
			fbemojiUnlocked = value;
			PlayerPrefsElite.SetBoolean ("fbemojiUnlocked", fbemojiUnlocked);
			TattooManager._instance._UpdateEmojis ();
		}
	}

	public bool InstagramEmojiUnlocked {
		get {
			return instagramEmojiUnlocked;
		}
		set {
			instagramEmojiUnlocked = value;
			PlayerPrefsElite.SetBoolean ("instagramEmojiUnlocked", instagramEmojiUnlocked);
			TattooManager._instance._UpdateEmojis ();
		}
	}

	public bool AdsRemoved {
		get {
			return adsRemoved;
		}
		set {
			adsRemoved = value;
			PlayerPrefsElite.SetBoolean ("adsRemoved", adsRemoved);
		}
	}

	#endregion


	string RandomPlayerName ()
	{
		int randomNum = Mathf.RoundToInt (UnityEngine.Random.Range (1000, 99999));
		return string.Format ("guest_{0}", randomNum);
	}


	/// <summary>
	/// Total dots user has eaten till now.
	/// </summary>
	/// <value>The total dots eaten.</value>
	public int TotalDotsEaten {
		get {
			return totalDotsEaten;
		}
		// Adds the assigned value instead of replacing it. At 10, assigning 5 gives 15, and ++
		// gives 10 + 11 = 21.
		set {
			totalDotsEaten += value;
			PlayerPrefsElite.SetInt ("totalDotsEaten", totalDotsEaten);
		}
	}

	/// <summary>
	/// The total enemies killed till now.
	/// </summary>
	/// <value>The total enemies killed.</value>
	public int TotalenEmiesKilled {
		get {
			return totalEmiesKilled;
		}
		// Same add-on-set rule as TotalDotsEaten.
		set {
			totalEmiesKilled += value;
			PlayerPrefsElite.SetInt ("totalenEmiesKilled", totalEmiesKilled);
		}
	}

	#region Challenges Logs

	public int CurrentChallengeId {
		get {
			return challId;
		}
		set {
			challId = value;
			PlayerPrefsElite.SetInt ("challId", challId);
		}
	}

	public int CurrentChallengeRowCount {
		get {
			return challRowCount;
		}
		set {
			challRowCount = value;
			PlayerPrefsElite.SetInt ("challRowCount", challRowCount);
		}
	}

	public int CurrentChallengeCount {
		get {
			return challCount;
		}
		set {
			challCount = value;
			PlayerPrefsElite.SetInt ("challCount", challCount);
		}
	}

	#endregion




	#region Unlockign emojis logic

	/// <summary>
	/// TattooManager._instance and its _tattoosList must be set before this runs. A missing array
	/// gets all zeros. A stored array shorter than the list keeps its entries, and the new ones take
	/// their tattoo's _unlockStatus, so stored 10 with a list of 12 gives 12 entries. Otherwise the
	/// stored array is kept, even if it is longer than the list.
	/// </summary>
	void EmojiCheck (bool isAlreadyCreated = true)
	{
		int allEmogiLenght = TattooManager._instance._tattoosList.Length;
		//there is no int array for unlocked emojis
		if (!isAlreadyCreated) {
			unlockedEmojis = new int[allEmogiLenght];
			for (int i = 0; i < unlockedEmojis.Length; i++) {
				unlockedEmojis [i] = 0;
			}

			PlayerPrefsElite.SetIntArray ("unlockedEmojis", unlockedEmojis);

		} else if (allEmogiLenght > unlockedEmojis.Length) {
			//there are new emojis availabe so increse the length of the array
			int[] savedEmojis = unlockedEmojis;
			unlockedEmojis = new int[allEmogiLenght];
			for (int i = 0; i < unlockedEmojis.Length; i++) {
				//checkign if emoji is unlocked or not
				if (i < savedEmojis.Length ? savedEmojis [i] == 1 : TattooManager._instance._tattoosList [i]._unlockStatus) {
					unlockedEmojis [i] = 1;
				} else {
					unlockedEmojis [i] = 0;
				}
			}
			//Saving the data 
			PlayerPrefsElite.SetIntArray ("unlockedEmojis", unlockedEmojis);
		} else {
			//Just get the array;
			unlockedEmojis = PlayerPrefsElite.GetIntArray ("unlockedEmojis");
		}


		TattooManager._instance._UpdateEmojis ();
	}

	/// <summary>
	/// Unlocks the specific emoji
	/// </summary>
	/// <param name="index">Index.</param>
	public void UnlockSpecificEmoji (int index)
	{
		// index must be within unlockedEmojis; this does not update AllEmojisUnlocked.
		unlockedEmojis [index] = 1;
		//Saving the data
		PlayerPrefsElite.SetIntArray ("unlockedEmojis", unlockedEmojis);

		TattooManager._instance._UpdateEmojis ();
	}

	/// <summary>
	/// Unlocks a random emoji that is still locked
	/// </summary>
	public void UnlockRandomEmoji ()
	{
		List<int> emojiChoices = new List<int> ();
		for (int i = 0; i < TattooManager._instance._tattoosList.Length; i++) {
			if (unlockedEmojis [i] == 0) {
				emojiChoices.Add (i);
			}
		}
		// With nothing locked, only the flag is set; nothing is unlocked or refreshed.
		if (emojiChoices.Count == 0) {
			AllEmojisUnlocked = true;
			return;
		}

		// The int overload excludes the maximum, so indices run from 0 to length minus 1. It
		// retries until it hits a slot still at 0.
		int randomNumber = Mathf.RoundToInt (UnityEngine.Random.Range (0, TattooManager._instance._tattoosList.Length));
		while (unlockedEmojis [randomNumber] == 1) {
			randomNumber = Mathf.RoundToInt (UnityEngine.Random.Range (0, TattooManager._instance._tattoosList.Length));
		}

		unlockedEmojis [randomNumber] = 1;

		//Saving the data 
		PlayerPrefsElite.SetIntArray ("unlockedEmojis", unlockedEmojis);

		LastEmojiUnlocked = randomNumber;
		//The first unlocked emoji becomes the selected one
		if (emojiChoices.Count == unlockedEmojis.Length) {
			SelectedTattoo = randomNumber;
		}



		TattooManager._instance._UpdateEmojis ();
	}

	#endregion

}
