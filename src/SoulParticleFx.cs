/*
 * Flies one pooled particle effect along a three-point spline, from a start point through a
 * randomly offset midpoint to an end point, over about one second of game time. SoulBoostFx claims
 * a particle marked Free through StartParticle, which tints it by type and activates it. Update
 * then advances it each frame, and StopParticle marks it Free and deactivates it again.
 */
using UnityEngine;

[System.Serializable]
public class SoulParticleFx : MonoBehaviour
{

    public bool Free;
    public Vector3 StartPos;
    public Vector3 EndPos;
    public float Speed;
    private ParticleSystem myParticlesSys;
    public Color T1Color;
    public Color T2Color;
    private float t;
    private Vector3[] myPath = new Vector3[3];

    public void Start()
    {
        myParticlesSys = (ParticleSystem)transform.FindChild("Particle System").GetComponent(typeof(ParticleSystem));
    }

    public void StartParticle(Vector3 from, Vector3 to, int Type)
    {
        Free = false;
        t = 0f;
        if (!myParticlesSys)
        {
            // The lookup is repeated here because Start does not run while the object is inactive,
            // and pooled particles can be started before they were ever enabled.
            myParticlesSys = (ParticleSystem)transform.FindChild("Particle System").GetComponent(typeof(ParticleSystem));
        }
        // Only types 1 and 2 set a colour; any other type keeps whatever start colour was set
        // last.
        if (Type == 1)
        {
            myParticlesSys.startColor = T1Color;
        }
        if (Type == 2)
        {
            myParticlesSys.startColor = T2Color;
        }
        myPath[0] = from;
        // The curve bends through the midpoint shifted by a random amount between -0.8 and 0.2 on
        // x and between -0.6 and 0.2 on y, with no shift on z.
        myPath[1] = ((from + to) * 0.5f) + new Vector3(Random.Range((-0.8f), 0.2f), Random.Range((-0.6f), 0.2f), Random.Range(0, 0));
        myPath[2] = to;
        transform.position = from;
        gameObject.SetActive(true);
    }

    public void StopParticle()
    {
        Free = true;
        myParticlesSys.Stop();
        gameObject.SetActive(false);
    }

    public void Update()
    {
        // Position is evaluated before t advances, so the first frame after activation shows the
        // start of the path.
        transform.position = Spline.InterpConstantSpeed(myPath, t, EasingType.Sine, true, true);
        t += Time.deltaTime;
        // t grows by deltaTime, so the flight ends after just under one second and the particle
        // returns to the pool.
        if (0.99f < t)
        {
            this.StopParticle();
        }
    }
}
