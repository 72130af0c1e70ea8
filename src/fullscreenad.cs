/*
 * Persists across scene loads. When "noads" is not 1 it initializes Unity Ads, and showornot ends
 * a run by loading scene 1, either at once or from an ad's result callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class fullscreenad : MonoBehaviour {

	int x = 0;
	public GoogleAnalyticsV4 googleAnalytics;

	void Awake () {
		x=x+2;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		if(PlayerPrefs.GetInt("noads") != 1)
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID",false);
	}
	void newrequs()
	{
		if(PlayerPrefs.GetInt("noads") != 1)
		{
			Advertisement.Show("defaultZone", new ShowOptions
		       	{ resultCallback = result =>
		   	{
				if(result.ToString() == "Finished")
				{
					Application.LoadLevel(1);
				}
				else if(result.ToString() == "Skipped")
				{
					Application.LoadLevel(1);
				}
				else
				{
					Application.LoadLevel(1);
				}
			}
			});
		}
	}
	public void showornot()
	{
		if(PlayerPrefs.GetInt("noads") != 1)
		{
			// x starts at 2 from Awake and rises with each call, so ads are tried on the second,
			// fifth, eighth call and so on.
			if(x % 3 == 0)
			{
				if(Advertisement.isReady()){
					// The analytics event is logged only when an ad is ready and shown.
					googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("ad").SetEventAction("default_uads"));
		 			Advertisement.Show("defaultZone", new ShowOptions
					{ resultCallback = result =>
					{
						if(result.ToString() == "Finished")
						{
							Application.LoadLevel(1);
						}
						else if(result.ToString() == "Skipped")
						{
							Application.LoadLevel(1);
						}
						else
						{
							Application.LoadLevel(1);
						}
					}
					});
				}
				else
				{
					Application.LoadLevel(1);
				}
			}
			else
			{
				if(!Advertisement.isReady())
				{
					newrequs();
				}
				Application.LoadLevel(1);
			}
			x++;
		}
	}
}
