// Stand-ins for the outside services the game calls: the sign-in and achievements service (Social),
// rewarded video ads (Unity Ads) and interstitial ads (the two AdMob components). None of them
// reaches a network; they keep what was asked of them so a host can see it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        /// <summary>Nobody is signed in until the host signs in.</summary>
        public bool authenticated;
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        /// <summary>Progress reported for each achievement id while signed in.</summary>
        public static Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            if (localUser.authenticated) progress[achievementID] = value;
            callback(localUser.authenticated);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Shows an ad at once and calls back with the result the host set.</summary>
    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;
        public static int shown;

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            Debug.Log("[ads] showing " + placementId + ": " + result);
            options.resultCallback(result);
        }
    }
}

/// <summary>AdMob interstitial shown by the stunt levels.</summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public int shown;

    public void ShowInterstitial()
    {
        shown++;
        Debug.Log("[admob] interstitial shown");
    }
}

/// <summary>AdMob interstitial shown by the races; the instance is the last one that woke.</summary>
public class adMobManager : MonoBehaviour
{
    public static adMobManager myAdmobInstance;
    public int shown;

    void Awake()
    {
        myAdmobInstance = this;
    }

    public void ShowInterAdLevelCompletion()
    {
        shown++;
        Debug.Log("[admob] level completion interstitial shown");
    }
}
