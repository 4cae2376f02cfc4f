/*
 * Drives the main menu. On start it hides the settings panel, shows the saved player name, endless
 * best score and crystal count, and opens the name panel on a first session. The button handlers
 * load another scene through the fade helper, toggle a saved setting, or show and hide panels, and
 * each one plays the UI click sound. Switching between the main and settings panels runs button
 * animations and two iTween rotations. The panel that rotates away is deactivated by an iTween
 * completion callback into this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest menu instance. Unlike the game's other singletons, it is not
    /// kept across scene loads.
    /// </summary>
    public static MainMenuUIManager _instance;
    public Text _endlessBestScore;
    public Text _timeAttackBestScore;
    public Text _movesBestScore;
    public Text _playerName;
    public GameObject settingsPanel;
    public GameObject mainPanel;
    public GameObject mainStaticPanel;
    public GameObject playerNamePanel;
    public GameObject howToPlayPanel;
    public Text crystalsAmountText;

    [Header("ToggleSlingShot")]
    public bool _ToggleSlingShot;
    [Header("StopOnTap")]
    public bool _StopOnTap;


    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        GameObjectSetInActive(settingsPanel);
        _InitializeScore();
        crystalsAmountText.text = LocalPlayerPrefs._instance.Crystals.ToString();
        // Here a Session value of 0 marks a first launch, so the player is asked for a name before
        // anything else.
        if(LocalPlayerPrefs._instance.Session == 0)
        {
            ChangeUserName();
        }
    }

    void ChangeUserName()
    {
        playerNamePanel.SetActive(true);
    }

    public void _InitializeScore()
    {
        _playerName.text = LocalPlayerPrefs._instance.PlayerName;
        _endlessBestScore.text = $"BEST: {LocalPlayerPrefs._instance.Highscore.ToString()}";
    }

    public void _StartEndlessGame()
    {
        SceneFadeInOut._instance._LoadScene("GAMEPLAY");
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickSettings()
    {
        AnimateSettingsShow();
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickLeaderBoards()
    {
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
        Au.dio.playSound(So.und.UiButtonClick);
    }
    public void _OnClickRateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.telbetor.chargiogame");
        Au.dio.playSound(So.und.UiButtonClick);

    }

    public void _OnClickCloseSettings()
    {
        AnimateSettingsClose();
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickSound()
	{
        // Each click inverts the stored flag, so two clicks bring back the original setting.
        LocalPlayerPrefs._instance.Sounds = !LocalPlayerPrefs._instance.Sounds;
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickVibrate()
	{
        LocalPlayerPrefs._instance.Vibrate = !LocalPlayerPrefs._instance.Vibrate;
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickNoAds()
	{
        Debug.Log("No ADS");
        IAP_MANAGER.buyItemAndroid();
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickRestorePurchase()
	{
        Debug.Log("Restore iAP");
        IAP_MANAGER.buyItemAndroid();
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnclickOpenShop()
	{
       SceneFadeInOut._instance._LoadScene("SHOP");
       Au.dio.playSound(So.und.UiButtonClick);
   }

   public void _OnclickChangeName()
	{
        ChangeUserName();
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnclickOpenHowToPlay()
    {
        howToPlayPanel.SetActive(true);
        Au.dio.playSound(So.und.UiButtonClick);
    }


    public void _OnclickCloseHowToPlay()
	{
        howToPlayPanel.SetActive(false);
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickCloseChangeName()
    {
        playerNamePanel.SetActive(false);
        Au.dio.playSound(So.und.UiButtonClick);
    }

    void AnimateSettingsShow()
	{
        Debug.Log("move");
        DissappearButtons(mainPanel.transform);
        AppearButtons(settingsPanel.transform);
        // The main panel turns away over 0.4 s while the settings panel turns in over 0.6 s. When
        // the shorter tween ends, iTween calls GameObjectSetInActive by name on this object with
        // mainPanel as its argument, so that method must keep its name and its single GameObject
        // parameter.
        iTween.RotateTo(mainPanel, iTween.Hash(
             "z", -180,
             "time", 0.4,
             "easeType", iTween.EaseType.easeOutSine,
             "onComplete", "GameObjectSetInActive",
             "onCompleteParams", mainPanel,
             "onCompleteTarget", gameObject
             ));
        iTween.RotateTo(settingsPanel, iTween.Hash(
             "z", 0,
             "time", 0.6,
             "easeType", iTween.EaseType.easeOutSine
             ));
    }

    void AnimateSettingsClose()
	{
		DissappearButtons(settingsPanel.transform);
        AppearButtons(mainPanel.transform);
        iTween.RotateTo(mainPanel, iTween.Hash(
             "z", 0,
             "time", 0.6,
             "easeType", iTween.EaseType.easeOutSine
             ));
        // This mirrors the show animation: settings turns to 180 degrees and is hidden by the same
        // callback, while the main panel returns to 0.
        iTween.RotateTo(settingsPanel, iTween.Hash(
             "z", 180,
             "time", 0.4,
             "easeType", iTween.EaseType.easeOutSine,
             "onComplete", "GameObjectSetInActive",
             "onCompleteParams", settingsPanel,
             "onCompleteTarget", gameObject
             ));
    }

    void AppearButtons(Transform buttonParrent)
	{
        // The parent is activated first because the panel may have been hidden by the rotation
        // callback, and its children's animators only run while it is active.
        buttonParrent.gameObject.SetActive(true);
        foreach (Transform child in buttonParrent)
        {
            // Every direct child must carry an Animator, or GetComponent returns null and Play
            // throws. Grandchildren are optional and are animated only when they have one and are
            // active. Deeper levels are never visited.
            child.gameObject.GetComponent<Animator>().Play("ButtonAppear");
            if (child.childCount > 0)
            {
                foreach(Transform subChild in child)
				{
                    if(subChild.gameObject.GetComponent<Animator>() != null && subChild.gameObject.activeInHierarchy)
					{
                        subChild.gameObject.GetComponent<Animator>().Play("ButtonAppear");
                    }
                }
            }
		}
	}

    void DissappearButtons(Transform buttonParrent)
    {
        // Children are only animated here; the panel itself is deactivated later by the rotation
        // callback, not by this method.
        foreach (Transform child in buttonParrent)
        {
            child.gameObject.GetComponent<Animator>().Play("ButtonDissapear");
            if (child.childCount > 0)
            {
                foreach (Transform subChild in child)
                {
                    if (subChild.gameObject.GetComponent<Animator>() != null && subChild.gameObject.activeInHierarchy)
                    {
                        subChild.gameObject.GetComponent<Animator>().Play("ButtonDissapear");
                    }
                }
            }
        }
    }

    /// <summary>
    /// iTween also finds this method by name as its completion target.
    /// </summary>
    void GameObjectSetInActive(GameObject targetGO)
	{
        targetGO.SetActive(false);
    }
}
