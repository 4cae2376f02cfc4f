/*
 * Keeps the tattoo list with each entry's unlock flag. The flags are copied from LocalPlayerPrefs
 * in Start and whenever _UpdateEmojis is called again. Like the other managers, it survives scene
 * loads, and the newest instance replaces the old one.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TattooList
{
    public string _tattooName;
    public Sprite _tattooSprite;
    public bool _unlockStatus;
}


public class TattooManager : MonoBehaviour
{
    public static TattooManager _instance;

    public TattooList[] _tattoosList;
    public TattooList _fb_RewardCharacter;
    public TattooList _instagram_RewardCharacter;
    public TattooList _defaultCharacter;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(_instance.gameObject);
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        _UpdateEmojis();
    }

    public void _UpdateEmojis()
    {
        for (int i = 0; i < _tattoosList.Length; i++)
        {
            // A stored value of 1 means unlocked and anything else means locked. UnlockedEmojis
            // must have at least as many entries as _tattoosList.
            if(LocalPlayerPrefs._instance.UnlockedEmojis[i] == 1)
            {
                _tattoosList[i]._unlockStatus = true;
            }
            else
            {
                _tattoosList[i]._unlockStatus = false;
            }
        }

        // The two reward entries sit outside the list and take their flags from separate saved
        // booleans.
        _fb_RewardCharacter._unlockStatus = LocalPlayerPrefs._instance.FBEmojiUnlocked;
        _instagram_RewardCharacter._unlockStatus = LocalPlayerPrefs._instance.InstagramEmojiUnlocked;
    }
}
