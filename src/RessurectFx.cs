/*
 * Emits a burst of particles at every deep transform of the current character mesh when Animate
 * runs, either from a direct call or when the teststart flag is set in the inspector. Start must
 * run first: it caches the child particle system and sets its start color from the parent effect
 * controller. Animate picks the plain or the morphed mesh, and TraverseHierarchy walks it
 * recursively.
 */
using System;
using UnityEngine;

[Serializable]
public class RessurectFx : MonoBehaviour
{
    private ParticleSystem.Particle PrefParticle;
    private ParticleSystem MyParticleSys;
    private Core_CharacteReaderSc CR;
    private Color pColor;
    private FxControlSc FX;
    public bool teststart;
    private Core_CharacterSubSc CS;

    public RessurectFx()
    {
    }

    public void Start()
    {
        this.FX = (FxControlSc) this.transform.parent.GetComponent(typeof (FxControlSc));
        this.MyParticleSys = (ParticleSystem) this.transform.FindChild("Particle System").GetComponent(typeof (ParticleSystem));
        if (!this.CR)
        {
            this.CR = (Core_CharacteReaderSc) GameObject.Find("CharacterReader").GetComponent(typeof (Core_CharacteReaderSc));
        }

        this.PrefParticle = new ParticleSystem.Particle();
        this.MyParticleSys.startColor = this.FX.FxColor;
    }

    public void Update()
    {
        if (this.teststart)
        {
            this.teststart = false;
            this.Animate();
        }
    }

    public void Animate()
    {
        if (!this.CS)
        {
            this.CS = (Core_CharacterSubSc) GameObject.Find("CharacterSubController").GetComponent(typeof (Core_CharacterSubSc));
        }

        // The plain mesh is walked when the animation target is the regular character animation;
        // otherwise the morph mesh is used.
        if (this.CS.AnimTrg == this.CS.CharacterAnim)
        {
            this.TraverseHierarchy(this.CS.CharacterMesh);
        }
        else
        {
            this.TraverseHierarchy(this.CS.MorfMesh);
        }
    }

    public void TraverseHierarchy(Transform root)
    {
        this.TraverseHierarchy(root, 0);
    }

    public void TraverseHierarchy(Transform root, int depth)
    {
        foreach (Transform transform in root)
        {
            // Depths 0 and 1 emit nothing. Each deeper level shrinks the size by 0.01 and the
            // lifetime by 0.1, so depth 3 emits with startSize - 0.03 and startLifetime - 0.3.
            if (depth > 1)
            {
                this.MyParticleSys.Emit(transform.position, Vector3.zero, this.MyParticleSys.startSize - depth * 0.01f, this.MyParticleSys.startLifetime - depth * 0.1f, (Color32) this.FX.FxColor);
            }

            this.TraverseHierarchy(transform, depth + 1);
        }
    }
}
