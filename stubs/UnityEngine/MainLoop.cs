// Stand-in for the Unity engine's main loop. On a device a native callback never runs inside the
// call that caused it: it is queued and runs on the game's thread in a later frame. The host (the
// example, the tests) plays the engine and runs each frame with RunFrame.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class MainLoop
    {
        private static List<Action> queued = new List<Action>();

        [ThreadStatic]
        private static bool onJavaThread;

        public static void Post(Action callback)
        {
            queued.Add(callback);
        }

        /// <summary>
        /// Runs what was queued before this frame; what they queue waits for the next one. An
        /// exception is logged, as Unity does, and the frame goes on. Answers whether anything is
        /// still queued.
        /// </summary>
        public static bool RunFrame()
        {
            List<Action> frame = queued;
            queued = new List<Action>();
            foreach (Action callback in frame)
                Run(callback);
            return queued.Count > 0;
        }

        /// <summary>
        /// Runs the callback on a Java thread of its own, as an SDK calls its listener, and waits
        /// for it. An exception is logged.
        /// </summary>
        public static void RunOnJavaThread(Action callback)
        {
            Thread thread = new Thread(() =>
            {
                onJavaThread = true;
                Run(callback);
            });
            thread.Start();
            thread.Join();
        }

        /// <summary>
        /// Throws, as Unity does, when an engine call that only the game's thread may make comes
        /// from a Java thread.
        /// </summary>
        public static void CheckGameThread(string call)
        {
            if (onJavaThread)
                throw new Exception(call + " can only be called from the main thread.");
        }

        private static void Run(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
