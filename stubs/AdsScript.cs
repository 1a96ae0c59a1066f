// Stand-in for the ad service (AdsScript): no ads are shown; each call only logs its own name.
using System.Runtime.CompilerServices;
using UnityEngine;

public static class AdsScript
{
    static void Log([CallerMemberName] string call = "") => Debug.Log("AdsScript." + call);

    public static void ShowAdmob() => Log();
    public static void ShowStartApp() => Log();
    public static void ShowAdOnLevelCompleteOrPause() => Log();
    public static void ShowAdOnLevelFail() => Log();
    public static void ShowTopRightBanner() => Log();
    public static void RemoveTopRightBanner() => Log();
    public static void RemoveBottomRightBanner() => Log();
    public static void ShowTopLeftNativeAd() => Log();
    public static void RemoveTopLeftNativeAd() => Log();
    public static void ShowBottomRightNativeAd() => Log();
    public static void RemoveBottomRightNativeAd() => Log();
    public static void ShowCenterNativeAd() => Log();
    public static void RemoveCenterNativeAd() => Log();
}
