using UnityEngine;
using System.Collections.Concurrent;
using AudienceNetwork.Utility;

public class PMFANBinding
{
    public static void CacheVideo(string placement)
    {
        _FANCacheVideo(placement);
    }

    public static bool IsVideoReady(string placement)
    {
        return _FANIsVideoReady(placement);
    }

    public static void ShowVideo(string placement)
    {
        _FANShowVideo(placement);
    }

    private static ConcurrentDictionary<string,RewardedVideoAdStucture> AllRewardedVideoAds = new ConcurrentDictionary<string, RewardedVideoAdStucture>();
    private class RewardedVideoAdStucture
    {
        public RewardedVideoAdStucture(AndroidJavaObject bridgedRewardedVideoAdParam, bool isVideoCachingParam = false)
        {
            this.bridgedRewardedVideoAd = bridgedRewardedVideoAdParam;
            this.isVideoCaching = isVideoCachingParam;
            this.isLoaded = false;
        }
        public AndroidJavaObject bridgedRewardedVideoAd;
        public bool isLoaded;
        public bool isVideoCaching;
    }

    internal class RewardedVideoAdBridgeListenerProxy : AndroidJavaProxy
    {
        public RewardedVideoAdBridgeListenerProxy(string placement, AndroidJavaObject bridgedRewardedVideoAd)
            : base("com.facebook.ads.S2SRewardedVideoAdListener")
        {
            this.placement = placement;
            this.bridgedRewardedVideoAd = bridgedRewardedVideoAd;
        }

        private void onError(AndroidJavaObject ad, AndroidJavaObject error)
        {
            string errorMessage = error.Call<string>("getErrorMessage");
            Debug.Log("FAN error: " + errorMessage + " placement: " + placement);
            if(AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null)
            {
                AllRewardedVideoAds[placement].isVideoCaching = false;
            }
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "FANProvider", "VideoDidFail", placement);
        }

        private void onAdLoaded(AndroidJavaObject ad)
        {

            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onAdLoaded placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif

            if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null)
            {
                AllRewardedVideoAds[placement].isVideoCaching = false;
            }
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "FANProvider", "VideoDidLoad", placement);
        }

        private void onAdClicked(AndroidJavaObject ad)
        {

            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onAdClicked placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "FANProvider", "VideoDidClick", placement);
        }

        private void onRewardedVideoCompleted()
        {

            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onRewardedVideoCompleted placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif

            if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null)
            {
                AllRewardedVideoAds[placement].isVideoCaching = false;
            }

            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "FANProvider", "VideoDidComplete", placement);
        }

        private void onRewardedVideoClosed()
        {

            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onRewardedVideoClosed placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif

            if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null)
            {
                AllRewardedVideoAds[placement].isVideoCaching = false;
            }

            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "FANProvider", "VideoDidClose", placement);
        }

        private void onLoggingImpression(AndroidJavaObject ad)
        {

            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onLoggingImpression placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "FANProvider", "VideoWillLogImpression", placement);
        }

        // NEW CALLBACK FOR SERVER TO SERVER REWARD
        private void onRewardServerFailed()
        {
            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onRewardServerFailed placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif
            if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null)
            {
                AllRewardedVideoAds[placement].isVideoCaching = false;
            }
        }

        // NEW CALLBACK FOR SERVER TO SERVER REWARD
        private void onRewardServerSuccess()
        {
            #if UNITY_EDITOR || UNITY_ANDROID
            if (GARRILIA.Utils.BribeRio.DEBUG)
            {
                GARRILIA.Utils.BribeRio.Info("FAN onRewardServerSuccess placement: " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
            }
            #endif
            if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null)
            {
                AllRewardedVideoAds[placement].isVideoCaching = false;
            }
        }

        string placement;
        AndroidJavaObject bridgedRewardedVideoAd;
    }

    static void _FANCacheVideo(string placement)
    {
        #if UNITY_EDITOR || UNITY_ANDROID
        if (GARRILIA.Utils.BribeRio.DEBUG)
        {
            GARRILIA.Utils.BribeRio.Info("FAN Binding cache " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
        }
        #endif
        
        if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null && AllRewardedVideoAds[placement].isVideoCaching)
        { 
            return; 
        }

        AdUtility.prepare();

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            
        unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            AndroidJavaObject javaBridgedRewardedVideoAd = new AndroidJavaObject("com.facebook.ads.RewardedVideoAd", new object[] { unityActivity, placement });
            RewardedVideoAdBridgeListenerProxy listenerProxy = new RewardedVideoAdBridgeListenerProxy(placement, javaBridgedRewardedVideoAd);
            javaBridgedRewardedVideoAd.Call("setAdListener", new object[] { listenerProxy });
            javaBridgedRewardedVideoAd.Call("loadAd");
            
            AllRewardedVideoAds[placement] = new RewardedVideoAdStucture(javaBridgedRewardedVideoAd,true);
        }));
    }

    static bool _FANIsVideoReady(string placement)
    {
        if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null && AllRewardedVideoAds[placement].isVideoCaching == false && AllRewardedVideoAds[placement].bridgedRewardedVideoAd != null)
        {
            return AllRewardedVideoAds[placement].bridgedRewardedVideoAd.Call<bool>("isAdLoaded");
        }

        return false;
    }

    static void _FANShowVideo(string placement)
    {
        #if UNITY_EDITOR || UNITY_ANDROID
        if (GARRILIA.Utils.BribeRio.DEBUG)
        {
            GARRILIA.Utils.BribeRio.Info("FAN Binding show " + placement , GARRILIA.Utils.Enums.PMLogLevel.LOW);
        }
        #endif
        if (AllRewardedVideoAds.ContainsKey(placement) && AllRewardedVideoAds[placement] != null && AllRewardedVideoAds[placement].bridgedRewardedVideoAd != null)
        {
            AdUtility.prepare();

            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                AllRewardedVideoAds[placement].bridgedRewardedVideoAd.Call<bool>("show");
            }));
        }

    }
}
