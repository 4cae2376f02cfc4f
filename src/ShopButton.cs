/*
 * Sets the shop button's tattoo Image from the saved selection at start. A value of -3, -2 or -1
 * picks the _defaultCharacter, _fb_RewardCharacter or _instagram_RewardCharacter sprite; any other
 * value indexes _tattoosList, the same choice PlayerController makes for the in-game emoji.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    public GameObject tattoo;
    public GameObject attantion;

	// Use this for initialization
	void Start ()
    {
        int selectedTatto = LocalPlayerPrefs._instance.SelectedTattoo;
        Image img = this.tattoo.GetComponent<Image>();

        if (selectedTatto == -3)
        {
            img.sprite = TattooManager._instance._defaultCharacter._tattooSprite;
        }
        else if (selectedTatto == -2)
        {
            img.sprite = TattooManager._instance._fb_RewardCharacter._tattooSprite;
        }
        else if (selectedTatto == -1)
        {
            img.sprite = TattooManager._instance._instagram_RewardCharacter._tattooSprite;
        }
        else
            img.sprite = TattooManager._instance._tattoosList[LocalPlayerPrefs._instance.SelectedTattoo]._tattooSprite;
    }
}
