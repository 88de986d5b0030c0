/*
 * Shows the Unity Ads rewarded placement "rewardedVideo" from three entry points, each passing its
 * own result callback, and grants that entry's reward only when the ad finishes. A skipped or
 * failed ad only logs. When the placement is not ready, nothing is shown and no callback runs.
 * Rewards are cash added in PlayerPrefs, resuming the race, or doubling the final amount through
 * theRM.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Unity_Ads_Manager : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the continue or double reward fires; its GameObject also needs a
    /// Bike_Manager component.
    /// </summary>
    public Race_Manager theRM;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void RewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);


        }
        else
        {
            Debug.Log("Advertisement not ready");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                    // Adds 500 to the saved balance, so a stored 1200 becomes 1700. A missing key
                    // reads as 0, so the first reward stores 500.
                    int cash = PlayerPrefs.GetInt("PL_Money");
                    cash += 500;
                PlayerPrefs.SetInt("PL_Money", cash);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void RewardedAdsContinue()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleResultsInGameRewarded };
            Advertisement.Show("rewardedVideo", options);


        }
        else
        {
            Debug.Log("Advertisement not ready");
        }
    }

    private void HandleResultsInGameRewarded(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // GetComponent returns null if no Bike_Manager sits on theRM's GameObject.
                theRM.GetComponent<Bike_Manager>().ContinueRace();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void RewardedAdDoubleEnd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleResultsRewardedDoubleEnd };
            Advertisement.Show("rewardedVideo", options);


        }
        else
        {
            Debug.Log("Advertisement not ready");
        }
    }

    private void HandleResultsRewardedDoubleEnd(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                theRM.doubleFinalAMT();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
