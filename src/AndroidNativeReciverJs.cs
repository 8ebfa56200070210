/*
 * Relays native and game-service requests to other components with BroadcastMessage, which reaches
 * every component on this GameObject and its children that defines the named inBroadcast_ method.
 * The reverse path arrives here through the same inBroadcast_ names. A sign-in flag is stored, and
 * gift spending is subtracted from the gem or soul totals held by the Core_SesStatControlSc on the
 * SceneControl object and saved at once. Gift receipts run as two-step coroutines: they credit the
 * currency, open a popup, wait 0.1 seconds, then write the amount and a localized label into the
 * popup's text.
 */
using Boo.Lang.Runtime;

using System.Collections;
using UnityEngine;

[System.Serializable]
public class AndroidNativeReciverJs : MonoBehaviour
{
	private Core_InAppControlSc InApp;

	public bool gameServiceSigned;

	/// <summary>
	/// With Unity's default options, BroadcastMessage logs an error if no component in the
	/// hierarchy has the receiving method; the other forwarding methods below behave the same way.
	/// </summary>
	public void CommitDistanceTo_DistanceBoard(int distance)
	{
		gameObject.BroadcastMessage("inBroadcast_CommitDistanceTo_DistanceBoard", distance);
	}

	public void CommitScoreTo_ScoreBoard(int score)
	{
		gameObject.BroadcastMessage("inBroadcast_CommitScoreTo_ScoreBoard", score);
	}

	public void GetAchivements()
	{
		gameObject.BroadcastMessage("inBroadcast_GetAchievements");
	}

	public void GetGiftBox()
	{
		gameObject.BroadcastMessage("inBroadcast_GetGiftBox");
	}

	public void GetLeaderboards()
	{
		gameObject.BroadcastMessage("inBroadcast_GetLeaderboards");
	}

	public void GetQuests()
	{
		gameObject.BroadcastMessage("inBroadcast_GetQuestUI");
	}

	/// <summary>
	/// The only place in this class where the sign-in flag is written; it holds whatever state was
	/// last broadcast.
	/// </summary>
	public void inBroadcast_GameServiceSigned(bool trgState)
	{
		gameServiceSigned = trgState;
	}

	/// <summary>
	/// SceneControl is looked up by name twice, so it must exist in the scene. The amount is
	/// converted to IntEnc before it is subtracted, and the stats are saved right after so the
	/// deduction persists immediately.
	/// </summary>
	public void inBroadcast_GiftPay_Gems(int trgValue)
	{
		((Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc))).Cur_Gems -= (IntEnc)trgValue;
		((Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc))).SaveCurrentStats();
	}

	public void inBroadcast_GiftPay_Souls(int trgValue)
	{
		((Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc))).Cur_Souls -= (IntEnc)trgValue;
		((Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc))).SaveCurrentStats();
	}

	/// <summary>
	/// Returns a fresh enumerator each call; the gem credit happens on its first MoveNext, not when
	/// this method returns.
	/// </summary>
	public IEnumerator inBroadcast_ReciveGift_Gems(int trgValue)
	{
		return new CinBroadcast_ReciveGift_Gems(trgValue).GetEnumerator();
	}

	/// <summary>
	/// Generator wrapper: every GetEnumerator call builds a new enumerator, so enumerating it twice
	/// credits the gems twice.
	/// </summary>
	[System.Serializable]
	internal sealed class CinBroadcast_ReciveGift_Gems : Boo.Lang.GenericGenerator<WaitForSeconds>
	{
		internal int _trgValue;

		public CinBroadcast_ReciveGift_Gems(int trgValue)
		{
			_trgValue = trgValue;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new inBroadcast_ReciveGift_Gems_interal(_trgValue);
		}

		[System.Serializable]
		internal sealed class inBroadcast_ReciveGift_Gems_interal : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
		{
			internal int itrgValue;

			public inBroadcast_ReciveGift_Gems_interal(int trgValue)
			{
				itrgValue = trgValue;
			}

			/// <summary>
			/// State 0 (default) credits gems, opens popup 11 and yields a 0.1 s wait, moving to
			/// state 2. State 2 fills in the text and yields once more, moving to state 1. State 1
			/// breaks out and returns false, which ends the coroutine.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						((Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc))).Cur_Gems += (IntEnc)itrgValue;
						((PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc))).CallPopUp(11);
						return Yield(2, new WaitForSeconds(0.1f));
					}
					case 1:
					{
						break;
					}
					case 2:
					{
						// The popup clone is found by its instance name after the wait. If it is
						// missing, the text is skipped but the gems stay credited. For example, 50
						// gives "50 " followed by the localized gem label.
						if (GameObject.Find("PopUpMesh_RecivedGiftGem(Clone)") != null)
						{
							((TextMesh)GameObject.Find("PopUpMesh_RecivedGiftGem(Clone)").transform.FindChild("Pop_Text2").GetComponent(typeof(TextMesh))).text = itrgValue + " " + Singleton<LocalizationController>.Instance.GetStr("GEMS_ID_IN_RECIVE_POPUP");
						}
						return YieldDefault(1);
					}
				}
				return false;
			}
		}
	}

	public IEnumerator inBroadcast_ReciveGift_Souls(int trgValue)
	{
		return new CinBroadcast_ReciveGift_Souls(trgValue).GetEnumerator();
	}

	/// <summary>
	/// Same generator pattern as the gem version, but it credits souls, opens popup 12 and fills
	/// the soul popup's text.
	/// </summary>
	[System.Serializable]
	internal sealed class CinBroadcast_ReciveGift_Souls : Boo.Lang.GenericGenerator<WaitForSeconds>
	{
		internal int _trgValue;

		public CinBroadcast_ReciveGift_Souls(int trgValue)
		{
			_trgValue = trgValue;
		}

		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new inBroadcast_ReciveGift_Souls_internal(_trgValue);
		}

		[System.Serializable]
		internal sealed class inBroadcast_ReciveGift_Souls_internal : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
		{
			internal int itrgValue;

			public inBroadcast_ReciveGift_Souls_internal(int trgValue)
			{
				itrgValue = trgValue;
			}

			/// <summary>
			/// Steps through the same states as the gem enumerator: credit and show the popup, wait
			/// 0.1 s, set the text, then finish.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					default:
					{
						((Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc))).Cur_Souls += (IntEnc)itrgValue;
						((PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc))).CallPopUp(12);
						return Yield(2, new WaitForSeconds(0.1f));
					}
					case 1:
					{
						break;
					}
					case 2:
					{
						if (GameObject.Find("PopUpMesh_RecivedGiftSoul(Clone)") != null)
						{
							((TextMesh)GameObject.Find("PopUpMesh_RecivedGiftSoul(Clone)").transform.FindChild("Pop_Text2").GetComponent(typeof(TextMesh))).text = itrgValue + " " + Singleton<LocalizationController>.Instance.GetStr("SOULS_ID_IN_RECIVE_POPUP");
						}
						return YieldDefault(1);
					}
				}
				return false;
			}
		}
	}

	public void Main()
	{
	}

	public void ReportAchivement(string achId)
	{
		gameObject.BroadcastMessage("inBroadcast_ReportAchivement", achId);
	}

	/// <summary>
	/// Caches the in-app component from this same GameObject, so Core_InAppControlSc must be
	/// attached alongside this one.
	/// </summary>
	public void Start()
	{
		InApp = (Core_InAppControlSc)gameObject.GetComponent(typeof(Core_InAppControlSc));
	}
}
