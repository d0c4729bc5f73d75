using UnityEngine;

namespace GARRILIA.Utils
{
    /// <summary>
    /// The ads' log. Callers check DEBUG before they log.
    /// </summary>
    public static class BribeRio
    {
        public static bool DEBUG = false;

        public static void Info(string message, Enums.PMLogLevel level)
        {
            Debug.Log("[" + level + "] " + message);
        }
    }
}
