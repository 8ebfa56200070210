/*
 * Popup for choosing an amount of souls or gems to send. Each frame, Update checks six button
 * flags and clears each one it handles. TrgGem picks the currency (1 gems, 2 souls) and TrgValue
 * holds the amount, clamped between zero and the player's current balance from the scene's stat
 * controller. Start must locate that controller before ChangeGiftType runs, because the clamp
 * reads from it.
 */
using UnityEngine;

[System.Serializable]
public class GiftPopupSc : MonoBehaviour 
{
	PopUpControlSc PopC;
	Core_SesStatControlSc SSC;
	public Menu_BtnPopSc[] Btns;
	/// <summary>
	/// Starts at a value other than 1 or 2 so that ChangeGiftType(2) in Start passes its change
	/// check and sets up the souls view.
	/// </summary>
	public int TrgGem = -10;
	public int TrgValue = -100;
	public TextMesh Headettext;
	public TextMesh valueText;
	public Material[] Mats;
	public Transform[] trans;
	
	public void Start()
	{
		PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
		SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
		
		ChangeGiftType(2);
		
	}
	
	
	public void Update()
	{
		BtnUpdate();
	}
	
	public void BtnUpdate()
	{
		//Close
		if(Btns[0].Active == true)
		{	
			Btns[0].Active = false;
			// A zero amount closes the popup without broadcasting, e.g. when the balance is 0 the
			// clamp pins TrgValue to 0.
			if(TrgValue > 0)
			{
				if(TrgGem == 2)
				{
					GameObject.Find("InAppControl").BroadcastMessage("inBroadcast_SendGiftSoul", TrgValue);			
				}
				if(TrgGem == 1)
				{
					GameObject.Find("InAppControl").BroadcastMessage("inBroadcast_SendGiftGem", TrgValue);
				}				
			}
			StartCoroutine(PopC.ClosePopUp());
		}
		// The second button closes without sending anything.
		if(Btns[1].Active == true)
		{
			Btns[1].Active = false;
			StartCoroutine(PopC.ClosePopUp());	
		}
		
		if(Btns[2].Active == true)
		{	
			Btns[2].Active = false;
			// Gems step by 1 and souls by 100, each clamped to the balance, e.g. souls at 300 with
			// a balance of 350 go to 350, not 400.
			if(TrgGem == 1)
			{
				TrgValue++;
				TrgValue = Mathf.Clamp(TrgValue, 0, SSC.Cur_Gems.GetValue()); 
			}
			if(TrgGem == 2)
			{
				TrgValue = TrgValue + 100;
				TrgValue = Mathf.Clamp(TrgValue, 0, SSC.Cur_Souls.GetValue()); 
			}
			UpdateValue();
						
		}
		
		if(Btns[3].Active == true)
		{	
			Btns[3].Active = false;
			
			if(TrgGem == 1)
			{
				// Decrements clamp at 0, so the amount never goes negative.
				TrgValue = TrgValue + -1;
				TrgValue = Mathf.Clamp(TrgValue, 0, SSC.Cur_Gems.GetValue()); 			
			}
			if(TrgGem == 2)
			{
				TrgValue = TrgValue + -100;
				TrgValue = Mathf.Clamp(TrgValue, 0, SSC.Cur_Souls.GetValue()); 			
			}
			UpdateValue();
							
		}
		
		if(Btns[4].Active == true)
		{	
			Btns[4].Active = false;
			
			ChangeGiftType(2);			
			
		}
		
		if(Btns[5].Active == true)
		{	
			Btns[5].Active = false;
			ChangeGiftType(1);
		}
		
	}
	
	public void ChangeGiftType(int trg)
	{
		
		
		// Choosing the type already shown keeps the current amount instead of resetting it.
		if(TrgGem != trg)
		{
			TrgGem = trg;
			
			if(trg == 1)
			{
				Headettext.text = Singleton<LocalizationController>.Instance.GetStr("SEND_GEMS");
				// Default amounts are 1 gem or 500 souls, e.g. 500 souls with a balance of 120
				// shows 120.
				TrgValue = 1;
				TrgValue = Mathf.Clamp(TrgValue, 0, SSC.Cur_Gems.GetValue()); 
				// The selected currency's icon gets _Blend 1 and the larger scale of 0.008, and
				// the other gets 0.5 and 0.006.
				trans[0].renderer.material.SetFloat("_Blend", 0.5f);
				trans[1].renderer.material.SetFloat("_Blend", 1);
				trans[0].localScale = new Vector3(0.006f,0.006f,0.006f);
				trans[1].localScale = new Vector3(0.008f,0.008f,0.008f);
			}
			if(trg == 2)
			{
				Headettext.text = Singleton<LocalizationController>.Instance.GetStr("SEND_SOULS");
				TrgValue = 500;
				TrgValue = Mathf.Clamp(TrgValue, 0, SSC.Cur_Souls.GetValue()); 			
				trans[0].renderer.material.SetFloat("_Blend", 1);
				trans[1].renderer.material.SetFloat("_Blend", 0.5f);
				trans[1].localScale = new Vector3(0.006f,0.006f,0.006f);
				trans[0].localScale = new Vector3(0.008f,0.008f,0.008f);
			}
			UpdateValue();
		}
		
	}
	
	public void UpdateValue()
	{
		valueText.text =  TrgValue.ToString() ;
	}
	
	
	public void Main()
	{
		
	}

}
