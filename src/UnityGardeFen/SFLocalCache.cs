/*
 * Persists the SDK's experiment and session state in Unity PlayerPrefs through a single eagerly
 * created instance. Typed properties read values back and setters write them, each setter flushing
 * to disk at once through OptionalSave; dates are stored as the decimal string of
 * DateTime.ToBinary, tables as MiniJSON text. The static isCacheEnabled flag turns nearly every
 * member into a no-op that returns an empty or zero default. Per-experiment variation data lives
 * inside one JSON table that is loaded into the static _localVariations on first use and then
 * served from memory.
 */
using System;
using System.Collections;
using UnityEngine;

namespace UnityGardeFen
{
    internal class SFLocalCache 
    {
        // Keys used to store values at playerprefs

        private const string LOCAL_MANIFEST_VERSION = "__sf_app_version";
        private const string LOCAL_MANIFEST = "__sf_manifes";
        private const string LATEST_UPDATE = "__sf_mostRecentUpdate";
        private const string LATEST_SYNC = "__sf_lastSynced";
        private const string LOCAL_VARIATIONS = "__sf_loval_variations";
        private const string IS_SAMPLED = "__sf_sampleCohort";
        private const string GOOGLE_CID = "__sf_cid";
        /// <summary>
        /// Prefix to which an experiment name is appended to form one key per experiment, e.g.
        /// "__sf_property_for_" + "shop" gives "__sf_property_for_shop".
        /// </summary>
        private const string PROPERTY_KEY = "__sf_property_for_";

        private const string BACKEND_USER_ID = "__sf_uid";
        private const string BACKEND_SESSION_ID = "__sf_b_session_id";
        private const string BACKEND_USERNAME = "__sf_b_username";
        

        // CVT
        private const string CVT_EXPERIMENTS_START_TIMES = "__sf_cvt_experiments_start_times";
        private const string CVT_NO_OF_SESSIONS = "__sf_cvt_no_of_sessions";
        private const string CVT_TIME_IN_APP = "__sf_time_in_app";

        // --- 

        private static readonly SFLocalCache instance = new SFLocalCache();
        /// <summary>
        /// When false, every getter except PropertyForExperimentNamed returns a fixed default and
        /// every setter except SetPropertyForExperimentNamed writes nothing; being static, it
        /// applies to the single instance at once.
        /// </summary>
        internal static Boolean isCacheEnabled = true;
        
