/*
 * Controls one pooled bird. IniBird places it at a target transform in its idle pose. Anything
 * entering its trigger makes it play a sound and fly forward, speeding up, with its height taken
 * from the yanim curve. Every 0.1 s SlowUpdate hands it back to the pool BP in three cases: it is
 * off to the player's side, three seconds have passed since takeoff, or the session has ended.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class BirdSc : MonoBehaviour
{
	private Animation myAnim;

	public int birdType;

	public AnimationCurve yanim;

	public BirdPoolSc BP;

	private float speed;

	private float initialY;

	private bool flyanim;

	public float flyAnimtime;

	public void Start()
	{
		myAnim = transform.FindChild("Bird").animation;
		// A random first delay of up to 0.1 s staggers the checks of birds spawned in the same
		// frame.
		InvokeRepeating("SlowUpdate", Random.Range(0f, 0.1f), 0.1f);
	}

	public void IniBird(Transform trgTransform)
	{
		// IniBird can run before Start, so the animation is looked up here if it is not yet
		// cached.
		if (!myAnim)
		{
			myAnim = transform.FindChild("Bird").animation;
		}
		// Enabling, sampling and disabling the idle state poses the model at that clip's current
		// frame without leaving the clip playing.
		myAnim["Idle_1"].enabled = true;
		myAnim.Sample();
		myAnim["Idle_1"].enabled = false;
		speed = 0f;
		flyanim = false;
		transform.collider.enabled = true;
		transform.position = trgTransform.position;
		transform.rotation = trgTransform.rotation;
		// Stored as the base height; Update adds the curve offset to it each frame.
		initialY = transform.position.y;
	}

	public void SlowUpdate()
	{
		if (gameObject.active)
		{
			float localX = GameInfo.PlayerT.InverseTransformPoint(transform.position).x;
			// The bird is returned once it lies more than one unit toward negative x in the
			// player's local space.
			if (!(localX >= -1f))
			{
				BP.ReturnBird(this);
			}
			if (flyanim && !(Time.time - flyAnimtime <= 3f))
			{
				BP.ReturnBird(this);
			}
		}
		if (gameObject.active)
		{
			if (!GameInfo.SessionInProgress)
			{
				BP.ReturnBird(this);
			}
		}
	}

	public void Update()
	{
		if (flyanim)
		{
			float height = yanim.Evaluate(Time.time - flyAnimtime);
			// Speed rises by 0.05 per frame and is clamped to 1, so full speed comes after 20
			// frames whatever the frame rate.
			speed += 0.05f;
			speed = Mathf.Clamp01(speed);
			transform.Translate(Vector3.forward * Time.deltaTime * speed);
			Vector3 position = transform.position;
			// The height comes from the curve at the seconds since takeoff, replacing y rather
			// than adding to the forward translation.
			position.y = initialY + height;
			transform.position = position;
		}
	}

	public void FlyOff()
	{
		audio.Play();
		myAnim.Play("Idle");
		flyanim = true;
		flyAnimtime = Time.time;
		myAnim["Fly"].speed = 8f;
		myAnim.CrossFadeQueued("Fly", 0.2f, QueueMode.PlayNow);
	}

	public void OnTriggerEnter()
	{
		FlyOff();
		// The collider is turned off so later contacts cannot restart the takeoff.
		transform.collider.enabled = false;
	}

	public void Main()
	{
	}
}
