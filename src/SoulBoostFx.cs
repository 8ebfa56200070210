/*
 * Drives two boost effects around the character: a ring of soul casters and a ring of score
 * casters. Each ring fades in while the controller's soul or score bonus is above zero and orbits
 * a point just above the character pivot. Each frame LateUpdate moves this object onto the pivot,
 * eases a 0–1 fade per ring, and passes the casters to OrbitUpdate, which shrinks the orbit and
 * shortens the trails as the fade rises. When a bonus value changes, SpwnSoulParticle sends a
 * pooled SoulParticleFx from the character's screen position toward particleTrgPoint. Start must
 * run first, because it fills the trail arrays and the scene references.
 */
using System;
using UnityEngine;

[Serializable]
public class SoulBoostFx : MonoBehaviour
{

    /// <summary>
    /// Taken from the parent object in Start; its GetAnchorPos(0) gives the world point that
    /// spawned particles start from.
    /// </summary>
    private FxControlSc FX;
    private Camera GuiCam;
    private Camera MainCam;
    public Transform particleTrgPoint;
    public Transform[] SoulCaster;
    /// <summary>
    /// Parallel to SoulCaster: entry i is the TrailRenderer on the child named "Trail" under
    /// SoulCaster[i].
    /// </summary>
    private TrailRenderer[] SoulTrail;
    public Material SoulMat;
    public SoulParticleFx[] Particles;
    public Transform[] ScoreCaster;
    private TrailRenderer[] ScoreTrail;
    public Material ScoreMat;
    /// <summary>
    /// Fade of the soul ring, eased toward 1 while the soul bonus is positive and toward 0
    /// otherwise; ScoreAnim does the same for the score ring.
    /// </summary>
    private float SoulAnim;
    private float ScoreAnim;
    private Transform CharPivot;
    private Core_CharacterControllerSc CC;
    public Transform Particle_Soul;
    public Transform Particle_Score;
    /// <summary>
    /// Last bonus value seen, so a particle is spawned only when the controller's value differs
    /// from it.
    /// </summary>
    private int lastSoulValue;
    private int lastScoreValue;
    /// <summary>
    /// OrbitUpdate overwrites radius and rotationSpeed on every call, so their inspector values
    /// last only until the first orbit step; radiusSpeed is used as set.
    /// </summary>
    private Vector3 axis = Vector3.up;
    public float radius = 2f;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80f;

    public void Start()
    {
        // Needs an FxControlSc on the parent and scene objects named CharacterController,
        // GuiCamera, Main Camera and CharacterPivot, or the casts and lookups fail.
        FX = (FxControlSc)transform.parent.GetComponent(typeof(FxControlSc));
        CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        GuiCam = GameObject.Find("GuiCamera").camera;
        MainCam = GameObject.Find("Main Camera").camera;
        CharPivot = GameObject.Find("CharacterPivot").transform;
        int _count = 0;
        // Every caster must have a renderer and a child named "Trail"; its material is replaced
        // with the shared SoulMat or ScoreMat.
        SoulTrail = new TrailRenderer[SoulCaster.Length];
        for (_count = 0; _count < SoulCaster.Length; _count++)
        {
            SoulCaster[_count].renderer.material = SoulMat;
            SoulTrail[_count] = (TrailRenderer)SoulCaster[_count].FindChild("Trail").GetComponent(typeof(TrailRenderer));
        }
        ScoreTrail = new TrailRenderer[ScoreCaster.Length];
        for (_count = 0; _count < ScoreCaster.Length; _count++)
        {
            ScoreCaster[_count].renderer.material = ScoreMat;
            ScoreTrail[_count] = (TrailRenderer)ScoreCaster[_count].FindChild("Trail").GetComponent(typeof(TrailRenderer));
        }
    }

