/*
 * Animates the player's shield mesh from the character controller's Boost_Shield value in each
 * LateUpdate. A rise from near zero starts the AnimateActivathion coroutine, which sets animLock
 * so that LateUpdate skips its own blending until the coroutine ends. Otherwise activeAnim eases
 * toward 1 while the shield is up and the player is alive, or toward 0, and it drives the _Blend
 * value of both materials and whether the shield particles are shown. UpdatePos places the shield
 * at an effect anchor or, during an active boost, above the character pivot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShieldFx : MonoBehaviour
{
    public Material ShieldMat;
    public Material ShieldGlowMat;
    private GameObject Root;
    private FxControlSc FX;
    private Core_CharacterControllerSc CC;
    private Core_CharacteReaderSc CR;
    private Transform CharPivot;
    private float activeAnim;
    private float lastValue;
    private bool animLock;
    private Color myFxColor;
    public AnimationCurve ActiveateAnimGlow;
    public AnimationCurve ActiveateScale;

    public ShieldFx()
    {
    }

    public void Start()
    {
        this.FX = (FxControlSc) this.transform.parent.GetComponent(typeof (FxControlSc));
        this.CC = (Core_CharacterControllerSc) GameObject.Find("CharacterController").GetComponent(typeof (Core_CharacterControllerSc));
        if (!this.CR)
        {
            this.CR = (Core_CharacteReaderSc) GameObject.Find("CharacterReader").GetComponent(typeof (Core_CharacteReaderSc));
        }

        this.Root = this.transform.FindChild("Shield").gameObject;
        this.CharPivot = GameObject.Find("CharacterPivot").transform;
        // Queues 3006 and 3007 draw both materials after the default transparent queue, with the
        // glow drawn after the shield.
        this.ShieldMat.renderQueue = 3006;
        this.ShieldGlowMat.renderQueue = 3007;
    }

    public void LateUpdate()
    {
        // Starts activation when last frame's value was below 0.1 and the value has risen, as in a
        // jump from 0 to 1.
        if (this.lastValue - 0.1f < 0.0f && this.lastValue < this.CC.Boost_Shield)
        {
            this.StartCoroutine(this.AnimateActivathion());
        }

        this.lastValue = this.CC.Boost_Shield;
        float scaleMin = this.FX.FxScale;
        if ((double) this.CC.ActiveBoostTime > 0.00100000004749745)
        {
            // During an active boost the shield is 15 percent larger, so an FxScale of 1 becomes
            // 1.15.
            scaleMin *= 1.15f;
        }

        this.Root.transform.localScale = new Vector3(scaleMin, scaleMin, scaleMin);
        if (!this.animLock)
        {
            if ((double) this.CC.Boost_Shield > 0.00999999977648258 && !this.CC.Dead)
            {
                // A factor of deltaTime times 2 fades in slowly; fading out uses 10, which is five
                // times faster.
                this.activeAnim = Mathf.Lerp(this.activeAnim, 1f, Time.deltaTime * 2f);
            }
            else
            {
                this.activeAnim = Mathf.Lerp(this.activeAnim, 0.0f, Time.deltaTime * 10f);
            }

            if ((double) this.activeAnim > 0.00100000004749745)
            {
                this.UpdatePos();
                if (!this.Root.active)
                {
                    this.Root.SetActive(true);
                }

                if (!ParticleManager.instance.ShieldParticle.active)
                {
                    ParticleManager.instance.ShowShieldPart(true);
                }

                this.ShieldMat.SetFloat("_Blend", this.activeAnim);
                this.ShieldGlowMat.SetFloat("_Blend", this.activeAnim);
            }
        }

        // These checks run even under animLock, but the coroutine holds activeAnim at 1 during
        // that time, so they stay false.
        if ((double) this.activeAnim < 0.00100000004749745 && ParticleManager.instance.ShieldParticle.active)
        {
            ParticleManager.instance.ShowShieldPart(false);
        }

        if ((double) this.activeAnim < 0.00100000004749745 && this.Root.active)
        {
            this.Root.SetActive(false);
        }
    }

    public void UpdatePos()
    {
        if ((double) this.CC.ActiveBoostTime < 0.00100000004749745)
        {
            this.Root.transform.localPosition = new Vector3(0.0f, -0.025f, 0.0f);
            this.Root.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90f);
            // Anchor 0 of the effect controller gives the world pose, and Root then applies its
            // local offset and roll.
            this.transform.position = this.FX.GetAnchorPos(0);
            this.transform.eulerAngles = this.FX.GetAnchorRot(0);
            // Characters 8, 9 and 14 get the shield lowered to -0.05 instead of -0.025.
            if (this.CR.ActiveChar == 8)
            {
                this.Root.transform.localPosition = new Vector3(0.0f, -0.05f, 0.0f);
            }
            else if (this.CR.ActiveChar == 9)
            {
                this.Root.transform.localPosition = new Vector3(0.0f, -0.05f, 0.0f);
            }
            else if (this.CR.ActiveChar == 14)
            {
                this.Root.transform.localPosition = new Vector3(0.0f, -0.05f, 0.0f);
            }
        }
        else
        {
            this.transform.position = this.CharPivot.position + new Vector3(0.0f, 0.3f, 0.0f);
            this.transform.eulerAngles = this.CharPivot.eulerAngles;
            this.Root.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            this.Root.transform.localEulerAngles = new Vector3(0.0f, 90f, 0.0f);
        }
    }

    public IEnumerator AnimateActivathion()
    {
        this.animLock = true;
        this.activeAnim = 1f;
        if (!this.Root.active)
        {
            this.Root.SetActive(true);
        }

        float actAnim = 0f;
        float startScale = this.Root.transform.localScale.z;
        while (actAnim < 1f)
        {
            // At 0.5 per second, the activation lasts about two seconds.
            actAnim += Time.deltaTime * 0.5f;
            this.UpdatePos();
            this.ShieldMat.SetFloat("_Blend", actAnim);
            this.ShieldGlowMat.SetFloat("_Blend", this.ActiveateAnimGlow.Evaluate(actAnim));
            float scale = startScale * this.ActiveateScale.Evaluate(actAnim);
            Vector3 animScale = this.Root.transform.localScale;
            animScale.z = scale;
            this.Root.transform.localScale = animScale;
            yield return null;
        }

        Vector3 endScale = this.Root.transform.localScale;
        endScale.z = startScale;
        this.Root.transform.localScale = endScale;
        this.animLock = false;
    }
}
