using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main SFManager.
/// You can use this singleton class' SFManager.Instance to interact between your scene
/// and GardeFen's API.
/// </summary>
namespace UnityGardeFen
{
    /// <summary>
    /// Singleton MonoBehaviour that does the setup and gives out one variation per experiment. It
    /// keeps winners, running variations and per-experiment candidates in memory, and relies on
    /// SFLocalCache for choices that must last across sessions.
    /// </summary>
    public class SFManager : MonoBehaviour
    { 
        public const string VERSION = "0.5.0";

        #region Subclasses
        /// <summary>
        /// Delegate for Init Completed.
        /// This delegate triggers once the Application
        /// is ready to receive any request to get a Variation 
        /// </summary>
        public delegate void InitCompleted (bool isError, Hashtable additionalData);

        /// <summary>
        /// States for this singleton, the library always need to be usable!
        /// </summary>
        public enum STATE {
            /// <summary>
            /// ERROR is terminal. Init only goes ahead from DEFAULT, so after a failure this
            /// instance is not set up again.
            /// </summary>
            ERROR = -1,
            DEFAULT = 0,
            INIT_BACKEND = 1,
            INIT_JS = 2,
            INIT = 3,	
        }

        #endregion

        /// <summary>
        /// SF Manager's unique instance
        /// </summary>
        private static SFManager _instance;

        /// <summary>
        /// GameObject required to hold this script.
        /// </summary>
        private static GameObject go;

        /// <summary>
        /// Instance for Init Completed
        /// Triggers once the Backend Connection is ready to serve
        /// V5 experiments.
        /// </summary>
        public InitCompleted initCallback;

        /// <summary>
        /// Timeout for our backed, in Seconds
        /// the default value is 10 seconds
        /// </summary>
        private int backendTimeout = 10;

        /// <summary>
        /// Every experiment can be launched multiple times,
        /// for ex, Google Analytics V5 custom dimensions
        /// I need to memorize the variation used for all instances.
        /// </summary>
        private Dictionary<string, List<SFVariation>> experiments = new Dictionary<string, List<SFVariation>>();

        /// <summary>
        /// Store in a hashtable the running variations, 
        /// Most of the time this unique instance is shared between all variations
        /// so it's a placee to control the double init of a single variation
        /// 
        /// If you use two different experiments (with the same root name) use two store two
        /// different ones
        /// </summary>
        private Dictionary<string, SFVariation> runningVariations = new Dictionary<string, SFVariation>();

        /// <summary>
        /// Initialised variations.
        /// V5 Manages a couple of sub variations to use multiple SDKs, here will be the ones to use/
        /// </summary>
        private Dictionary<string, SFVariation> winnerVariations = new Dictionary<string, SFVariation>();


        /// <summary>
        /// If true, don't save sampling, local variations, etc..
        /// use if you want to test.
        /// </summary>
        private bool isTransientVariations = false;

        /// <summary>
        /// After a failed validation or backend request timeout,
        /// mark the user as sampled and failed here on until the next backend connection
        /// </summary>
        private bool isPersistentDefaultCohorts = false;

        /// <summary>
        /// Use to debug staging environment, hides production info
        /// </summary>
        private bool isBackendStaging = false;

        /// <summary>
        /// Sample rate for our users, for ex 0.4 is 40% for users
        /// 0.9 90% percent of your users, etc..
        /// </summary>
        private float _sampleRate = 1f;

        /// <summary>
        /// Backing field isDebugMode
        /// </summary>
        private bool _isDebugMode = false;

        private bool isAsync = true;

        /// <summary>
        /// State of the singleton
        /// </summary>
        /// <value>The current state.</value>
        public STATE currentState { get; private set; }



        /// <summary>
        /// Language
        /// </summary>
        private string userLanguage;

   

        private static readonly System.Random random = new System.Random();
        
