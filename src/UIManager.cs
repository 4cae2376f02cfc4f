/*
 * Drives the in-game and game-over interface through one persistent instance. During play it shows
 * score, crystals and timer. On game over it picks which buttons to show from a GameOverButton
 * value and the player's death counts. Button handlers lead into ads, scene loads, social sharing
 * and crystal rewards; the rewarded-video handlers set isReviveReward before requesting the ad, so
 * _RewarededVideosuccess can later choose between reviving and paying _currentCrystalReward.
 * _ShowGameOverMenu records the score and reward that the later share, gift and video handlers
 * use, so it must run before them, and every change to the crystal total here passes through
 * _UpdateCrystals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SA.Common.Models;
using Heyzap;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Static handle used by other code and by the reward methods here; Awake makes the newest
    /// instance the one it points to.
    /// </summary>
    public static UIManager _instance;

    [Header("Gameplay Components")]
    public GameObject _crystalsPanel;
    public GameObject _timerPanel;
    public GameObject _scorePanel;
    public GameObject _enemyScoreBoard;
    public GameObject _challengeSlider;
    public Text _textScore;
    public Text _gamePlayInstructionText;
    public Text challengeTitle;
    public Text challengeDescription;

    [Header("Buttons")]
    public Button _replayButton;
    public Button _reviveButton;
    public Button _videoRewardButton;
    public Button _replayButtonSmall;
    public Button _likeButton;
    public Button _shareButton;
    public Button _giftButton;
    public Button _unlockButton;
    public Button _playWihtNewButton;
    public Button _noThanksButton;
    public GameObject _showRewardsButton;
    public Image testSquare;

    [Header("Game Over Components")]
    public GameObject _gameOverPanel;
    public GameObject _challengesPanel;
    [SerializeField]
    private GameObject _unlockEmojiPanel;
    [SerializeField]
    private Image _newEmojiImage;
    public Text _currentScore;
    public Text _bestScore;
    public Text _gameOverTitle;
    /// <summary>
    /// Score cached at game over. The share-result handlers compare it with the share-reward
    /// minimum and then zero it, so one game earns the share reward at most once while that minimum
    /// is above zero.
    /// </summary>
    public int _currentScoreValue;

	public GameObject _GOScreenshot;
    public Text _deaths;

    /// <summary>
    /// Chooses what a successful rewarded video pays for: true means revive, false means crystals.
    /// Both click handlers set it before the ad is requested.
    /// </summary>
    private bool isReviveReward = false;

    /// <summary>
    /// Position written by _ShowGameOverMenu and possibly replaced by ShowKS; ScreenPixels reports
    /// it.
    /// </summary>
    public float promoX;
    public float promoY;

    /// <summary>
    /// Crystal amount offered for the current game over, set by _ShowGameOverMenu or
    /// _OnClickNoThanks and paid out by the gift and video handlers.
    /// </summary>
    public int _currentCrystalReward;

    /// <summary>
    /// Set by OnApplicationPause. The social-link coroutines clear it, try the app link, then read
    /// it one second later.
    /// </summary>
    private bool mIsAppLeft;

	public Texture2D screenshot;

    /// <summary>
    /// A later instance replaces the earlier one: the old object is destroyed immediately, and this
    /// one becomes _instance and survives scene loads.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(_instance.gameObject);
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void Update()
    {
        // Pressing R on a keyboard runs the same revive path as the button, including the
        // ad-availability check.
        if (Input.GetKeyDown(KeyCode.R))
        {
            _OnClickRevive();
        }
    }

    private void Start()
    {
        _SetGameModeInstruction();
        // Adding zero changes nothing stored; it only fills the crystal label from the saved total
        // at startup.
        _UpdateCrystals(0);
    }

    public string ScreenInches()
    {
        string info;

        // The pixel diagonal divided by dots per inch gives inches. For example, 1080x1920 has a
        // diagonal of about 2203 px, which is about 5.0 inches at 440 dpi. Screen.dpi is 0 when
        // Unity cannot read it, and the float division then yields Infinity.
        float widthSquared = Screen.width * Screen.width;
        float heightSquared = Screen.height * Screen.height;
        float diag = widthSquared + heightSquared;
        diag = Mathf.Sqrt(diag);

        float diagnInch = (diag / Screen.dpi);

		info = string.Format("Sceen: width: {0}, height: {1}, diagonal: {2}", Screen.width, Screen.height, diagnInch);

        return info;
    }

    public string ScreenPixels()
    {
		// Reports the stored promoX and promoY, not the live screen size, so it shows the last
		// placement made by _ShowGameOverMenu or ShowKS.
		string info = string.Format("Sceen: width: {0}, height: {1}", promoX, promoY);
        return info;
    }

    // Set the instructions text depending on the game mode
    public void _SetGameModeInstruction()
    {
        _gamePlayInstructionText.gameObject.SetActive(true);
        _gamePlayInstructionText.text = GlobalConstantManager._instance.ENDLESS_MODE_INSTRUCTION_TEXT;
    }

    // Update the score on the panel
    public void _UpdateScore(string _score)
    {
        _textScore.text = _score;
    }

    // Update crystals collected
    public void _UpdateCrystals(int crystals)
    {
        // The delta may be negative, since UnlockNewEmoji passes the price negated, and no bound
        // is applied here. The label is the first Text found under the crystals panel.
        LocalPlayerPrefs._instance.Crystals += crystals;
        Text crystalsText = _crystalsPanel.GetComponentInChildren<Text>();
        crystalsText.text = LocalPlayerPrefs._instance.Crystals.ToString();
    }

    // Hide the instructions text
    public void _HideInstructionText()
    {
        // ignoreTimeScale is false, so the half-second fade follows Time.timeScale and stalls
        // while the scale is 0.
        _gamePlayInstructionText.CrossFadeAlpha(0, 0.5f, false);
        _ShowGameplayUI(true); // Show the Gameplay UI: Score 
    }

    // Involved in multiple processes 
    public void _ShowGameOverMenu(
        bool setInactive = true, GameOverButton bttn = GameOverButton.Restart, 
        int crystalReward = 0, bool isGameWon = false)
    {
        // Animate game over instruction
        _gamePlayInstructionText.gameObject.GetComponent<Animator>().enabled = true;

        // Cached for the share-result handlers; the two text fields read ScoreManager again.
        _currentScoreValue = ScoreManager._instance._GetCurrentScore();
        _currentScore.text = ScoreManager._instance._GetCurrentScore().ToString();
        _bestScore.text = ScoreManager._instance._GetBestScore().ToString();

        // Kept so the video, gift and share flows can pay it out after this method returns.
        _currentCrystalReward = crystalReward;

        if(isGameWon){
            _gameOverTitle.text = "YOU WON!!!";
        }else{
            _gameOverTitle.text = "GAME OVER";
        }

        // The divisions are integer divisions done before the float assignment: a 1080x1920 screen
        // gives promoX 540 + 270 = 810 and promoY 960. The Restart and default branches may
        // replace these through ShowKS.
        promoX = Screen.width / 2 + Screen.width / 4;
        promoY = Screen.height / 2;

        _ShowGameplayUI(false); // Prevent the Gameplay UI: Score 

        _crystalsPanel.SetActive(true);
        // setInactive true, the default, keeps the game-over panel hidden and shows the enemy
        // score board; false does the reverse.
        _gameOverPanel.SetActive(!setInactive);
        _enemyScoreBoard.SetActive(setInactive);

        // Hidden up front so that only the Revive branch ends with No Thanks visible.
        _noThanksButton.gameObject.SetActive(false);

        // Each branch switches only the buttons it names; every other button keeps whatever state
        // it already had.
        switch (bttn)
        {

            case GameOverButton.Revive:

                // Restarts the FillUpTimer on the revive button and offers No Thanks beside it.
                // The small replay button is hidden, so the choice is revive or decline.
                _reviveButton.GetComponent<FillUpTimer>()._Inititalize();
                _noThanksButton.gameObject.SetActive(true);

                _replayButtonSmall.gameObject.SetActive(false);

            break;

            case GameOverButton.VideoReward:

                _videoRewardButton.gameObject.SetActive(true);
                // With a reward of 25 the label reads "+25".
                _videoRewardButton.GetComponentInChildren<Text>().text = "+" + _currentCrystalReward.ToString();
                _replayButtonSmall.gameObject.SetActive(true);

                _replayButton.gameObject.SetActive(false);
                _giftButton.gameObject.SetActive(false);
                _showRewardsButton.gameObject.SetActive(false);
                _unlockButton.gameObject.SetActive(false);

                _noThanksButton.gameObject.SetActive(false);

            break;

            case GameOverButton.Restart:

                _replayButton.gameObject.SetActive(true);
                _replayButtonSmall.gameObject.SetActive(false);
                _unlockButton.gameObject.SetActive(false);

                // May move promoX and promoY when the death counts qualify.
                ShowKS();

            break;

            case GameOverButton.Gift:

                _giftButton.gameObject.SetActive(true);
                _replayButtonSmall.gameObject.SetActive(true);

                _replayButton.gameObject.SetActive(false);
                _videoRewardButton.gameObject.SetActive(false);
                _showRewardsButton.gameObject.SetActive(false);
				_unlockButton.gameObject.SetActive(false);

            break;

            case GameOverButton.UnlockTattoo:

				_unlockButton.gameObject.SetActive(true);
                _replayButtonSmall.gameObject.SetActive(true);

                _giftButton.gameObject.SetActive(false);
                _replayButton.gameObject.SetActive(false);
                _videoRewardButton.gameObject.SetActive(false);

                _showRewardsButton.gameObject.SetActive(false);

            break;

            default:

            // Same layout as Restart, used for any other enum value.
            _replayButton.gameObject.SetActive(true);
            _replayButtonSmall.gameObject.SetActive(false);

            _noThanksButton.gameObject.SetActive(false);

            ShowKS();

            break;
        }

    }

    public void _ShowChallengeSlider(string TitleText, string DescText)
    {
        _challengeSlider.GetComponent<Animator>().SetBool("Play", false);
            
        challengeTitle.text = TitleText;
        challengeDescription.text = DescText;

        _challengeSlider.GetComponent<Animator>().SetBool("Play", true);

    }

    private void ShowKS()
    {
        // Applies only when DeathCounter is exactly 1 and TotalDeaths is at least 3; otherwise
        // promoX and promoY keep the values _ShowGameOverMenu set.
        if (LocalPlayerPrefs._instance.DeathCounter == 1 && LocalPlayerPrefs._instance.TotalDeaths >= 3)
        {
			// Android, and displays 641 pixels wide or less, also keep the earlier values.
			if (Application.platform == RuntimePlatform.Android)
			{
				return;
			}

			if (Screen.currentResolution.width <= 641)
			{
				return;
			}
		
            float offsetX = 120;
            float offsetY = 0;

            // The offsets grow with display width. Because 1125 is also above 1000, the
            // exact-match check after this one overrides it. For 1125x2436: promoX = 562 - 305 =
            // 257 and promoY = 406 - 110 = 296. For a 720-wide display: promoX = 360 - 120 = 240.
            if (Screen.currentResolution.width > 1000)
            {
                offsetX = 250;
            }
            if(Screen.currentResolution.width == 1125)
            {
                offsetX = 305;
                offsetY = 110;
            }
            // Uses integer halving and thirding on Screen.currentResolution, not on the
            // Screen.width that _ShowGameOverMenu used.
            promoX = Screen.currentResolution.width /2 - offsetX;
            promoY = Screen.currentResolution.height / 2 / 3 - offsetY;

        } 
    }

    // Show the Gameplay UI: Score & Crystals
    public void _ShowGameplayUI(bool show)
    {
        _crystalsPanel.SetActive(show);
        // With ROUND_TIME 0 the timer panel stays hidden even when show is true.
        if (GlobalConstantManager._instance.ROUND_TIME == 0)
        {
            _timerPanel.SetActive(false);
        }
        else
        {
            _timerPanel.SetActive(show);
        }
        _scorePanel.SetActive(show);
    }

    /// <summary>
    /// Hides the four main game-over action buttons; the small replay, gift, rewards and No Thanks
    /// buttons are left as they are.
    /// </summary>
    private void disableButtons()
    {
		// Change UI
		_unlockButton.gameObject.SetActive(false);
		_videoRewardButton.gameObject.SetActive(false);
		_replayButton.gameObject.SetActive(false);
        _reviveButton.gameObject.SetActive(false);
    }
    private void disableButtonsForVideo()
    {
        // Change UI
        _unlockButton.gameObject.SetActive(false);
        _videoRewardButton.gameObject.SetActive(false);
        _replayButton.gameObject.SetActive(false);
        _reviveButton.gameObject.SetActive(false);
    }

    public void GoHome()
    {
		// This method has no fallback, so a SceneFadeInOut instance must exist.
		SceneFadeInOut._instance._LoadScene("HOME");
    }

    public void _OnClickHome()
    {
        Au.dio.playSound(So.und.UiButtonClick);
        
        // Cleared so the next round can offer a revive again.
        GameManager._instance.showedRevive = false; // reset

        // Reset the pooling
        ObjectPooling.instance.dispose("BASE_DOT");
        ObjectPooling.instance.dispose("DOT_CRYSTAL");
        ObjectPooling.instance.dispose("DOT_MAGNET");

        // Home Scene
        if (SceneFadeInOut._instance != null)
        {
            SceneFadeInOut._instance._LoadScene("HOME");
        }
        else
        {
            // Without the fade helper, the scene is loaded directly by name.
            SceneManager.LoadScene("HOME");
        }
        
    }

    public void _OnClickReplay()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        GameManager._instance.showedRevive = false; // reset

        // Hides the action buttons so they cannot be pressed again while the scene loads.
        disableButtons();

        // Gameplay Scene
        if (SceneFadeInOut._instance != null)
        {
            SceneFadeInOut._instance._LoadScene("GAMEPLAY");
        }
        else
        {
            // The fallback reloads the active scene by build index, whereas the fade path loads
            // GAMEPLAY by name.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void _OnClickRevive()
    {
        // Checks ad availability first. When no ad is ready, the player gets a native message and
        // the game-over layout is left unchanged.
        if (HZIncentivizedAd.IsAvailable())
        {
            CustomAnalyticsEvents._instance.OnButtonClick("revive");
            Au.dio.playSound(So.und.UiButtonClick);

            // Set before the ad is requested, so that _RewarededVideosuccess routes to revive.
            isReviveReward = true;

            MyAdManager._instance._ShowRewardedVideo();
            disableButtons();
        }
        else
        {
            AndroidMessage.Create("Rewarded Video", "No Rewarded Video Ads available. Try later.");
        }
    }

    public void _OnClickReward()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            CustomAnalyticsEvents._instance.OnButtonClick("rewarded_video");
            disableButtons();
            Au.dio.playSound(So.und.UiButtonClick);

            // False routes a successful video to the crystal payout instead.
            isReviveReward = false;

            MyAdManager._instance._ShowRewardedVideo();
        }
        else
        {
            AndroidMessage.Create("Rewarded Video", "No Rewarded Video Ads available. Try later.");
        }
    }

    /// <summary>
    /// On the crystal path, resets the death count and shows the reward layout with the video
    /// button still on. It then pays _currentCrystalReward through a coroutine that brings the
    /// video button back after two seconds.
    /// </summary>
    public void _RewarededVideosuccess()
    {
        if(isReviveReward)
        {
            GameManager._instance._Revive();
        }
        else
        {
            GameManager._instance._ResetDeathCount();
            ShowRewardsScreenForVideo();
            StartCoroutine(GiveRepeatingRewardToPlayer(_currentCrystalReward));
        }
    }

    /// <summary>
    /// After telling the player, falls back to the plain restart layout.
    /// </summary>
    public void _RewarededVideoFailed()
    {
        AndroidMessage.Create("Rewarded Video", "Sorry, something went wrong. Please check your internet connection.");

        _replayButton.gameObject.SetActive(true);
        _replayButtonSmall.gameObject.SetActive(false);
        _unlockButton.gameObject.SetActive(false);

        _noThanksButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses what replaces the revive offer once it is declined. For example, with
    /// Free_Crystal_Gift_After_Initial_Rounds at 3 and Free_Crystal_Gift_After_Normal_Rounds at 5,
    /// TotalDeaths 3 takes the first branch, 10 the second, and 7 the restart branch. The modulo
    /// needs a nonzero normal interval, because integer % by zero throws.
    /// </summary>
    public void _OnClickNoThanks()
    {
        CustomAnalyticsEvents._instance.OnButtonClick("no_thanks");
        _reviveButton.gameObject.SetActive(false);
        _noThanksButton.gameObject.SetActive(false);

        // Tested first, so the initial gift wins even when the count is also a multiple of the
        // normal interval.
        if(LocalPlayerPrefs._instance.TotalDeaths == GlobalManager._instance.Free_Crystal_Gift_After_Initial_Rounds)
        {
            // Resets the stored bonus to the initial value, which the normal-interval branch reads
            // on later declines.
            LocalPlayerPrefs._instance.CrystalBonusValue = GlobalManager._instance.Free_Crystal_Gift_Initial_Value;

            _giftButton.gameObject.SetActive(true);
            _replayButtonSmall.gameObject.SetActive(true);

            _replayButton.gameObject.SetActive(false);
            _videoRewardButton.gameObject.SetActive(false);
            _showRewardsButton.gameObject.SetActive(false);
            _unlockButton.gameObject.SetActive(false);

            _currentCrystalReward = GlobalManager._instance.Free_Crystal_Gift_Initial_Value;
        }
        else if(LocalPlayerPrefs._instance.TotalDeaths % GlobalManager._instance.Free_Crystal_Gift_After_Normal_Rounds == 0
               && LocalPlayerPrefs._instance.TotalDeaths != 0)
        {
            // Raises the stored bonus to at least the configured minimum: with a minimum of 20, a
            // stored 12 becomes 20 and a stored 30 stays 30.
            if (LocalPlayerPrefs._instance.CrystalBonusValue < GlobalManager._instance.Free_Crystal_Gift_Minimum_Value)
            {
                LocalPlayerPrefs._instance.CrystalBonusValue = GlobalManager._instance.Free_Crystal_Gift_Minimum_Value;
            }
            if (LocalPlayerPrefs._instance.CrystalBonusValue == 0)
            {
                LocalPlayerPrefs._instance.CrystalBonusValue = GlobalManager._instance.Free_Crystal_Gift_Minimum_Value;
            }

            _giftButton.gameObject.SetActive(true);
            _replayButtonSmall.gameObject.SetActive(true);

            _replayButton.gameObject.SetActive(false);
            _videoRewardButton.gameObject.SetActive(false);
            _showRewardsButton.gameObject.SetActive(false);
            _unlockButton.gameObject.SetActive(false);

            // The normal gift pays the stored bonus, not the initial value.
            _currentCrystalReward = LocalPlayerPrefs._instance.CrystalBonusValue;
        }
        else
        {
            // Show the Restart Button
            _replayButton.gameObject.SetActive(true);
            ShowKS();
        }

        // Runs whichever branch was taken above.
        GameManager._instance.HandleChallenges(true);
    }

    public void _OnClickLikeFB()
    {
        CustomAnalyticsEvents._instance.OnButtonClick("fb_like");
        Au.dio.playSound(So.und.UiButtonClick);
        StartCoroutine(OpenFacebookAndroid());
    }

    public void _OnClickLikeTW()
    {
        Au.dio.playSound(So.und.UiButtonClick);
        StartCoroutine(OpenTwitter());
    }

    public void _OnClickLikeInstagram()
    {
        CustomAnalyticsEvents._instance.OnButtonClick("instagram");
        Au.dio.playSound(So.und.UiButtonClick);
        StartCoroutine(OpenInstagram());
    }

    /// <summary>
    /// Unity calls this both on pause and on resume, and either call marks the app as left.
    /// </summary>
    void OnApplicationPause(bool inIsPause)
    {    
        mIsAppLeft = true;
    }

    /// <summary>
    /// Tries the native app link first and waits one second of scaled time. It opens the web page
    /// only if no pause callback arrived in that second, which means the app link did not take the
    /// player out of the game. The flag is cleared at both ends so the next attempt starts fresh.
    /// </summary>
    IEnumerator OpenFacebookAndroid()
    {
        mIsAppLeft = false;
        Application.OpenURL("fb://page/100000000000000");
        yield return new WaitForSeconds(1f);

        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("http://www.facebook.com/sampleplaystudio");
        }
    }

    /// <summary>
    /// Same app-then-web pattern as OpenFacebookAndroid, using a profile link.
    /// </summary>
    IEnumerator OpenFacebook()
    {
        mIsAppLeft = false;
        Application.OpenURL("fb://profile/100000000000000");
        yield return new WaitForSeconds(1f);

        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("http://www.facebook.com/sampleplaystudio");
        }
    }

    /// <summary>
    /// Same pattern: the app scheme first, then the web page if the game was not paused within one
    /// second.
    /// </summary>
    IEnumerator OpenInstagram()
    {
        mIsAppLeft = false;
        Application.OpenURL("instagram://user?username=sampleplaystudio");
        yield return new WaitForSeconds(1f);

        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("https://www.instagram.com/sampleplaystudio");
        }
    }

    /// <summary>
    /// Same app-first, web-fallback pattern, driven by mIsAppLeft.
    /// </summary>
    IEnumerator OpenTwitter()
    {
        mIsAppLeft = false;
        Application.OpenURL("twitter:///user?screen_name=sampleplaystudio"); // Open the app

        yield return new WaitForSeconds(1f);

        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("https://twitter.com/sampleplaystudio"); // Open the browser
        }
    }

    /// <summary>
    /// Both the iOS and the Android share paths run on every click, in that order, and each message
    /// carries the score read at click time.
    /// </summary>
    public void _OnClickShare()
    {
		CustomAnalyticsEvents._instance.OnButtonClick("share");

        Au.dio.playSound(So.und.UiButtonClick);

		// Message for sharing on iOS
		string iosMessage = "OMG! I scored " + ScoreManager._instance._GetCurrentScore().ToString() + " points in #CHARG.IO! Can you beat my score? https://itunes.apple.com/app/charg-io/id0000000000";
		SocialPosting(iosMessage);
		Debug.Log(iosMessage);

		// Message for sharing on ANDROID
		string androidMessage = "OMG! I scored " + ScoreManager._instance._GetCurrentScore().ToString() + " points in #CHARG.IO! Can you beat my score? https://play.google.com/store/apps/details?id=com.example.chargiogame";
		SocialPostingAndroid(androidMessage);
    }

    void SocialPostingAndroid(string text)
    {
        AndroidSocialGate.StartShareIntent("Charg.io", text, string.Empty);
    }

    void SocialPosting(string text)
    {
        // Passes the screenshot field as the image that goes with the text.
        IOSSocialManager.Instance.ShareMedia(text, screenshot);
    }

    /// <summary>
    /// A success pays the share reward only when the score cached at game over reaches
    /// Min_Score_For_Share_Reward, for example 80 against a minimum of 50. The cache is zeroed
    /// after success and failure alike, so a second success for the same game pays nothing while
    /// the minimum is above zero.
    /// </summary>
    public void HandleOnFacebookPostResult(Result res)
    {
        if(res.IsSucceeded)
        {
            if(_currentScoreValue >= GlobalManager._instance.Min_Score_For_Share_Reward)
            {
                _replayButton.gameObject.SetActive(false);
                GiveRewardRewardToPlayer(GlobalManager._instance.Crystal_Reward_For_Sharing_Score);
            }
        }
        else
        {
            AndroidMessage.Create("Share on Facebook", "Post Failed :(");
        }
        _currentScoreValue = 0;
    }

    /// <summary>
    /// Same rule as the Facebook handler, with its own failure message.
    /// </summary>
    public void HandleOnInstagramPostResult(Result res)
    {
        if (res.IsSucceeded)
        {
            if (_currentScoreValue >= GlobalManager._instance.Min_Score_For_Share_Reward)
            {
                _replayButton.gameObject.SetActive(false);
                GiveRewardRewardToPlayer(GlobalManager._instance.Crystal_Reward_For_Sharing_Score);
            }
        }
        else
        {
            AndroidMessage.Create("Post on Instagram", "Post Failed :(");
        }
        _currentScoreValue = 0;
    }

    /// <summary>
    /// Same rule as the Facebook handler, with its own failure message.
    /// </summary>
    public void HandleOnTwitterPostResult(Result res)
    {
        if (res.IsSucceeded)
        {
            if (_currentScoreValue >= GlobalManager._instance.Min_Score_For_Share_Reward)
            {
                _replayButton.gameObject.SetActive(false);
                GiveRewardRewardToPlayer(GlobalManager._instance.Crystal_Reward_For_Sharing_Score);
            }
        }
        else
        {
            AndroidMessage.Create("Post on Twitter", "Post Failed :(");
        }
        _currentScoreValue = 0;
    }

    public void _OnclickOpenShop()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        // Like GoHome, this needs a SceneFadeInOut instance to exist.
        SceneFadeInOut._instance._LoadScene("SHOP");
    }

    public void _OnClickGift()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        // The rewards layout is shown first, because the payout then writes the "+ value" label on
        // it.
        ShowRewardsScreen();

        GiveRewardRewardToPlayer(_currentCrystalReward);
    }

	public void _OnClickUnlockTattoo()
	{
		Au.dio.playSound(So.und.UiButtonClick);

		UnlockNewEmoji();
	}

    // Activated in the close button
    public void _OnClickCloseEmojiUnlock()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        // After the unlock panel closes, the full-size replay button is the only game-over action
        // left visible.
        _unlockEmojiPanel.SetActive(false);

        _showRewardsButton.gameObject.SetActive(false);
        _replayButtonSmall.gameObject.SetActive(false);

        _replayButton.gameObject.SetActive(true);
        _videoRewardButton.gameObject.SetActive(false);
        _reviveButton.gameObject.SetActive(false);
        _giftButton.gameObject.SetActive(false);
        _unlockButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads HOME like _OnClickHome but only hides buttons first; showedRevive and the object pools
    /// are left as they are.
    /// </summary>
    public void _OnClickGoHome()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        disableButtons();
        

        // Go Home Scene
        if (SceneFadeInOut._instance != null)
        {
            SceneFadeInOut._instance._LoadScene("HOME");
        }
        else
        {
            SceneManager.LoadScene("HOME");
        }
    }

    public void _OnClickPlayWithNew()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        // Makes the most recent unlock the selected tattoo before the gameplay scene loads, so the
        // new round starts with it.
        LocalPlayerPrefs._instance.SelectedTattoo = LocalPlayerPrefs._instance.LastEmojiUnlocked;

        // Gameplay Scene
        if (SceneFadeInOut._instance != null)
        {
            SceneFadeInOut._instance._LoadScene("GAMEPLAY");
        }
        else
        {
            SceneManager.LoadScene("GAMEPLAY");
        }
    }

    /// <summary>
    /// Layout after a gift: the small replay button and the rewards label are visible and every
    /// other action button is hidden.
    /// </summary>
    private void ShowRewardsScreen()
    {
        _showRewardsButton.gameObject.SetActive(true);
        _replayButtonSmall.gameObject.SetActive(true);

        _replayButton.gameObject.SetActive(false);
        _videoRewardButton.gameObject.SetActive(false);
        _reviveButton.gameObject.SetActive(false);
        _giftButton.gameObject.SetActive(false);
        _unlockButton.gameObject.SetActive(false);

        Debug.Log("ShowRewardsScreen");
    }

    /// <summary>
    /// Differs from ShowRewardsScreen only in keeping the video reward button visible.
    /// </summary>
    private void ShowRewardsScreenForVideo()
    {
        _showRewardsButton.gameObject.SetActive(true);
        _replayButtonSmall.gameObject.SetActive(true);

        _replayButton.gameObject.SetActive(false);
        _videoRewardButton.gameObject.SetActive(true);
        _reviveButton.gameObject.SetActive(false);
        _giftButton.gameObject.SetActive(false);
        _unlockButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows "+ value" (for example "+ 25") in place of the video button and credits the crystals
    /// at once. After two seconds of scaled time, it swaps the label back out for the video button.
    /// </summary>
    IEnumerator GiveRepeatingRewardToPlayer(int value)
    {
        Au.dio.playSound(So.und.CrystalReward);

        _showRewardsButton.gameObject.SetActive(true);
        _showRewardsButton.GetComponentInChildren<Text>().text = string.Format("+ {0}", value);
        _videoRewardButton.gameObject.SetActive(false);

        _instance._UpdateCrystals(value);

        yield return new WaitForSeconds(2f);

        _showRewardsButton.gameObject.SetActive(false);
        _videoRewardButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike the coroutine version, the "+ value" label stays up and the video button stays
    /// hidden.
    /// </summary>
    private void GiveRewardRewardToPlayer(int value)
    {
        Au.dio.playSound(So.und.CrystalReward);

        _showRewardsButton.gameObject.SetActive(true);
        _videoRewardButton.gameObject.SetActive(false);
        _showRewardsButton.GetComponentInChildren<Text>().text = string.Format("+ {0}", value);

        _instance._UpdateCrystals(value);
    }

    /// <summary>
    /// Credits crystals without showing the amount and leaves the video button visible.
    /// </summary>
    private void GiveVideoRewardToPlayer(int value)
    {
        Au.dio.playSound(So.und.CrystalReward);

        _showRewardsButton.gameObject.SetActive(false);
        _videoRewardButton.gameObject.SetActive(true);

        _instance._UpdateCrystals(value);
    }

	/// <summary>
	/// The random unlock runs first so that LastEmojiUnlocked names the new item when the sprite is
	/// looked up, and the price is taken through _UpdateCrystals as a negative delta.
	/// LastEmojiUnlocked must be a valid index into _tattoosList.
	/// </summary>
	private void UnlockNewEmoji()
	{
		disableButtons();

        LocalPlayerPrefs._instance.UnlockRandomEmoji();
        _UpdateCrystals (-GlobalManager._instance.Tatoo_Price);

        // Set the Unlock Emoji image in the panel
        _newEmojiImage.sprite = TattooManager._instance._tattoosList[LocalPlayerPrefs._instance.LastEmojiUnlocked]._tattooSprite;
        _unlockEmojiPanel.SetActive(true);
	}

    /// <summary>
    /// Turning the panel off and then on again makes Unity run OnDisable and OnEnable on its
    /// components even if it was already showing, so it refreshes on every call.
    /// </summary>
    public void ShowChallenges()
    {
        _challengesPanel.SetActive(false);
        _challengesPanel.SetActive(true);
    }

}
