/*
 * Drives the super-run trail effect. Each late frame it eases an intensity value toward 1 while
 * the character's Boost_InviRun is above 0.01, and toward 0 otherwise. It then uses that intensity
 * to show, place and lengthen three trail renderers and to switch on the shared super-run
 * particle. Shutdown is spread over frames: once intensity falls to 0.001 or below, the particle
 * is hidden first, and the trail objects are turned off only on a later frame when the particle is
 * already inactive.
 */
using System;
using UnityEngine;

[Serializable]
public class SuperRunFx : MonoBehaviour
{
    public GameObject[] TrilesArr;

    /// <summary>
    /// Filled in Start index for index with TrilesArr, so each entry is the TrailRenderer of the
    /// trail object at the same index.
    /// </summary>
    private TrailRenderer[] TrilesArrComp;

    private FxControlSc FX;
    private Core_CharacterControllerSc CC;

    private float activeAnim;

    public SuperRunFx()
    {
    }

    public void Start()
    {
        TrilesArrComp = new TrailRenderer[TrilesArr.Length];

        for (int i = 0; i < TrilesArr.Length; i++)
        {
            TrilesArrComp[i] = (TrailRenderer)TrilesArr[i].GetComponent(typeof(TrailRenderer));
        }

        FX = (FxControlSc)transform.parent.GetComponent(typeof(FxControlSc));
        CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
    }

    public void LateUpdate()
    {
        if (!(CC.Boost_InviRun <= 0.01f))
        {
            // Intensity rises at rate 2 and falls at rate 4, so the effect fades out about twice
            // as fast as it fades in.
            activeAnim = Mathf.Lerp(activeAnim, 1, Time.deltaTime * 2);
        }
        else
        {
            activeAnim = Mathf.Lerp(activeAnim, 0, Time.deltaTime * 4);
        }

        if (activeAnim > 0.001f)
        {
            int index;
            // Only the first trail's state is checked, because the trails are always switched on
            // and off together.
            if (!TrilesArr[0].active)
            {
                for (index = 0; index < TrilesArr.Length; index++)
                {
                    TrilesArr[index].SetActive(true);
                }
            }

            if (!(ParticleManager.instance.SuperRunParticle.active))
            {
                ParticleManager.instance.ShowSuperRunPart(true);
            }

            // At least three trails are needed. Each one follows an anchor from the parent's
            // FxControlSc, with trails 0, 1 and 2 taking anchors 1, 2 and 0.
            TrilesArr[0].transform.position = FX.GetAnchorPos(1);
            TrilesArr[1].transform.position = FX.GetAnchorPos(2);
            TrilesArr[2].transform.position = FX.GetAnchorPos(0);

            float activeAnimLerp = Mathf.Clamp01(activeAnim);

            // Trail lifetime scales with clamped intensity. For example, at 0.5 the first two
            // trails last 0.05 s and the third lasts 0.075 s.
            TrilesArrComp[0].time = 0.1f * activeAnimLerp;
            TrilesArrComp[1].time = 0.1f * activeAnimLerp;
            TrilesArrComp[2].time = 0.15f * activeAnimLerp;
        }
        else if (ParticleManager.instance.SuperRunParticle.active)
        {
            ParticleManager.instance.ShowSuperRunPart(false);
        }
        else
        {
            for (int i = 0; i < TrilesArr.Length; i++)
            {
                TrilesArr[i].SetActive(false);
            }
        }
    }
}
