/*
 * Shows the on or off icon that matches the saved vibrate setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibrateButtonStateChecker : MonoBehaviour
{
    public GameObject vibOn, vibOff;

    // Shows the icon of the saved setting, without vibrating.
    void Start ()
    {
        bool vib = LocalPlayerPrefs._instance.Vibrate;
        vibOn.SetActive(vib);
        vibOff.SetActive(!vib);
    }

    /// <summary>
    /// Vibrates the device and refreshes the icons from the stored setting without changing it, so
    /// the icons follow whatever value is stored when this is called.
    /// </summary>
    public void CheckButtonstate()
    {
        Handheld.Vibrate();

        bool vib = LocalPlayerPrefs._instance.Vibrate;

        vibOn.SetActive(vib);
        vibOff.SetActive(!vib);

        Debug.Log("Vibrate!");
    }
}