        private float sampleRate
        {
            get { return _sampleRate; }
            set 
            {
                // The bounds are exclusive. 0 and 1 are both rejected and the earlier value stays,
                // so the only way to sample everyone is to leave the default of 1.
                if (value >= 1 || value <= 0)
                    SFDebug.LogAlways("[SFManager] Warning, sample rate has to be  0 < sampleRate < 1");
                else
                    _sampleRate = value;
            }
        }

        private bool isDebugMode
        {
            get 
            {
                return _isDebugMode;
            }
            set 
            {
                _isDebugMode = value;
                // Also turns SFDebug logging on or off for the whole process, not just for this
                // manager.
                SFDebug.isLogEnabled = _isDebugMode;
            }
        }

        #region Accessor
        /// <summary>
        /// Gets the GardeFen's singleton instance.
        /// Generates a new instance on demand if the instance is not found.
        /// </summary>
        public static SFManager Instance {
            get 
            {
				
                // The first access creates a hidden GameObject and keeps it across scene loads.
                // Even when isCacheEnabled is off, it also writes the SDK version to the cache,
                // because SetAppVesion does nothing in that case.
                if (_instance == null) {
                    go = new GameObject ();
                    go.name = "GardeFen";
                    _instance = go.AddComponent<SFManager> ();
                    DontDestroyOnLoad (go);
                    _instance.currentState = STATE.DEFAULT;
                    SFEvent.AppVersion = VERSION;
                    SFEvent.IsWebPlayer = Application.isWebPlayer;
                    SFLocalCache.Instance.SetAppVesion(SFEvent.AppVersion);
                }
                
                return _instance;
            }
        }
        
        #endregion
        
        private SFManager()
        {}
        
        #region Init

        public static void Init(string applicationId, string applicationKey)
        {
            Init(applicationId, applicationKey, new Hashtable());
        }

        public void MessageFromIOS(string message)
        {
            // Splits only at the first ':'. The callback id may itself contain colons, for example
            // "true:a:b" gives the key "true" and the id "a:b".
            string[] splitted = message.Split(new char[] { ':' }, 2);
            if (splitted.Length != 2)
            {
                SFDebug.LogWarning ("[Gardefen] Wrong iOS response " + message);
                return;
            }

            string Key = splitted[0];
            string callbackId = splitted[1];

            // "true" and "false" answer a validation request. Any other text is read as a
            // comma-separated key list for a key-script request.
            if (Key == "true" || Key == "false")
            {
                SFJsMachine.SetValidationResult(callbackId, Key == "true");
            }
            else
            {
                string[] values = Key.Split (new char[] { ',' });
                List<string> KeysList = new List<string> (values.Length);
                for (int i = 0; i < values.Length; i++)
                {
                    // Strips the double quotes that wrap each item, so "\"a\",\"b\"" becomes a and
                    // b.
                    string value = values[i].Trim(new char[] { '"' });
                    KeysList.Add(value);
                }
                SFJsMachine.SetKeyScriptResult (callbackId, KeysList);
            }
        }
     
        public void MessageFromIOSUnrelated(string message)
        { 
        }

        /// <summary>
        /// Inits the GardeFen with the provided Application Id and Application Key.
        /// optionally, you can pass a hashtable with a couple of configuration options/
        /// 
        /// </summary>
        /// <param name="applicationId">Your Application Id.</param>
        /// <param name="applicationKey">Your Application Key.</param>
        /// <param name="options">Hastable with Options:
        /// 
        ///   `isDebug` <bool> to enable debmode 
        ///   `isAsync` <bool> to switch to Async
        ///   `userLanguage` <string> to explicitly set user langagge or use system language 
        ///   `isTransientVariation` <bool> if should make a round of sampling on every initExperiment call 
        ///   `sampleRate` <float> sampling rate for your app, between 0 to 1
        /// 
        ///   Optionally if timed-out or failed validation the SDK will by default, mark this user as not sampled.
        ///   By passing `isPersistentDefaultCohorts` to false it will be marked as sampled user
        /// </param>
        public static void Init(string applicationId, string applicationKey, Hashtable options)
        {
            SFManager instance = Instance;

            // Options are applied before the state check, so calling Init again still changes the
            // settings even though it then returns early.
            instance.InitManagerFromOptions(options);

            if (instance.currentState != STATE.DEFAULT)
            {
                SFDebug.LogWarning ("[SFManager Init] Warning, plugin inconsistent state! (" + instance.currentState + ")");
                return;
            }

            SFCVTVariables.Instance.InitVariables();
            // Fills the experiment table from what is stored on the device, so there are
            // variations to use before the backend replies or if it fails.
            instance.loadStoredManifest();
            
            SFEvent.IsStaging = instance.isBackendStaging;
            SFBackendConnector.Instance.isStaging = instance.isBackendStaging;
            SFBackendConnector.Instance.callback = instance.backendConnectionInitalised;
            // The callback is set before Init is called, in case the connector answers at once.
            SFBackendConnector.Instance.Init(applicationId, applicationKey, instance.backendTimeout);
            instance.currentState = STATE.INIT_BACKEND;

        }

