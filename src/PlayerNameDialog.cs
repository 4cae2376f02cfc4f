/*
 * Shows the saved player name and, on submit, stores a non-empty new name before hiding the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameDialog : MonoBehaviour {

    public Text title;
    public Text placeHolder;
    public Text playerNameText;
    
    public InputField input;
    
    // Use this for initialization
    void Start ()
    {
        playerNameText.text = placeHolder.text = LocalPlayerPrefs._instance.PlayerName;
    }

    public void UpdatePlayerName(string newName)
    {
        // An empty entry keeps the saved name but still closes the dialog.
        if(newName != string.Empty)
            LocalPlayerPrefs._instance.PlayerName = newName;

        this.gameObject.SetActive(false);
    }
}
