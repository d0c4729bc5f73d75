// Stand-in for the Java side of Audience Network's rewarded video. It plays nothing: a load
// succeeds for any placement id but an empty one, and a show plays the ad through at once. The
// listener hears of each on a later frame, on a Java thread of the SDK's own.
using UnityEngine;

namespace com.facebook.ads
{
    public class AdError
    {
        private readonly string message;

        public AdError(string message)
        {
            this.message = message;
        }

        public string getErrorMessage()
        {
            return message;
        }
    }

    public class RewardedVideoAd
    {
        private readonly string placementId;
        private AndroidJavaProxy listener;
        private bool loaded;

        public RewardedVideoAd(android.app.Activity activity, string placementId)
        {
            this.placementId = placementId;
        }

        public void setAdListener(AndroidJavaProxy listener)
        {
            this.listener = listener;
        }

        public void loadAd()
        {
            MainLoop.Post(() => MainLoop.RunOnJavaThread(() =>
            {
                if (string.IsNullOrEmpty(placementId))
                {
                    listener.Invoke("onError", this, new AdError("Invalid placement id"));
                    return;
                }
                loaded = true;
                listener.Invoke("onAdLoaded", this);
            }));
        }

        public bool isAdLoaded()
        {
            return loaded;
        }

        public bool show()
        {
            if (!loaded)
                return false;
            loaded = false;
            MainLoop.Post(() => MainLoop.RunOnJavaThread(() =>
            {
                listener.Invoke("onLoggingImpression", this);
                listener.Invoke("onRewardedVideoCompleted");
                listener.Invoke("onRewardedVideoClosed");
            }));
            return true;
        }
    }
}
