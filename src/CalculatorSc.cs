/*
 * Inspector tool for estimating a run. Ticking GetCurrentStats copies start speed, coin spawn rate
 * and soul-to-boost rate from the live controllers. Ticking GetCalculation simulates a run in 0.01
 * s steps until Target_Distance and writes the time, final speed, coins, boosts and score into the
 * Result fields. Each flag clears itself, so each action runs once per tick.
 */
using UnityEngine;

[System.Serializable]
public class CalculatorSc : MonoBehaviour
{
	private Core_CharacterControllerSc CC;

	private Core_CoinControlSc CoinC;

	public bool GetCurrentStats;

	public bool GetCalculation;

	public int Const_ScoreMulti;

	public float Const_CornerRate;

	public int Const_CoinSpwn;

	public float Input_StartSpeed;

	public float Input_CoinRate;

	public float Input_CoinToBoostRate;

	public float Target_Distance;

	public float Result_Time;

	public float Result_Speed;

	public int Result_TotalCoins;

	public int Result_TotalBoost;

	public int Result_TotalBoostCount;

	public int Result_TotalScore;

	public void Start()
	{
		// The controllers are found by object name only if they are not already assigned, so
		// CharacterController and CoinControl must exist in the scene.
		if (!CC)
		{
			CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
		}
		if (!CoinC)
		{
			CoinC = (Core_CoinControlSc)GameObject.Find("CoinControl").GetComponent(typeof(Core_CoinControlSc));
		}
	}

	public void Update()
	{
		if (GetCurrentStats)
		{
			GetCurrentStats = false;
			GetCurrent();
		}
		if (GetCalculation)
		{
			GetCalculation = false;
			Calculate();
		}
	}

	public void GetCurrent()
	{
		Input_StartSpeed = CC.StartRunSpeed;
		Input_CoinRate = CoinC.CoinSpwnRate;
		Input_CoinToBoostRate = CC.SoulToBoostRate;
	}

	public void Calculate()
	{
		float distance = 0f;
		float speed = Input_StartSpeed;
		float time = 0f;
		int coins = 0;
		float nextCornerTime = Const_CornerRate;
		float nextCoinTime = Input_CoinRate;
		int boostCount = 0;
		float timeStep = 0.01f;
		// Speed must be positive, or become so through the curve, for this loop to end. A
		// Target_Distance of zero or less skips it and leaves every result at its start value.
		while (distance < Target_Distance)
		{
			// Distance grows by three times speed per second. At speed 10 each step adds 0.3, so
			// 100 units take about 334 steps.
			distance += 3f * speed * timeStep;
			time += timeStep;
			// Counts a boost when coins times the rate passes 100 plus 100 per boost already
			// counted, at most one per step. With rate 2 and 60 coins, 120 beats 100, and the next
			// threshold is 200.
			if (!(100 + 100 * boostCount >= coins * Input_CoinToBoostRate))
			{
				boostCount++;
			}
			if (!(nextCoinTime >= time))
			{
				nextCoinTime = time + Input_CoinRate;
				coins += Const_CoinSpwn;
			}
			// Each corner interval adds the curve's value at the current speed, so the speed-up
			// depends on how fast the runner already is.
			if (!(nextCornerTime >= time))
			{
				nextCornerTime = time + Const_CornerRate;
				speed += CC.SpeedIncreaseFactor.Evaluate(speed);
			}
		}
		Result_Time = time;
		Result_Speed = speed;
		Result_TotalCoins = coins;
		Result_TotalBoost = (int)(coins * Input_CoinToBoostRate);
		Result_TotalBoostCount = boostCount;
		// With multiplier 2, distance 100 and 20 coins, the score is 2 × (50 + 100) = 300.
		Result_TotalScore = (int)Mathf.Floor(Const_ScoreMulti * (distance * 0.5f + coins * 5f));
	}

	public void Main()
	{
	}
}
