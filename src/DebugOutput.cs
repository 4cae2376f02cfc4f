/*
 * Each frame, fills on-screen debug texts with the smoothed frame time, the dot and crystal counts
 * from DotSpawner, and the ads-removed flag. ShareText lets other code display a string. A second
 * instance destroys itself, so the first one stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugOutput : MonoBehaviour {

    public static DebugOutput _instance;

    public Text _fpsText;
    public Text _dotsText;
    public Text _tapsText;
    public Text _crystalText;
    public Text _iapText;
    public Text _screenSize;
    public Text _shareString;

    private float deltaTime;

    void Awake()
    {
        if(_instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        _instance = this;
    }
    void Update()
    {
        // A moving average that shifts 10% toward each frame's time: an average of 0.016 s
        // followed by a 0.026 s frame gives 0.017 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void LateUpdate()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        _fpsText.text = text;

        string dots = DotSpawner._instance._DotCount().ToString();
        _dotsText.text = string.Format("{0} dots on board", dots);

        string crystal = DotSpawner._instance._CrystalCount().ToString();
        _crystalText.text = string.Format("{0} crystal on board", crystal);

        _iapText.text = "Ads Removed: " + LocalPlayerPrefs._instance.AdsRemoved.ToString();
    }

    public void ShareText(string text)
    {
        _shareString.text = text;
    }
}
