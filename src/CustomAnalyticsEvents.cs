/*
 * Sends GameAnalytics design and progression events, prefixing each design event name with
 * currentVersion. The object survives scene loads. A newly awakened copy destroys the older one
 * and takes over _instance.
 */
using UnityEngine;

public class CustomAnalyticsEvents : MonoBehaviour {

    #region Singleton
    public static CustomAnalyticsEvents _instance;
    #endregion

    #region Variables
    string currentVersion = "v1";
    #endregion

    #region Unity Controls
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
    #endregion

    /// <summary>
    /// Produces names such as "v1:button:shop_crystals".
    /// </summary>
    public void OnButtonClick (string buttonName)
    {
        // Design:version:button_name

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(currentVersion + ":button:" + buttonName);
    }

    public void OnChallengeSolved (int challengeID)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Challenge_progress");
        // Logs a completed "Challenge_progress" progression plus a design event with a zero-padded
        // id; for example, challenge 7 gives "v1:challenge_07:complete", while 12 stays "12".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(currentVersion + ":challenge_" + IntToString(challengeID)  +":complete");
    }

    public void OnGameEnd(int score, int leaderboard)
    {
        // Score and leaderboard are sent as the numeric values of two separate events.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(currentVersion + ":game_end:score", score);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(currentVersion + ":game_end:leaderboard", leaderboard);
    }

    string IntToString(int challengeId)
    {
        string s = challengeId.ToString();

        if(challengeId <= 9)
        {
            s = "0" + s;
        }

        return s;
    }
}
