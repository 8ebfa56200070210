/*
 * Drives the on-screen character that rides on a physics body: it makes a pivot transform follow
 * the body, swaps material shaders between menu, run and morph setups, plays animation clips,
 * sounds and particles, and runs coroutines for morph, resurrection and character-change
 * transitions. A caller sets the public mesh, material and animation fields and then calls
 * LoadSubChar, which starts SartSpawnloop for the idle menu pose. ActivateSubRun and
 * DeActivateSubRun flip the Active flag that Update reads to choose between following the body and
 * easing toward a menu position. AnimTrg holds the Animation of the form now shown, and the simple
 * clip methods act on it. CanPlayAnim gates most of them, and Update polls CC.ActiveBoostTime to
 * start the morph coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Core_CharacterSubSc : MonoBehaviour
{
	/// <summary>
	/// Read for RunSpeed, ActiveBoostTime, Dead and CanMorf; if unset, found by scene object name
	/// in Start or LoadSubChar.
	/// </summary>
	private Core_CharacterControllerSc CC;

	private Core_CharacteReaderSc CR;

	private FxControlSc FX;

	[NonSerialized]
	public float DelayTime = 0.8f;

	[NonSerialized]
	public Transform CharacterPivot;

	[NonSerialized]
	public Transform CharacterMesh;

	[NonSerialized]
	public Animation CharacterAnim;

	/// <summary>
	/// Material whose shader ChangeShader swaps and whose _Shadow and _HeatPow UpdateShadow writes.
	/// </summary>
	[NonSerialized]
	public Material CharacterMat;

	[NonSerialized]
	public GameObject CharacterMat02Obj;

	[NonSerialized]
	public Renderer CharacterRen;

	[NonSerialized]
	public Transform MorfMesh;

	[NonSerialized]
	public Animation MorfAnim;

	[NonSerialized]
	public Material MorfMat;

	[NonSerialized]
	public Renderer MorfRen;

	/// <summary>
	/// Filled in LoadSubChar with two MorfShader materials, one with each form's main texture.
	/// </summary>
	private Material[] SubMurfMat;

	public Shader MorfShader;

	/// <summary>
	/// Animation of the form now visible: CharacterAnim normally, MorfAnim during a boost morph.
	/// </summary>
	[NonSerialized]
	public Animation AnimTrg;

	/// <summary>
	/// Set by UpdateCharX; Update turns it into the pivot's x tilt.
	/// </summary>
	private float CharX_targetX;

	private bool CharX_wasUpdated;

	private bool CanPlayAnim;

	/// <summary>
	/// Last RunSpeed applied to the Run clip, so the clip speed is only rewritten when RunSpeed
	/// changes.
	/// </summary>
	private float StoredRunSpeed;

	/// <summary>
	/// Set when a boost morph starts and cleared when it ends, so Update starts each coroutine only
	/// once per boost.
	/// </summary>
	[NonSerialized]
	public bool BoostMorfSwitch;

	private bool CanShadowCast;

	/// <summary>
	/// Together with ShadowCasterR this describes a sphere; a position whose x and y sum to zero,
	/// such as the origin, counts as no caster.
	/// </summary>
	[NonSerialized]
	public Vector3 ShadowCasterPos;

	[NonSerialized]
	public float ShadowCasterR;

	/// <summary>
	/// Eased toward 0.41 inside the caster sphere and toward 1 outside it.
	/// </summary>
	private float ShadowAnim;

	private bool CanHeatCast;

	[NonSerialized]
	public Vector3 HeatCasterPos;

	[NonSerialized]
	public float HeatCasterR;

	/// <summary>
	/// Target value HeatAnim eases toward while inside the heat sphere.
	/// </summary>
	[NonSerialized]
	public float HeatCasterPow;

	private float HeatAnim;

	/// <summary>
	/// Both curves are evaluated at CC.RunSpeed to get per-second easing rates for the pivot's tilt
	/// and height.
	/// </summary>
	public AnimationCurve RunSpeedToXAngleSpeed;

	public AnimationCurve RunSpeedToYSmooth;

	public float XAngleFactor;

	public AnimationCurve DeathCrushSpeedAnim;

	private bool Active;

	private ParticleSystem GroundDust;

	private ParticleSystem JumpRocks;

	private ParticleSystem SlideDust;

	private ParticleSystem SlideRocks;

	public Shader shader_Run;

	public Shader shader_Menu;

	public Shader shader_Morph;

	public Texture2D tex_MenuNoise;

	public Color shader_HeatColor;

	private Texture2D Char_Texture;

	private Texture2D Morph_Texture;

	/// <summary>
	/// True while Anim_RessurectionIn runs.
	/// </summary>
	public bool anim_ressLock;

	private RessurectFx ressFx;

	private float MorphShaderAnim;

	private int AnimTarget;

	private float MorphShaderAnimTime;

	public AnimationCurve MorphFxAnim;

	public Shader MorphShader;

	public Transform MorfFx;

	/// <summary>
	/// Turned on 0.1 s after the spawn loop starts and off on run; while it is on and Active is
	/// off, Update puts the menu shader back if something replaced it.
	/// </summary>
	private bool idleShaderCheck;

	/// <summary>
	/// Held true while AnimateCharChangeOut or AnimateCharChangeIn is running.
	/// </summary>
	public bool CharChangeLock;

	/// <summary>
	/// Unity runs this field setup when it creates the component; SubMurfMat always has two slots.
	/// </summary>
	public Core_CharacterSubSc()
	{
		SubMurfMat = new Material[2];
		CanPlayAnim = true;
		ShadowCasterPos = new Vector3(0f, 0f, 0f);
		ShadowAnim = 1f;
		HeatCasterPos = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Resolves the shared references, then the four particle systems from child objects with fixed
	/// names.
	/// </summary>
	public void Start()
	{
		if (!CC)
		{
			CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		}
		if (!FX)
		{
			FX = (FxControlSc)GameObject.Find("FXContainer").GetComponent(typeof(FxControlSc));
		}
		if (!CR)
		{
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		GroundDust = (ParticleSystem)transform.FindChild("GroundDust").GetComponent(typeof(ParticleSystem));
		SlideDust = (ParticleSystem)transform.FindChild("SlideDust").GetComponent(typeof(ParticleSystem));
		SlideRocks = (ParticleSystem)transform.FindChild("SlideRocks").GetComponent(typeof(ParticleSystem));
		JumpRocks = (ParticleSystem)transform.FindChild("JumpRocks").GetComponent(typeof(ParticleSystem));
		// Called by method name every 0.3 s starting now; renaming UpdateParticelse stops the
		// calls without a compile error.
		InvokeRepeating("UpdateParticelse", 0f, 0.3f);
	}

	/// <summary>
	/// Index 1 sets the run shader on CharacterMat, 2 the menu shader with glow, 3 the run shader
	/// on MorfMat; any other value does nothing. Each branch reads the main texture first and
	/// writes it back after the swap, so the new shader gets the same texture.
	/// </summary>
	public void ChangeShader(int index)
	{
		if (index == 2)
		{
			Char_Texture = (Texture2D)CharacterMat.GetTexture("_MainTex");
			CharacterMat.shader = shader_Menu;
			CharacterMat.SetTexture("_MainTex", Char_Texture);
			CharacterMat.SetTexture("_GhostTex", tex_MenuNoise);
			// Scaled by the active character's FxScale, e.g. FxScale 2 gives 0.004.
			CharacterMat.SetFloat("_VertexPush", 0.002f * CR.CharacterData[CR.ActiveChar].FxScale);
			CharacterMat.SetFloat("_Blend", 0.6f);
			CharacterMat.SetFloat("_Blend2", 1f);
			CharacterMat.SetFloat("_Hide", 1f);
			CharacterMat.SetColor("_Glow", CR.CharacterData[CR.ActiveChar].FxColor);
		}
		if (index == 1)
		{
			Char_Texture = (Texture2D)CharacterMat.GetTexture("_MainTex");
			CharacterMat.shader = shader_Run;
			CharacterMat.SetTexture("_MainTex", Char_Texture);
			CharacterMat.SetFloat("_Shadow", 1f);
			CharacterMat.SetColor("_HeatColor", shader_HeatColor);
			// 2000 is Unity's Geometry queue, which undoes the 2999 and 3001 the morph coroutines
			// set.
			CharacterMat.renderQueue = 2000;
		}
		if (index == 3)
		{
			Morph_Texture = (Texture2D)MorfMat.GetTexture("_MainTex");
			MorfMat.shader = shader_Run;
			MorfMat.SetTexture("_MainTex", Morph_Texture);
			MorfMat.SetFloat("_Shadow", 1f);
			MorfMat.SetColor("_HeatColor", shader_HeatColor);
			MorfMat.renderQueue = 2000;
		}
	}

	/// <summary>
	/// Call after the meshes and materials for a character are assigned. CanMorf mirrors whether a
	/// morph mesh exists, and when it does, CharacterMat and MorfMat must both be set.
	/// </summary>
	public void LoadSubChar()
	{
		if (!CC)
		{
			CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		}
		if (!FX)
		{
			FX = (FxControlSc)GameObject.Find("FXContainer").GetComponent(typeof(FxControlSc));
		}
		if (!CR)
		{
			CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
		}
		if (MorfMesh)
		{
			CC.CanMorf = true;
		}
		else
		{
			CC.CanMorf = false;
		}
		if (MorfMesh)
		{
			SubMurfMat[0] = new Material(MorfShader);
			SubMurfMat[1] = new Material(MorfShader);
			SubMurfMat[0].SetTexture("_MainTex", CharacterMat.GetTexture("_MainTex"));
			SubMurfMat[1].SetTexture("_MainTex", MorfMat.GetTexture("_MainTex"));
			SubMurfMat[0].SetFloat("_Higth", 0.3f);
			SubMurfMat[1].SetFloat("_Higth", 0.3f);
		}
		// MorfMesh is passed even when it is null.
		FX.ScanRig(CharacterMesh, MorfMesh);
		StartCoroutine_Auto(SartSpawnloop());
	}

	/// <summary>
	/// Switches the visible form's material to MorphShader and eases _Higth from 0.3 to 0 while the
	/// resurrect effect plays.
	/// </summary>
	public IEnumerator Anim_RessurectionIn()
	{
		anim_ressLock = true;
		if (!ressFx)
		{
			ressFx = (RessurectFx)GameObject.Find("Fx_Ressurect").GetComponent(typeof(RessurectFx));
		}
		Material trgMat = null;
		if (AnimTrg == CharacterAnim)
		{
			// Renderer.material gives this renderer's own material instance, so only this form is
			// changed.
			trgMat = CharacterRen.material;
		}
		else
		{
			trgMat = MorfRen.material;
		}
		Texture trgTex = trgMat.GetTexture("_MainTex");
		trgMat.shader = MorphShader;
		trgMat.SetTexture("_MainTex", trgTex);
		trgMat.SetFloat("_Higth", 0.3f);
		trgMat.SetFloat("_MiddlePos", 0f);
		ressFx.Animate();
		float morphAnimation = 0f;
		while (morphAnimation < 1f)
		{
			// Rate 0.5 per second, so the loop lasts about 2 seconds.
			morphAnimation += Time.deltaTime * 0.5f;
			trgMat.SetFloat("_Higth", Mathf.Lerp(0.3f, 0f, morphAnimation));
			yield return null;
		}
		anim_ressLock = false;
	}

	/// <summary>
	/// Reverse of Anim_RessurectionIn: _Higth goes from 0 to 0.3 on the visible form's material.
	/// </summary>
	public IEnumerator Anim_RessurectionOut()
	{
		Material trgMat = null;
		if (AnimTrg == CharacterAnim)
		{
			trgMat = CharacterRen.material;
		}
		else
		{
			trgMat = MorfRen.material;
		}
		Texture trgTex = trgMat.GetTexture("_MainTex");
		trgMat.shader = MorphShader;
		trgMat.SetTexture("_MainTex", trgTex);
		trgMat.SetFloat("_Higth", 0f);
		trgMat.SetFloat("_MiddlePos", 0f);
		float morphAnimation = 0f;
		while (morphAnimation < 1f)
		{
			// The step is capped at 0.03, so a slow frame of 0.1 s still advances only 0.03 and
			// the loop takes at least 34 frames.
			morphAnimation += Mathf.Clamp(Time.deltaTime, 0f, 0.03f);
			trgMat.SetFloat("_Higth", Mathf.Lerp(0f, 0.3f, morphAnimation));
			yield return null;
		}
		ChangeShader(1);
	}

	/// <summary>
	/// Morphs from the character into the boost form over about one second. Missing Morph clips are
	/// only logged; the transition still runs. Queues 2999, 3001 and 3002 draw the character, then
	/// the morph form, then the effect.
	/// </summary>
	public IEnumerator Anim_MorfForm()
	{
		if (CanPlayAnim)
		{
			if (!CharacterAnim["Morph"])
			{
				Debug.LogError("Current Character don't have Morph animation.");
			}
			if (!MorfAnim["Morph"])
			{
				Debug.LogError("Current Animalform don't have Morph animation.");
			}
			Texture CharTex = CharacterRen.material.GetTexture("_MainTex");
			Texture MorphTex = MorfRen.material.GetTexture("_MainTex");
			CharacterRen.material.shader = MorphShader;
			MorfRen.material.shader = MorphShader;
			CharacterRen.material.renderQueue = 2999;
			MorfRen.material.renderQueue = 3001;
			CharacterRen.material.SetTexture("_MainTex", CharTex);
			MorfRen.material.SetTexture("_MainTex", MorphTex);
			CharacterRen.material.SetFloat("_Higth", 0.3f);
			CharacterRen.material.SetFloat("_MiddlePos", 0f);
			MorfRen.material.SetFloat("_Higth", 0.3f);
			MorfRen.material.SetFloat("_MiddlePos", 0f);
			AnimTrg = MorfAnim;
			MorfMesh.gameObject.SetActive(true);
			if (!CC.Dead)
			{
				CharacterAnim.CrossFadeQueued("Morph", 0.25f, QueueMode.PlayNow);
				MorfAnim.CrossFadeQueued("Morph", 0.25f, QueueMode.PlayNow);
			}
			Material FxMat = MorfFx.GetChild(0).renderer.material;
			Transform FxMesh = MorfFx.GetChild(0);
			MorfFx.gameObject.SetActive(true);
			FxMat.renderQueue = 3002;
			if (CR.ActiveChar == 4)
			{
				int FxScale = 1;
				MorfFx.localScale = new Vector3(FxScale, FxScale, FxScale);
			}
			float morphAnimation = 0f;
			while (morphAnimation < 1f)
			{
				morphAnimation += Time.deltaTime;
				// The character mesh is hidden once its _MiddlePos drops below -0.45: Lerp(0,
				// -0.7, t) - 0.05 < -0.45 when t > 0.571.
				if (!(Mathf.Lerp(0f, -0.7f, morphAnimation) - 0.05f >= -0.45f) && CharacterMesh.gameObject.active)
				{
					CharacterMesh.gameObject.SetActive(false);
				}
				// Sits the effect 0.15 above the pivot and slides it along the pivot's local z
				// from -0.15 to 0.15; subtracting the pivot position leaves the rotated offset.
				MorfFx.position = CharacterPivot.position + new Vector3(0f, 0.15f, 0f) + (CharacterPivot.TransformPoint(new Vector3(0f, 0f, Mathf.Lerp(-0.15f, 0.15f, morphAnimation))) - CharacterPivot.position);
				MorfFx.eulerAngles = CharacterPivot.eulerAngles + new Vector3(90f, 0f, 0f);
				float fxAnim = MorphFxAnim.Evaluate(morphAnimation);
				FxMat.SetFloat("_Blend", fxAnim);
				// Maps the curve value to a scale, so 0 gives 0.5 and 1 gives 1.
				fxAnim = 0.5f + fxAnim * 0.5f;
				MorfFx.localScale = new Vector3(fxAnim, fxAnim, fxAnim);
				Vector3 fxMeshAngles = FxMesh.localEulerAngles;
				// Spins the inner effect mesh at 150 degrees per second.
				fxMeshAngles.y += Time.deltaTime * 150f;
				FxMesh.localEulerAngles = fxMeshAngles;
				// Leaving here skips the _MiddlePos writes; the branch after the loop then resets
				// to the idle character.
				if (!GameInfo.SessionInProgress)
				{
					break;
				}
				CharacterRen.material.SetFloat("_MiddlePos", Mathf.Lerp(0f, -0.7f, morphAnimation) - 0.05f);
				MorfRen.material.SetFloat("_MiddlePos", Mathf.Lerp(0.6f, 0f, morphAnimation) + 0.05f);
				yield return null;
			}
			if (!GameInfo.SessionInProgress)
			{
				MorfFx.gameObject.SetActive(false);
				MorfMesh.gameObject.SetActive(false);
				AnimTrg = CharacterAnim;
				CharacterMesh.gameObject.SetActive(true);
				AnimTrg.Play("IdleSpawn");
				ChangeShader(1);
			}
			// On normal completion only the morph form stays visible, its material goes back to
			// the run shader and it runs if alive.
			if (GameInfo.SessionInProgress)
			{
				CharacterMesh.gameObject.SetActive(false);
				MorfFx.gameObject.SetActive(false);
				ChangeShader(3);
				if (!CC.Dead)
				{
					MorfAnim.CrossFadeQueued("Run", 0.25f, QueueMode.PlayNow);
				}
			}
		}
	}

	/// <summary>
	/// Forces an immediate return to the character form without a transition.
	/// </summary>
	public void RessurectMorph()
	{
		CharacterMesh.gameObject.SetActive(true);
		AnimTrg = CharacterAnim;
		MorfMesh.gameObject.SetActive(false);
		ChangeShader(1);
	}

	/// <summary>
	/// Starts the morph back with the CanPlayAnim check kept; Update calls this when a boost ends.
	/// </summary>
	public void Anim_MorfCharacter()
	{
		StartCoroutine_Auto(Anim_MorfCharacter(false));
	}

	/// <summary>
	/// Morphs from the boost form back to the character over about one second; BypassRestriction
	/// lets it run while clips are blocked. Clips are only crossfaded while alive and in a session.
	/// </summary>
	public IEnumerator Anim_MorfCharacter(bool BypassRestriction)
	{
		if (!CanPlayAnim && !BypassRestriction)
		{
			yield break;
		}
		Texture CharTex = CharacterRen.material.GetTexture("_MainTex");
		Texture MorphTex = MorfRen.material.GetTexture("_MainTex");
		CharacterRen.material.shader = MorphShader;
		MorfRen.material.shader = MorphShader;
		CharacterRen.material.renderQueue = 2999;
		MorfRen.material.renderQueue = 3001;
		CharacterRen.material.SetTexture("_MainTex", CharTex);
		MorfRen.material.SetTexture("_MainTex", MorphTex);
		CharacterRen.material.SetFloat("_Higth", 0.3f);
		CharacterRen.material.SetFloat("_MiddlePos", 0f);
		MorfRen.material.SetFloat("_Higth", 0.3f);
		MorfRen.material.SetFloat("_MiddlePos", 0f);
		AnimTrg = CharacterAnim;
		CharacterMesh.gameObject.SetActive(true);
		Material FxMat = MorfFx.GetChild(0).renderer.material;
		Transform FxMesh = MorfFx.GetChild(0);
		MorfFx.gameObject.SetActive(true);
		FxMat.renderQueue = 3002;
		bool changeAnimSwitch = false;
		if (!CC.Dead && GameInfo.SessionInProgress)
		{
			CharacterAnim.CrossFadeQueued("Morph_2", 0.25f, QueueMode.PlayNow);
			MorfAnim.CrossFadeQueued("Morph", 0.25f, QueueMode.PlayNow);
			changeAnimSwitch = false;
		}
		float morphAnimation = 0f;
		while (morphAnimation < 1f)
		{
			morphAnimation += Time.deltaTime;
			MorfFx.position = CharacterPivot.position + new Vector3(0f, 0.15f, 0f) + (CharacterPivot.TransformPoint(new Vector3(0f, 0f, Mathf.Lerp(-0.15f, 0.15f, morphAnimation))) - CharacterPivot.position);
			MorfFx.eulerAngles = CharacterPivot.eulerAngles + new Vector3(90f, 0f, 0f);
			float fxAnim = MorphFxAnim.Evaluate(morphAnimation);
			FxMat.SetFloat("_Blend", fxAnim);
			fxAnim = 0.5f + fxAnim * 0.5f;
			MorfFx.localScale = new Vector3(fxAnim, fxAnim, fxAnim);
			Vector3 fxMeshAngles = FxMesh.localEulerAngles;
			fxMeshAngles.y += Time.deltaTime * 150f;
			FxMesh.localEulerAngles = fxMeshAngles;
			if (!GameInfo.SessionInProgress)
			{
				break;
			}
			// Same threshold as in Anim_MorfForm: the morph mesh is hidden once progress passes
			// about 0.571.
			if (!(Mathf.Lerp(0f, -0.7f, morphAnimation) - 0.05f >= -0.45f) && MorfMesh.gameObject.active)
			{
				MorfMesh.gameObject.SetActive(false);
			}
			// Past 0.7 progress Run is started once; changeAnimSwitch keeps it from restarting
			// every frame.
			if (!(morphAnimation <= 0.7f) && !changeAnimSwitch)
			{
				changeAnimSwitch = true;
				Anim_Run();
			}
			MorfRen.material.SetFloat("_MiddlePos", Mathf.Lerp(0f, -0.7f, morphAnimation));
			CharacterRen.material.SetFloat("_MiddlePos", Mathf.Lerp(0.6f, 0f, morphAnimation));
			yield return null;
		}
		if (!GameInfo.SessionInProgress)
		{
			MorfFx.gameObject.SetActive(false);
			MorfMesh.gameObject.SetActive(false);
			AnimTrg = CharacterAnim;
			CharacterMesh.gameObject.SetActive(true);
			AnimTrg.Play("IdleSpawn");
			ChangeShader(1);
		}
		if (GameInfo.SessionInProgress)
		{
			MorfMesh.gameObject.SetActive(false);
			ChangeShader(1);
		}
	}

	/// <summary>
	/// Resets to the idle menu pose: character form, shadow and heat enabled, menu shader, pivot on
	/// this transform facing yaw 270.
	/// </summary>
	public IEnumerator SartSpawnloop()
	{
		AnimTrg = CharacterAnim;
		CanPlayAnim = true;
		Anim_IdleSpawn();
		CanShadowCast = true;
		CanHeatCast = true;
		ChangeShader(2);
		CharacterPivot.position = transform.position;
		Vector3 pivotAngles = CharacterPivot.eulerAngles;
		pivotAngles.y = 270;
		CharacterPivot.eulerAngles = pivotAngles;
		yield return new WaitForSeconds(0.1f);
		idleShaderCheck = true;
	}

	/// <summary>
	/// Enters the run state; from here Update makes the pivot follow the body, which now falls
	/// under gravity.
	/// </summary>
	public void ActivateSubRun()
	{
		CanPlayAnim = true;
		Anim_Run();
		Active = true;
		rigidbody.useGravity = true;
		idleShaderCheck = false;
	}

	/// <summary>
	/// Leaves the run state with the character form shown, the body stopped and without gravity,
	/// then restarts the idle pose.
	/// </summary>
	public void DeActivateSubRun()
	{
		MorfMesh.gameObject.SetActive(false);
		CharacterMesh.gameObject.SetActive(true);
		AnimTrg = CharacterAnim;
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = false;
		Active = false;
		StartCoroutine_Auto(SartSpawnloop());
	}

	/// <summary>
	/// Two phases, about 0.2 s at rate 5 and then about 0.33 s at rate 3. The first pushes vertices
	/// out and raises _Blend to 1, showing CharacterMat02Obj from DelayTime on; the second fades
	/// both blends to 0 and hides it.
	/// </summary>
	public IEnumerator AnimateCharChangeOut()
	{
		CharChangeLock = true;
		float changeAnim = 0f;
		while (changeAnim < 1f)
		{
			// Grows from 0.001 to 0.003 times FxScale, e.g. 0.006 for FxScale 2.
			CharacterMat.SetFloat("_VertexPush", Mathf.Lerp(0.001f, 0.003f * CR.CharacterData[CR.ActiveChar].FxScale, changeAnim));
			CharacterMat.SetFloat("_Blend", Mathf.Lerp(0.6f, 1f, changeAnim));
			changeAnim += Time.deltaTime * 5f;
			if (CharacterMat02Obj != null && changeAnim >= DelayTime)
			{
				CharacterMat02Obj.SetActive(true);
			}
			yield return null;
		}
		changeAnim = 0f;
		while (changeAnim < 1f)
		{
			CharacterMat.SetFloat("_VertexPush", Mathf.Lerp(0.003f * CR.CharacterData[CR.ActiveChar].FxScale, 0.001f, changeAnim));
			CharacterMat.SetFloat("_Blend", Mathf.Lerp(1f, 0f, changeAnim));
			CharacterMat.SetFloat("_Blend2", Mathf.Lerp(1f, 0f, changeAnim));
			changeAnim += Time.deltaTime * 3f;
			if (CharacterMat02Obj != null)
			{
				CharacterMat02Obj.SetActive(false);
			}
			yield return null;
		}
		CharChangeLock = false;
	}

	/// <summary>
	/// Clears both blends and hides the second object at once, with no animation.
	/// </summary>
	public void AnimateGameStart()
	{
		CharacterMat.SetFloat("_Blend2", 0f);
		CharacterMat.SetFloat("_Blend", 0f);
		if (CharacterMat02Obj != null)
		{
			CharacterMat02Obj.SetActive(false);
		}
	}

	/// <summary>
	/// Reverse of AnimateCharChangeOut: blends rise from 0 to the menu values 0.6 and 1.
	/// </summary>
	public IEnumerator AnimateCharChangeIn()
	{
		CharChangeLock = true;
		CharacterMat.SetFloat("_Blend2", 0f);
		if (CharacterMat02Obj != null)
		{
			CharacterMat02Obj.SetActive(false);
		}
		float changeAnim = 0f;
		while (changeAnim < 1f)
		{
			CharacterMat.SetFloat("_VertexPush", Mathf.Lerp(0.003f * CR.CharacterData[CR.ActiveChar].FxScale, 0.001f, changeAnim));
			CharacterMat.SetFloat("_Blend", Mathf.Lerp(0f, 0.6f, changeAnim));
			CharacterMat.SetFloat("_Blend2", Mathf.Lerp(0f, 1f, changeAnim));
			// The step is capped at 0.06, so the loop takes at least 17 frames however long a
			// frame is.
			changeAnim += Mathf.Clamp(Time.deltaTime * 4f, 0f, 0.06f);
			if (CharacterMat02Obj != null && changeAnim >= DelayTime)
			{
				// Scale is reset to one before the object is shown.
				CharacterMat02Obj.transform.localScale = Vector3.one;
				CharacterMat02Obj.SetActive(true);
			}
			yield return null;
		}
		// Exact end values are written because the loop stops at its last step below 1.
		CharacterMat.SetFloat("_VertexPush", 0.001f);
		CharacterMat.SetFloat("_Blend", 0.6f);
		CharacterMat.SetFloat("_Blend2", 1f);
		CharChangeLock = false;
	}

	/// <summary>
	/// Started by Anim_Spawn: about 0.5 s of vertex push and blend up, then about 1 s fading out,
	/// and then the run shader.
	/// </summary>
	public IEnumerator AnimateStartRun()
	{
		float changeAnim = 0f;
		while (changeAnim < 1f)
		{
			CharacterMat.SetFloat("_VertexPush", Mathf.Lerp(0.001f, 0.003f * CR.CharacterData[CR.ActiveChar].FxScale, changeAnim));
			CharacterMat.SetFloat("_Blend", Mathf.Lerp(0.6f, 1f, changeAnim));
			changeAnim += Time.deltaTime * 2f;
			if (CharacterMat02Obj != null && changeAnim >= DelayTime)
			{
				CharacterMat02Obj.SetActive(true);
			}
			yield return null;
		}
		changeAnim = 0f;
		while (changeAnim < 1f)
		{
			CharacterMat.SetFloat("_VertexPush", Mathf.Lerp(0.003f, 0.001f, changeAnim));
			CharacterMat.SetFloat("_Blend", Mathf.Lerp(0.6f, 0f, changeAnim));
			changeAnim += Time.deltaTime;
			if (CharacterMat02Obj != null)
			{
				CharacterMat02Obj.SetActive(false);
			}
			yield return null;
		}
		ChangeShader(1);
	}

	/// <summary>
	/// While Active the pivot copies the body's x, z and yaw and eases y and pitch; otherwise it
	/// eases toward a menu position. UpdateShadow runs every frame in both states.
	/// </summary>
	public void Update()
	{
		if (Active)
		{
			Vector3 position = CharacterPivot.position;
			position.y = Mathf.Lerp(position.y, transform.position.y, Time.deltaTime * RunSpeedToYSmooth.Evaluate(CC.RunSpeed));
			CharacterPivot.position = position;
			position = CharacterPivot.position;
			position.x = transform.position.x;
			CharacterPivot.position = position;
			position = CharacterPivot.position;
			position.z = transform.position.z;
			CharacterPivot.position = position;
			Vector3 eulerAngles = CharacterPivot.eulerAngles;
			eulerAngles.y = transform.eulerAngles.y;
			CharacterPivot.eulerAngles = eulerAngles;
			// Example: CharX_targetX 20 and XAngleFactor 0.5 give LerpAngle 10, so the pivot leans
			// toward -10 degrees.
			float targetTilt = 0f - Mathf.LerpAngle(0f, CharX_targetX, XAngleFactor);
			eulerAngles = CharacterPivot.eulerAngles;
			eulerAngles.x = Mathf.LerpAngle(eulerAngles.x, targetTilt, Time.deltaTime * RunSpeedToXAngleSpeed.Evaluate(CC.RunSpeed));
			CharacterPivot.eulerAngles = eulerAngles;
			// This block runs when RunSpeed changes by 1E-05 or more from the stored value, so the
			// Run clip speed follows the run speed, e.g. RunSpeed 2 gives 0.8 + 2 * 0.2 = 1.2.
			if (Math.Abs(StoredRunSpeed - CC.RunSpeed) >= 1E-05f)
			{
				StoredRunSpeed = CC.RunSpeed;
				AnimTrg["Run"].speed = 0.8f + CC.RunSpeed * 0.2f;
			}
			// A positive boost time starts the morph into the boost form once.
			if (!(CC.ActiveBoostTime <= 0f) && !BoostMorfSwitch)
			{
				BoostMorfSwitch = true;
				StartCoroutine_Auto(Anim_MorfForm());
			}
			// Boost time back at zero morphs back once; a negative value triggers neither branch.
			if (Math.Abs(CC.ActiveBoostTime) < 1E-05f && BoostMorfSwitch)
			{
				BoostMorfSwitch = false;
				Anim_MorfCharacter();
			}
			Vector3 velocity = transform.rigidbody.velocity;
			// Keeps vertical speed between -2 and 2.5 while running.
			velocity.y = Mathf.Clamp(velocity.y, -2f, 2.5f);
			transform.rigidbody.velocity = velocity;
		}
		if (!Active)
		{
			Vector3 eulerAngles = CharacterPivot.eulerAngles;
			eulerAngles.x = 0f;
			CharacterPivot.eulerAngles = eulerAngles;
			// Eases at about 1 per second toward (0.2, 0, 1) scaled by SipeStatus, e.g. SipeStatus
			// 0.5 gives (0.1, 0, 0.5); y is then snapped to the body.
			CharacterPivot.position = Vector3.Lerp(CharacterPivot.position, new Vector3(0.2f, 0f, 1f) * GameInfo.MainMenu.SipeStatus, Time.deltaTime * 1f);
			Vector3 position = CharacterPivot.position;
			position.y = transform.position.y;
			CharacterPivot.position = position;
			if (idleShaderCheck && CharacterMat.shader != shader_Menu)
			{
				Debug.Log("Shader Checl detected wrong shader.");
				ChangeShader(2);
			}
		}
		UpdateShadow();
	}

	/// <summary>
	/// Eases shadow and heat amounts toward their targets and writes them to both materials. Values
	/// at or past their limits are not written, so the material keeps the last value inside the
	/// range.
	/// </summary>
	public void UpdateShadow()
	{
		if (CanShadowCast)
		{
			if (ShadowCasterPos.x + ShadowCasterPos.y != 0f && !((ShadowCasterPos - CharacterPivot.position).magnitude >= ShadowCasterR))
			{
				// At 60 fps each frame moves a quarter of the way, since deltaTime times 15 is
				// 0.25.
				ShadowAnim = Mathf.Lerp(ShadowAnim, 0.41f, Time.deltaTime * 15f);
			}
			else
			{
				ShadowAnim = Mathf.Lerp(ShadowAnim, 1f, Time.deltaTime * 15f);
			}
			// Outside a session a second ease pulls the shadow back toward 1.
			if (!GameInfo.SessionInProgress)
			{
				ShadowAnim = Mathf.Lerp(ShadowAnim, 1f, Time.deltaTime * 10f);
			}
			if (!(ShadowAnim <= 0.4f) && !(ShadowAnim >= 1f))
			{
				CharacterMat.SetFloat("_Shadow", ShadowAnim);
				MorfMat.SetFloat("_Shadow", ShadowAnim);
			}
		}
		if (CanHeatCast)
		{
			if (HeatCasterPos.x + HeatCasterPos.y != 0f && !((HeatCasterPos - CharacterPivot.position).magnitude >= HeatCasterR))
			{
				HeatAnim = Mathf.Lerp(HeatAnim, HeatCasterPow, Time.deltaTime * 10f);
			}
			else
			{
				HeatAnim = Mathf.Lerp(HeatAnim, 0f, Time.deltaTime * 10f);
			}
			if (!GameInfo.SessionInProgress)
			{
				HeatAnim = Mathf.Lerp(HeatAnim, 0f, Time.deltaTime * 10f);
			}
			// The morph material gets 40% of the heat, e.g. 0.5 on the character gives 0.2.
			if (!(HeatAnim <= 0.001f) && !(HeatAnim >= 1f))
			{
				CharacterMat.SetFloat("_HeatPow", HeatAnim);
				MorfMat.SetFloat("_HeatPow", HeatAnim * 0.4f);
			}
		}
	}

	/// <summary>
	/// Stops Slip, Run, Jump, Land, Slide, Anim_MorfForm and the particle updates until
	/// ActivateSubRun, SartSpawnloop or Anim_Ressurect enables clips again.
	/// </summary>
	public void BlockAnimations()
	{
		CanPlayAnim = false;
	}

	/// <summary>
	/// Polled every 0.3 s. The slide effects run while Slide plays, are cleared on Jump and are
	/// stopped without clearing otherwise, so particles already out finish their lifetime.
	/// </summary>
	public void UpdateParticelse()
	{
		if (CanPlayAnim && AnimTrg)
		{
			if (AnimTrg.IsPlaying("Slide"))
			{
				if (!SlideDust.isPlaying)
				{
					SlideDust.Play();
				}
				if (!SlideRocks.isPlaying)
				{
					SlideRocks.Play();
				}
			}
			if (AnimTrg.IsPlaying("Jump"))
			{
				if (SlideDust.isPlaying)
				{
					SlideDust.Stop();
					SlideDust.Clear();
				}
				if (SlideRocks.isPlaying)
				{
					SlideRocks.Stop();
					SlideRocks.Clear();
				}
			}
			if (!AnimTrg.IsPlaying("Slide"))
			{
				if (SlideDust.isPlaying)
				{
					SlideDust.Stop();
				}
				if (SlideRocks.isPlaying)
				{
					SlideRocks.Stop();
				}
			}
		}
	}

	public void UpdateCharX(float CharX)
	{
		CharX_wasUpdated = true;
		CharX_targetX = CharX;
	}

	public void Anim_IdleSpawn()
	{
		AnimTrg.Play("IdleSpawn");
	}

	/// <summary>
	/// Plays Spawn, the start-run shader animation and the spawn effect found by object name.
	/// </summary>
	public void Anim_Spawn()
	{
		AnimTrg.Play("Spawn");
		StartCoroutine_Auto(AnimateStartRun());
		StartCoroutine_Auto(((FxSpwn)GameObject.Find("Fx_CharSpwn").GetComponent(typeof(FxSpwn))).AnimateSpwn());
	}

	public void Anim_Death()
	{
	}

	/// <summary>
	/// The shader reverse runs as a coroutine while Run starts at once.
	/// </summary>
	public void Anim_Ressurect()
	{
		StartCoroutine_Auto(Anim_RessurectionOut());
		CanPlayAnim = true;
		Anim_Run();
	}

	/// <summary>
	/// Crash death: Dead_3 on the character form, Dead_2 on the morph form.
	/// </summary>
	public void Anim_BackCrush()
	{
		Sound.StopAllLoops();
		Sound.PlayCharacterHit();
		SlideRocks.Stop();
		if (AnimTrg == CharacterAnim)
		{
			AnimTrg.CrossFadeQueued("Dead_3", 0.25f, QueueMode.PlayNow);
		}
		if (AnimTrg == MorfAnim)
		{
			AnimTrg.CrossFadeQueued("Dead_2", 0.25f, QueueMode.PlayNow);
		}
	}

	public void Anim_Crush()
	{
		Sound.StopAllLoops();
		Sound.PlayCharacterHit();
		SlideRocks.Stop();
		if (AnimTrg == CharacterAnim)
		{
			// Random.Range with ints returns 0 to 9, so values 6 to 9 pick Dead_1 (40%) and the
			// rest Dead_2 (60%).
			if (UnityEngine.Random.Range(0, 10) > 5)
			{
				AnimTrg.CrossFadeQueued("Dead_1", 0.25f, QueueMode.PlayNow);
			}
			else
			{
				AnimTrg.CrossFadeQueued("Dead_2", 0.25f, QueueMode.PlayNow);
			}
		}
		if (AnimTrg == MorfAnim)
		{
			AnimTrg.CrossFadeQueued("Dead_1", 0.25f, QueueMode.PlayNow);
		}
	}

	public void Anim_Slip()
	{
		if (CanPlayAnim)
		{
			AnimTrg.Blend("Slip");
			Sound.PlayGolem();
		}
	}

	public void Anim_Run()
	{
		if (CanPlayAnim)
		{
			Sound.PlayFootsteps();
			AnimTrg.CrossFade("Run", 0.25f);
		}
	}

	/// <summary>
	/// Coming out of a slide uses a longer 0.25 s crossfade than the usual 0.1 s; Jump then plays
	/// at 0.75 speed.
	/// </summary>
	public void Anim_Jump()
	{
		if (CanPlayAnim)
		{
			if (AnimTrg.IsPlaying("Slide"))
			{
				AnimTrg.CrossFadeQueued("Jump", 0.25f, QueueMode.PlayNow);
			}
			else
			{
				AnimTrg.CrossFadeQueued("Jump", 0.1f, QueueMode.PlayNow);
			}
			Sound.StopFootsteps();
			AnimTrg["Jump"].speed = 0.75f;
		}
	}

	public void Anim_Land()
	{
		if (CanPlayAnim)
		{
			AnimTrg.CrossFade("Run", 0.15f);
			Sound.PlayFootsteps();
			// One-off bursts on landing: 3 dust and 5 rock particles.
			GroundDust.Emit(3);
			JumpRocks.Emit(5);
		}
	}

	/// <summary>
	/// Returns how long the slide should last, or 0 when clips are blocked. A slide already playing
	/// restarts at 20% and returns half the clip; a new one returns 75%, e.g. 0.6 s or 0.9 s for a
	/// 1.2 s clip.
	/// </summary>
	public float Anim_Slide()
	{
		if (CanPlayAnim)
		{
			Sound.PlayCharacterSlide();
			if (AnimTrg.IsPlaying("Slide"))
			{
				AnimTrg.CrossFadeQueued("Slide", 0.5f, QueueMode.PlayNow);
				AnimTrg["Slide"].time = AnimTrg["Slide"].length * 0.2f;
				Sound.StopFootsteps();
				return AnimTrg["Slide"].length * 0.5f;
			}
			AnimTrg.CrossFadeQueued("Slide", 0.1f, QueueMode.PlayNow);
			Sound.StopFootsteps();
			return AnimTrg["Slide"].length * 0.75f;
		}
		return 0f;
	}

	public void Main()
	{
	}
}
