// Stand-in for the Android-side billing and Play-services glue that receives the messages broadcast on
// "InAppControl": it signs in and out, keeps the committed scores and distances, the unlocked achievements
// and the event totals, confirms sent gifts, accepts quests and logs the rest, answering through the game's
// own entry points on this object.
using System.Collections.Generic;
using UnityEngine;

public class AndroidPlayServicesReceiver : MonoBehaviour
{
	public List<int> Scores = new List<int>();
	public List<int> Distances = new List<int>();
	public List<string> Achievements = new List<string>();
	public Dictionary<GSEventType, int> EventTotals = new Dictionary<GSEventType, int>();

	AndroidNativeReciverJs Native
	{
		get { return (AndroidNativeReciverJs)GetComponent(typeof(AndroidNativeReciverJs)); }
	}

	public void ConnectToPlaySertivce()
	{
		Debug.Log("Play services: signed in");
		Native.inBroadcast_GameServiceSigned(true);
	}

	public void DisconnectToPlaySertivce()
	{
		Debug.Log("Play services: signed out");
		Native.inBroadcast_GameServiceSigned(false);
	}

	public void inBroadcast_CommitScoreTo_ScoreBoard(int score)
	{
		Scores.Add(score);
	}

	public void inBroadcast_CommitDistanceTo_DistanceBoard(int distance)
	{
		Distances.Add(distance);
	}

	public void inBroadcast_ReportAchivement(string achId)
	{
		if (!Achievements.Contains(achId)) Achievements.Add(achId);
	}

	public void inBroadcast_ReportEvent(KeyValuePair<GSEventType, int> e)
	{
		int total;
		EventTotals.TryGetValue(e.Key, out total);
		EventTotals[e.Key] = total + e.Value;
	}

	public void inBroadcast_GetLeaderboards()
	{
		Debug.Log("Play services: leaderboards: scores [" + string.Join(", ", Scores) + "], distances [" + string.Join(", ", Distances) + "]");
	}

	public void inBroadcast_GetAchievements()
	{
		Debug.Log("Play services: achievements: unlocked [" + string.Join(", ", Achievements) + "]");
	}

	public void inBroadcast_GetGiftBox()
	{
		Debug.Log("Play services: gift box");
	}

	public void inBroadcast_GetQuestUI()
	{
		Debug.Log("Play services: quests: event totals " + string.Join(", ", EventTotals) + "; quest accepted");
		((GameServiceEventsSc)GetComponent(typeof(GameServiceEventsSc))).QuestAccepted();
	}

	public void inBroadcast_SendGiftSoul(int amount)
	{
		Debug.Log("Play services: gift of " + amount + " souls sent");
		Native.inBroadcast_GiftPay_Souls(amount);
	}

	public void inBroadcast_SendGiftGem(int amount)
	{
		Debug.Log("Play services: gift of " + amount + " gems sent");
		Native.inBroadcast_GiftPay_Gems(amount);
	}

	public void inBroadcast_ReciveBillingList(List<string> skus)
	{
		Debug.Log("Billing: products " + string.Join(", ", skus));
	}

	public void inBroadcast_initBilling(string licenseKey)
	{
		Debug.Log("Billing: initialised");
	}
}
