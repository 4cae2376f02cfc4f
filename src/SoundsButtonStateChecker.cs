/*
 * Shows exactly one of soundOn and soundOff to match the saved Sounds setting, at start and each
 * time CheckButtonstate is called.
 */
using UnityEngine;

public class SoundsButtonStateChecker : MonoBehaviour
{
    public GameObject soundOn;
    public GameObject soundOff;

    // Use this for initialization
    void Start ()
    {
        CheckButtonstate();
    }

    public void CheckButtonstate()
    {
        bool enable = LocalPlayerPrefs._instance.Sounds;
        soundOn.SetActive(enable);
        soundOff.SetActive(!enable);
    }
}
