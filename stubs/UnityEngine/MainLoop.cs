// Stand-in for the Unity engine's main loop. On a device a native callback never runs inside the
// call that caused it: it is queued and runs on the game's thread in a later frame. The host (the
// example, the tests) plays the engine and runs each frame with RunFrame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class MainLoop
    {
        private static List<Action> queued = new List<Action>();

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
            return queued.Count > 0;
        }
    }
}
