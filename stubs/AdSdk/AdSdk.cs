// Stand-in for the ad SDK that src/Advertising/Ad.cs calls: no network, no ads; an ad "shown" closes
// with its award on a later frame of the player loop.
using System;
using UnityEngine;

public static class AdSdk
{
    static bool preloaded;

    public static Action<string> PreloadAdSuccessCallback { get; set; }
    public static Action<string> PreloadAdFailedCallback { get; set; }
    public static Action<string> InterstitialLoadedCallback { get; set; }
    public static Action<string> InterstitialVideoLoadedCallback { get; set; }
    public static Action<string> AwardVideoLoadedCallback { get; set; }
    public static Action<string, string> AdShowSuccessCallback { get; set; }
    public static Action<string, string, string> AdShowFailedCallback { get; set; }
    public static Action<string, string, bool> AdCloseCallback { get; set; }
    public static Action<string, string> AdClickCallback { get; set; }

    public static void Initialize(string appId)
    {
    }

    public static void PreloadAd()
    {
        preloaded = true;
        PreloadAdSuccessCallback?.Invoke("stand-in ad preloaded");
    }

    public static bool CouldShowAd(string sceneId) => preloaded;

    public static void ShowAd(string sceneId)
    {
        if (!preloaded)
        {
            AdShowFailedCallback?.Invoke(sceneId, "stand-in ad not preloaded", "no ad");
            return;
        }
        AdShowSuccessCallback?.Invoke(sceneId, "stand-in ad shown");
        PlayerLoop.Post(() => AdCloseCallback?.Invoke(sceneId, "stand-in ad closed", true));
    }
}
