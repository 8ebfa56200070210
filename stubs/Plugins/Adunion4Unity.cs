// Stand-in for the banner SDK's Adunion4Unity: no banners here, showing and closing are only logged.
using UnityEngine;

public class Adunion4Unity
{
	static readonly Adunion4Unity instance = new Adunion4Unity();

	public static Adunion4Unity Instance { get { return instance; } }

	public void ShowBanner(string placementId)
	{
		Debug.Log("Adunion4Unity: banner " + placementId + " shown");
	}

	public void CloseBanner()
	{
		Debug.Log("Adunion4Unity: banner closed");
	}
}
