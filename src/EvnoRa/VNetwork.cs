using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine;

namespace EvnoRa
{
    public static class VNetwork
    {
        /// <summary>
        /// When set (for example "http://127.0.0.1:5000"), takes the place of the scheme and host
        /// of every URL. Unset, URLs are used as written.
        /// </summary>
        public static string ServiceAddress;

        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Sends the GET, with the parameters appended to the URL's query, and hands the body to
        /// the callback, or null when the request fails. The request runs to its end before Get
        /// returns, so the callback runs on the caller's thread.
        /// </summary>
        public static void Get(string url, Action<string> callback, Dictionary<string, string> headers, Dictionary<string, string> parameters)
        {
            string body = null;
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, BuildUrl(url, parameters));
                foreach (KeyValuePair<string, string> header in headers)
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using (HttpResponseMessage response = client.Send(request))
                {
                    if (response.IsSuccessStatusCode)
                        body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    else
                        Debug.Log("GET " + url + " failed: " + (int)response.StatusCode);
                }
            }
            catch (Exception e)
            {
                Debug.Log("GET " + url + " failed: " + e.Message);
            }
            callback(body);
        }

        static string BuildUrl(string url, Dictionary<string, string> parameters)
        {
            if (!string.IsNullOrEmpty(ServiceAddress))
                url = ServiceAddress.TrimEnd('/') + new Uri(url).PathAndQuery;
            if (parameters == null)
                return url;
            foreach (KeyValuePair<string, string> parameter in parameters)
                url += (url.Contains("?") ? "&" : "?") + Uri.EscapeDataString(parameter.Key) + "=" + Uri.EscapeDataString(parameter.Value);
            return url;
        }
    }
}
