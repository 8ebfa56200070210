// Stand-in for the A/B kit's backend connection (UnityGardeFen.SFBackendConnector): nothing is fetched over
// the network; Init reads the experiments from a local JSON file, {"variations":[{...}], "userId":"..."}
// where each variation has the keys SFVariation reads (objectId, name, experimentName, data, frequency,
// is_winner, is_deleted, keyScript, validationScript), and answers through callback on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityGardeFen
{
	public class SFBackendConnector
	{
		static readonly SFBackendConnector instance = new SFBackendConnector();

		public static SFBackendConnector Instance { get { return instance; } }

		// The experiments file; null means "experiments.json" in Application.persistentDataPath.
		public static string ExperimentsPath;

		public bool isStaging;
		public bool skipCache;
		public Action<List<SFVariation>, Hashtable> callback;

		public void Init(string applicationId, string applicationKey, int timeout)
		{
			string path = ExperimentsPath ?? Path.Combine(Application.persistentDataPath, "experiments.json");
			Hashtable data = File.Exists(path) ? MiniJSON.JsonDecode(File.ReadAllText(path)) as Hashtable : null;
			List<SFVariation> variations = new List<SFVariation>();
			Hashtable answer = new Hashtable();
			if (data == null)
			{
				answer["error"] = true;
				answer["errorMessage"] = (File.Exists(path) ? "Experiments file is not a JSON object: " : "No experiments file: ") + path;
			}
			else
			{
				variations = MergeAndSaveLatestVariations(data);
				answer["error"] = false;
				if (data["userId"] is string)
					answer["userId"] = data["userId"];
			}
			PluginRunner.After(1, delegate
			{
				if (callback != null)
					callback(variations, answer);
			});
		}

		// Merges data's variations into the stored manifest (by objectId; an entry of data replaces the stored one,
		// a deleted one drops it), saves the manifest when data has anything, and returns the live variations.
		public List<SFVariation> MergeAndSaveLatestVariations(Hashtable data)
		{
			List<string> order = new List<string>();
			Dictionary<string, Hashtable> byId = new Dictionary<string, Hashtable>();
			foreach (Hashtable source in new Hashtable[] { skipCache ? null : SFLocalCache.Instance.StoredManifestData, data })
			{
				ArrayList entries = source == null ? null : source["variations"] as ArrayList;
				if (entries == null)
					continue;
				foreach (object entry in entries)
				{
					Hashtable h = entry as Hashtable;
					if (h == null)
						continue;
					string id = h["objectId"] as string;
					if (string.IsNullOrEmpty(id))
						id = h["experimentName"] + "/" + h["name"];
					if (!byId.ContainsKey(id))
						order.Add(id);
					byId[id] = h;
				}
			}
			ArrayList kept = new ArrayList();
			List<SFVariation> result = new List<SFVariation>();
			foreach (string id in order)
			{
				SFVariation v = new SFVariation(byId[id]);
				if (v.isDeleted)
					continue;
				kept.Add(byId[id]);
				result.Add(v);
			}
			if (data.Count > 0)
				SFLocalCache.Instance.SetManifestData(new Hashtable { { "variations", kept } });
			return result;
		}
	}
}
