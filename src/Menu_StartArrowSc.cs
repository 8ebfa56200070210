/*
 * Drives the start button's arrow texture, its glow and its price and lock labels. Start looks up
 * child parts by name, and Update passes a pressed button on to the main menu's StartBtnKlick and
 * then advances the animation each frame. AnimateTo cross-fades the arrow toward Textures[index]
 * through _BlendTex, and UpdateAnimation later makes that texture the main one. ChangeTo swaps the
 * texture at once. The glow rises while the target texture is 0 and fades for any other target.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Menu_StartArrowSc : MonoBehaviour
{
	private Menu_BtnSc myBtn = default(Menu_BtnSc);
	
	private Menu_MainSc MainMenu = default(Menu_MainSc);
	
	private Material GlowMat = default(Material);
	
	private TextMesh MySoulsIndicator = default(TextMesh);
	
	public Texture2D[] Textures = null;
	
	public Transform[] PriceElements = null;
	
	private Transform LockIndi = null;
	
	private int CurrentTex = 0;
	
	public bool ActiveAnim = false;
	
	private float Blend = 0f;
	
	private Material ArrowMat = default(Material);
	
	private int trgTex = 0;
	
	/// <summary>
	/// Eased toward 1 or 0 each frame by UpdateAnimation; GlowSplash sets it to 3, so the glow
	/// flashes above its resting level and then settles.
	/// </summary>
	public float GlowAnim = 0f;
	
	/// <summary>
	/// Counts the displayed soul number down to zero over about one second. Text of one character
	/// or less is skipped, and text that int.Parse rejects counts down from 0. Example: "250" at
	/// consumeAnim 0.5 shows Floor(Lerp(250, 0, 0.5)) = "125".
	/// </summary>
	public IEnumerator AnimatrSoulConsume()
	{
		if(MySoulsIndicator.text.Length > 1) {
			int currentSouls = 0;
			if((MySoulsIndicator.text!=null && MySoulsIndicator.text!=string.Empty)) {
				try { currentSouls = int.Parse(MySoulsIndicator.text); }
				catch { currentSouls = 0; }
			}
			float consumeAnim = 0;
			float soulsAnim = 0;
			while (true)
			{
				if (consumeAnim < 1f) {
					consumeAnim += Time.deltaTime;
					// soulsAnim is a float holding a whole number, so ToString prints no decimals.
					soulsAnim = Mathf.FloorToInt(Mathf.Lerp(currentSouls, 0f, consumeAnim));
					MySoulsIndicator.text = soulsAnim.ToString();
					yield return null;
					continue;
				}
				break;
			}
		}
		else {
			yield break;
		}
	}
	
	/// <summary>
	/// "n0" adds group separators and no decimals, so 1500 becomes "1,500" in an English culture.
	/// </summary>
	public void AnimateLock(int price, lockPriceType priceType)
	{
		AnimateLock(price.ToString("n0"), priceType);
	}
	
	/// <summary>
	/// FormatPrice(0, ...) hides all four price elements first. AnimateTo deactivates LockIndi, so
	/// the SetActive(true) after the switch must come after it. Promo uses texture 4 and the other
	/// types use texture 3. A priceType outside these cases changes no texture but still shows the
	/// lock price.
	/// </summary>
	public void AnimateLock(string price, lockPriceType priceType)
	{
		this.FormatPrice(0, 0, 0);
		switch (priceType)
		{
		case lockPriceType.Souls:
			LockIndi.FindChild("SoulIcon").renderer.enabled = true;
			LockIndi.FindChild("GemIcon").renderer.enabled = false;
			((TextMesh)LockIndi.GetComponent(typeof(TextMesh))).color = new Color32(66, 220, 247, 255);
			AnimateTo(3);
			break;
		case lockPriceType.Gems:
			LockIndi.FindChild("SoulIcon").renderer.enabled = false;
			LockIndi.FindChild("GemIcon").renderer.enabled = true;
			((TextMesh)LockIndi.GetComponent(typeof(TextMesh))).color = new Color32(254, 96, 135, 255);
			AnimateTo(3);
			break;
		case lockPriceType.InApp:
			LockIndi.FindChild("SoulIcon").renderer.enabled = false;
			LockIndi.FindChild("GemIcon").renderer.enabled = false;
			((TextMesh)LockIndi.GetComponent(typeof(TextMesh))).color = new Color32(66, 220, 247, 255);
			AnimateTo(3);
			break;
		case lockPriceType.Promo:
			LockIndi.FindChild("SoulIcon").renderer.enabled = false;
			LockIndi.FindChild("GemIcon").renderer.enabled = false;
			((TextMesh)LockIndi.GetComponent(typeof(TextMesh))).color = new Color32(66, 220, 247, 255);
			AnimateTo(4);
			break;
		}
		LockIndi.gameObject.SetActive(true);
		((TextMesh)LockIndi.GetComponent(typeof(TextMesh))).text = price;
	}
	
	public int GetTrgTex()
	{
		return this.trgTex;
	}
	
	/// <summary>
	/// Keeps _MainTex as it is and loads the target into _BlendTex with Blend reset to 0, so
	/// UpdateAnimation fades from the old texture to the new one.
	/// </summary>
	public void AnimateTo(int colorIndex)
	{
		this.Blend = 0f;
		this.trgTex = colorIndex;
		this.ArrowMat.SetTexture("_BlendTex", this.Textures[trgTex]);
		this.ActiveAnim = true;
		this.LockIndi.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Sets _MainTex directly and cancels any running fade, so no blend frame is shown.
	/// </summary>
	public void ChangeTo(int colorIndex)
	{
		this.trgTex = colorIndex;
		this.Blend = 0.0f;
		this.ActiveAnim = false;
		this.ArrowMat.SetTexture("_MainTex", this.Textures[colorIndex]);
		this.LockIndi.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Lerp by Time.deltaTime*3 each frame closes a fixed share of the gap. At 60 fps that share is
	/// 5%, so Blend passes 0.96 after about ln(0.04)/ln(0.95) ≈ 63 frames, about one second.
	/// </summary>
	public void UpdateAnimation()
	{
		if (trgTex == 0) {
			GlowAnim = Mathf.Lerp(GlowAnim, 1.0f, Time.deltaTime*(8.0f));
		}
		else {
			GlowAnim = Mathf.Lerp(GlowAnim, 0f, Time.deltaTime*(5.0f));
		}
		if (ActiveAnim) {
			this.Blend = Mathf.Lerp(this.Blend, 1.0f, Time.deltaTime*(3.0f));
			// Once Blend is above 0.96, the target is copied into _MainTex and Blend goes back to
			// 0, so the shader shows only the new texture.
			if (!(this.Blend <= 0.96f)) {
				this.Blend = 0.0f;
				this.ActiveAnim = false;
				this.ArrowMat.SetTexture("_MainTex", this.Textures[trgTex]);
			}
		}
		this.ArrowMat.SetFloat("_Blend", this.Blend);
		this.GlowMat.SetFloat("_Blend", this.GlowAnim);
	}
	
	public void GlowSplash()
	{
		this.GlowAnim = 3f;
	}
	
	public void Main()
	{
	}
	
	/// <summary>
	/// Needs a "MenuControl" object and the children StartBtnGlow, ArrowPlane, Price and LockPrice.
	/// Taking .material gives this renderer its own material instance, which the SetFloat and
	/// SetTexture calls then change.
	/// </summary>
	public void Start()
	{
		this.myBtn = (Menu_BtnSc)this.transform.GetComponent(typeof(Menu_BtnSc));
		this.MainMenu = (Menu_MainSc)GameObject.Find("MenuControl").GetComponent(typeof(Menu_MainSc));
		this.GlowMat = base.transform.FindChild("StartBtnGlow").renderer.material;
		this.ArrowMat = base.transform.FindChild("ArrowPlane").renderer.material;
		this.MySoulsIndicator = (TextMesh)base.transform.FindChild("Price").GetComponent(typeof(TextMesh));
		this.LockIndi = base.transform.FindChild("LockPrice");
	}
	
	public void Update()
	{
		// Calls StartBtnKlick on every frame in which the button reports Active; Active is not
		// cleared here.
		if (this.myBtn.Active) {
			this.MainMenu.StartBtnKlick();
		}
		this.UpdateAnimation();
	}
	
	/// <summary>
	/// PriceElements needs at least four entries: 0 and 1 are the soul pair, 2 and 3 the gem pair.
	/// Type 0 hides all of them. Type 1 or 2 shows one pair at the single-row position. Type 3
	/// shows both pairs stacked at two depths. Other values change nothing. Amounts are shown
	/// negated, so Soul 1200 prints "-1,200".
	/// </summary>
	public void FormatPrice(int type, int Soul, int Gem)
	{
		if (type == 0) {
			PriceElements[0].renderer.enabled = false;
			PriceElements[1].renderer.enabled = false;
			PriceElements[2].renderer.enabled = false;
			PriceElements[3].renderer.enabled = false;
		}
		if (type == 1) {
			PriceElements[0].renderer.enabled = true;
			PriceElements[1].renderer.enabled = true;
			PriceElements[2].renderer.enabled = false;
			PriceElements[3].renderer.enabled = false;
			PriceElements[0].localPosition = new Vector3(0.0642575f, 0.05f, -0.038251f);
			PriceElements[1].localPosition = new Vector3(0.0443838f, 0.05f, -0.038425f);
			((TextMesh)PriceElements[0].GetComponent(typeof(TextMesh))).text = (-Soul).ToString("n0");
		}
		if (type == 2) {
			PriceElements[0].renderer.enabled = false;
			PriceElements[1].renderer.enabled = false;
			PriceElements[2].renderer.enabled = true;
			PriceElements[3].renderer.enabled = true;
			PriceElements[2].localPosition = new Vector3(0.0642575f, 0.05f, -0.038251f);
			PriceElements[3].localPosition = new Vector3(0.0443838f, 0.05f, -0.038425f);
			((TextMesh)PriceElements[2].GetComponent(typeof(TextMesh))).text = (-Gem).ToString("n0");
		}
		if (type == 3) {
			PriceElements[0].renderer.enabled = true;
			PriceElements[1].renderer.enabled = true;
			PriceElements[2].renderer.enabled = true;
			PriceElements[3].renderer.enabled = true;
			PriceElements[0].localPosition = new Vector3(0.0642574f, 0.05f, -0.021992f);
			PriceElements[1].localPosition = new Vector3(0.0443837f, 0.05f, -0.022169f);
			PriceElements[2].localPosition = new Vector3(0.064258f, 0.05f, -0.056070f);
			PriceElements[3].localPosition = new Vector3(0.0443838f, 0.05f, -0.056246f);
			((TextMesh)PriceElements[0].GetComponent(typeof(TextMesh))).text = (-Soul).ToString("n0");
			((TextMesh)PriceElements[2].GetComponent(typeof(TextMesh))).text = (-Gem).ToString("n0");
		}
	}
}