        private void loadStoredManifest()
        {
            List<SFVariation> variations = 
            SFBackendConnector.Instance.MergeAndSaveLatestVariations(new Hashtable());
            this.setExperimentsCache(variations);
        }

        private void setExperimentsCache(List<SFVariation> newVariations)
        {
            // Replaced each time so that old experiments are dropped. winnerVariations is not
            // reset, so earlier winners stay.
            experiments =
                new Dictionary<string, List<SFVariation>>();
            
            foreach (SFVariation v in newVariations)
            {
                if (!experiments.ContainsKey(v.experimentName))
                    experiments.Add(v.experimentName, new List<SFVariation>());
                if (v.isWinnerInSegment)
                {
                    if (winnerVariations.ContainsKey(v.experimentName))
                        SFDebug.LogWarning("[SFManager] Warning, duplicated winners for " + v.experimentName);
                    
                    // The last duplicate wins. Each winner is also saved to the device so it is
                    // reused later.
                    winnerVariations[v.experimentName] = v;
                    SaveVariation(v);
                }
                List<SFVariation> variationsForExperiment = experiments[v.experimentName];
                variationsForExperiment.Add(v);
            }
        }
        
        void backendConnectionInitalised (List<SFVariation> results, Hashtable additionalData)
        {
            // A missing "error" key counts as success. When present, the value must be a boxed
            // bool or this cast throws.
            bool error = additionalData.ContainsKey("error") && (bool) additionalData["error"];

            // On failure the candidates loaded from the stored manifest are kept.
            if (!error)                    
                setExperimentsCache (results);


            SFDebug.LogWarning ("[SFManager] Backend connection initialised, success? : " + !error);

            // additionalData must contain "errorMessage" when error is true. Otherwise the indexer
            // gives null.
            string userId = additionalData["userId"] as string;

            // setup our library that uses backend!
            SFEvent.Init (SFLocalCache.Instance.BackendUsername, isDebugMode, StartCoroutine);

            if (error)
            {
                // Just move to init
                if (initCallback != null)
                    initCallback (true, new Hashtable { {"errorMessage", additionalData["errorMessage"]} });
                currentState = STATE.ERROR;
            }
            else
            {
                currentState = STATE.INIT_JS;

                // Only iOS validates variation scripts through the native plugin. Other platforms
                // finish straight away, and their variations are never checked against a script.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                    StartCoroutine (InitializeJSMachine());
                else
                    FinishInit();
            }
        }

        private IEnumerator InitializeJSMachine ()
        {
            // Call plugin with JSmachine!
            foreach (KeyValuePair<string, List<SFVariation>> experiment in experiments)
                SFJsMachine.CallPluginForScriptsValidation(experiment.Value);

            // Waits one frame at a time with no timeout. If the plugin never reports that it has
            // finished, INIT never arrives and initCallback never fires.
            while (!SFJsMachine.IsPluginFinished)
                yield return null;

            FinishInit();
        }

        void FinishInit()
        {
            currentState = STATE.INIT;
            if (initCallback != null)
                initCallback (false, new Hashtable());
        }

