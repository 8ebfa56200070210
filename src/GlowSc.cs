/*
 * Turns this object each frame to face SpecificCam when set, otherwise the object named "Main
 * Camera", then adds 90 degrees about x.
 */
using UnityEngine;

[System.Serializable]
public class GlowSc : MonoBehaviour 
{
	Transform TrgT;
	
	public Transform SpecificCam;
	bool Spec;
	
	public void Start()
	{
		TrgT = GameObject.Find("Main Camera").transform;
		if(SpecificCam)
		{
			Spec = true;		
		}
	}
	
	public void Update()
	{
		
		
		if(!SpecificCam)
		{
			transform.LookAt(TrgT);		
		}
		else
		{
			transform.LookAt(SpecificCam);
		}
		
		transform.eulerAngles = new Vector3(transform.eulerAngles.x + 90, transform.eulerAngles.y, transform.eulerAngles.z);
	}
	
	
	public void Main()
	{
		
	}

}
