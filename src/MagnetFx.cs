/*
 * Drives the magnet visual. Each LateUpdate, activeAnim eases up while the character's
 * Boost_Magnet is above 0.01 and the character is alive, and eases down otherwise. While
 * activeAnim is above a small threshold, the effect follows FX anchor 0, spins the spiral child,
 * sets both material blends and the particle alpha, and keeps the shared magnet particle on. Below
 * the threshold it turns that particle off.
 */
using UnityEngine;

[System.Serializable]
public class MagnetFx : MonoBehaviour {

	private Transform spiralTrails ;
	private GameObject spiralTrailsR ;
	private float rot;

	private Material mat;
	private Material mat2;

	private FxControlSc FX;
	private Core_CharacterControllerSc CC;

	public AnimationCurve BlendAnim;
	public float activeAnim  = 0.0f ;

	public ParticleSystem[] Parcticles;
	
	public void Start () {
		this.spiralTrails = this.transform.FindChild("Fx_Magnet_Spiral");
		this.spiralTrailsR = this.spiralTrails.gameObject;
		this.mat = this.transform.FindChild("Fx_Magnet_Spiral").renderer.material;
		this.mat2 = this.transform.FindChild("Fx_Magnet_Spiral").FindChild("Fx_Magnet_Spiral_Sub").renderer.material;
		this.FX = (FxControlSc)this.transform.parent.GetComponent(typeof(FxControlSc));
		this.CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		// Both spiral materials share this render queue; 3005 draws after the default transparent
		// queue of 3000.
		this.mat.renderQueue = 3005;
		this.mat2.renderQueue = 3005;
		}
	
	public void LateUpdate () {
		if(this.CC.Boost_Magnet > 0.01f && !this.CC.Dead){
			// Fading in uses rate 2 and fading out uses rate 8, so the effect disappears faster
			// than it appears.
			this.activeAnim = Mathf.Lerp(this.activeAnim, 1.0f, Time.deltaTime * 2.0f);
		} else {
			this.activeAnim = Mathf.Lerp(this.activeAnim, 0.0f, Time.deltaTime * 8.0f);
		}
		
		if(this.activeAnim > 0.001f){
			
			// The spiral is only activated here and is never deactivated in this class.
			if(!this.spiralTrailsR.active)
				this.spiralTrailsR.SetActive(true);
			
			// Checking first means ShowMagnetPart is called only when the state actually changes.
			if(!ParticleManager.instance.MagnetParticle.active)
				ParticleManager.instance.ShowMagnetPart(true);
			
			
			this.transform.position = this.FX.GetAnchorPos(0);
			this.transform.eulerAngles = this.FX.GetAnchorRot(0);
			
			// At full strength the spiral turns 400 degrees per second, and more slowly while
			// fading.
			this.rot += 400*Time.deltaTime*this.activeAnim;
			// Wrapping keeps rot within 0 to 360, the range on which BlendAnim is evaluated.
			if(this.rot > 360)
				this.rot -= 360;

			this.mat.SetFloat("_Blend", this.BlendAnim.Evaluate(this.rot) * this.activeAnim);
			this.mat2.SetFloat("_Blend", this.activeAnim);
			
			Vector3 SprT = this.spiralTrails.localEulerAngles;
			SprT.y = this.rot;
			this.spiralTrails.localEulerAngles=SprT;
			
			// Parcticles needs at least two entries; both take the current activeAnim as alpha.
			Color newcolor = this.Parcticles[0].startColor;
			newcolor.a = this.activeAnim;
			this.Parcticles[0].startColor = newcolor;
			
			newcolor = this.Parcticles[1].startColor;
			newcolor.a = this.activeAnim;
			this.Parcticles[1].startColor = newcolor;
			
			}else{
			if(ParticleManager.instance.MagnetParticle.active)
				ParticleManager.instance.ShowMagnetPart(false);
			}
		}
	

	public void Main () {
		
		}
}
