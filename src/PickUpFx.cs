/*
 * Plays a pick-up effect after CallPickUp: for about two seconds a spiral follows the character
 * pivot, grows, spins and blends in, while a shared pick-up particle is shown. Once the countdown
 * ends, the spiral and particle are hidden. Start must run first to find the pivot, the spiral's
 * renderer and material, and the character controller.
 */
using UnityEngine;

[System.Serializable]
public class PickUpFx : MonoBehaviour
{
	public AnimationCurve BlendAnim;

	Transform SpyralTr;
	Material SpyralMt;
	Renderer SpyralRen;

	/// <summary>
	/// Countdown from 1 to 0 at 0.5 per second, so the effect lasts two seconds; 1 - PickAnim is
	/// the progress used for scale and blend.
	/// </summary>
	float PickAnim = 0;

	FxControlSc FX;
	Transform CharPivot;
	Core_CharacterControllerSc CC;

	public void Start()
	{
		CharPivot = GameObject.Find("CharacterPivot").transform;
		SpyralTr = transform.FindChild("Fx_Spiral").transform;
		SpyralRen = SpyralTr.renderer;
		SpyralMt = SpyralRen.material;

		FX = (FxControlSc)transform.parent.GetComponent(typeof(FxControlSc));
		CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
	}

	public void CallPickUp()
	{
		PickAnim = 1;
	}

	public void LateUpdate()
	{
		if (PickAnim > 0)
		{
			transform.position = CharPivot.position + new Vector3(0, 0.1f, 0);
			PickAnim -= Time.deltaTime * 0.5f;

			if (!SpyralRen.enabled) SpyralRen.enabled = true;

			if (!ParticleManager.instance.PickUpParticle.active)
				ParticleManager.instance.ShowPickUpPart(true);

			// Halfway through (PickAnim 0.5), the scale is 1.05.
			float Sc = Mathf.Lerp(0.85f, 1.25f, 1 - PickAnim);
			SpyralTr.localScale = new Vector3(Sc, Sc, Sc);

			float RotAm = SpyralTr.localEulerAngles.y + Time.deltaTime * 600f;
			SpyralTr.localEulerAngles = new Vector3(SpyralTr.localEulerAngles.x, RotAm, SpyralTr.localEulerAngles.z);

			SpyralMt.SetFloat("_Blend", BlendAnim.Evaluate(1 - PickAnim));

			// A dead character ends the effect at once, and the next frame's else branch hides it.
			if (CC.Dead)
			{
				PickAnim = 0;
			}
		}
		else if (ParticleManager.instance.PickUpParticle.active)
		{
			SpyralRen.enabled = false;
			ParticleManager.instance.ShowPickUpPart(false);
		}
	}

	public void Main()
	{
		
	}
}
