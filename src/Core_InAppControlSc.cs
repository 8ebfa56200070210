/*
 * Manages in-app purchases and the currency or character rewards they grant. Start finds the
 * character reader, the popup controller and the reachability verifier, then AddProducts fills
 * LoadedInAppList from the Commoditys XML resource and appends two character entries to
 * CharactersInApp. BuyInApp starts a store purchase and shows a loading popup. It then waits in a
 * coroutine until a success or failure callback, or a 6 second timeout, moves transactionResult
 * off -100. CunsumeInApp is a separate path that grants an entry's value without the store. Update
 * runs ConnectionUpdate every 4 seconds, and a regained connection reruns IniInApp to broadcast
 * product ids, while a timed special offer keeps its end date in SPlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[Serializable]
public class Core_InAppControlSc : MonoBehaviour
{
    /// <summary>
    /// Set false at the start of IniInApp and true once its broadcasts are sent; AddProducts also
    /// sets it true.
    /// </summary>
    public bool InAppReady;
    public List<InAppEntry> PredefinedInAppList;
    /// <summary>
    /// Filled from XML by AddProducts, in document order. An index into this list is passed to
    /// PaymentTool.PurchaseProduct unchanged.
    /// </summary>
    public List<InAppEntry> LoadedInAppList;
    /// <summary>
    /// Character offers. BuyInApp offsets their index by 10 when calling PaymentTool.
    /// </summary>
    public List<InAppEntry> CharactersInApp;
    Core_SesStatControlSc SSC;
    Core_CharacteReaderSc CR;
    private PopUpControlSc PopC;
    /// <summary>
    /// specSouls and specGems are granted by the StartUp offer. specCharID is the position in
    /// CR.CharacterData that CunsumeInApp unlocks for that offer.
    /// </summary>
    public int specSouls = 7000;
    public int specGems = 20;
    public int specCharID = 2;
    public bool isStartUp;
    public Type currDate = typeof(System.DateTime);
    /// <summary>
    /// End of the special-offer window. LoadSpecialTimer loads it once and stores it as a string
    /// under EndTimeSU.
    /// </summary>
    public DateTime endDate;
    /// <summary>
    /// IsSpecialInApp shows the offer only while the remaining hours are greater than 0 and no more
    /// than specialDealHours minus specialDealDelay.
    /// </summary>
    public int specialDealHours = 72;
    public int specialDealDelay;
    public bool connectionEstablished;
    InternetReachabilityVerifier IRV;
    /// <summary>
    /// Update starts a new ConnectionUpdate every 4 seconds, while a previous one may still be
    /// waiting on verification. This flag makes the overlapping runs skip their work.
    /// </summary>
    private bool connUpdateLock;
    private GameObject AndroidGroup;
    /// <summary>
    /// Time.time at which Update next starts ConnectionUpdate. It starts at 0, so the first frame
    /// triggers a check.
    /// </summary>
    private float cuCallTimer = 0.0f;
    public bool resiveLock;
    public bool InAppLock;
	/// <summary>
	/// -100 means a purchase is pending, 1 success and 2 failure. BuyInApp resets it to 0 once it
	/// has finished.
	/// </summary>
	public int transactionResult;
    public Menu_SubMenuSc SubM;
	public Transform soulParticle;
	public Transform gemsParticle;
	public Camera MainCam;
    public bool RVActive = true;
    public int freeGems = 1;

    public void _AddText()
    {
        // Does nothing if the gift popup clone is not in the scene. FreePopUpOfferCallBack invokes
        // this 0.1 seconds after opening the popup so that the clone exists.
        if (GameObject.Find("PopUpMesh_RecivedGiftGem(Clone)") != null)
            ((TextMesh)GameObject.Find("PopUpMesh_RecivedGiftGem(Clone)").transform.FindChild("Pop_Text2").GetComponent(typeof(TextMesh))).text = freeGems.ToString() + " " + Singleton<LocalizationController>.Instance.GetStr("GEMS_ID_IN_RECIVE_POPUP");
    }

    /// <summary>
    /// Finds the SceneControl component on first use and caches it in SSC. CunsumeInApp and
    /// UpdateSSGems make the same null check on the field directly.
    /// </summary>
    public Core_SesStatControlSc Core_SesStatControlSc
    {
        get
        {
            if (SSC == null) SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
            return SSC;
        }
    }

    public void BuyInApp(int index)
    {
        StartCoroutine_Auto(BuyInApp(index, false));
        return;
    }

    /// <summary>
    /// Gems, Souls, Character and StartUp entries call the store. An entry of any other type skips
    /// the purchase but still enters the wait loop, which then ends through the 6 second timeout.
    /// </summary>
    public IEnumerator BuyInApp(int index, bool character)
    {
        List<InAppEntry> _trgList = null;
        if (!character)
        {
            _trgList = LoadedInAppList;
        }
        else
        {
            _trgList = CharactersInApp;
        }
        Debug.Log("InnApp Requested : " + _trgList[index].Description);
        float _timer = Time.time;
        // Stays true until the wait loop ends. CunsumeInApp also clears it.
        InAppLock = true;
        if ((_trgList[index].Type == InAppType.Gems) || (_trgList[index].Type == InAppType.Souls) || (_trgList[index].Type == InAppType.Character) || _trgList[index].Type == InAppType.StartUp)
        {
            Debug.Log(index);
            PopUpControlSc popUpControll = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
            // Both callbacks close this loading popup through CloseLoad.
            popUpControll.CallPopUp(26);
            if (_trgList[index].Type == InAppType.Character)
            {
                // Character products use index + 10, so character entry 0 is product 10 and entry
                // 1 is product 11. On success the callback marks CR's active character as bought,
                // stores Char_<name>=1, refreshes the play panel and plays the buy animation.
                PaymentTool.PurchaseProduct(index + 10, "",
                delegate ()
                {
                    InAppType ap = CharactersInApp[index].Type;
                    switch (ap)
                    {
                        case InAppType.Character:
                            PlayerPrefs.SetInt("Char_" + CR.CharacterData[CR.ActiveChar].Name, 1);
                            CR.CharacterData[CR.ActiveChar].Bought = true;
                            PlayPanelManager.instance.Uimain.SetAfterBuy();
                            StartCoroutine_Auto(GameInfo.MainMenu.BuyCharacterAnim());
                            StartCoroutine_Auto(popUpControll.CloseLoad());
                            break;
                        default:
                            break;
                    }
                    // Runs after the switch whatever the entry type, so the purchase flags are
                    // written to disk before success is reported.
                    PlayerPrefs.Save();
                    transactionResult = 1;
                },
                delegate ()
                {
                    StartCoroutine_Auto(popUpControll.CloseLoad());
                    TransactionFaild();
                });
            }
            else
            {
                // Here the product index is the LoadedInAppList index. The success callback adds
                // the entry's Value both to the stored IntEnc total and to the session through
                // AddCurrency.
                PaymentTool.PurchaseProduct(index, "",
                 delegate ()
                 {
                     switch (LoadedInAppList[index].Type)
                     {
                         case InAppType.Souls:
                             (IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)LoadedInAppList[index].Value).SerializeStr("Player_Souls");
                             GameObject.Find("SceneControl").GetComponent<Core_SesStatControlSc>().AddCurrency(LoadedInAppList[index].Value, 0);
                             break;
                         // With the defaults this grants 7000 souls and 20 gems and unlocks the
                         // active character. It also sets IsSpecBuy, after which GetSpecialTime
                         // and IsSpecialInApp stop offering the deal.
                         case InAppType.StartUp:
                             (IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)specSouls).SerializeStr("Player_Souls");
                             (IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)specGems).SerializeStr("Player_Gems");
                             PlayerPrefs.SetInt("Char_" + CR.CharacterData[CR.ActiveChar].Name, 1);
                             CR.CharacterData[CR.ActiveChar].Bought = true;
                             PlayPanelManager.instance.Uimain.SetAfterBuy();
                             StartCoroutine_Auto(GameInfo.MainMenu.BuyCharacterAnim());
                             GameObject.Find("SceneControl").GetComponent<Core_SesStatControlSc>().AddCurrency(specSouls, specGems);
                             SPlayerPrefs.SetInt("IsSpecBuy", 1);
                             PlayerPrefs.Save();
                             break;
                         case InAppType.Gems:
                             (IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)LoadedInAppList[index].Value).SerializeStr("Player_Gems");
                             GameObject.Find("SceneControl").GetComponent<Core_SesStatControlSc>().AddCurrency(0, LoadedInAppList[index].Value);
                             break;
                     }
                     PlayerPrefs.Save();
                     StartCoroutine_Auto(popUpControll.CloseLoad());
                     transactionResult = 1;
                 },
                 delegate ()
                 {
                     StartCoroutine_Auto(popUpControll.CloseLoad());
                     TransactionFaild();
                 });
            }
        }

        // Marks the purchase as pending. The wait loop and TransactionFaild both test for exactly
        // -100.
        transactionResult = -100;
        float __timeout = 0;
        // Waits until a callback sets transactionResult away from -100 (1 on success, 2 on
        // failure). After 6 seconds TransactionFaild sets it to 2, which ends the loop; a later
        // call only logs.
        while (transactionResult == -100)
        {
            __timeout += Time.deltaTime;
            if (__timeout > 6)
                TransactionFaild();
            yield return 1;
        }
        // Closes the popup and clears the lock. The result is then reset to 0 so the next BuyInApp
        // starts from an idle state.
        StartCoroutine_Auto(PopC.ClosePopUp());
        InAppLock = false;
        if (transactionResult == 1)
        {
            Debug.Log("Transaction Successfull, proceeding to consume InApp");
        }
        if (transactionResult == 2)
        {
            Debug.Log("Transaction Failed");
        }
        transactionResult = 0;            
        yield return 1;
    }

    /// <summary>
    /// Forces a fresh check by setting the verifier back to pending, then yields each frame until
    /// the verifier changes the status. Only a change in state acts: Error while connected marks
    /// the connection lost, and NetVerified while disconnected marks it established and reruns
    /// IniInApp. A repeated NetVerified does nothing.
    /// </summary>
    public IEnumerator ConnectionUpdate()
    {
        if (!connUpdateLock)
        {
            connUpdateLock = true;
            IRV.status = InternetReachabilityVerifier.Status.PendingVerification;
            while (IRV.status == InternetReachabilityVerifier.Status.PendingVerification)
                yield return 1;
            if ((connectionEstablished) && (IRV.status == InternetReachabilityVerifier.Status.Error))
            {
                connectionEstablished = false;
                Debug.Log("Internet Connecion: Lost.");
            }
            if ((!connectionEstablished) && (IRV.status == InternetReachabilityVerifier.Status.NetVerified))
            {
                connectionEstablished = true;
                Debug.Log("Internet Connecion: Established.");
                StartCoroutine_Auto(IniInApp());
            }
            connUpdateLock = false;
        }
        yield return 1;
    }

    public void CunsumeInApp(int Index)
    {
        CunsumeInApp(Index, false);
    }

    /// <summary>
    /// Three gem particles spawn, at 0, 0.35 and 0.8 seconds.
    /// </summary>
    public void playSpawn()
    {
        Invoke("SpawnGemParricle", 0.0f);
        Invoke("SpawnGemParricle", 0.35f);
        Invoke("SpawnGemParricle", 0.8f);
    }


    /// <summary>
    /// Grants an entry directly, without PaymentTool. The type checks are separate ifs, but each
    /// entry has a single type, so only one branch runs. Every path ends by refreshing the session
    /// stats and clearing InAppLock.
    /// </summary>
    public void CunsumeInApp(int Index, bool character)
    {
        if (SSC == null) SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
        InAppEntry argEntry = null;
        if (character == false)
            argEntry = LoadedInAppList[Index];
        else
            argEntry = CharactersInApp[Index];
        Character char_OpTar = null;
        if (argEntry.Type == InAppType.Gems)
        {
            Invoke("SpawnGemParricle", 0.0f);
            Invoke("SpawnGemParricle", 0.35f);
            Invoke("SpawnGemParricle", 0.8f);
            (IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)argEntry.Value).SerializeStr("Player_Gems");
            PlayerPrefs.Save();
            Debug.Log("InApp Consumed. InApp Value: " + argEntry.Value + " Gems.");
        }
        if (argEntry.Type == InAppType.Souls)
        {
            Invoke("SpawnSoulParricle", 0.0f);
            Invoke("SpawnSoulParricle", 0.35f);
            Invoke("SpawnSoulParricle", 0.8f);
            (IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)argEntry.Value).SerializeStr("Player_Souls");
            PlayerPrefs.Save();
            Debug.Log("InApp Consumed. InApp Value: " + argEntry.Value + " Souls.");
        }
        if (argEntry.Type == InAppType.StartUp)
        {
            Invoke("SpawnGemParricle", 0.0f);
            Invoke("SpawnGemParricle", 0.35f);
            Invoke("SpawnGemParricle", 0.8f);
            (IntEnc.DeSerializeFromStr("Player_Souls", 0) + (IntEnc)specSouls).SerializeStr("Player_Souls");
            (IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)specGems).SerializeStr("Player_Gems");

            // i++ == specCharID picks the element at that position; the default of 2 selects the
            // third character. With fewer characters, char_OpTar stays null and only a log line is
            // written.
            int i = 0;
            foreach (Character chara in CR.CharacterData)
            {
                if (i++ == specCharID)
                {
                    char_OpTar = chara;
                    break;
                }
            }
            if (char_OpTar != null)
            {
                // Unlocks the character if either its Name key or its IOSName key is still 0, and
                // then sets both keys to 1. If both are already 1, it logs the not-found message
                // instead.
                if ((PlayerPrefs.GetInt("Char_" + char_OpTar.Name) == 0) || (PlayerPrefs.GetInt("Char_" + char_OpTar.IOSName) == 0))
                {

                    PlayerPrefs.SetInt("Char_" + char_OpTar.Name, 1);
                    PlayerPrefs.SetInt("Char_" + char_OpTar.IOSName, 1);
                    PlayerPrefs.Save();
                    StartCoroutine_Auto(GameInfo.MainMenu.BuyCharacterAnim());
                    char_OpTar.Bought = true;
                    Debug.Log("InApp Consumed. Chaeracter Unlocked: " + char_OpTar.Name);
                }
                else
                {

                    Debug.Log("Unable to find Character refrence from " + argEntry.ReferenceId);
                }
            }
            else
            {
                Debug.Log("Unable to find Character refrence from " + argEntry.ReferenceId);
            }
            // These flags are set even when no character was unlocked, so the offer counts as
            // bought either way.
            SPlayerPrefs.SetInt("IsSpecBuy", 1);
            SPlayerPrefs.SetInt("r_" + argEntry.ReferenceId, 1);
            PlayerPrefs.Save();
            Debug.Log("InApp Consumed. InApp Value: " + argEntry.Value + " Souls.");
        }
        if (argEntry.Type == InAppType.Character)
        {
            // Matches the character whose AndroidInAppRefrence equals the entry's
            // AndroidReferenceId; the first match wins.
            for (int i = 0; i < CR.CharacterData.Length; i++)
            {
                if (CR.CharacterData[i].AndroidInAppRefrence == argEntry.AndroidReferenceId)
                {
                    char_OpTar = CR.CharacterData[i];
                    break;
                }
            }
            if (char_OpTar != null)
            {
                if ((PlayerPrefs.GetInt("Char_" + char_OpTar.Name) == 0) || (PlayerPrefs.GetInt("Char_" + char_OpTar.IOSName) == 0))
                {

                    PlayerPrefs.SetInt("Char_" + char_OpTar.Name, 1);
                    PlayerPrefs.SetInt("Char_" + char_OpTar.IOSName, 1);
                    PlayerPrefs.Save();
                    StartCoroutine_Auto(GameInfo.MainMenu.BuyCharacterAnim());
                    char_OpTar.Bought = true;
                    Debug.Log("InApp Consumed. Chaeracter Unlocked: " + char_OpTar.Name);
                }
                else
                {
                    Debug.Log("Unable to find Character refrence from " + argEntry.ReferenceId);
                }
            }
            else
            {
                Debug.Log("Unable to find Character refrence from " + argEntry.ReferenceId);
            }
        }
        SSC.UpdateCurrentStats();
        InAppLock = false;
    }

    public void FreePopUpOfferCallBack()
    {
        PopC.CallPopUp(11);
        Invoke("_AddText", 0.1f);
    }

	/// <summary>
	/// Returns the LoadedInAppList index of the entry of trgType with the smallest Value that is at
	/// least trgValue, or -100 if none qualifies. Example: gem values 10, 50, 100 with target 40
	/// give the index of 50. With equal values the earlier entry is kept, because the comparison is
	/// strict.
	/// </summary>
	public int GetClosestToValue(int trgValue, InAppType trgType)
	{
		Debug.Log("Trying to find inapp with value: " + trgValue + " type : " + trgType); int lastBestHit = -100; int index = 0;foreach (InAppEntry entry in LoadedInAppList) { 
		if (entry.Type == trgType) if (entry.Value >= trgValue) {  
		if (lastBestHit != -100) {  
		if (LoadedInAppList[lastBestHit].Value > entry.Value) {  
		lastBestHit = index;  
		}		
		}else {  
		lastBestHit = index; } } index++; } return lastBestHit; 
	}

	/// <summary>
	/// Same search as GetClosestToValue but with a strictly greater Value. With gem values 10, 50,
	/// 100 and target 50, it returns the index of 100.
	/// </summary>
	public int GetMoreThenValue(int trgValue, InAppType trgType)
	{
        Debug.Log("Trying to find inap with more then value: " + trgValue + " type : " + trgType); int lastBestHit = -100; int index = 0; foreach (InAppEntry entry in LoadedInAppList) { if (entry.Type == trgType) if (entry.Value > trgValue) { if (lastBestHit != -100) { if (LoadedInAppList[lastBestHit].Value > entry.Value) { lastBestHit = index; } } else { lastBestHit = index; } } index++; } return lastBestHit;
	}

	/// <summary>
	/// Returns a boxed false once the offer is bought, otherwise the remaining time as text. Hours
	/// come from TotalHours, so they can pass 24: 71 h 5 m 3 s gives "71:05:03" and 9 hours gives
	/// "09".
	/// </summary>
	public object GetSpecialTime()
	{
		if(!isStartUp){
			LoadSpecialTimer();
		}
        if (SPlayerPrefs.GetInt("IsSpecBuy", 0) == 1)
        {
            return false;
        }
		DateTime timeNow = DateTime.Now;
		TimeSpan remainingTime = endDate - timeNow;

		string hours = ((int)remainingTime.TotalHours>9?"":"0") + (int)remainingTime.TotalHours;
		string minutes = remainingTime.Minutes.ToString() + "";
		if(minutes.Length <= 1)
			minutes = "0" + minutes;
		string seconds = remainingTime.Seconds.ToString() + "";
		if(seconds.Length <= 1)
			seconds = "0" + seconds;
		return hours + ":" + minutes + ":" + seconds;
	}

	/// <summary>
	/// Comparison for List.Sort that orders entries by ascending Value.
	/// </summary>
	public int InAppSort(InAppEntry value1, InAppEntry value2)
	{
		return value1.Value > value2.Value?1:value1.Value == value2.Value?0:-1;
	}

	/// <summary>
	/// Collects Android ids longer than 2 characters from PredefinedInAppList and then from the
	/// characters. It sends them to this object and its children, the id list first and the init
	/// message with the key second. It never yields, so it completes in the frame it starts.
	/// </summary>
	public IEnumerator IniInApp()
    {
        InAppReady = false;
		LoadSpecialTimer();
        string _key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
        List<String> _skusList = new List<String>();
        foreach (InAppEntry _PredifinedEntry in PredefinedInAppList)
        {
            if (_PredifinedEntry.AndroidReferenceId.Length > 2)
            {
                _skusList.Add(_PredifinedEntry.AndroidReferenceId);
            }
        }
        foreach (Character theCharacter in CR.CharacterData)
        {
            // The length check (more than 2 characters) skips empty or very short references.
            if (theCharacter.AndroidInAppRefrence.Length > 2)
            {
                _skusList.Add(theCharacter.AndroidInAppRefrence);
            }
	    }
		gameObject.BroadcastMessage("inBroadcast_ReciveBillingList", _skusList);
		gameObject.BroadcastMessage("inBroadcast_initBilling", _key);
		InAppReady = true;
        yield break;
    }

	
	public bool IsSpecialInApp()
	{
		if(!isStartUp){
			LoadSpecialTimer();
		}

        if (SPlayerPrefs.GetInt("IsSpecBuy", 0) == 1)
        {
            return false;
        }

        // endDate starts 72 hours ahead. With specialDealHours 72 and specialDealDelay 24, the
        // offer is shown only when between 0 and 48 hours remain, which is after the first 24
        // hours of the window.
        if (endDate.Subtract(DateTime.Now).TotalHours > specialDealHours - specialDealDelay)
            return false;

        if (endDate.Subtract(DateTime.Now).TotalHours <= 0)
        {
            return false;
        }
        return true;
	}

    /// <summary>
    /// Runs its body once per component because of isStartUp. The very first run creates a 72 hour
    /// window; later runs reload the stored end time and start a new 72 hour window if it has
    /// passed. The date is written with ToString and read back with Convert.ToDateTime, both using
    /// the current culture.
    /// </summary>
    public void LoadSpecialTimer()
    {
        if (!isStartUp)
        {
            isStartUp = true;
            DateTime timeNow = DateTime.Now;
            if (SPlayerPrefs.GetInt("EndDateSetted", 0) == 0)
            {
                // first time
                SPlayerPrefs.SetInt("EndDateSetted", 1);
                endDate = timeNow.AddHours(72);
                SPlayerPrefs.SetString("EndTimeSU", endDate.ToString());
                PlayerPrefs.Save();
            }
            else
            {
                // If the key is missing, the default is the current time, which leaves no time
                // remaining and so opens a new window below.
                string endDateString = SPlayerPrefs.GetString("EndTimeSU", timeNow.ToString());
                endDate = Convert.ToDateTime(endDateString);
                TimeSpan remainingTime = endDate - timeNow;
                int checkState = (remainingTime.TotalHours > 0) ? 1 : 0;
                if (checkState == 0)
                {
                    endDate = timeNow.AddHours(72);
                    SPlayerPrefs.SetString("EndTimeSU", endDate.ToString());
                    PlayerPrefs.Save();
                }

            }
        }
    }

	public void Main()
	{
	}

    public void SetRVActive(bool trgState)
    {
        RVActive = trgState;
    }

	public void SpawnGemParricle()
	{
		SpawnParricle(gemsParticle);
	}

	/// <summary>
	/// Finds "Main Camera" only if it is not cached. The particle is spawned at viewport point
	/// (1,0), the bottom-right corner, at depth 0.1, and MenuSoulParticleFx then moves it toward a
	/// point 0.25 above the player.
	/// </summary>
	public void SpawnParricle(Transform menuParticles)
	{
		if(MainCam == null)
			MainCam = GameObject.Find("Main Camera").camera;
		Transform genTrans = (Transform)Instantiate(menuParticles, MainCam.ViewportToWorldPoint(new Vector3(1,0,0.1f)), menuParticles.rotation);
		((MenuSoulParticleFx)genTrans.GetComponent(typeof(MenuSoulParticleFx))).StartParticle(MainCam.ViewportToWorldPoint(new Vector3(1,0,0.1f)),GameInfo.PlayerT.position + new Vector3(0,0.25f,0));
	}

	public void SpawnSoulParricle()
	{
        SpawnParricle(soulParticle);
	}

    public void GardefenInitialised(bool SFiniFailed, Hashtable SFiniHash)
    {
    }

    /// <summary>
    /// Sets CR and PopC, which BuyInApp and CunsumeInApp rely on. The InternetReachabilityVerifier
    /// must sit on this same GameObject. AddProducts appends to the lists, so running it more than
    /// once would duplicate entries.
    /// </summary>
    public void Start()
    {
        CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
        PopC = (PopUpControlSc)GameObject.Find("PopupControl").GetComponent(typeof(PopUpControlSc));
        AndroidGroup = GameObject.Find("AndroidNative");
        IRV = (InternetReachabilityVerifier)this.transform.GetComponent(typeof(InternetReachabilityVerifier));
        IRV.status = InternetReachabilityVerifier.Status.PendingVerification;

        AddProducts();
    }

    private void ParseWeaponsXml()
    {
        //读取xml资源
        TextAsset statesText = (TextAsset)Resources.Load("Commoditys", typeof(TextAsset));
        //解析xml文档  
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(statesText.text);
        XmlNode root = xmlDoc.SelectSingleNode("Commoditys");
        XmlNodeList xmlNodeList = root.ChildNodes;
        foreach (XmlNode node in xmlNodeList)
        {
            PurchaseData pPurchaseData = new PurchaseData();
            XmlElement xmlElement = (XmlElement)node;
            XmlNodeList nodeList = xmlElement.ChildNodes;

            foreach (XmlNode valueNode in nodeList)
            {
                if ("name".Equals(valueNode.Name))
                {
                    pPurchaseData.SpriteName = valueNode.InnerText;
                }
                else if ("Type".Equals(valueNode.Name))
                {
                    pPurchaseData.Type = (InAppType)int.Parse(valueNode.InnerText);
                }
                else if ("SpriteName".Equals(valueNode.Name))
                {
                    pPurchaseData.SpriteName = valueNode.InnerText;
                }
                else if ("PurchaseId".Equals(valueNode.Name))
                {
                    pPurchaseData.PurchaseId = int.Parse(valueNode.InnerText);
                }
                else if ("PurchasePrice".Equals(valueNode.Name))
                {
                    pPurchaseData.PurchasePrice = int.Parse(valueNode.InnerText);
                }
                else if ("Title".Equals(valueNode.Name))
                {
                    pPurchaseData.Title = valueNode.InnerText;
                }
                else if ("Introduce".Equals(valueNode.Name))
                {
                    pPurchaseData.Introduce = valueNode.InnerText;
                }
                else if ("IsBestBuy".Equals(valueNode.Name))
                {
                    pPurchaseData.IsBestBuy = int.Parse(valueNode.InnerText) == 1;
                }

            }
        }
    }

    /// <summary>
    /// Every child of the Commoditys root must be an element, because the cast below throws
    /// otherwise. Each child becomes one InAppEntry, its sub-elements are mapped by name and
    /// unknown names are ignored. Type, PurchaseId, IsBestBuy and Value go through int.Parse, which
    /// throws on text that is not a number. PurchasePrice is kept as display text. Document order
    /// fixes the indices that purchases use.
    /// </summary>
    public void AddProducts()
    {
        //读取xml资源
        TextAsset statesText = (TextAsset)Resources.Load("Commoditys", typeof(TextAsset));

        //解析xml文档  
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the XML are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(statesText.text);

        XmlNode root = xmlDoc.SelectSingleNode("Commoditys");

        XmlNodeList xmlNodeList = root.ChildNodes;
        foreach (XmlNode node in xmlNodeList)
        {
            InAppEntry entry = new InAppEntry();
            XmlElement xmlElement = (XmlElement)node;
            XmlNodeList nodeList = xmlElement.ChildNodes;

            foreach (XmlNode valueNode in nodeList)
            {
                if ("Type".Equals(valueNode.Name))
                {
                    entry.Type = (InAppType)int.Parse(valueNode.InnerText);
                }
                else if ("SpriteName".Equals(valueNode.Name))
                {
                    entry.DisplayTexture = valueNode.InnerText;
                }
                else if ("PurchaseId".Equals(valueNode.Name))
                {
                    entry.PurchaseId = int.Parse(valueNode.InnerText);
                }
                else if ("PurchasePrice".Equals(valueNode.Name))
                {
                    entry.DisplayPrice = valueNode.InnerText;
                }
                else if ("Title".Equals(valueNode.Name))
                {
                    entry.Description = valueNode.InnerText;
                }
                else if ("Introduce".Equals(valueNode.Name))
                {
                    entry.SubDescription = valueNode.InnerText;
                }
                else if ("IsBestBuy".Equals(valueNode.Name))
                {
                    entry.IsBestBuy = int.Parse(valueNode.InnerText) == 1;
                }
                else if ("Value".Equals(valueNode.Name)){
					entry.Value = int.Parse(valueNode.InnerText);
				}
            }
            LoadedInAppList.Add(entry); 
        }

        // Two character entries are added in a fixed order, so BuyInApp sends product 10 for the
        // first and product 11 for the second.
        InAppEntry dummy_char = new InAppEntry();
        dummy_char.AmazonReferenceId = "char_panda";
        dummy_char.AndroidReferenceId = "char_panda";
        dummy_char.BonusString = "";
        dummy_char.Description = "Panda Character (Spirit Run)";
        dummy_char.DisplayPrice = "US$1.99";
        dummy_char.DisplayTexture = "";
        dummy_char.ReferenceId = "";
        dummy_char.SubDescription = "Purchase Panda Character. ";
        dummy_char.Type = InAppType.Character;
        dummy_char.Value = 0;
        CharactersInApp.Add(dummy_char);

        InAppEntry dummy_char_2 = new InAppEntry();
        dummy_char_2.AmazonReferenceId = "char_unknown";
        dummy_char_2.AndroidReferenceId = "char_unknown";
        dummy_char_2.BonusString = "";
        dummy_char_2.Description = "ThunderRhino Character (Spirit Run)";
        dummy_char_2.DisplayPrice = "US$1.99";
        dummy_char_2.DisplayTexture = "";
        dummy_char_2.ReferenceId = "";
        dummy_char_2.SubDescription = "Purchase ThunderRhino Character. ";
        dummy_char_2.Type = InAppType.Character;
        dummy_char_2.Value = 0;
        CharactersInApp.Add(dummy_char_2);


        InAppReady = true;
        resiveLock = false;
    }

    /// <summary>
    /// Only a pending purchase is marked failed. Any other state just logs. This overload is used
    /// by the failure callbacks and by the timeout.
    /// </summary>
    public void TransactionFaild()
	{
		if(transactionResult == -100)
			transactionResult = 2;
		else{
			Debug.Log("Recived failed transaction result when not expected.");
		}
	}

    /// <summary>
    /// Behaves like the overload without arguments; the error text is not used.
    /// </summary>
    public void TransactionFaild(string error)
    {
        if (transactionResult == -100)
            transactionResult = 2;
        else
        {
            Debug.Log("Recived failed transaction result when not expected.");
        }
    }

    public void Update()
    {
        if (cuCallTimer < Time.time)
        {
            cuCallTimer = Time.time + 4.0f;
            StartCoroutine_Auto(ConnectionUpdate());
        }
    }

    /// <summary>
    /// trgGems is treated as a running total. Only the increase over the last stored "SS Gems" is
    /// added: stored 30 and trgGems 45 add 15 and store 45, and a repeated 45 adds nothing.
    /// </summary>
    public void UpdateSSGems(int trgGems)
    {
        int prevGems = PlayerPrefs.GetInt("SS Gems");
        if (prevGems < trgGems)
        {

            (IntEnc.DeSerializeFromStr("Player_Gems", 0) + (IntEnc)(trgGems - prevGems)).SerializeStr("Player_Gems");
            PlayerPrefs.SetInt("SS Gems", trgGems);
            PlayerPrefs.Save();
            if (SSC == null) SSC = (Core_SesStatControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc));
            SSC.UpdateCurrentStats();
            Debug.Log("Supersonic Award Consumed. Award Value: " + trgGems + " Gems.");
        }
    }
}
