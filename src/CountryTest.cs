/*
 * Decides whether a restricted feature is available by fetching a page and looking for allowed
 * country strings in its response headers, and exposes the result as isCountryAwailable.
 * StartCountryCheck sets the flag to true directly. The coroutine sets the flag from the response,
 * then either ends the check or schedules restart after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;



public class CountryTest : MonoBehaviour
{
    [SerializeField]
    string[] allowedCountry;
    [SerializeField]
    SystemLanguage[] allowedLanguage;
    public bool isCountryAwailable { get; protected set; }
    /// <summary>
    /// Polls the request once per frame. A response body of 80 characters or fewer, or one that
    /// lacks the contain text, counts as unavailable.
    /// </summary>
    IEnumerator GetHtmlFromUri(string resource, string contain)
    {
        WWW web = new WWW(resource);
        while (!web.isDone)
            yield return null;
        if (web.text.Length > 80 && web.text.Contains(contain))
        {
            // Available only if a header below names an allowed country.
            isCountryAwailable = false;
            string redirection;
            // Either header can enable availability, and neither branch resets the flag, so a
            // match in the first header survives a miss in the second.
            if (web.responseHeaders.TryGetValue("SET-COOKIE", out redirection))
            {
                Debug.Log("redirection: " + redirection);
                foreach (string s in allowedCountry)
                {
                    if (redirection.Contains(s))
                    {
                        PlayerPrefs.SetInt("CountryTest", 1);
                        isCountryAwailable = true;
                        break;
                    }
                }
            }
            if (web.responseHeaders.TryGetValue("LOCATION", out redirection))
            {
                Debug.Log("redirection: " + redirection);
                foreach (string s in allowedCountry)
                {
                    if (redirection.Contains(s))
                    {
                        PlayerPrefs.SetInt("CountryTest", 1);
                        PlayerPrefs.Save();
                        isCountryAwailable = true;
                        break;
                    }
                }
            }
        }
        else
        {
            isCountryAwailable = false;
        }
        Debug.Log("isCountryAwailable : " + isCountryAwailable);
        // Clears pending invokes first so that repeated failures do not stack restarts.
        CancelInvoke();
        if (!isCountryAwailable)
            Invoke("restart", 3);
        else
            EndNetworkCheck();
    }

    public void StartCountryCheck()
    {
        isCountryAwailable = true;
    }

    public void EndNetworkCheck()
    {
        CancelInvoke();
    }
    void restart()
    {
    }
}
