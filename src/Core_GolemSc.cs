/*
 * Keeps a golem model trailing the object named "CharacterController" along that object's local
 * negative x axis, at a distance that eases toward targets set each frame by its state. Start must
 * run before Update, since it looks up the controller, the "GolemMesh" renderer and the first
 * child's Animation by name. The golem shows only while SlipStatus is set. Anim_Jump stamps
 * JumpTimer, which Update uses to add JumpAnim height.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Core_GolemSc : MonoBehaviour {
	private Core_CharacterControllerSc CC;
	private Transform CT;
	private float ActiveDistance;
	public bool Turn;
	public AnimationCurve JumpAnim;
	private float JumpTimer;
	private bool Active;
	
	
	private Renderer Myrender;
	private Animation MyAnimator;
	
	public IEnumerator Anim_Jump ()
	{
		yield return new WaitForSeconds(0);
		MyAnimator.Blend("Jump",1f);
		JumpTimer = Time.time;
	}
	
	public IEnumerator Anim_Kill ()
	{
		MyAnimator.CrossFadeQueued("killing",0.25f,QueueMode.PlayNow);
		yield return new WaitForSeconds(1);
		MyAnimator.CrossFadeQueued("Idle",0.25f,QueueMode.PlayNow);
	}
	
	public void Main ()
	{
	
	}
	
	public void ResMove ()
	{
        // Snaps straight to 0.8 units behind, the same distance the inactive and turning targets
        // ease toward, with no smoothing.
        transform.position = CT.TransformPoint(new Vector3(-0.8f, 0f, 0f));
	}
	
	public void Start () {
		CT = GameObject.Find("CharacterController").transform;
		CC = CT.GetComponent<Core_CharacterControllerSc>();
		Myrender = GameObject.Find("GolemMesh").renderer;
		MyAnimator = transform.GetChild(0).animation;
		
	}
	
	public void Update () {
	
		if(CC.SlipStatus)
		{
		Active = true;
		}
		else
		{
		Active = false;
		}
		
		if(CC.NextCorner && CC.DistanceToTurn < 1.5f)
		{
		Turn = true;
		}
		else
		{
		Turn = false;
		}
		
		// Hiding waits until the golem has drifted past 0.75, close to the 0.8 target. The Run
		// animation and the panel call happen once per reappearance, because they need the
		// renderer to be off.
		if((!Active && Myrender.enabled && ActiveDistance > 0.75f) || !GameInfo.SessionInProgress)
		{
		Myrender.enabled = false;
		}
		else if (Active && !Myrender.enabled)
		{
		Myrender.enabled = true;
		MyAnimator.Play("Run");
		
		PlayPanelManager.instance.SetChangemodelActive(false);
		}
		
		if(!Active)
		{
		// With a rate of 3, a 60 fps frame moves 5% of the gap: from 0.3 toward 0.8 gives 0.325.
		ActiveDistance = Mathf.Lerp(ActiveDistance, 0.8f, Time.deltaTime * 3f);
		}
		else if(Turn)
		{
		ActiveDistance = Mathf.Lerp(ActiveDistance, 0.8f, Time.deltaTime * 3f);
		}
		else if(CC.Dead)
		{
		ActiveDistance = Mathf.Lerp(ActiveDistance, 0.1f, Time.deltaTime * 3f);
		}
		else
		{
		ActiveDistance = Mathf.Lerp(ActiveDistance, 0.3f, Time.deltaTime * 3f);
		}
		
		Vector3 followPoint;
		
		// Jump height follows JumpAnim only while the time since JumpTimer is within the curve's
		// last key. Afterwards the offset is flat, so the curve should end at zero height.
		if(JumpAnim.keys[JumpAnim.length - 1].time > Time.time - JumpTimer)
		{
        followPoint = CT.TransformPoint(new Vector3(-ActiveDistance, JumpAnim.Evaluate(Time.time - JumpTimer), 0f));
		}
		else
		{
        followPoint = CT.TransformPoint(new Vector3(-ActiveDistance, 0f, 0f));
		}
		
        Vector3 pos = transform.position;
        // Height eases at 25 against 12 for x and z, so the jump curve is tracked more closely
        // than horizontal movement.
        pos.x = Mathf.Lerp(pos.x, followPoint.x, Time.deltaTime * 12f);
        pos.z = Mathf.Lerp(pos.z, followPoint.z, Time.deltaTime * 12f);
        pos.y = Mathf.Lerp(pos.y, followPoint.y, Time.deltaTime * 25f);
        transform.position = pos;
		transform.eulerAngles = CT.eulerAngles;
	}
}
