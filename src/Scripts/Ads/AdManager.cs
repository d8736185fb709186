/*
 * Plays Unity Ads videos through a persistent singleton and reports the outcome to one
 * caller-supplied delegate. ShowAd stores the context, placement and delegate in fields. When the
 * SDK reports a result, HandleShowResult reads those fields back, records a ShownAd through
 * PersistenceController and calls the delegate.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

    public const string adContextSkippableInterrupt = "adContextSkippableInterrupt";
    public const string adContextRevive = "adContextRevive";
    public const string adContextBazooka = "adContenxtBazooka";

    public const string rewardedVideoZone = "rewardedVideoZone";
    public const string skippableVideo = "skippableVideo";

    AdManagerDelegate OnAdCompletion;

    public static AdManager instance;

    string currentContext;
    string currentAdID;


	// Use this for initialization
	void Awake () {
        if (AdManager.instance != null) {
            Object.Destroy(this);
        }
        else {
            AdManager.instance = this;
            Object.DontDestroyOnLoad(this);
        }		
	}

    public void ShowRewardedAd(string context, AdManagerDelegate completion) {
        ShowAd(rewardedVideoZone, context, completion);
    }

    public void ShowSkippableAd(string context, AdManagerDelegate completion) {
        ShowAd(skippableVideo, context, completion);
    }

    public delegate void AdManagerDelegate(string context, ShowResult showResult, bool notReady);
    /// <summary>
    /// Only one show is tracked at a time. A second call before the first finishes replaces the
    /// stored context, placement and delegate.
    /// </summary>
    public void ShowAd(string adID, string context, AdManagerDelegate completion) {
        currentContext = context;
        currentAdID = adID;
        OnAdCompletion = completion;

        // If the placement is not ready, the delegate runs at once with Failed and notReady true.
        // In that case no ShownAd is saved and HandleShowResult never runs.
        if (!Advertisement.IsReady(adID)) {
            if (completion != null) {
                completion(context, ShowResult.Failed, true);
            }
            return;
        }

        if (Advertisement.IsReady(adID)) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(adID, options);
        }
    }

    void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        // Every result, including Skipped and Failed, is recorded with the current time before the
        // delegate sees it.
        PersistenceController.SaveAdditionalShownAd(new ShownAd() { context = this.currentContext, identifier = currentAdID, date = System.DateTime.Now.FormattedString()});

        if (OnAdCompletion != null) {
            OnAdCompletion(currentContext, result, false);
        }
    }

}
