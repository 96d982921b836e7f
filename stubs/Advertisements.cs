// Stand-ins for the ads services: they show no ad. The rewarded video answers Finished at once;
// the interstitial loads and shows nothing and only logs that it was asked.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("ads stand-in: " + placementId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}

public static class AdmobMIRETRA_Interstitial
{
    public static bool _isAdLoaded()
    {
        Debug.Log("ads stand-in: interstitial asked whether loaded");
        return false;
    }

    public static void _showInterstitial() => Debug.Log("ads stand-in: interstitial asked to show");
}
