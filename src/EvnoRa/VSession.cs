using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvnoRa
{
    /// <summary>
    /// Fetches the catalogue and settings and reports readiness through the callback. When GDPR is
    /// in effect, it also supplies the consent string.
    /// </summary>
    public class VSession
    {
        private readonly Action<bool> m_onReady;
        private readonly VCatalogue m_catalogue;

        public VSession(VCatalogue catalogue, Action<bool> onReady)
        {
            m_catalogue = catalogue;
            m_onReady = onReady;
        }

        public void GetCatalogueAndSettings()
        {
            VNetwork.Get("https://music-service.example/api/v3/catalog", ProcessCatalogueAndSettings, new Dictionary<string, string>(), null);
        }

        public void GetConsentString()
        {
            // Without GDPR in effect, no consent string is loaded or fetched.
            if (!VSettings.GDPRInEffect)
                return;

            var consentFromPlayerPrefs = GetConsentFromPlayerPrefs();

            // A stored string is reused. Only a missing or empty one triggers a fetch.
            if (string.IsNullOrEmpty(consentFromPlayerPrefs))
            {
                VNetwork.Get("https://music-service.example/api/v3/consent", ProcessConsentString, new Dictionary<string, string>(), null);
            }
            else
                SetConsentString(consentFromPlayerPrefs);
        }

        void ProcessCatalogueAndSettings(string response)
        {
            // The one response builds both catalogue and settings. Ready is reported true only
            // after both are built; a null or empty response reports false.
            if (!string.IsNullOrEmpty(response))
            {
                m_catalogue.CreateCatalogue(response);
                VSettings.CreateSettings(response);
                m_onReady.Invoke(true);
            }
            else
                m_onReady.Invoke(false);
        }

        void ProcessConsentString(string response)
        {
            if (!string.IsNullOrEmpty(response))
            {
                // Storing the string first lets later sessions skip the fetch.
                SaveConsentToPlayerPrefs(response);
                SetConsentString(response);
                VAnalytics.Instance.SaveConsent(response);
            }
            else
                VAnalytics.Instance.SendInfo("Couldn't fetch consent string.");
        }

        void SaveConsentToPlayerPrefs(string s)
        {
            // This key must match the one read in GetConsentFromPlayerPrefs.
            PlayerPrefs.SetString("WelrozaConsentString", s);
        }

        string GetConsentFromPlayerPrefs()
        {
            return PlayerPrefs.GetString("WelrozaConsentString");
        }

        void SetConsentString(string s)
        {
            VSettings.GDPRConsentString = s;
        }
    }
}
