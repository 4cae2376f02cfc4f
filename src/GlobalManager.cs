/*
 * Keeps store and ad identifiers, crystal reward tuning and magnet settings in a persistent
 * singleton, and starts the platform services. Awake registers the instance, switches off vSync,
 * caps the frame rate at 60 and connects to Google Play Services. Start subscribes to the iOS
 * social post events, whose results are relayed to UIManager. A successful connection triggers a
 * leaderboard load, and the loaded list is checked for the configured Google leaderboard ID.
 * Static flags make each group of subscriptions happen once per run, even after the object is
 * replaced.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour {

	//--------------------------------
	// Singleton
	//--------------------------------
	public static GlobalManager _instance = null;

	[Header("Identifiers")]
	public string LeaderboardID;
    public string GoogleLeaderboardID;
	public string HZPublisherID;


    [Header("Crystal rewards / Prices")]
    public int Free_Crystal_Gift_After_Initial_Rounds;
    public int Free_Crystal_Gift_Initial_Value;
    public int Free_Crystal_Gift_Minimum_Value;
    public int Free_Crystal_Gift_Decrease_Value;
    //Crystal Value after the minimum value was reached
    public int Free_Crystal_Gift_After_Normal_Rounds;
	public int Video_Crystal_Reward;
    public int Show_Video_After_Games;
    public int Show_Intestitial_After_Games;
	public int Tatoo_Price;
	public int Minimum_Revive_Score;
	public int Crystal_Reward_For_Sharing_Score;
    public int Min_Score_For_Share_Reward;

    [Header("Magnet Variables")]
    public float magnetRadius;
    public float magnetDuration;

    /// <summary>
    /// Static so they outlive a replaced instance; without them each new copy would add duplicate
    /// event handlers and connect again.
    /// </summary>
    private static bool GCIsInitialized;
    private static bool GPIsInitialized;

    //Awake is called before Start(). 
    //This is useful if you want to be sure your 
    //Singleton has been initialized by the time 
    //every other objects hit their Start() functions.

    void Awake () 
	{
		if (_instance == null) {

			_instance = this;

            //Make this object persist between Scene transitions

			DontDestroyOnLoad(gameObject);

		} else {

			// A second copy destroys the older object and becomes the instance, so the identifiers
			// from the newest scene win.
			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);

		}

        // Unity ignores targetFrameRate while vSync is on, so vSync is switched off first to make
        // the 60 fps cap take effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        initGameCenter ();
	}
    void initTenjin(){
     
    }
	void Start () 
	{
        // The flag is set before subscribing, so later Start calls on replacement objects add no
        // further handlers.
        if (!GCIsInitialized)
        {
            GCIsInitialized = true;

            IOSSocialManager.OnFacebookPostResult += HandleOnFacebookPostResult;
            IOSSocialManager.OnTwitterPostResult += HandleOnTwitterPostResult;
            IOSSocialManager.OnInstagramPostResult += HandleOnInstagramPostResult;
        }
	}

    public void initGameCenter()
    {
        if (!GPIsInitialized)
        {
            GPIsInitialized = true;

            AndroidNativeSettings.Instance.EnableGamesAPI = true;

            // The result handler is attached before Connect, so a result raised during the call
            // still reaches it.
            GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
            //connect to Google Play Services
            GooglePlayConnection.Instance.Connect();
        }
    }

    private void OnAuthFinished(SA.Common.Models.Result res) {

        if(res.IsSucceeded) {
            //success auth
            GameCenterManager.LoadLeaderboardInfo(LeaderboardID);
        }
        else {
            
        }
    }

    void ActionConnectionResultReceived (GooglePlayConnectionResult result) { 
        //result.isSuccess - shows if conenction successful
        if(result.IsSuccess) {

            Debug.Log("Connected!");

            // The leaderboard handler is attached only after a successful connection and detaches
            // itself when it runs, so each load is handled once.
            GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
            GooglePlayManager.Instance.LoadLeaderBoards();
        } else {
            // On failure the player sees a native dialog and the result code is logged; nothing
            // here retries the connection.
            AndroidMessage.Create("Google Play Services", "Player authentication failed.");
            Debug.Log("Cnnection failed with code: " + result.code);
        }
    }

    void OnLeaderBoardsLoaded(GooglePlayResult result) {
        GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;

        if(result.IsSucceeded) {


            // A null lookup means the configured ID is not among the loaded leaderboards; this
            // case is only logged.
            if( GooglePlayManager.Instance.GetLeaderBoard(GoogleLeaderboardID) == null) {
                Debug.Log("Leader boards loaded " + GoogleLeaderboardID + " not found in leader boards list");

            }


        } else {
            AndroidMessage.Create("Google Play Services", "Leader-Boards Loaded error.");
        }
    }

    void HandleOnFacebookPostResult (SA.Common.Models.Result res)
    {

        // Social post results are handled by UIManager; this object only relays them.
        UIManager._instance.HandleOnFacebookPostResult(res);

    }
    
    void HandleOnTwitterPostResult (SA.Common.Models.Result res)
    {

        UIManager._instance.HandleOnTwitterPostResult(res);

    }
    void HandleOnInstagramPostResult (SA.Common.Models.Result res)
    {

        UIManager._instance.HandleOnInstagramPostResult(res);

    }

}
