/*
 * Keeps one shared set of device, session and experiment values that targeting rules read as
 * string pairs. InitVariables fills the fields from SystemInfo, Screen and SFLocalCache and has to
 * run before ToDictionary returns real values; until then the strings are empty and firstRun is
 * true. PauseApp and UnpauseApp keep the time-in-app total and the session count in step with
 * SFLocalCache. StartExperiment records a first start time per experiment, and SetCVTVariable adds
 * custom pairs. ToDictionary merges both kinds, and built-in keys win.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

namespace UnityGardeFen
{
    internal class SFCVTVariables
    {
        /// <summary>
        /// Built by the static initializer; the private constructor keeps this the only instance.
        /// </summary>
        private static readonly SFCVTVariables instance = new SFCVTVariables();

        private string UIIdiom = string.Empty;

        private string frameworkVersion = string.Empty;

        private string deviceModel = string.Empty;

        private string deviceName = string.Empty;

        private string operatingSystem = string.Empty;

        private int numberOfPriorSessions;

        private bool firstRun = true;

        /// <summary>
        /// Maps an experiment name to the DateTime.UtcNow string of its first start; InitVariables
        /// replaces it with the cached table.
        /// </summary>
        private Hashtable experimentsStartTimes = new Hashtable ();

        private TimeSpan timeInApp = TimeSpan.Zero;

        /// <summary>
        /// Start of the span not yet added to timeInApp; pause and resume both reset it.
        /// </summary>
        private DateTime appStartTime;

        private int appsInstalled = 1;

        private Hashtable customVariables = new Hashtable();

        public static SFCVTVariables Instance
        {
            get
            {
                return instance;
            }
        }

        private SFCVTVariables() { }

        public void InitVariables()
        {
            UIIdiom = CheckUIIdiom();
            frameworkVersion = SFEvent.AppVersion;
            deviceModel = SystemInfo.deviceModel;
            deviceName = SystemInfo.deviceName;
            operatingSystem = SystemInfo.operatingSystem;
            numberOfPriorSessions = SFLocalCache.Instance.NumberOfSessions;
            // A cached count above zero means an earlier session ran. The cache is then given one
            // more, so the next launch counts this session as prior.
            if(numberOfPriorSessions > 0)
            {
                firstRun = false;
            }
            SFLocalCache.Instance.SetNumberOfSessions(numberOfPriorSessions + 1);
            // timeInApp starts from the time saved by earlier pauses; each pause adds its span.
            timeInApp = SFLocalCache.Instance.TimeInApp;
            appStartTime = DateTime.UtcNow;
            experimentsStartTimes = SFLocalCache.Instance.ExperimentsStartTimes;

            appsInstalled = 1;
        }

        public void PauseApp()
        {
            // Adds the span since the last start or resume and saves the total. Example: 300 s
            // stored plus 120 s since start saves 420 s. Resetting appStartTime means a second
            // pause without a resume adds only the time between the two pauses.
            TimeSpan extraTime = DateTime.UtcNow - appStartTime;
            appStartTime = DateTime.UtcNow;
            SFLocalCache.Instance.SetTimeInApp(timeInApp = timeInApp.Add(extraTime));
        }

        public void UnpauseApp()
        {
            // Restarting the clock here keeps the paused time out of timeInApp.
            appStartTime = DateTime.UtcNow;
            // Each resume counts as a new session in the cache, which also holds the current one.
            numberOfPriorSessions++;
            SFLocalCache.Instance.SetNumberOfSessions(numberOfPriorSessions + 1);
        }

        public void SetCVTVariable(string variableName, string value)
        {
            // A later call with the same name replaces the value. Names that clash with built-in
            // keys are skipped by ToDictionary.
            customVariables[variableName] = value;
        }
        /// <summary>
        /// Track the beginning of an experiment 
        /// </summary>
        /// <param name="experimentName">Name of the experiment.</param>
        public void StartExperiment(string experimentName)
        {
            // Only the first start is kept, so later calls never move the date.
            if (!experimentsStartTimes.ContainsKey(experimentName))
            {
                experimentsStartTimes[experimentName] = DateTime.UtcNow.ToString();
                SFLocalCache.Instance.SetExperimentStartTimes(experimentsStartTimes);
            }
        }
        private string CheckUIIdiom()
        {
            // Non-handheld types come back as the enum name unchanged.
            string deviceType = SystemInfo.deviceType.ToString();
            if(deviceType == "Handheld")
            {
                // The shorter screen side, e.g. 1080x1920 gives 1080.
                float actualMinLength = Screen.width < Screen.height ? Screen.width : Screen.height;
                // A dpi of 0 means unknown; 160 then treats pixels as density-independent units.
                float dpi = Screen.dpi == 0 ? 160.0f : Screen.dpi;
                float denormalizedMinLength = actualMinLength / (dpi / 160.0f);
                // Example: 1080 px at 480 dpi gives 1080 / 3 = 360, which is "phone"; at 160 dpi,
                // 800 px gives "pad".
                deviceType = denormalizedMinLength < 600.0f ? "phone" : "pad";
            }

            return deviceType;
        }

        public Dictionary<string, string> ToDictionary(string experimentName)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("UIIdiom", UIIdiom);
            parameters.Add("frameworkVersion", frameworkVersion);
            parameters.Add("deviceModel", deviceModel);
            parameters.Add("deviceName", deviceName);
            parameters.Add("operatingSystem", operatingSystem);
            parameters.Add("numberOfPriorSessions", numberOfPriorSessions.ToString());
            parameters.Add("firstRun", firstRun.ToString());
            // With no recorded start, the current time is used, so the experiment looks as if it
            // starts now.
            if (experimentsStartTimes.ContainsKey(experimentName))
            {
                parameters.Add("experimentStartTimes", experimentsStartTimes[experimentName].ToString());
            }
            else
            {
                parameters.Add("experimentStartTimes", System.DateTime.UtcNow.ToString());
            }
            // Holds the total as of the last pause; the running span since appStartTime is not
            // included.
            parameters.Add("timeInApp", timeInApp.ToString());

            foreach (string k in customVariables.Keys)
            {
                if (parameters.ContainsKey(k))
                {
                    SFDebug.LogWarning("[Gardefen] Warning, CVT duplicated with default params, skipping: " + k);
                }
                else
                {
                    // Custom values are sent as their ToString text.
                    parameters.Add(k, customVariables[k].ToString());
                }
            }

            return parameters;
        }
    }
}
