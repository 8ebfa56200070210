/*
 * A UI Text that swaps its string for the localized one and its font for the localized font, once
 * for each value assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalText : UnityEngine.UI.Text
{
	private bool isLocalCheck;

	public override string text
	{
		get
		{
			this.CheckForLocals();
			return base.text;
		}
		set
		{
			base.text = value;
			// Clearing the flag makes the newly assigned string get translated too.
			this.isLocalCheck = false;
			this.CheckForLocals();
		}
	}

	public LocalText()
	{
	}

	private void Awake()
	{
		this.CheckForLocals();
	}

	private void CheckForLocals()
	{
		if (!this.isLocalCheck)
		{
			this.isLocalCheck = true;
			// The flag is set before this check, so with no controller the text stays untranslated
			// until a new value is assigned.
			if (Singleton<LocalizationController>.Instance != null)
			{
				// Reading this.text goes through the getter, but the flag is already true, so it
				// returns the raw base text without recursing.
				string str = Singleton<LocalizationController>.Instance.GetStr(this.text);
				base.font = Singleton<LocalizationController>.Instance.GetLocalFont(base.font);
				base.text = str;
			}
		}
	}
}