        // It's a read cache, do not scrillennt this.
        private static Hashtable _localVariations = null;
        public static SFLocalCache Instance {
            get 
            {
                return instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to reach the cache.
        /// </summary>
        private SFLocalCache()
        {}

        public DateTime LastSyncTime {
            get
            {
                if (!isCacheEnabled)
                    return DateTime.MinValue;
                if (!HasKey (LATEST_SYNC))
                    return DateTime.MinValue;
                // Stored as the decimal text of DateTime.ToBinary because PlayerPrefs has no
                // 64-bit setter; FromBinary restores both the ticks and the Kind.
                Int64 lastSync = Convert.ToInt64 (GetString (LATEST_SYNC));
                return DateTime.FromBinary (lastSync);
            }
        }

        public DateTime MostRecentUpdate {
            get 
            {
                if (!isCacheEnabled)
                    return DateTime.MinValue;
                if (!HasKey (LATEST_UPDATE))
                    return DateTime.MinValue;
                // Same encoding as LastSyncTime.
                Int64 lastUpdate = Convert.ToInt64 (GetString (LATEST_UPDATE));
                return DateTime.FromBinary(lastUpdate);
            }
        }

        public Hashtable StoredManifestData {
            get
            {
                if (!isCacheEnabled)
                    return new Hashtable ();
                // SetManifestData writes this value as MiniJSON text; the cast assumes the stored
                // JSON is an object.
                return (Hashtable) MiniJSON.JsonDecode(GetString (LOCAL_MANIFEST));

            }
        }

        public string UserId {
            get
            {
                if (!isCacheEnabled)
                    return String.Empty;
                return GetString (BACKEND_USER_ID);    
            }
        }

        public string BackendSessionId {
            get 
            {
                if (!isCacheEnabled)
                    return String.Empty;
                return GetString (BACKEND_SESSION_ID);
            }
        }

        public string BackendUsername {
            get 
            {
                if (!isCacheEnabled)
                    return String.Empty;
                return GetString (BACKEND_USERNAME);   
            }
        }

        public Boolean IsTestedForSample {
            get
            {
                if (!isCacheEnabled)
                    return false;
                // The key's presence alone means sampling has happened; its value is read
                // separately by IsSampledUser.
                return HasKey (IS_SAMPLED);
            }
        }

        public Boolean IsSampledUser {
            get 
            {
                if (!isCacheEnabled)
                    return false;
                if (!IsTestedForSample)
                    return false;
                // SetSampledUser stores 1 for sampled and 0 for not; any nonzero value counts as
                // sampled.
                int sampledInt = GetInt (IS_SAMPLED);
                return (sampledInt == 0) ? false : true;            
            }
        }

        public string GoogleCID {
            get
            {
                // With the cache disabled, each read yields a fresh GUID, so the id differs on
                // every call.
                if (!isCacheEnabled)
                    return System.Guid.NewGuid().ToString();
                return GetString (GOOGLE_CID);
            }
        }

        public Hashtable LocalVariations {
            get 
            {
                if (!isCacheEnabled)
                    return new Hashtable();
                if (!HasKey(LOCAL_VARIATIONS))
                    return new Hashtable ();
                return (Hashtable) MiniJSON.JsonDecode(GetString (LOCAL_VARIATIONS));
            }
        }

        // --- CVT

        public int NumberOfSessions {
            get 
            {
                if (!isCacheEnabled)
                    return 0;
                if (!HasKey (CVT_NO_OF_SESSIONS))
                    return 0;
                return GetInt(CVT_NO_OF_SESSIONS);
            }
        }

        public TimeSpan TimeInApp {
            get 
            {
                if (!isCacheEnabled)
                    return TimeSpan.Zero;
                if (!HasKey (CVT_TIME_IN_APP))
                    return TimeSpan.Zero;
                string timespanString = GetString (CVT_TIME_IN_APP);
                TimeSpan result;
                // If parsing fails, TryParse leaves result at TimeSpan.Zero, so unreadable text
                // reads as no time. The text comes from TimeSpan.ToString in SetTimeInApp, e.g. 90
                // minutes is stored as 01:30:00.
                TimeSpan.TryParse (timespanString, out result);
                return result;
            }
        }

        public Hashtable ExperimentsStartTimes {
            get 
            {
                if (!isCacheEnabled)
                    return new Hashtable();
                if (!HasKey (CVT_EXPERIMENTS_START_TIMES))
                    return new Hashtable ();
                return (Hashtable) MiniJSON.JsonDecode(GetString (CVT_EXPERIMENTS_START_TIMES));
            }
        }

        // End of CVT -----


        public void SetLastSyncTime(DateTime syncTime)
        {
            if (!isCacheEnabled)
                return;
            SetString(LATEST_SYNC, syncTime.ToBinary().ToString());
            OptionalSave();
        }

        public void SetMostRecentUpdate(DateTime updateTime)
        {
            if (!isCacheEnabled)
                return;
            SetString(LATEST_UPDATE, updateTime.ToBinary().ToString());
            OptionalSave();
        }
        
        public void SetAppVesion(string appVersion)
        {
            if (!isCacheEnabled)
                return;
            SetString(LOCAL_MANIFEST_VERSION, appVersion);
            OptionalSave();
        }
        
        public void SetManifestData(Hashtable newManifest)
        {
            if (!isCacheEnabled)
                return;
            SetString(LOCAL_MANIFEST, MiniJSON.JsonEncode(newManifest));
            OptionalSave();
        }
        
        public void SetUserId(string userId)
        {
            if (!isCacheEnabled)
                return;
            SetString(BACKEND_USER_ID, userId);
            OptionalSave();
        }

        public void SetBackendSessionId(string sessionId)
        {
            if (!isCacheEnabled)
                return;
            SetString(BACKEND_SESSION_ID, sessionId);
            OptionalSave();
        }

        public void SetBackendUsername(string username)
        {
            if (!isCacheEnabled)
                return;
            SetString (BACKEND_USERNAME, username);
            OptionalSave ();
        }
        
        public void SetSampledUser(Boolean isSampled)
        {
            if (!isCacheEnabled)
                return;
            SetInt(IS_SAMPLED, (!isSampled) ? 0 : 1);
            OptionalSave();
        }
        
        public void SetGoogleCID(string cid)
        {
            if (!isCacheEnabled)
                return;
            SetString(GOOGLE_CID, cid);
            OptionalSave();
        }

        // Somethings wrong with the server configuration or 
        // it's changed, local cache is now outdated, delete it
        public void CleanData()
        {
            // Each step goes through a public setter, so nothing is cleared when the cache is
            // disabled. User id, sampling, variations, CVT values and GA properties are left as
            // they are.
            SetBackendSessionId(String.Empty);
            SetBackendUsername(String.Empty);
            // MinValue is stored as ToBinary 0, which LastSyncTime reads back as MinValue, the
            // same value it returns when no key exists.
            SetLastSyncTime(DateTime.MinValue);
            SetManifestData(new Hashtable());
            SetMostRecentUpdate(DateTime.MinValue);
        }


        public void SetVariationData(Hashtable variationData, string experimentName)
        {
            if (!isCacheEnabled)
                return;
            string key = KeyForExperimentData(experimentName);

            // Loads the stored table once per process; later writes update this in-memory copy and
            // then rewrite the whole table, so one experiment's data is never written alone.
            if (_localVariations == null)
                _localVariations = LocalVariations;

            // Keyed by KeyForExperimentData, so setting the same experiment again replaces its
            // previous entry.
            _localVariations[key] = variationData;

            SetLocalVariations(_localVariations);
        }

        public Hashtable GetVariationDataForExperiment(string experimentName)
        {
            if (!isCacheEnabled)
                return new Hashtable ();
            if (_localVariations == null)
                _localVariations = LocalVariations;

            string key = KeyForExperimentData(experimentName);

            // Entries written by SetVariationData are found here.
            if (_localVariations.ContainsKey(key))
                return _localVariations[key] as Hashtable;
            
            // Old way to save
            if (!HasKey(key))
                return null;

            Hashtable decoded = (Hashtable) MiniJSON.JsonDecode(GetString(KeyForExperimentData(experimentName)));
            // A null decode logs the raw text and still returns null to the caller.
            if (decoded == null)
            {
                SFDebug.LogWarning("[SFManager] Error parsing saved variation!");
                SFDebug.LogWarning("[SFManager] Saved json:" + GetString(KeyForExperimentData(experimentName)));
            }

            return decoded;
        }

        string KeyForExperimentData(string experimentName)
        {
            // For example, experiment "shop" maps to "__sf_experiment_data_shop", used both as a
            // key in the local variations table and as a standalone PlayerPrefs key.
            return "__sf_experiment_data_" + experimentName;
        }

        public void SetLocalVariations(Hashtable newVariations)
        {
            if (!isCacheEnabled)
                return;
            SetString(LOCAL_VARIATIONS, MiniJSON.JsonEncode(newVariations));
            OptionalSave();
        }

        /// <summary>
        /// Reads and writes for GA properties skip the isCacheEnabled check, so they reach
        /// PlayerPrefs even when the cache is disabled.
        /// </summary>
        public string PropertyForExperimentNamed(string experimentName)
        {
            return GetString(PROPERTY_KEY + experimentName);
        }

        public void SetPropertyForExperimentNamed(string property, string experimentName)
        {
            SetString(PROPERTY_KEY + experimentName, property);
            OptionalSave();
        }
        
        /// <summary>
        /// Every setter calls this right after writing, so each change is flushed with
        /// PlayerPrefs.Save at once rather than waiting for application exit.
        /// </summary>
        void OptionalSave ()
        { 
            Save();
        }

        // -- CVT

        public void SetNumberOfSessions (int newNumberOfSessions)
        { 
            if (!isCacheEnabled)
                return;
            SetInt(CVT_NO_OF_SESSIONS, newNumberOfSessions);
            OptionalSave();
        }

        public void SetTimeInApp(TimeSpan newTime)
        {
            if (!isCacheEnabled)
                return;
            SetString(CVT_TIME_IN_APP, newTime.ToString());
            OptionalSave();
        }

        public void SetExperimentStartTimes(Hashtable newTimes)
        {
            if (!isCacheEnabled)
                return;
            SetString(CVT_EXPERIMENTS_START_TIMES, MiniJSON.JsonEncode(newTimes));
            OptionalSave();
        }


        // ------

        private bool HasKey (string key)
        {
            // These wrappers are the only place the class touches PlayerPrefs.
            return PlayerPrefs.HasKey (key);
        }
        private string GetString (string key)
        {
            return PlayerPrefs.GetString (key);
        }
        
        private int GetInt (string key)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key.
            return PlayerPrefs.GetInt (key);
        }
        
        private void SetString (string key, string value)
        {
            PlayerPrefs.SetString (key, value);
        }
        
        private void SetInt (string key, int value)
        {
            PlayerPrefs.SetInt (key, value);
        }

        private void Save ()
        {
             PlayerPrefs.Save ();
        }

    }
}
