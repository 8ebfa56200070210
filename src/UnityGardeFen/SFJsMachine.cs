/*
 * Decides which experiment variations apply by checking targeting rules against the values from
 * SFCVTVariables. On iOS, CallPluginForScriptsValidation sends each variation's validation and key
 * scripts to a JavaScript evaluator and marks them pending in jsToTest. SetValidationResult and
 * SetKeyScriptResult then store results and clear the pending mark. Elsewhere,
 * TestValidationScript and TestKeyScripts parse the script text into simple
 * variable-operator-"value" tests that RunBooleanScript runs. Results are cached per raw script
 * string in static tables, so each script is evaluated once per process, and malformed comparisons
 * count as passing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace UnityGardeFen
{
    internal class SFJsMachine
    {
        /// <summary>
        /// Both result caches are keyed by the exact raw script text, so identical scripts in
        /// different variations share one result.
        /// </summary>
        private static Dictionary<string, bool> testedValidationScripts = new Dictionary<string, bool>();
        private static Dictionary<string, List<string>> testedKeyScripts = new Dictionary<string, List<string>>();

        /// <summary>
        /// Only the keys matter: a script stays here until its result arrives. IsPluginFinished is
        /// also true before any script has been sent.
        /// </summary>
        private static Dictionary<string, bool> jsToTest = new Dictionary<string, bool>();
        public static bool IsPluginFinished { get {  return jsToTest.Count == 0;  } }
        
        // if(value == result ) - where we will use them
        private const string GT = ">";
        private const string LT = "<";
        private const string EQ = "==";
        private const string NEQ = "!=";

        public static void CallPluginForScriptsValidation(List<SFVariation> allVariations)
        {
			// Only the iPhone player uses the evaluator; other platforms parse rules locally when
			// they are tested.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Each result comes back through the "GardeFen" object's callback; "Unrelated"
				// marks setup calls whose reply is not a rule result.
				SFUnityJSInterface.EvaluateJavascript("Object.prototype.keys = function() {return Object.keys(this);}", "GardeFen", "MessageFromIOSUnrelated");

				// Each built-in and custom value becomes a global string, so scripts read it as
				// this.name. Values are escaped for single quotes.
				foreach(KeyValuePair<string,string> kvp in SFCVTVariables.Instance.ToDictionary(string.Empty))
				{
					SFUnityJSInterface.EvaluateJavascript("this." + kvp.Key + " = '" + EscapeJsString(kvp.Value) + "';", "GardeFen", "MessageFromIOSUnrelated");
				}

				for(int i=0; i<allVariations.Count; i++){
					SFVariation sfv = allVariations[i];

					//Per experiment since the value changes per experiment
					string experimentTimeString = SFCVTVariables.Instance.ToDictionary(sfv.experimentName)["experimentStartTimes"];

					SFUnityJSInterface.EvaluateJavascript("this.experimentStartedOn = '" + EscapeJsString(experimentTimeString) + "';", "GardeFen", "MessageFromIOSUnrelated");
					// experimentStartedOn is set just before each variation's scripts are sent, so
					// they see their own experiment's time.
					SFUnityJSInterface.EvaluateJavascript(sfv._validationScript, "GardeFen", "MessageFromIOS");
					SFUnityJSInterface.EvaluateJavascript(sfv._keyScript, "GardeFen", "MessageFromIOS");
					
					// Marks both scripts as pending; shared script text makes a single entry.
					jsToTest[sfv._validationScript] = true;
					jsToTest[sfv._keyScript] = true;
				}
			}
		}

		private static string EscapeJsString(string value)
		{
			if (value == null)
				return value;
			return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
		}
        
        public static void SetValidationResult(string rawString, bool result)
        {
            // Removing a script that was never pending changes nothing.
            testedValidationScripts[rawString] = result;
            jsToTest.Remove(rawString);
        }
        public static void SetKeyScriptResult(string rawString, List<string> results)
        {
            testedKeyScripts[rawString] = results;
            jsToTest.Remove(rawString);
        }

        public static bool TestValidationScript(string rawString, string experimentName)
        {
            if (string.IsNullOrEmpty(rawString))
            {
                // An empty rule means no targeting, so it passes.
                return true;
            }

            if (testedValidationScripts.ContainsKey(rawString))
            {
                return testedValidationScripts[rawString];
            }
            
            // iOS results only come from the evaluator; with none cached yet, the variation
            // passes.
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SFDebug.LogWarning("[Gardefen] Warning, segmentation validation too late, skipping validation");
                return true;
            }

            //Split string
            string tryingValidationString = rawString.Replace("eval(\"(",string.Empty);
            // Drops the trailing )") so the split leaves this.firstRun == \"True\" and
            // this.numberOfPriorSessions > \"2\".
            tryingValidationString = tryingValidationString.Substring(0, tryingValidationString.Length - 3);
            string[] validationStrings = tryingValidationString.Split(new string[]{")&&("}, StringSplitOptions.RemoveEmptyEntries);
            
            //Test it
            bool value = true;
            Dictionary<string, string> allParams = SFCVTVariables.Instance.ToDictionary(experimentName);
            // Every part must pass; evaluation stops at the first failure.
            foreach(string s in validationStrings)
            {
                if(!RunBooleanScript(s, allParams))
                {
                    value = false;
                    break;
                }
            }

            testedValidationScripts.Add(rawString, value);
            return value;
        }

        public static List<string> TestKeyScripts(string rawString, string experimentName)
        {
            if (string.IsNullOrEmpty(rawString))
            {
                return new List<string>();
            }

            if (testedKeyScripts.ContainsKey(rawString))
            {
                return testedKeyScripts[rawString];
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SFDebug.LogWarning("[Gardefen] Warning, segmentation validation too late, skipping key script validation");
                return new List<string>();
            }


            //Split string
            string[] keyScriptsString = rawString.Split(new string[]{".filter(function(e){return"}, StringSplitOptions.RemoveEmptyEntries);
            // An empty result is cached like any other.
            if (keyScriptsString.Length < 1)
            {
                testedKeyScripts[rawString] = new List<string>();
                return new List<string>();
            }


            //Test it
            List<string> keys = new List<string>();
            Dictionary<string, string> allParams = SFCVTVariables.Instance.ToDictionary(experimentName);

            //Check which rules pass
            string firstKeyScriptString = keyScriptsString[0];
            // Strips the outer [{ and }] and then splits the list into single key-rule entries.
            string keyString = firstKeyScriptString.TrimStart(new char[] { '[', '{' }).TrimEnd(new char[] { '}', ']' });
            string[] seperatedKeysString = keyString.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string k in seperatedKeysString)
            {
                // Split at the first ':' only, so a rule may contain ':' itself.
                string[] onlyOneKeyScript = k.Split(new char[] { ':' }, 2);
                if (onlyOneKeyScript.Length == 2)
                {
                    string valueString = onlyOneKeyScript[0];
                    string shouldRunString = onlyOneKeyScript[1];
                    
                    // Example entry "blue": "true": the rule part " "true"" loses its leading
                    // space and quote, leaving true" before the closing quote is dropped.
                    string testBooleanScript = shouldRunString.TrimStart(new char[] { ' ', '"' }).TrimEnd(new char[] { ' ' });
                    testBooleanScript = testBooleanScript.Substring(0, testBooleanScript.Length - 1);
                    if (RunBooleanScript(testBooleanScript, allParams))
                    {
                        // Removes escaped quotes and then the plain quotes around the key, so
                        // "blue" becomes blue.
                        string replaceBackSlashes = valueString.Replace("\\\"", string.Empty);
						valueString = replaceBackSlashes.Trim(new char[]{'"'});
                        keys.Add(valueString);
                    }
                }
            }

            // Keys are kept in list order, and only keys whose rules pass are included.
            testedKeyScripts[rawString] = keys;
            return keys;
        }


		private static bool RunBooleanScript(string script, Dictionary<string, string> allParams)
		{
			// Turns escaped quotes into plain ones so the condition can be unquoted below.
			string formattedScript = script.Replace("\\\"", "\"");

            if(formattedScript == "true")
            {
                return true;
            }

			//[VariableToTest]\s[operator]\s[otherObject]
			string[] parameters = formattedScript.Split(new char[] { ' ' }, 3);

			// A rule that cannot be parsed counts as passing, as do the checks below.
			if (parameters.Length != 3)
			{
                SFDebug.LogWarning("[Gardefen] Warning, error parsing CVT script: " + script);
                return true;
			}

			string varToTest = parameters[0];
			string comparator = parameters[1];
			string condition = parameters[2];

			//Remove the starting and ending "
			if (condition.Length < 2)
			{
                SFDebug.LogWarning("[Gardefen] Warning, error parsing CVT script, wrong condition: " + script);
                return true;
			}

			List<string> allowedComparators = new List<string>() { SFJsMachine.GT, SFJsMachine.LT, SFJsMachine.EQ, SFJsMachine.NEQ };
			if (!allowedComparators.Contains(comparator))
			{
                SFDebug.LogWarning("[Gardefen] Warning, wrong comparator for CVT " + comparator);
                return true;
			}

			// Strips the prefix so the name matches a ToDictionary key.
			varToTest = varToTest.Replace("this.", string.Empty);
			// Removes the surrounding quotes: "2" in quotes becomes 2.
			condition = string.IsNullOrEmpty(condition) ? string.Empty : condition.Substring(1, condition.Length - 2);

			// Unknown variables pass rather than exclude the device.
			if (!allParams.ContainsKey(varToTest))
			{
                SFDebug.LogWarning("[Gardefen] Warning, no variable set for CVT " + varToTest);
                return true;
			}

			string storedValue = allParams[varToTest];

			// Both texts are typed independently. Example: "3" and "2" are both floats, so "3" >
			// "2" is true numerically rather than as text.
			object storedValObj = TryGuessType(storedValue);
			object condObj = TryGuessType(condition);

			if (storedValObj.GetType() != condObj.GetType())
			{
                SFDebug.LogWarning("[Gardefen] Warning, saved value and condition are different types: " + varToTest + " - " + storedValue);
                return true;
			}

			// String comparison is the default; it is replaced when both sides are dates, floats
			// or bools.
			Dictionary<string, bool> validations = CompareStrings(storedValue, condition);

			if(storedValObj is DateTime)
			{
				validations = CompareDates((DateTime)storedValObj, (DateTime)condObj);
			}

			if(storedValObj is float)
			{
				validations = CompareFloats((float)storedValObj, (float)condObj);
			}

			if(storedValObj is bool)
			{
				// Example: firstRun "True" and condition "true" both parse as bool, so == is true
				// although the texts differ.
				validations = CompareBool((bool)storedValObj, (bool)condObj);
			}

			// The comparator was checked against the four keys, so the lookup always finds it.
			return validations[comparator];
		}

		
		private static object TryGuessType(string varToTest)
		{
			// Numbers are tried first, so a value such as 1.10 that would also parse as a date is
			// compared as a number; parsing uses the current culture.
			float varAsFloat;
			if(float.TryParse(varToTest, out varAsFloat))
			{
				return varAsFloat;
			}

			DateTime varAsDate;
			if(DateTime.TryParse(varToTest, out varAsDate))
			{
				return varAsDate;
			}
			
			bool varAsBool;
			if(bool.TryParse(varToTest, out varAsBool))
			{
				return varAsBool;
			}
			
			// Text that is neither a number, a date nor a bool is compared as a string.
			return varToTest;
		}
		
		
		
		/// <summary>
		/// CompareTo compares ticks, so two times are equal only when they match to the tick.
		/// </summary>
		private static Dictionary<string, bool> CompareDates(DateTime stored, DateTime condition)
		{
			Dictionary<string, bool> validations = new Dictionary<string, bool>();
			
			validations.Add(SFJsMachine.GT, stored.CompareTo(condition) > 0);
			validations.Add(SFJsMachine.LT, stored.CompareTo(condition) < 0);
			validations.Add(SFJsMachine.EQ, stored.CompareTo(condition) == 0);
			validations.Add(SFJsMachine.NEQ, !(stored.CompareTo(condition) == 0));
			
			return validations;
		}
		
		
		
		/// <summary>
		/// Equality is exact, with no tolerance.
		/// </summary>
		private static Dictionary<string, bool> CompareFloats(float stored, float condition)
		{
			Dictionary<string, bool> validations = new Dictionary<string, bool>();
			
			validations.Add(SFJsMachine.GT, stored > condition);
			validations.Add(SFJsMachine.LT, stored < condition);
			validations.Add(SFJsMachine.EQ, stored == condition);
			validations.Add(SFJsMachine.NEQ, !(stored == condition));
			
			return validations;
		}
		
		
		
		
		/// <summary>
		/// For bools, &gt; and &lt; both mean "differs". Example: true &gt; false and false &gt;
		/// true are both true.
		/// </summary>
		private static Dictionary<string, bool> CompareBool(bool stored, bool condition)
		{
			Dictionary<string, bool> validations = new Dictionary<string, bool>();
			
			//unsupported operators
			validations.Add(SFJsMachine.GT, !(stored == condition));
			//precise operators
			validations.Add(SFJsMachine.LT, !(stored == condition));
			validations.Add(SFJsMachine.EQ, stored == condition);
			validations.Add(SFJsMachine.NEQ, !(stored == condition));
			
			return validations;
		}
		
		
		
		/// <summary>
		/// Equals is ordinal and case-sensitive, so "iPhone" == "iphone" is false. Here too, &gt;
		/// and &lt; mean "differs".
		/// </summary>
		private static Dictionary<string, bool> CompareStrings(string stored, string condition)
		{
			Dictionary<string, bool> validations = new Dictionary<string, bool>();
			
			//unsupported operators
			validations.Add(SFJsMachine.GT, !stored.Equals(condition));
			//precise operators
			validations.Add(SFJsMachine.LT, !stored.Equals(condition));
			validations.Add(SFJsMachine.EQ, stored.Equals(condition));
			validations.Add(SFJsMachine.NEQ, !stored.Equals(condition));
			
			return validations;
		}
    }
}
