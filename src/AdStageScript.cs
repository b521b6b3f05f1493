using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the ads: an interstitial when the story map asks for one, and the rewarded video behind
/// the reward buttons. A video watched to the end raises onRewardVideoCompleted.
/// </summary>
public class AdStageScript : MonoBehaviour {

	public delegate void rewardVideoCompleted();
	public static event rewardVideoCompleted onRewardVideoCompleted;

	const string INTERSTITIAL_PLACEMENT = "video";
	const string REWARDED_PLACEMENT = "rewardedVideo";

	public void OnEnable()
	{
		LevelMapScript.onShowInterstitialAd += ShowInterstitialAd;
	}

	public void OnDisable()
	{
		LevelMapScript.onShowInterstitialAd -= ShowInterstitialAd;
	}

	void ShowInterstitialAd()
	{
		if(Advertisement.IsReady(INTERSTITIAL_PLACEMENT))
		{
			Advertisement.Show(INTERSTITIAL_PLACEMENT, new ShowOptions { resultCallback = HandleInterstitialResult });
		}
	}

	void HandleInterstitialResult(ShowResult result)
	{
		Debug.Log("Interstitial ad: " + result);
	}

	// Called by the reward buttons (free coins in the menu, the promo on the results screen).
	public void ShowRewardedVideo()
	{
		if(Advertisement.IsReady(REWARDED_PLACEMENT))
		{
			Advertisement.Show(REWARDED_PLACEMENT, new ShowOptions { resultCallback = HandleRewardResult });
		}
		else
		{
			Debug.Log("Rewarded video not ready");
		}
	}

	void HandleRewardResult(ShowResult result)
	{
		// Only a video watched to the end pays out; skipped or failed ones give nothing.
		if(result == ShowResult.Finished)
		{
			if(onRewardVideoCompleted != null)
			{
				onRewardVideoCompleted();
			}
		}
		else
		{
			Debug.Log("Rewarded video not completed: " + result);
		}
	}
}
