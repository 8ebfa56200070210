using UnityEngine;

/// <summary>
/// Editor tool that estimates time, speed, coins, boosts and score for a run to Target_Distance.
/// </summary>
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
		// The inspector flags act as one-shot buttons and are cleared before they run.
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

	/// <summary>
	/// Steps forward in 0.01 s ticks until Target_Distance is reached; a Target_Distance of zero or
	/// less skips the loop.
	/// </summary>
	public void Calculate()
	{
		float num = 0f;
		float num2 = Input_StartSpeed;
		float num3 = 0f;
		int num4 = 0;
		float num5 = Const_CornerRate;
		float num6 = Input_CoinRate;
		int num7 = 0;
		float num8 = 0.01f;
		while (num < Target_Distance)
		{
			// Distance per tick is 3*speed*dt, so at speed 10 a tick covers 0.3.
			num += 3f * num2 * num8;
			num3 += num8;
			// A boost is counted once the converted coins pass 100 + 100 * the boosts counted so
			// far.
			if (!(100 + 100 * num7 >= (float)num4 * Input_CoinToBoostRate))
			{
				num7++;
			}
			if (!(num6 >= num3))
			{
				num6 = num3 + Input_CoinRate;
				num4 += Const_CoinSpwn;
			}
			if (!(num5 >= num3))
			{
				num5 = num3 + Const_CornerRate;
				// At each corner interval the speed grows by the character's SpeedIncreaseFactor
				// curve.
				num2 += CC.SpeedIncreaseFactor.Evaluate(num2);
			}
		}
		Result_Time = num3;
		Result_Speed = num2;
		Result_TotalCoins = num4;
		Result_TotalBoost = (int)((float)num4 * Input_CoinToBoostRate);
		Result_TotalBoostCount = num7;
		// Score is multiplier*(distance/2 + coins*5), so 1000 distance with 50 coins at multiplier
		// 1 gives 750.
		Result_TotalScore = (int)Mathf.Floor((float)Const_ScoreMulti * (num * 0.5f + (float)num4 * 5f));
	}

	public void Main()
	{
	}
}
