/*
 * Sets this object's local scale at start from the entry whose language matches the system
 * language reported by the localization controller.
 */
using System;
using UnityEngine;

public class LocalScaleFix : MonoBehaviour
{
	[SerializeField]
	private LocalScaleFix.ScaleForLanguage[] localization;

	public LocalScaleFix()
	{
	}

	private void Start()
	{
		for (int i = 0; i < this.localization.Length; i++)
		{
			LocalScaleFix.ScaleForLanguage scaleForLanguage = this.localization[i];
			// Every entry is checked, so if several entries match, the last one wins; with no
			// match the scale is left as it was.
			if (scaleForLanguage.language.Equals(Singleton<LocalizationController>.Instance.SysLanguage))
			{
				base.transform.localScale = scaleForLanguage.localScale;
			}
		}
	}

	[Serializable]
	private struct ScaleForLanguage
	{
		public string language;

		public Vector3 localScale;
	}
}