        // Google Analytics, choose based on dictionary
        public void ChooseGAPropertyForExperiment(string experimentName, ArrayList properties)
        {
            if (properties.Count == 0)
                return;

            // we already choose a property for this experiment
            if (SFLocalCache.Instance.PropertyForExperimentNamed(experimentName).Length > 0)
                return;

            SFDebug.LogWarning ("Choosing a property for " + experimentName + " from ");
            foreach (var item in properties)
            {
                SFDebug.LogWarning (item);
            }

            // Picks with equal odds, unlike the weighted pick used for variations. The list items
            // must be strings or the cast throws.
            int i = random.Next (properties.Count);
            string chosenProperty = (string) properties[i];
            SFDebug.LogWarning ("Chose " + chosenProperty);
            SFLocalCache.Instance.SetPropertyForExperimentNamed(chosenProperty, experimentName);
        }
       
        /// <summary>
        /// Order of checks: a winner is returned first, even to unsampled users. Then sampling is
        /// checked, then whether the experiment exists, then whether it is already running, and
        /// only then is a variation chosen and started.
        /// </summary>
        public SFVariation initExperiment(string experimentName)
        { 
            SFDebug.LogWarning ("[SFManager] Retrieving variation for: " + experimentName);
            
            // Already have a winner variation in memory?
            if (winnerVariations.ContainsKey (experimentName))
                return winnerVariations[experimentName];
            
            // Sample only sampled users; a user not tested yet is sampled now, at sampleRate
            if (!IsTestedForSample())
                SetSampledUser(SampleUser());
            if (IsTestedForSample() && !IsSampledUser ())
                return null;
            
            // Check for invalid values
            if (!experiments.ContainsKey (experimentName)) 
            {
                SFDebug.LogWarning ("[SFManager] No experiment data for: " + experimentName);
                
                // Only when the backend has failed, and isPersistentDefaultCohorts is set, does
                // this store an offline mock and mark the user sampled. That way the mock is
                // picked up on later calls.
                if (currentState == STATE.ERROR)
                {
                    SFDebug.LogWarning ("[SFManager] Backend Error");
                    if (isPersistentDefaultCohorts)
                        MockVariation(experimentName);

                }
                return null;
            }

            // Reinit variation
            if (runningVariations.ContainsKey (experimentName))
            {
                // Calling it again restarts the same object instead of choosing again, so the user
                // stays on the same variation for the session.
                SFDebug.LogWarning ("[SFManager] ReInit variation, are you sure? It'll restart your timings");
                SFVariation runningVariation = runningVariations[experimentName];
                runningVariation.startVariation(userLanguage);
                return runningVariation;
            }

            // Choose random (default) or saved variation!
            SFVariation selectedVariation = selectVariation(experimentName);
            
            if (selectedVariation == null)
            {
                SFDebug.LogWarning ("[SFManager] Warning, no variation found");
                return null;
            }

            // Check for Mocks
            if (selectedVariation.isFailedCVT)
            {
                // A failed-validation mock is stored so that the user keeps getting null for this
                // experiment. Nothing is chosen again.
                SFDebug.LogWarning ("[SFManager] Local variation is failed CVT mock");
                return null;
            }
            
            if (selectedVariation.isOfflineVariation && isPersistentDefaultCohorts)
            {
                SFDebug.LogWarning ("[SFManager] Local variation is offline mock");
                return null;
            }

            // Now init the variation
            selectedVariation.startVariation(userLanguage);
            // Only variations that actually started are recorded, so mocks and null results are
            // never treated as running.
            runningVariations [experimentName] = selectedVariation;

            return selectedVariation;
        }
        
        private SFVariation selectVariation(string experimentName)
        {
            SFVariation savedVariation = FindSavedVariation(experimentName);
            // A saved offline mock is ignored unless default cohorts persist. Then a real choice
            // is made.
            if (savedVariation != null && (!savedVariation.isOfflineVariation || isPersistentDefaultCohorts))
                return savedVariation;
            
            SFVariation newVariation = SelectVariationForExperiment(experimentName);
            // Saving does nothing for null, which happens when no variation passed validation. In
            // that case the failed mock is already saved.
            SaveVariation(newVariation);
            
            return newVariation;
        }

