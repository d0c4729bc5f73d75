// Stand-in for the Java side of Unity's player: com.unity3d.player.UnityPlayer and the game's
// activity (android.app.Activity). What they hand to the game arrives in a later frame.
using UnityEngine;

namespace android.app
{
    public class Activity
    {
        public void runOnUiThread(AndroidJavaRunnable runnable)
        {
            MainLoop.Post(() => runnable());
        }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            MainLoop.Post(() =>
            {
                GameObject receiver = GameObject.Find(objectName);
                if (receiver == null)
                    Debug.LogError("UnitySendMessage: object " + objectName + " not found");
                else
                    receiver.SendMessage(methodName, message);
            });
        }
    }
}
