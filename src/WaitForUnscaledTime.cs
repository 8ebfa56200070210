/*
 * Yields from a coroutine until the given seconds pass in real time, counting
 * Time.unscaledDeltaTime so time scaling does not stretch the wait.
 */
using UnityEngine;
using System.Collections;

public class WaitForUnscaledTime : IEnumerator {
	private float timeToWait =0;
	private float timer = 0;

	public WaitForUnscaledTime(float time){
		timeToWait  = time;
	}

	public object Current { get { return null; } }
	public bool MoveNext()
	{
		if (timer <= timeToWait)
		{
			timer += Time.unscaledDeltaTime; 
			return true;
		}
		else
		{
			return false;
		}
	}

	public void Reset()
	{
		
	}
}