        public SFVariation getExperiment(string experimentName)
        {
            SFDebug.LogWarning ("[SFManager] Retrieving variation for: " + experimentName);
            
            // Already have a winner variation in memory?
            if (winnerVariations.ContainsKey(experimentName))
                return winnerVariations[experimentName];
            
            // Unlike initExperiment, this requires the user to be positively sampled. A user who
            // has never been tested gets null.
            if (!IsSampledUser ())
                return null;
            
            if (!runningVariations.ContainsKey(experimentName))
            {
                SFDebug.LogWarning ("[SFManager] Warning, no running variation for: " + experimentName);
                return null;
            }
            return runningVariations[experimentName];
        }

        #endregion


        #region CVT

        public void setCustomTargeting(string fieldName, object value)
        {
            // CVT value will be interpreted as string
            SFCVTVariables.Instance.SetCVTVariable(fieldName, value.ToString());
        }

        #endregion


        #region Pause/Unpause => CVT internal use only

        void OnApplicationPause (bool pauseStatus)
        { 
            // CVT time-in-app only counts time while the app is not paused.
            if (pauseStatus)
                SFCVTVariables.Instance.PauseApp();
            else
                SFCVTVariables.Instance.UnpauseApp();
        }

        #endregion
        
        #region Private
        void InitManagerFromOptions (Hashtable options)
        { 
            if (options == null)
                return;
            if (options.Count == 0)
                return;

            // Each option is applied only when its boxed type matches exactly. For example, a
            // double passed as sampleRate is ignored without any message, because only float is
            // accepted.
            if (options.ContainsKey("isTransientVariation") && options["isTransientVariation"] is Boolean)
                isTransientVariations = Convert.ToBoolean (options["isTransientVariation"]);

            if (options.ContainsKey("userLanguage") && options["userLanguage"] is String)
            {
                string language = options["userLanguage"] as string;
                userLanguage = string.IsNullOrEmpty(language) ? null : language;
            }

            if (options.ContainsKey("isDebug") && options["isDebug"] is Boolean)
                isDebugMode = Convert.ToBoolean (options["isDebug"]);
            
            if (options.ContainsKey("isAsync") && options["isAsync"] is Boolean)
                isAsync = Convert.ToBoolean (options["isAsync"]);
            
            if (options.ContainsKey("isStaging") && options["isStaging"] is Boolean)
                isBackendStaging = Convert.ToBoolean (options["isStaging"]);

            if (options.ContainsKey("skipCache") && options["skipCache"] is Boolean)
                SFBackendConnector.Instance.skipCache = Convert.ToBoolean (options["skipCache"]);
            
            if (options.ContainsKey("isPersistentDefaultCohorts") && options["isPersistentDefaultCohorts"] is Boolean)
                isPersistentDefaultCohorts = Convert.ToBoolean (options["isPersistentDefaultCohorts"]);
            
            // GardeFen's timeout  is in seconds
            if (options.ContainsKey("backendTimeout") && options["backendTimeout"] is int)
            {
                int timeout = Convert.ToInt32 (options["backendTimeout"]);
                if (timeout <= 0)
                    SFDebug.LogAlways("[SFManager] Warning, timeout below 0");
                else
                    backendTimeout = timeout;
            }
            
            // sampleRate
            if (options.ContainsKey("sampleRate") && options["sampleRate"] is float)
            {
                // Setter already checks for bad ranges
                double sampleRateValue = Convert.ToDouble(options["sampleRate"]); 
                sampleRate = (float) sampleRateValue;
            }
        }

        bool IsTestedForSample()
        {
            // Transient mode acts as if every user is tested and sampled, and it skips the
            // sampling flag stored on the device.
            if (isTransientVariations)
                return true;
            return SFLocalCache.Instance.IsTestedForSample;
        }
        