    public void LateUpdate()
    {
        // Runs in LateUpdate, so it follows the pivot after this frame's Update calls have moved
        // it, at 0.2 units above.
        transform.position = CharPivot.position + new Vector3(0, 0.2f, 0);
        if (CC.Boost_SoulBonus > 0)
        {
            // Each frame closes a deltaTime*3 share of the gap: at 60 fps that is 0.05, so
            // starting from 0 the fade reads 0.05, then about 0.0975.
            SoulAnim = Mathf.Lerp(SoulAnim, 1, Time.deltaTime * 3);
        }
        else
        {
            SoulAnim = Mathf.Lerp(SoulAnim, 0, Time.deltaTime * 3);
        }
        int _count = 0;
        // Trails and orbits are updated only while the fade is strictly between 0.01 and 1.
        if ((!(SoulAnim <= 0.01f)) && (!(1 <= SoulAnim)))
        {
            for (_count = 0; _count < SoulCaster.Length; _count++)
            {
                // The trail shortens as the fade rises: fade 0 gives 0.3 s, fade 0.5 gives 0.175
                // s, fade 1 gives 0.05 s.
                SoulTrail[_count].time = Mathf.Lerp(0.3f, 0.05f, SoulAnim);
                this.OrbitUpdate(SoulCaster[_count], true, SoulAnim);
            }
            // For the soul ring, a value change spawns a type-1 particle only while the fade is in
            // that range.
            if ((lastSoulValue != CC.Boost_SoulBonus))
            {
                lastSoulValue = CC.Boost_SoulBonus;
                this.SpwnSoulParticle(1);
            }
        }
        // Once the fade passes 0.01 the first three casters are shown and the shared soul
        // particle is shown; SoulCaster must hold at least three entries.
        if ((!(SoulAnim <= 0.01f)) && (!ParticleManager.instance.SoulParticle.active))
        {
            SoulCaster[0].gameObject.SetActive(true);
            SoulCaster[1].gameObject.SetActive(true);
            SoulCaster[2].gameObject.SetActive(true);
            ParticleManager.instance.ShowSoulPart(true);
        }
        // The ring and the shared particle are hidden again once the fade sinks below 0.01.
        if ((!(SoulAnim >= 0.01f)) && ParticleManager.instance.SoulParticle.active)
        {
            SoulCaster[0].gameObject.SetActive(false);
            SoulCaster[1].gameObject.SetActive(false);
            SoulCaster[2].gameObject.SetActive(false);
            ParticleManager.instance.ShowSoulPart(false);
        }
        if ((CC.Boost_ScoreBonus > 0))
        {
            ScoreAnim = Mathf.Lerp(ScoreAnim, 1, Time.deltaTime * 3);
        }
        else
        {
            ScoreAnim = Mathf.Lerp(ScoreAnim, 0, Time.deltaTime * 3);
        }
        if ((!(ScoreAnim <= 0.01f)) && (!(1 <= ScoreAnim)))
        {
            for (_count = 0; _count < ScoreCaster.Length; _count++)
            {
                ScoreTrail[_count].time = Mathf.Lerp(0.3f, 0.05f, ScoreAnim);
                this.OrbitUpdate(ScoreCaster[_count], false, ScoreAnim);
            }
        }
        // Unlike the soul check, this runs whatever the fade is, so any change in the score bonus,
        // including a drop to zero, spawns a type-2 particle.
        if ((lastScoreValue != CC.Boost_ScoreBonus))
        {
            lastScoreValue = CC.Boost_ScoreBonus;
            this.SpwnSoulParticle(2);
        }
        // As with the soul ring, ScoreCaster needs at least three entries for these toggles.
        if ((!(ScoreAnim <= 0.01f)) && (!ParticleManager.instance.ScoreParticle.active))
        {
            ScoreCaster[0].gameObject.SetActive(true);
            ScoreCaster[1].gameObject.SetActive(true);
            ScoreCaster[2].gameObject.SetActive(true);
            ParticleManager.instance.ShowScorePart(true);
        }
        if ((!(ScoreAnim >= 0.01f)) && ParticleManager.instance.ScoreParticle.active)
        {
            ScoreCaster[0].gameObject.SetActive(false);
            ScoreCaster[1].gameObject.SetActive(false);
            ScoreCaster[2].gameObject.SetActive(false);
            ParticleManager.instance.ShowScorePart(false);
        }
    }

    /// <summary>
    /// Uses the first particle marked Free; if none is free, freeIndex stays at -100 and nothing is
    /// spawned.
    /// </summary>
    public void SpwnSoulParticle(int type)
    {
        int freeIndex = -100;
        int i = 0;
        while (i < Particles.Length)
        {
            if (!Particles[i].Free)
            {
                i++;
                continue;
            }
            freeIndex = i;
            break;
        }
        if (freeIndex > -1)
        {
            // Projects the FX anchor from the main camera into viewport space, then back into
            // world space through the GUI camera, so the particle starts where the character
            // appears on screen.
            Vector3 p1 = GuiCam.ViewportToWorldPoint(MainCam.WorldToViewportPoint(FX.GetAnchorPos(0)));
            Vector3 p2 = particleTrgPoint.position;
            Particles[freeIndex].StartParticle(p1, p2, type);
        }
    }

    public void OrbitUpdate(Transform trgTrans, bool trgDir, float trgAnim)
    {
        // The orbit shrinks as the fade rises: fade 0 gives radius 3.5, fade 0.5 gives 1.825, fade
        // 1 gives 0.15.
        radius = Mathf.Lerp(3.5f, 0.15f, trgAnim);
        // PingPong runs 0 to 400 and back, so the orbit speed sweeps between 150 and 550 degrees
        // per second over time.
        rotationSpeed = 150 + Mathf.PingPong((Time.time * 150), 400);
        Vector3 desiredPosition;
        Vector3 pivot;
        // Soul casters (trgDir true) circle the object's own position clockwise from above; score
        // casters circle a pivot 0.05 higher in the opposite direction.
        if (trgDir)
        {
            pivot = transform.position;
        }
        else
        {
            pivot = new Vector3(0, 0.05f, 0) + transform.position;
        }
        trgTrans.RotateAround(pivot, axis, (trgDir ? rotationSpeed : (-rotationSpeed)) * Time.deltaTime);
        // Keeps the caster's current direction from the pivot but at the target radius;
        // MoveTowards then pulls it there at no more than radiusSpeed units per second.
        desiredPosition = (trgTrans.position - pivot).normalized * radius + pivot;
        trgTrans.position = Vector3.MoveTowards(trgTrans.position, desiredPosition, Time.deltaTime * radiusSpeed);
    }
}
