/*
 * Sends event hits to Google Analytics. In a web player they go through the page's analytics.js;
 * otherwise they go as Measurement Protocol GET requests run in a coroutine. Init has to run
 * first: it stores the app name and coroutine starter, picks the property ID, and caches the
 * resolution and language code sent with every hit. TrackEvent uses an experiment's own property
 * when the cache has one, builds the query with GetGAParams, appends the dimension string and
 * passes the URL to BeginCoroutine. Once WWWRequest sees an editor web-player header or policy
 * error, later requests send nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace UnityGardeFen
{
	internal class SFEvent
	{
//Production
		private static string PRODUCTION_GUA_ID = "UA-PRODUCTION-PROPERTY-ID";
//Debug
		private static string DEBUG_GUA_ID = "UA-DEBUG-PROPERTY-ID";
//Staging
		private static string STAGING_GUA_ID = "UA-STAGING-PROPERTY-ID";

		/// <summary>
		/// Init replaces this with DefaultPropertyId; only the web-player tracker setup reads it.
		/// </summary>
		private static string GUA_ID = DEBUG_GUA_ID;

		/// <summary>
		/// Client ID sent with every hit. It comes from the cache, or is created as a new GUID and
		/// saved so later sessions reuse it. It is read lazily, so the cache is first touched by
		/// the first hit.
		/// </summary>
		private static string cid
		{
			get{
				if(string.IsNullOrEmpty(_cid)){
					_cid = SFLocalCache.Instance.GoogleCID;
					if(string.IsNullOrEmpty(_cid)){
						_cid = System.Guid.NewGuid().ToString();
						SFLocalCache.Instance.SetGoogleCID(_cid);
					}
				}
				return _cid;
			}
		}
		private static string _cid = string.Empty;

		private static string GUA_URL = "http://www.google-analytics.com/collect";
		private static string GUA_CD_ID = "cd2";
		private static string GUA_CD_ID_2 = "cd3";
		/// <summary>
		/// Sent as cd3 in URL hits and as dimension3 in web-player hits.
		/// </summary>
		private static string NO_OVERFLOW = "__sf_noOverflow";
		private static string GUA_EDITOR_WEBPLAYER_ERROR = "Rejected because no crossdomain.xml policy file was found";
		private static string GUA_EDITOR_WEBPLAYER_EXCEPTION = "Cannot overwrite header: User-Agent";
		/// <summary>
		/// Once set, WWWRequest returns without sending anything.
		/// </summary>
		private static bool IsWebPlayerEditor = false;
		
		/// <summary>
		/// Holds the last full URL built by TrackEvent, including the appended cd2 part.
		/// </summary>
		internal static string LatestRequestUrl;

		internal static string AppName;
		internal static string AppVersion;
		internal static string ResolutionString = string.Empty;
		internal static string LanguageISOString = string.Empty;
		
		internal static bool IsWebPlayer = false;
		internal static bool IsStaging = false;
		internal static bool IsDebug = false;
		
		/// <summary>
		/// Set by Init. DoWWWRequest invokes it directly, so Init must run before any non-web hit.
		/// </summary>
		internal static Func<IEnumerator, Coroutine> BeginCoroutine;

        internal static string DefaultPropertyId()
        {
            // Staging takes precedence over debug; with neither flag set, the production ID is
            // used.
            return IsStaging ? STAGING_GUA_ID : IsDebug ? DEBUG_GUA_ID : PRODUCTION_GUA_ID;
        }

        internal static bool UseExperimentPropertyWhenAvailable()
        {
            // Debug builds send to the default property and ignore per-experiment properties.
            return IsDebug ? false : true;
        }

        internal static void Init(string appName, bool isDebug, Func<IEnumerator, Coroutine> coroutineStarter)
		{
			AppName = appName;
			BeginCoroutine = coroutineStarter;
            IsDebug = isDebug;
            GUA_ID = DefaultPropertyId();
            // Example: a 1920 by 1080 screen gives "1920x1080".
            ResolutionString = string.Format("{0}x{1}", Screen.currentResolution.width, Screen.currentResolution.height);
			// Example: "French" becomes "fr" through nameToIso.
			LanguageISOString = LanguageToISO(Application.systemLanguage.ToString());
			
			if(IsWebPlayer){
					// The snippet loads analytics.js and creates a tracker named 'gardefen' with
					// the app name and version. The values are escaped because they sit inside
					// single-quoted JavaScript strings.
					string gaScript = "(function(i,s,o,g,r,a,m){i['GoogleAnalyticsObject']=r;i[r]=i[r]||function(){" +
						"(i[r].q=i[r].q||[]).push(arguments)},i[r].l=1*new Date();a=s.createElement(o)," +
						"m=s.getElementsByTagName(o)[0];a.async=1;a.src=g;m.parentNode.insertBefore(a,m)" +
						"})(window,document,'script','//www.google-analytics.com/analytics.js','ga');" +
						"ga('create', '" + EscapeJsString(GUA_ID) + "', {'name':'gardefen'});" +
                        "ga('gardefen.set', 'appName', '" + EscapeJsString(AppName) + "');" +
						"ga('gardefen.set', 'appVersion', '"+ EscapeJsString(AppVersion) + "');";
	
                Application.ExternalEval(gaScript);
			}
		}

		private static string EscapeJsString(string value)
		{
			if (value == null)
				return value;
			// Backslashes are doubled first, so the backslashes added for quotes and line breaks
			// are not doubled again. Example: it's becomes it\'s.
			return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
		}

        internal static void TrackEvent(string eventCategory, string eventAction, string eventLabel, int eventValue, string customDimensionsString)
        {
            // An experiment named by the event category uses its own cached property when that is
            // non-empty, except in debug builds.
            if (UseExperimentPropertyWhenAvailable() && SFLocalCache.Instance.PropertyForExperimentNamed(eventCategory).Length > 0)
                TrackEvent(eventCategory, eventAction, eventLabel, eventValue, customDimensionsString, SFLocalCache.Instance.PropertyForExperimentNamed(eventCategory));
            else
                TrackEvent(eventCategory, eventAction, eventLabel, eventValue, customDimensionsString, DefaultPropertyId());
        }

		internal static void TrackEvent(string eventCategory, string eventAction, string eventLabel, int eventValue, string customDimensionsString, string property)
		{
			// All three strings are required; eventValue and the dimension string are not checked.
			if( string.IsNullOrEmpty(eventCategory) || string.IsNullOrEmpty(eventAction) || string.IsNullOrEmpty(eventLabel)){
				SFDebug.LogWarning("[SF] Warning, params to sent are empty");
				return;
			}
			
			if(IsWebPlayer){
                
                // Dimensions are set on the tracker before the send, so the event carries them;
                // the tracker created in Init decides the property here.
                Application.ExternalCall("ga", "gardefen.set", "dimension2", customDimensionsString);
                Application.ExternalCall("ga", "gardefen.set", "dimension3", NO_OVERFLOW);
                Application.ExternalCall("ga", "gardefen.send", "event", eventCategory, eventAction, eventLabel, eventValue);
			}else{
				Dictionary<string,string> parameters = GetGAParams(property);
				parameters.Add("t", "event");
				parameters.Add("ec", eventCategory);
				parameters.Add("ea", eventAction);
				parameters.Add("el", eventLabel);
                parameters.Add("ev", eventValue.ToString());
                parameters.Add(GUA_CD_ID_2, NO_OVERFLOW);
				
				// Each key and value is percent-encoded, so a space becomes %20 and "&" cannot
				// split a pair.
				var escapedVariables = parameters.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).ToList();
				string url = GUA_URL + "?" + string.Join("&", escapedVariables.ToArray());
                // The dimension string goes on the end as cd2 exactly as given, outside the
                // encoded pairs. The full URL is stored in LatestRequestUrl before the request
                // starts.
                DoWWWRequest(LatestRequestUrl = url + CalculateSplitKey(customDimensionsString));
			}
		}
		
		/// <summary>
		/// Example: "abc" gives "&amp;cd2=abc"; the text is not encoded.
		/// </summary>
		internal static string CalculateSplitKey(string fullDimensionsString)
		{
			System.Text.StringBuilder splitDataStrBuilder = new System.Text.StringBuilder();
			splitDataStrBuilder.Append("&");
			splitDataStrBuilder.Append(GUA_CD_ID);
			splitDataStrBuilder.Append("=");
			splitDataStrBuilder.Append(fullDimensionsString);
			
			return splitDataStrBuilder.ToString();
		}
		
		internal static Dictionary<string,string> GetGAParams(string property)
		{
			Dictionary<string,string> parameters = new Dictionary<string,string>();
			// Fields shared by every hit: protocol version, property, client ID, app name and
			// version, screen resolution and language.
			parameters.Add("v", "1");
			parameters.Add("tid", property);
			parameters.Add("cid", cid);
			parameters.Add("an", AppName);
			parameters.Add("av", AppVersion);
			parameters.Add("sr", ResolutionString);
			parameters.Add("ul", LanguageISOString);
			
			return parameters;
		}
		
		internal static void DoWWWRequest(string url)
		{
			// WWWRequest only runs when started as a coroutine, so all sending goes through the
			// starter given to Init.
			BeginCoroutine(WWWRequest(url));
		}
		
		internal static IEnumerator WWWRequest(string url)
		{
			if(!IsWebPlayerEditor){
				// The user agent is built from the OS text, the language code and the device
				// model.
				string userAgent = string.Format("GoogleAnalytics/3.0 ({0}; U; {1}; {2}; {3})", SystemInfo.operatingSystem, SystemInfo.operatingSystem, LanguageISOString, SystemInfo.deviceModel);
	
				Hashtable headers = new Hashtable();
				headers.Add("User-Agent", userAgent);
				
				WWW request;
				// Setting User-Agent can make the WWW constructor throw in the editor for web
				// builds. That specific message turns sending off for the rest of the run; any
				// other ArgumentException propagates.
				try
				{
					request = new WWW(url, null, headers);
					
				}catch(ArgumentException e)
				{
					if(e.Message.Contains(GUA_EDITOR_WEBPLAYER_EXCEPTION))
					{
						SFDebug.LogAlways("[SFManager] Warning, gardefen library will not work correctly from Editor for web builds. Will stop sending AB data in editor now.");
						IsWebPlayerEditor = true;
						yield break;
					}
					else
					{
						throw e;
					}
				}
				
				// Waits until the request completes before the error is read.
				yield return request;
	
				// A missing-policy error also turns sending off. Other errors are logged only when
				// SFDebug logging is enabled.
				if(request.error != null){
					if(request.error.Contains(GUA_EDITOR_WEBPLAYER_ERROR)){
						SFDebug.LogAlways("[SFManager] Warning, gardefen library will not work correctly from Editor for web builds. Will stop sending AB data in editor now.");
						IsWebPlayerEditor = true;
					}else{
                        SFDebug.LogWarning("[SFEvent] Error: " + request.error);
					}
				}
			}
		}
		
		/// <summary>
		/// Maps Unity SystemLanguage names to the language codes sent as ul.
		/// </summary>
		private static Dictionary<string,string> nameToIso = new Dictionary<string, string>(){
			{"Afrikaans", "af"},
			{"Albanian", "sq"},
			{"Arabic", "ar-sa"},
			{"Basque", "eu"},
			{"Bulgarian", "bg"},
			{"Belarusian", "be"},
			{"Catalan", "ca"},
			{"Chinese", "zh-cn"},
			{"Croatian", "hr"},
			{"Czech", "cs"},
			{"Danish", "da"},
			{"Dutch", "nl"},
			{"English", "en"},
			{"Estonian", "et"},
			{"Faeroese", "fo"},
			{"Farsi", "fa"},
			{"Finnish", "fi"},
			{"French", "fr"},
			{"Gaelic", "gd"},
			{"Irish", "ga"},
			{"German", "de"},
			{"Greek", "el"},
			{"Hebrew", "he"},
			{"Hindi", "hi"},
			{"Hungarian", "hu"},
			{"Icelandic", "is"},
			{"Indonesian", "id"},
			{"Italian", "it"},
			{"Japanese", "ja"},
			{"Korean", "ko"},
			{"Latvian", "lv"},
			{"Lithuanian", "lt"},
			{"Macedonian", "mk"},
			{"Malaysian", "ms"},
			{"Maltese", "mt"},
			{"Norwegian", "no"},
			{"Polish", "pl"},
			{"Portuguese", "pt"},
			{"Rhaeto-Romanic", "rm"},
			{"Romanian", "ro"},
			{"Russian", "ru"},
			{"Sami", "sz"},
			{"Serbian", "sr"},
			{"Slovak", "sk"},
			{"Slovenian", "sl"},
			{"Sorbian", "sb"},
			{"Spanish", "es"},
			{"Sutu", "sx"},
			{"Swedish", "sv"},
			{"Thai", "th"},
			{"Tsonga", "ts"},
			{"Tswana", "tn"},
			{"Turkish", "tr"},
			{"Ukrainian", "uk"},
			{"Urdu", "ur"},
			{"Venda", "ve"},
			{"Vietnamese", "vi"},
			{"Xhosa", "xh"},
			{"Yiddish", "ji"},
			{"Zulu", "zu"}
		};
		
		private static string LanguageToISO(string lang)
		{
			if(nameToIso.ContainsKey(lang))
				return nameToIso[lang];
			// Names without an entry pass through unchanged; for example, "ChineseSimplified" is
			// sent as is.
			return lang;
		}
	}
}
