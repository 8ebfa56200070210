/*
 * Translates the text of a sibling Text or TextMesh once on Awake, using the localization
 * controller for both the string and the font.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class LocalTextWrap : MonoBehaviour
{
	private bool isLocalCheck;

	private UnityEngine.UI.Text textComponent;

	private TextMesh textMeshComponent;

	public LocalTextWrap()
	{
	}

	private void Awake()
	{
		this.textComponent = base.GetComponent<UnityEngine.UI.Text>();
		// A UI Text takes priority; the TextMesh is only looked up when no Text exists.
		if (this.textComponent == null)
		{
			this.textMeshComponent = base.GetComponent<TextMesh>();
			if (this.textMeshComponent == null)
			{
				UnityEngine.Debug.LogError("LocalTextWrap: Can't find Text or TextMesh Component");
			}
		}
		this.CheckForLocals();
	}

	private void CheckForLocals()
	{
		if (!this.isLocalCheck)
		{
			// Setting the flag first means this runs at most once, even when no controller exists
			// to translate with.
			this.isLocalCheck = true;
			if (Singleton<LocalizationController>.Instance != null)
			{
				if (this.textComponent != null)
				{
					string translated = Singleton<LocalizationController>.Instance.GetStr(this.textComponent.text);
					this.textComponent.font = Singleton<LocalizationController>.Instance.GetLocalFont(this.textComponent.font);
					// The font is swapped before the text is written, so the translated string is
					// laid out with the localized font.
					this.textComponent.text = translated;
				}
				else
				{
					string translated = Singleton<LocalizationController>.Instance.GetStr(this.textMeshComponent.text);
					this.textMeshComponent.font = Singleton<LocalizationController>.Instance.GetLocalFont(this.textMeshComponent.font);
					this.textMeshComponent.text = translated;
					// A TextMesh draws with its renderer's material, so after the font changes,
					// that material must take the new font's texture or it would keep drawing from
					// the old font's texture.
					this.textMeshComponent.renderer.material.mainTexture = this.textMeshComponent.font.material.mainTexture;
				}
			}
		}
	}
}
