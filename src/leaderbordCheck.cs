/*
 * On start, puts the def texture on this object's mesh renderer material.
 */
using UnityEngine;

public class leaderbordCheck : MonoBehaviour
{
	
	public Texture def;
	public Texture ios;
	void Start ()
	{
		GetComponent<MeshRenderer>().material.mainTexture=def;


	}
	

}
