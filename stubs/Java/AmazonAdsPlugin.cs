// Stand-in for the Java side of the Amazon ads plugin. It shows no ad: it keeps what it is given
// and answers from that state, and raises the plugin's events by UnitySendMessage to the game's
// "AmazonAdListener" object.
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.amazon.unity.AmazonMobileAdsPlugin
{
    public class AmazonAds
    {
        public static string AppKey;
        public static readonly Dictionary<string, string> Options = new Dictionary<string, string>();
        public static long FloorPrice;
        private static int timeOut;
        private static bool loading;
        private static bool interstitialLoaded;
        private static bool showing;

        public static void initialize(string appKey, string network, android.app.Activity activity, bool enableLogging, bool enableTesting, bool enableGeoLocation)
        {
            AppKey = appKey;
        }

        public static void showBannerAd(int adSize, int position, int x, int y, int timeOut)
        {
            AmazonAds.timeOut = timeOut;
            string banner = "size=" + adSize + " position=" + position + " x=" + x + " y=" + y;
            if (string.IsNullOrEmpty(AppKey))
            {
                Raise("onBannerAdFailedToLoad", banner + " error=no app key");
                return;
            }
            showing = true;
            Raise("onBannerAdLoaded", banner);
        }

        /// <summary>
        /// In this stub the load always succeeds on a later frame, and timeOut only sets what
        /// getTimeOut returns. A real ad request goes over the network and can fail or time out.
        /// </summary>
        public static void loadInterstitialAd(int timeOut)
        {
            AmazonAds.timeOut = timeOut;
            loading = true;
            MainLoop.Post(() =>
            {
                loading = false;
                interstitialLoaded = true;
                Raise("onInterstitialAdLoaded", "interstitial");
            });
        }

        public static void showInterstitialAd()
        {
            if (!interstitialLoaded)
            {
                Raise("onInterstitialAdFailedToLoad", "interstitial error=not loaded");
                return;
            }
            interstitialLoaded = false;
            showing = true;
            Raise("onInterstitialAdExpanded", "interstitial");
        }

        public static void removeAds()
        {
            showing = false;
            Raise("onBannerAdDismissed", "banner");
        }

        public static void setAdvancedOption(string key, string value)
        {
            Options[key] = value;
        }

        public static void setFloorPrice(long floorPrice)
        {
            FloorPrice = floorPrice;
        }

        public static bool isLoading()
        {
            return loading;
        }

        public static bool isShowing()
        {
            return showing;
        }

        public static int getTimeOut()
        {
            return timeOut;
        }

        private static void Raise(string adEvent, string message)
        {
            UnityPlayer.UnitySendMessage("AmazonAdListener", adEvent, message);
        }
    }
}