        bool IsSampledUser()
        {
            if (isTransientVariations)
                return true;
            return SFLocalCache.Instance.IsSampledUser;
        }
        
        bool SampleUser ()
        {
            // With the default rate of 1, every user passes. NextDouble is always below 1.
            return random.NextDouble() < _sampleRate;
        }
        
        void SetSampledUser(Boolean isSampled)
        {
            SFLocalCache.Instance.SetSampledUser(isSampled);
        }
        
        void SaveVariation (SFVariation variation)
        { 
            if (variation != null)
            {
                Hashtable variationData = variation.ToHashtable();
                SFLocalCache.Instance.SetVariationData(variationData, variation.experimentName);
            }
        }
        
        void MockVariationForFailedValidation(string experimentName)
        {
            SFVariation failedVariation = SFVariation.OfflineVariationMock(experimentName);
            failedVariation.SetAsFailedValidation();
            SaveMockVariation(failedVariation);
        }
        
        void MockVariation(string experimentName)
        {
            SFVariation failedVariation = SFVariation.OfflineVariationMock(experimentName);
            SaveMockVariation(failedVariation);
        }

        void SaveMockVariation (SFVariation v)
        { 
            SaveVariation(v);
            // Mocks mark the user as sampled, so initExperiment does not drop them at the sampling
            // gate and can return null because of the mock flags.
            SetSampledUser(true);
        }
        
        SFVariation FindSavedVariation (string experimentName)
        { 
            if (isTransientVariations)
                return null;
            
            Hashtable savedData = SFLocalCache.Instance.GetVariationDataForExperiment(experimentName);
            if (savedData == null)
                return null;
            
            SFVariation variation = new SFVariation();
            variation.name = savedData["name"] as string;
            variation.objectId = savedData["objectId"] as string;
            variation.variationData = savedData["data"] as Hashtable;
            variation.experimentName = experimentName;

            // Get rid of this
            if (!variation.isValidScript) 
                return null;
            
            return variation;
        }

        SFVariation SelectVariationForExperiment(string experimentName)
        {
            List<SFVariation> allVariations = experiments[experimentName];
            List<SFVariation> variationsPassedValidation = ValidatedVariations(allVariations);

            if (variationsPassedValidation.Count == 0)
            {
                SFDebug.LogWarning ("[SFManager] SelectVariationForExperiment, no variation passed validations, return mock default");
                MockVariationForFailedValidation(experimentName);
                return null;
            }

            // Weighted pick. With frequencies 1, 3 and r = 2.5 on a total of 4, the running sums
            // are 1 and then 4, so the second variation is chosen. If every frequency is 0, r is 0
            // and the first variation is chosen.
            Single frequencySum = 0;
            foreach (SFVariation variation in variationsPassedValidation)
            {
                frequencySum += variation.frequency;
            }
            
            double r = random.NextDouble () * frequencySum;
            
            frequencySum = 0;
            
            SFVariation selectedVariation = null;
            foreach (SFVariation variation in variationsPassedValidation)
            {
                frequencySum += variation.frequency;
                // Using >= makes sure a variation is always found even with float rounding,
                // because the last running sum equals the total that r was scaled by.
                if (frequencySum >= r) {
                    selectedVariation = variation;
                    break;
                }
            }
            SFDebug.LogWarning("[SFManager] SelectVariationForExperiment, r: " + r + ", variation: " + selectedVariation);
            // CVT start time is recorded only when a new choice is made, never when a saved
            // variation is reused.
            SFCVTVariables.Instance.StartExperiment(experimentName);
            return selectedVariation;
        }

        private List<SFVariation> ValidatedVariations(List<SFVariation> allVariations)
        {
            List<SFVariation> validVariations = new List<SFVariation>();
            for (int i = 0; i < allVariations.Count; i++)
            {
                SFVariation v = allVariations[i];
                if (!v.isDeleted && v.isValidScript)
                    validVariations.Add(v);
            }
            return validVariations;
        }


  
        #endregion
        
    }
}
