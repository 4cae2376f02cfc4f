/*
 * Builds the shop's scrollable list of selectable characters, and handles crystal purchases,
 * social-media unlocks and rewarded-video crystal gifts. Start creates every button once. After
 * each change, _UpdateUnlocked redraws lock, icon and selection state from TattooManager and
 * LocalPlayerPrefs. The saved selection uses -3 for the default item, -2 for Facebook, -1 for
 * Instagram and 0 upward for tattoo indices; each button's list position is that value plus 3. The
 * social coroutines share mIsAppLeft and clicked, to detect leaving the app and to block repeat
 * clicks.
 */
using Heyzap;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UIScrollView : MonoBehaviour
{
    #region Singleton
    public static UIScrollView _instance;
    #endregion

    #region Inspector Members
    public GameObject _shopPanel;
    public GameObject _moreCrystalsPanel;
    public RectTransform _contentParent;
    public GameObject _itemPrefab;
    public GameObject _fbItemPrefab;
    public GameObject _instagramItemPrefab;
    public GameObject _defaultItemPrefab;
    public GameObject _emptyItemPrefab;
    public GameObject _UnlockParticle;
    public GameObject _CrystalsParticle;

    public Text _playerNameText;
    public Text crystalsAmountText;
    public Button _buttonPlay;
    public Button _buttonGetMoreCrystalsPopup;
    public Button _buttonGetMoreCrystalsMain;
    public Button _buttonCloseShop;
    #endregion

    #region Not Inspector
    public static int _currentPlayer;

    private int currentTattoo;
    /// <summary>
    /// Holds the buttons in display order: default, Facebook, Instagram, one per tattoo, then three
    /// empty padding items.
    /// </summary>
    private List<GameObject> emojiButtons = new List<GameObject>();
    private GameObject fbTemp, instagramTemp, defaultTemp;

    public bool isShopScreen;

    #endregion

    #region Unity Controls

    /// <summary>
    /// A newer instance destroys the older one's object and takes over _instance. The shop panel is
    /// activated here, before Start fills it.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            DestroyImmediate(_instance.gameObject);
            _instance = this;
        }

        _shopPanel.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        isShopScreen = true;

        UpdateCrystals();

        InstantiateShopElements();
    }
    #endregion

    #region Instanitation
    void InstantiateShopElements()
    {
        // i starts at -3, so the first three passes build the special buttons. j shifts i to a
        // list index; for example, i = 0 is the first tattoo, at index 3.
        for (int i = -3; i < TattooManager._instance._tattoosList.Length; i++)
        {
            int j = i + 3;

            if (i == -3)
            {
                emojiButtons.Add(Instantiate(_defaultItemPrefab));
                emojiButtons[j].GetComponent<Button>().onClick.AddListener(_OnDefaultEmojiClick);
            }
            else if (i == -2)
            {
                emojiButtons.Add(Instantiate(_fbItemPrefab));
                emojiButtons[j].GetComponent<Button>().onClick.AddListener(_OnFbEmojiClick);
            }
            else if(i == -1)
            {
                emojiButtons.Add(Instantiate(_instagramItemPrefab));
                emojiButtons[j].GetComponent<Button>().onClick.AddListener(_OnInstagramEmojiClick);
            }
            else
            {
                emojiButtons.Add(Instantiate(_itemPrefab));
                // j is declared inside the loop, so each lambda captures its own index and passes
                // its own button.
                emojiButtons[j].GetComponent<Button>().onClick.AddListener(() => _OnSelectTattooClick(emojiButtons[j]));
            }

            // The name holds the selection value, which _OnSelectTattooClick parses back with
            // int.Parse.
            emojiButtons[j].gameObject.name = i.ToString();
            emojiButtons[j].transform.SetParent(_contentParent.transform, false);
        }

        // Three empty items are appended after the tattoos and get no click listener.
        for (int i = 0; i <= 2; i++)
        {
            GameObject tempButton = Instantiate(_emptyItemPrefab);
            tempButton.name = "empty " + i;

            emojiButtons.Add(tempButton);

            tempButton.transform.SetParent(_contentParent.transform, false);
        }

        _UpdateUnlocked();
    }

    /// <summary>
    /// All items share one child layout: children 0 and 2 show when unlocked, child 3 shows when
    /// locked, and child 1 marks the current selection. Indices 0 to 2 are used directly, so
    /// InstantiateShopElements must already have filled emojiButtons.
    /// </summary>
    public void _UpdateUnlocked()
    {
        bool fbReward = TattooManager._instance._fb_RewardCharacter._unlockStatus;
        emojiButtons[1].transform.GetChild(0).gameObject.SetActive(fbReward);
        emojiButtons[1].transform.GetChild(2).gameObject.SetActive(fbReward);
        emojiButtons[1].transform.GetChild(3).gameObject.SetActive(!fbReward);
        // Removed first, so each refresh leaves the Facebook button a single listener.
        emojiButtons[1].GetComponent<Button>().onClick.RemoveListener(_OnFbEmojiClick);
        emojiButtons[1].GetComponent<Button>().onClick.AddListener(_OnFbEmojiClick);

        bool instagramReward = TattooManager._instance._instagram_RewardCharacter._unlockStatus;
        emojiButtons[2].transform.GetChild(0).gameObject.SetActive(instagramReward);
        emojiButtons[2].transform.GetChild(2).gameObject.SetActive(instagramReward);
        emojiButtons[2].transform.GetChild(3).gameObject.SetActive(!instagramReward);
        emojiButtons[2].GetComponent<Button>().onClick.RemoveListener(_OnInstagramEmojiClick);
        emojiButtons[2].GetComponent<Button>().onClick.AddListener(_OnInstagramEmojiClick);

        // Each button's value is compared with this one, so only the matching button gets its
        // selection marker turned on.
        int selected = LocalPlayerPrefs._instance.SelectedTattoo;

        if (selected == -3)
        {
            emojiButtons[0].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            emojiButtons[0].transform.GetChild(1).gameObject.SetActive(false);
        }

        if (selected == -2)
        {
            emojiButtons[1].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            emojiButtons[1].transform.GetChild(1).gameObject.SetActive(false);
        }

        if (selected == -1)
        {
            emojiButtons[2].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            emojiButtons[2].transform.GetChild(1).gameObject.SetActive(false);
        }

        for (int i = 0; i < TattooManager._instance._tattoosList.Length; i++)
        {
            // Tattoo i sits at list position i + 3, behind the three special buttons.
            int j = i + 3;

            bool unlocked = TattooManager._instance._tattoosList[i]._unlockStatus;

            emojiButtons[j].transform.GetChild(0).gameObject.SetActive(unlocked);
            emojiButtons[j].transform.GetChild(2).GetComponent<Image>().sprite = TattooManager._instance._tattoosList[i]._tattooSprite;
            emojiButtons[j].transform.GetChild(2).gameObject.SetActive(unlocked);
            emojiButtons[j].transform.GetChild(3).gameObject.SetActive(!unlocked);
            emojiButtons[j].transform.SetParent(_contentParent.transform, false);

            if (selected == i)
            {
                emojiButtons[j].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                emojiButtons[j].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    public void _OnDefaultEmojiClick()
    {
        // Clicking the item that is already selected does nothing, not even the click sound.
        if (LocalPlayerPrefs._instance.SelectedTattoo == -3)
            return;

        Au.dio.playSound(So.und.UiButtonClick);

        LocalPlayerPrefs._instance.SelectedTattoo = -3;

        _UpdateUnlocked();
    }

    public void _OnSelectTattooClick(GameObject button)
    {
        int targetIndex = int.Parse(button.name);

        if (targetIndex == LocalPlayerPrefs._instance.SelectedTattoo)
            return;

        bool unlocked = TattooManager._instance._tattoosList[targetIndex]._unlockStatus;

        if (unlocked)
        {
            Au.dio.playSound(So.und.UiButtonClick);

            LocalPlayerPrefs._instance.SelectedTattoo = targetIndex;

            _UpdateUnlocked();
        }
        else
        {
            // Buying needs at least Tatoo_Price crystals. With 100 crystals and a price of 100,
            // the item is unlocked and selected and the balance drops to 0; with 99, the
            // more-crystals panel opens instead.
            if (LocalPlayerPrefs._instance.Crystals >= GlobalManager._instance.Tatoo_Price)
            {
                // The shared unlock particle is moved onto the bought button and centred there
                // before it plays.
                _UnlockParticle.transform.SetParent(emojiButtons[targetIndex + 3].transform);
                _UnlockParticle.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                _UnlockParticle.GetComponent<ParticleSystem>().Play();

                LocalPlayerPrefs._instance.UnlockSpecificEmoji(targetIndex);
                LocalPlayerPrefs._instance.SelectedTattoo = targetIndex;

                _UpdateUnlocked();

                UpdateCrystals(-GlobalManager._instance.Tatoo_Price);
            }
            else
            {
               GetMoreCrystalsOpen();
            }
        }
    }

    public void _OnFbEmojiClick()
    {
        // clicked blocks new clicks while a social coroutine is waiting.
        if (LocalPlayerPrefs._instance.SelectedTattoo == -2 || clicked)
            return;

        counter++;

        bool unlocked = TattooManager._instance._fb_RewardCharacter._unlockStatus;

        Au.dio.playSound(So.und.UiButtonClick);

        if (unlocked)
        {
            LocalPlayerPrefs._instance.SelectedTattoo = -2;
            _UpdateUnlocked();
        }
        else
        {
            // A locked item starts the page coroutine, which opens the page and then unlocks and
            // selects the item.
            StartCoroutine(OpenFacebookAndroid());
        }
    }

    IEnumerator OpenFacebook()
    {
        clicked = true;

        mIsAppLeft = false;
        Application.OpenURL("fb://profile/100000000000000");
        yield return new WaitForSeconds(1f);
        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("http://www.facebook.com/samplestudio?fref=ts");
        }

        LocalPlayerPrefs._instance.FBEmojiUnlocked = true;
        LocalPlayerPrefs._instance.SelectedTattoo = -2;

        _UpdateUnlocked();

        clicked = false;
    }

    IEnumerator OpenFacebookAndroid()
    {
        clicked = true;

        // A pause while the app link opens sets mIsAppLeft. If the flag is still false after one
        // second, the web address is opened instead.
        mIsAppLeft = false;
        Application.OpenURL("fb://page/100000000000000");
        yield return new WaitForSeconds(1f);
        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("http://www.facebook.com/samplestudio");
        }

        // The reward is granted and selected after the wait, whether the app or the web page was
        // opened.
        LocalPlayerPrefs._instance.FBEmojiUnlocked = true;
        LocalPlayerPrefs._instance.SelectedTattoo = -2;

        _UpdateUnlocked();

        clicked = false;
    }

    public void _OnInstagramEmojiClick()
    {
        if (LocalPlayerPrefs._instance.SelectedTattoo == -1 || clicked)
            return;

        counter++;

        bool unlocked = TattooManager._instance._instagram_RewardCharacter._unlockStatus;

        Au.dio.playSound(So.und.UiButtonClick);

        if (unlocked)
        {
            LocalPlayerPrefs._instance.SelectedTattoo = -1;
            _UpdateUnlocked();
        }
        else
        {
            StartCoroutine(OpenInstagram());
        }
    }

    /// <summary>
    /// Uses the same app-then-web fallback as OpenFacebookAndroid, then unlocks and selects the
    /// Instagram item.
    /// </summary>
    IEnumerator OpenInstagram()
    {
        clicked = true;

        mIsAppLeft = false;
        Application.OpenURL("instagram://user?username=samplestudio");
        yield return new WaitForSeconds(1f);
        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL("https://www.instagram.com/samplestudio");
        }

        LocalPlayerPrefs._instance.SelectedTattoo = -1;
        LocalPlayerPrefs._instance.InstagramEmojiUnlocked = true;

        _UpdateUnlocked();

        clicked = false;
    }

    public void GetMoreCrystalsOpen()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        // The "On" trigger shows the panel. The close and main more-crystals buttons stay hidden
        // until _OnClickMoreCrystalsClose sends "Off" and shows them again.
        _moreCrystalsPanel.GetComponent<Animator>().SetTrigger("On");

        _buttonCloseShop.gameObject.SetActive(false);
        _buttonGetMoreCrystalsMain.gameObject.SetActive(false);
    }

    public void _OnClickMoreCrystalsClose()
    {
        Au.dio.playSound(So.und.UiButtonClick);

        _moreCrystalsPanel.GetComponent<Animator>().SetTrigger("Off");

        _buttonCloseShop.gameObject.SetActive(true);
        _buttonGetMoreCrystalsMain.gameObject.SetActive(true);
    }

    public void _OnGetMoreCrystalsAd()
    {
        // When no rewarded video is ready, only an Android message is shown and nothing is
        // disabled.
        if (HZIncentivizedAd.IsAvailable()) {

            CustomAnalyticsEvents._instance.OnButtonClick("shop_crystals");

            Au.dio.playSound(So.und.UiButtonClick);

            // Buttons stay disabled while the ad plays. _RewarededVideosuccess and
            // _RewarededVideoFailed re-enable them, so one of the two must be called before the
            // shop can be used again.
            ButtonController(false);

            isShopScreen = true;

            MyAdManager._instance._ShowRewardedVideo();
        } else {
            AndroidMessage.Create("Rewarded Video", "No Rewarded Video Ads available. Try later.");
        }
    }

    public void _RewarededVideosuccess()
    {
        Au.dio.playSound(So.und.CrystalReward);

        _CrystalsParticle.GetComponent<ParticleSystem>().Play();
        // Adds Free_Crystal_Gift_After_Normal_Rounds crystals through UpdateCrystals, which also
        // refreshes the displayed total.
        UpdateCrystals(GlobalManager._instance.Free_Crystal_Gift_After_Normal_Rounds);

        ButtonController(true);
    }

    public void _RewarededVideoFailed()
    {
        AndroidMessage.Create("Rewarded Video", "Network connection failed.");

        ButtonController(true);
    }

    private void ButtonController(bool setActive)
    {
        // A Button component is looked up on every emojiButtons entry, the empty padding items
        // included.
        _buttonCloseShop.interactable = _buttonGetMoreCrystalsMain.interactable = _buttonGetMoreCrystalsPopup.interactable = _buttonPlay.interactable = setActive;

        foreach (GameObject go in emojiButtons)
        {
            go.GetComponent<Button>().interactable = setActive;
        }
    }

    bool mIsAppLeft = false;

    /// <summary>
    /// Any pause sets the flag, whatever caused it. The social coroutines clear it just before
    /// opening a link.
    /// </summary>
    void OnApplicationPause(bool inIsPause)
    {
        mIsAppLeft = true;
    }

    /// <summary>
    /// Leaves the shop for whichever scene came before, clearing isShopScreen first.
    /// </summary>
    public void _OnClickClose()
    {
        isShopScreen = false;

        SceneFadeInOut._instance._LoadPreviousScene();
        Au.dio.playSound(So.und.UiButtonClick);
    }

    public void _OnClickPlay()
    {
        isShopScreen = false;

        Au.dio.playSound(So.und.UiButtonClick);
        SceneFadeInOut._instance._LoadScene("GAMEPLAY");
    }

    int previous = 0;

    [SerializeField]
    int counter = 0;
    bool clicked;

    /// <summary>
    /// Adds value to the stored crystals and shows the new total; a negative value spends crystals,
    /// and the default of 0 only refreshes the text.
    /// </summary>
    private void UpdateCrystals(int value = 0)
    {
        LocalPlayerPrefs._instance.Crystals += value; 

        crystalsAmountText.text = LocalPlayerPrefs._instance.Crystals.ToString();
    }
    #endregion
}
