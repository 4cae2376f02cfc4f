/*
 * Routes rewarded-video outcomes from the Heyzap SDK to the screen that requested them. Awake
 * keeps one persistent instance and fetches an incentivized ad. Start installs a display listener
 * and starts the SDK with the publisher ID from GlobalManager, so GlobalManager must already have
 * awoken. A completed video calls the success handler, and both incomplete and failed states call
 * the failure handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Heyzap;

public class MyAdManager : MonoBehaviour {
	public static MyAdManager _instance;

	void Awake () 
	{
		if (_instance == null) {

			_instance = this;
			DontDestroyOnLoad(gameObject);

		} else {

			DestroyImmediate(_instance.gameObject);
			_instance = this;
			DontDestroyOnLoad(gameObject);

		}
		HZIncentivizedAd.Fetch();
	}

    void Start () 
	{
		// Outcomes go to UIScrollView when the active scene is named SHOP, and to UIManager
		// elsewhere if it exists. Show and audio states are received but ignored.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
					if( adState.Equals("show") ){
						//show
					}

					if ( adState.Equals("incentivized_result_complete") ) {
					if(SceneManager.GetActiveScene().name == "SHOP")
				    {
					    UIScrollView._instance._RewarededVideosuccess();
				    }
				    else if(UIManager._instance != null)
				    {
                        UIManager._instance._RewarededVideosuccess();
				    }
					}

					if( adState.Equals("incentivized_result_incomplete") ) {
					if(SceneManager.GetActiveScene().name == "SHOP")
				    {
					    UIScrollView._instance._RewarededVideoFailed();
				    }
				    else if(UIManager._instance != null)
				    {
					    UIManager._instance._RewarededVideoFailed();
				    }
					}


                    if (adState.Equals("failed"))
                    {
                        if (SceneManager.GetActiveScene().name == "SHOP")
                        {
                            UIScrollView._instance._RewarededVideoFailed();
                        }
                        else if (UIManager._instance != null)
                        {
                            UIManager._instance._RewarededVideoFailed();
                        }
                    }

					
					if(adState.Equals("audio_starting")){
				    }
				
				    if(adState.Equals("audio_finished")){
				    }
				
				
			};
	
	HZIncentivizedAd.SetDisplayListener(listener);
    // The listener is set before the SDK starts, so no display event arrives unhandled.
    HeyzapAds.Start(GlobalManager._instance.HZPublisherID, HeyzapAds.FLAG_NO_OPTIONS);

	}

	public void _ShowInterstitial()
	{
        HZInterstitialAd.Show();
	}
	public void _ShowRewardedVideo()
	{
		Debug.Log("_ShowRewardedVideo UIManager._instance" + UIManager._instance);
        
        // When no ad is ready, nothing is shown and neither the success nor the failure handler
        // runs, so the caller receives no result.
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
	}
}
