using UnityEngine;

/// <summary>
/// The store of the saved currencies, challenge state, offer timers and purchase flags. It writes
/// straight through to PlayerPrefs in plain form; callers flush with PlayerPrefs.Save().
/// </summary>
public static class SPlayerPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	/// <summary>
	/// "" for a missing key, so IntEnc and FloatEnc fall back to their defaults.
	/// </summary>
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
