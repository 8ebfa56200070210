/*
 * Flies a particle effect along a three-point curve from one position to another, then stops its
 * emission and destroys the object. StartParticle builds the path, places the object at the start
 * and activates it. Update then samples the spline at t each frame and advances t. Once t passes
 * 1.5, the stop coroutine runs; it halts the particle system, waits one second and destroys the
 * effect.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("ForTheCrown/Effects/MenuParticle")]
public class MenuSoulParticleFx : MonoBehaviour {
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float Speed;
	private bool MoveAnim;
	private ParticleSystem myParticlesSys;
	private Vector3[] myPath = new Vector3[3];
	private float t;

	public void Start () {
		myParticlesSys = transform.FindChild("Particle System").GetComponent<ParticleSystem>();
	}

	public void StartParticle (Vector3 from, Vector3 to) {
		t = 0;
		MoveAnim = true;
		myPath[0] = from;
		// The middle point is the midpoint nudged by a random offset (0 to 0.1 in x and y, 0.1 to
		// 0.2 in z), so each particle bends slightly differently.
		myPath[1] = ((from + to) * 0.5f) + new Vector3(UnityEngine.Random.Range(0f,0.1f),UnityEngine.Random.Range(0f,0.1f),UnityEngine.Random.Range(0.1f,0.2f));
		myPath[2] = to;
		transform.position = from;
		gameObject.SetActive(true);
		Invoke("StopParticle", 7.5f);
	}

	public IEnumerator StopParticle () {
		myParticlesSys.Stop();
		MoveAnim = false;
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}

	public void Update () {
		transform.position = Spline.InterpConstantSpeed(myPath, t, EasingType.Sine, true, true);
		// At 1.5 per second, t reaches 1 after about 0.67 s and passes 1.5 after about one second.
		t += Time.deltaTime * 1.5f;
		if (t > 1.5f) {
			StartCoroutine(StopParticle());
		}
	}
}
