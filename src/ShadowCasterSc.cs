/*
 * On any trigger entry, writes this object's position and sphere collider radius into the player
 * sub-controller. The values are stored either as a shadow caster or, with heatPow as its
 * strength, as a heat caster. Each entry overwrites the values from the one before.
 */
using System;
using UnityEngine;

[Serializable]
public class ShadowCasterSc : MonoBehaviour
{
    public bool castHeat;
    public float heatPow;

    public ShadowCasterSc()
    {
    }

    public void OnTriggerEnter()
    {
        if (!this.castHeat)
        {
            GameInfo.PlayerSubSc.ShadowCasterPos = this.transform.position;
            GameInfo.PlayerSubSc.ShadowCasterR = (this.transform.collider as SphereCollider).radius;
        }

        if (this.castHeat)
        {
            GameInfo.PlayerSubSc.HeatCasterPos = this.transform.position;
            GameInfo.PlayerSubSc.HeatCasterR = (this.transform.collider as SphereCollider).radius;
            GameInfo.PlayerSubSc.HeatCasterPow = this.heatPow;
        }
    }
}
