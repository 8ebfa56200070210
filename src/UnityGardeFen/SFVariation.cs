/*
 * Holds one variation of an experiment: its data table, tracking flags and scripts, built from a
 * stored Hashtable and written back with the same keys by ToHashtable. Goal tracking is gated by a
 * start time, so startVariation must run before goals are reported and endVariation closes the
 * window again. An optional language passed to startVariation first rewrites localised entries in
 * the data table. Validation and key scripts are tested through SFJsMachine on first access and
 * the results cached for the object's lifetime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityGardeFen
{
	public class SFVariation
	{
		public string experimentName { get; internal set; }
		public string name { get; internal set; }
	
		internal string objectId { get; set; }
	
		internal Hashtable variationData { get; set; }
		internal bool doNotTrack;
		internal bool isDeleted;
		bool isWinner;
	
		private DateTime startTime = DateTime.MinValue;
		private const string VARIATION_START_EVENT = "__start";
		private const string VARIATION_END_EVENT = "__end";
		private const string VARIATION_LOCALISATION_PREFIX = "__sf_localised_";

		private const string VARIATION_VALIDATION_SCRIPTS = "validationScript";
		private const string VARIATION_KEY_SCRIPT = "keyScript";
		private const string OFFLINE_VARIATION_ID = "offlineVariation";
		private const string OFFLINE_VARIATION_FAILED_VALIDATION = "offlineVariationFailedValidation";

		/// <summary>
		/// Null means the validation script has not been tested yet.
		/// </summary>
		private bool? _isValidScript = null;
		private List<string> _validKeyScripts;

		internal string _validationScript = string.Empty;
		internal string _keyScript = string.Empty;

		private string debugString = string.Empty;

		internal float frequency = 0;
		private bool isLocalised = false;

		public bool isValidScript {
			get {
				if (_isValidScript == null) {
					// Tested once; later reads reuse the cached result.
					_isValidScript = SFJsMachine.TestValidationScript (_validationScript, experimentName);
				}
				// A result that is still null counts as valid.
				return _isValidScript == null ? true : (bool)_isValidScript;
			}
		}

		public List<string> validKeyScripts {
			get {
				if (_validKeyScripts == null) {
					// Cached like the validation result, so the key scripts are tested at most
					// once per instance unless the call returns null.
					_validKeyScripts = SFJsMachine.TestKeyScripts (_keyScript, experimentName);
				}		
				return _validKeyScripts;
			}
		}

		public string ValidKeyScriptsToGAString {
			get {
				System.Text.StringBuilder sb = new System.Text.StringBuilder ();
				// Each entry is URI-escaped and the entries are comma-joined, e.g. ["a b","c"]
				// gives "a%20b,c"; an empty list falls back to the marker below.
				List<string> dataList = validKeyScripts.Select (x => Uri.EscapeDataString (x)).ToList ();
				sb.Append (String.Join (",", dataList.ToArray ()));
				if (sb.Length == 0) {
					sb.Append ("__sf_noSplitKey");
				}
				return sb.ToString ();
			}
		}

		/// <summary>
		/// True only for a winner whose validation script also passes.
		/// </summary>
		internal bool isWinnerInSegment {
			get {
				if (!isWinner) {
					return false;
				}
				return isValidScript;
			}
		}

		internal bool isOfflineVariation {
			get { return objectId == OFFLINE_VARIATION_ID; }
		}

		internal bool isFailedCVT {
			get { return objectId == OFFLINE_VARIATION_FAILED_VALIDATION; }
		}

		/// <summary>
		/// Changing objectId makes isFailedCVT true and isOfflineVariation false.
		/// </summary>
		internal void SetAsFailedValidation ()
		{
			objectId = OFFLINE_VARIATION_FAILED_VALIDATION;
			name = OFFLINE_VARIATION_FAILED_VALIDATION;
		}

		/// <summary>
		/// Builds a placeholder with empty data and zero frequency, recognised later by
		/// isOfflineVariation.
		/// </summary>
		internal static SFVariation OfflineVariationMock (string experimentName)
		{
			SFVariation offlineVariation = new SFVariation ();
			offlineVariation.experimentName = experimentName;
			offlineVariation.variationData = new Hashtable ();
			offlineVariation.objectId = OFFLINE_VARIATION_ID;
			offlineVariation.name = OFFLINE_VARIATION_ID;
			offlineVariation.frequency = 0f;
			offlineVariation.isDeleted = false;
			return offlineVariation;
		}
		private static int VARIATION_LOCALISATION_PREFIX_LENGHT = (VARIATION_LOCALISATION_PREFIX.Length);

		internal SFVariation ()
		{
		}

		/// <summary>
		/// Any missing key falls back to empty, false or 0; these keys match the ones ToHashtable
		/// writes, so stored variations round-trip.
		/// </summary>
		internal SFVariation (Hashtable storedData)
		{
			variationData = storedData.Contains ("data") ? storedData ["data"] as Hashtable : new Hashtable ();
			objectId = storedData.Contains ("objectId") ? storedData ["objectId"] as string : string.Empty;
			name = storedData.Contains ("name") ? storedData ["name"] as string : string.Empty;
			experimentName = storedData.Contains ("experimentName") ? storedData ["experimentName"] as string : string.Empty;
			isDeleted = storedData.Contains ("is_deleted") && Convert.ToBoolean (storedData ["is_deleted"]);
			isWinner = storedData.Contains ("is_winner") && Convert.ToBoolean (storedData ["is_winner"]);
			frequency = storedData.Contains ("frequency") ? (float)Convert.ToDouble (storedData ["frequency"]) : 0f;
			_keyScript = storedData.Contains (VARIATION_KEY_SCRIPT) ? storedData [VARIATION_KEY_SCRIPT] as string : string.Empty;
			_validationScript = storedData.Contains (VARIATION_VALIDATION_SCRIPTS) ? storedData [VARIATION_VALIDATION_SCRIPTS] as string : string.Empty;
		}

		public void trackGoal (string goalName)
		{
			trackQuantifiedGoal (goalName, 1);
		}

		public void trackQuantifiedGoal (string goalName, int qty)
		{
			// Goals are dropped for winners, for doNotTrack, and outside the window between
			// startVariation and endVariation, where startTime is MinValue.
			if (!doNotTrack && !isWinner && startTime != DateTime.MinValue) {
				SFEvent.TrackEvent (experimentName, name, goalName, qty, ValidKeyScriptsToGAString);	
				SFDebug.LogWarning ("[SFVariation] Tracked Goal: " + experimentName + ", " + name + ", " + goalName + ", " + qty);
			}
		}

		internal void startVariation ()
		{
			if (!doNotTrack) {
				// The start time is set before tracking so the start event itself passes the gate
				// in trackQuantifiedGoal.
				startTime = SFDateTime.UtcNow;
				trackGoal (VARIATION_START_EVENT);
			}
		}

		internal void startVariation (string language)
		{
			// A null or empty language skips localisation and only starts tracking.
			if (!string.IsNullOrEmpty (language)) {
				LocaliseData (language);
			}
			startVariation ();
		}

		private void LocaliseData (string language)
		{
			// Runs once per instance; a later call with another language changes nothing.
			if (!isLocalised) {
				List<string> localisationKeys = new List<string> ();//cache the keys because: cannot modify the collection while enumerating it

				foreach (string key in variationData.Keys) {//get all the localisation keys straight away
					if (key.StartsWith (VARIATION_LOCALISATION_PREFIX)) {
						localisationKeys.Add (key);
					}
				}

				foreach (string key in localisationKeys) {//find and apply the language to the variation
					Hashtable localisedNodes = new Hashtable ();
					if (variationData [key] is Hashtable) {
						localisedNodes = variationData [key] as Hashtable;
					}
					// For example "__sf_localised_title" holding {"en":"Hi"} with language "en"
					// sets variationData["title"] to "Hi"; keys without a matching language are
					// left as they were.
					if (localisedNodes.Count > 0) {//localised object found	
						string localisedKey = key.Substring (VARIATION_LOCALISATION_PREFIX_LENGHT);
						foreach (string objectLanguage in localisedNodes.Keys) {
							if (objectLanguage == language) {
								variationData [localisedKey] = localisedNodes [language];
								break;
							}
						}
					}
				}

				isLocalised = true;
			}
		}

		public void endVariation ()
		{
			if (!doNotTrack) {
				// The end event is tracked before startTime is cleared; in the other order the
				// gate would drop it.
				trackGoal (VARIATION_END_EVENT);	
				startTime = DateTime.MinValue;			
			}
		}

		public override string ToString ()
		{
			return base.ToString () + "\n" + debugString;
		}

		internal Hashtable ToHashtable ()
		{
			Hashtable table = new Hashtable ();
			table.Add ("data", variationData);
			table.Add ("name", name);
			table.Add ("objectId", objectId);
			table.Add ("experimentName", experimentName);
			table.Add ("is_deleted", isDeleted);
			table.Add ("is_winner", isWinner);
			table.Add ("frequency", frequency);
			table.Add (VARIATION_KEY_SCRIPT, _keyScript);
			table.Add (VARIATION_VALIDATION_SCRIPTS, _validationScript);
			return table;
		}
	}
}
