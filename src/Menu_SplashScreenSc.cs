/*
 * Shows the splash renderer on Start; AnimateOff, run as a coroutine, lowers the material's _Blend
 * from 16 toward 0 over about 1/0.7 ≈ 1.4 seconds, then hides the renderer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class Menu_SplashScreenSc : MonoBehaviour
{
	private Material myMat = default(Material);
	
	public IEnumerator AnimateOff(){
		if(myMat==null) {
			myMat = this.transform.renderer.material;
		}
		float anim = 0;
		while (true)
		{
			if (anim < 1f) {
				anim += Time.deltaTime*0.7f;
				myMat.SetFloat("_Blend",16.0f*(1.0f-anim));
				yield return null;
				continue;
			}
			
			this.transform.renderer.enabled = false;
			break;
		}
	}
	
	public void Main()
	{
	}
	
	public void Start()
	{
		this.transform.renderer.enabled = true;
	}
}
