using UnityEngine;

namespace GARRILIA.Utils
{
    /// <summary>
    /// The save system's log. DEBUG turns on the listing of each copy's items.
    /// </summary>
    public static class BBLogger
    {
        public static bool DEBUG = false;

        public static void Info(string message)
        {
            Debug.Log(message);
        }
    }
}
