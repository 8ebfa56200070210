[System.Serializable]
public class Menu_IntroControlSc : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform Root;

	public UnityEngine.Camera Cam;

	public FrameAnimation[] IntroAnim;

	public UnityEngine.Transform TextDisp;

	public UnityEngine.AnimationCurve TextAnimPosX;

	public UnityEngine.AnimationCurve TextAnimBlend;

	public bool skip;

	public UnityEngine.Animator skipBtn;

	public UnityEngine.Renderer BackPlate;

	public UnityEngine.Transform[] scaleAnchors;

	public Menu_IntroControlSc()
	{
	}

	public void Clean()
	{
		UnityEngine.Object.Destroy(this.Root.gameObject);
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void Main()
	{
	}

	public void ScaleRoot()
	{
		float vp1 = this.Cam.WorldToViewportPoint(this.scaleAnchors[0].position).y;
		float vp2 = this.Cam.WorldToViewportPoint(this.scaleAnchors[1].position).x;
		float localscale;
		// Grows the root in steps of 0.01 within a single call, until anchor 0 reaches the top of
		// the viewport or anchor 1 reaches its left edge.
		while (vp1 < 1f && vp2 > 0f)
		{
			this.Root.localScale = new UnityEngine.Vector3((localscale = this.Root.localScale.x + 0.0100f), localscale, localscale);
			vp1 = this.Cam.WorldToViewportPoint(this.scaleAnchors[0].position).y;
			vp2 = this.Cam.WorldToViewportPoint(this.scaleAnchors[1].position).x;
		}
	}

	public void SkipIntro()
	{
		this.skip = true;
	}

	public void Start()
	{
		this.skip = false;
	}

	public System.Collections.IEnumerator StartIntro()
	{
		UnityEngine.TextMesh TextDispRM = this.TextDisp.GetComponent<UnityEngine.TextMesh>();
		// Stays set until the fade-out finishes, including while the player skips.
		GameInfo.BtnBlock = true;
		this.Root.gameObject.SetActive(true);
		int index = 0;
		while (index < this.IntroAnim.Length)
		{
			// Cache each frame's material once so the per-frame loop does not fetch it again.
			// Renderer.material returns an instance owned by that renderer.
			this.IntroAnim[index].FrameMat = this.IntroAnim[index].FrameTr.renderer.material;
			++index;
		}
		this.ScaleRoot();
		// Requires at least four frames. For example, if the fourth frame starts at 12 s,
		// totalTime is 18 and the fade-out starts from 17.
		float totalTime = this.IntroAnim[3].StartTime + 6f;
		float animTime = 0f;
		// Plays until skipped or until totalTime has passed.
		while (this.skip == false && animTime < totalTime)
		{
			animTime += UnityEngine.Time.deltaTime;
			int frameIndex = 0;
			while (frameIndex < this.IntroAnim.Length)
			{
				UnityEngine.Vector3 framePos = this.IntroAnim[frameIndex].FrameTr.localPosition;
				// Curves are evaluated on time relative to each frame's StartTime, so before a
				// frame starts its curves receive negative times.
				framePos.x = this.IntroAnim[frameIndex].Xpos.Evaluate(animTime - this.IntroAnim[frameIndex].StartTime);
				this.IntroAnim[frameIndex].FrameTr.localPosition = framePos;
				this.IntroAnim[frameIndex].FrameMat.SetFloat("_Blend", this.IntroAnim[frameIndex].Blend.Evaluate(animTime - this.IntroAnim[frameIndex].StartTime));
				++frameIndex;
			}
			UnityEngine.Vector3 textPos = this.TextDisp.position;
			textPos.x = this.TextAnimPosX.Evaluate(animTime);
			this.TextDisp.position = textPos;
			UnityEngine.Color textColor = TextDispRM.color;
			textColor.a = this.TextAnimBlend.Evaluate(animTime);
			TextDispRM.color = textColor;
			// The caption switches from INTRO_MESS_2 to INTRO_MESS_1 after 10 s.
			if (animTime > 10f)
			{
				TextDispRM.text = Singleton<LocalizationController>.Instance.GetStr("INTRO_MESS_1");
			}
			else
			{
				TextDispRM.text = Singleton<LocalizationController>.Instance.GetStr("INTRO_MESS_2");
			}
			yield return null;
		}
		animTime = (totalTime - 1f);
		this.skip = false;
		this.skipBtn.SetTrigger("isHide");
		while (animTime > 0f)
		{
			// The timer counts down at 0.8 per second, so starting from 17 the fade takes about 21
			// s. The blend value is the timer times 20.
			animTime -= UnityEngine.Time.deltaTime * 0.8f;
			this.BackPlate.material.SetFloat("_Blend", animTime * 20f);
			yield return null;
		}
		GameInfo.BtnBlock = false;
		this.Root.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(this.Root.gameObject);
		UnityEngine.Object.Destroy(this.gameObject);
		Singleton<CommercialController>.Instance.ShowInterstitialOrSkippableAdvertisement();
		UnityEngine.PlayerPrefs.SetInt("IntroSuperDone", 1);
	}
}
