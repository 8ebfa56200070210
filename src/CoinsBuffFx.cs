/*
 * Spawns ten coin copies that loop along a path given in this object's local space, each turned
 * toward the main camera with its own roll and size. Start creates the coins and their per-coin
 * state, then Update calls UpdateFX every frame to re-map the path to world space, place and turn
 * each coin, and move it along.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinsBuffFx : MonoBehaviour
{
	public Vector3[] CoinPath;

	private Vector3[] locCoinPath;

	private Vector3[] coinRotScale;

	private Transform[] TransArr;

	public float[] PosArr;

	public Transform CoinPrefab;

	private Transform lookatCam;

	public CoinsBuffFx()
	{
	}

	public void Start()
	{
		int coinCount = 10;
		TransArr = new Transform[coinCount];
		locCoinPath = new Vector3[CoinPath.Length];
		coinRotScale = new Vector3[coinCount];
		PosArr = new float[coinCount];
		lookatCam = GameObject.Find("Main Camera").transform;
		for (int i = 0; i < CoinPath.Length; i++)
		{
			locCoinPath[i] = base.transform.TransformPoint(CoinPath[i]);
		}
		for (int j = 0; j < coinCount; j++)
		{
			// Coins start evenly spaced: with 10 coins their path parameters are 0, 0.1, 0.2 and
			// so on up to 0.9.
			PosArr[j] = j * (1f / coinCount);
			Transform coin = (Transform)UnityEngine.Object.Instantiate(CoinPrefab);
			// x holds a whole-degree roll offset from 0 to 359, y a uniform scale from 0.25 to
			// 0.4, and z stays 0.
			coinRotScale[j] = new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0.25f, 0.4f), 0f);
			coin.parent = base.transform;
			coin.position = Spline.InterpConstantSpeed(locCoinPath, PosArr[j], EasingType.Sine, true, true);
			coin.localScale = new Vector3(coinRotScale[j].y, coinRotScale[j].y, coinRotScale[j].y);
			TransArr[j] = coin;
		}
	}

	public void UpdateFX()
	{
		int index = 0;
		while (index < CoinPath.Length)
		{
			locCoinPath[index] = base.transform.TransformPoint(CoinPath[index]);
			index++;
		}
		// Each coin moves 0.1 of the path per second, so one lap takes about 10 seconds.
		float step = 0.1f * Time.deltaTime;
		for (int i = 0; i < TransArr.Length; i++)
		{
			TransArr[i].position = Spline.InterpConstantSpeed(locCoinPath, PosArr[i], EasingType.Sine, true, true);
			TransArr[i].LookAt(lookatCam);
			float angle = 10 * i + coinRotScale[i].x;
			Vector3 localEulerAngles = TransArr[i].localEulerAngles;
			localEulerAngles.z = angle;
			TransArr[i].localEulerAngles = localEulerAngles;
		}
		int k = 0;
		while (k < TransArr.Length)
		{
			PosArr[k] += step;
			// Once a coin passes 0.999 it jumps back to the start of the path.
			if (!(PosArr[k] <= 0.999f))
			{
				PosArr[k] = 0f;
			}
			k++;
		}
	}

	public void Update()
	{
		UpdateFX();
	}

	public void Main()
	{
	}
}
