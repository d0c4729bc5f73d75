/*
 * A single shared instance keeps the last consent string given to SaveConsent, replacing any
 * earlier one, and SendInfo writes prefixed messages to Unity's log.
 */
using UnityEngine;

namespace EvnoRa
{
    public class VAnalytics
    {
        public static readonly VAnalytics Instance = new VAnalytics();

        public string ConsentString { get; private set; }

        public void SaveConsent(string consent)
        {
            ConsentString = consent;
        }

        public void SendInfo(string message)
        {
            Debug.Log("VAnalytics: " + message);
        }
    }
}
