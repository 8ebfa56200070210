/*
 * Lists the boosts unlocked at the player's level and lets the player put one into the boost slot
 * picked last. Show reads the character controller's four ActiveBoostPowers slots to mark each
 * item, and ClickItem writes the choice back into slot LastTrgSlot, which UiMainMenu sets before
 * opening the panel. Entry 0 of the boost list gets no item, so boost i is drawn by
 * AbilityItems[i-1].
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiAbilityPanel : MonoBehaviour
{
    public AbilityItem[] AbilityItems;
    public GridLayoutGroup Grid;

    //BUTTON NAMES:
    /*
        CloseButton
    */
    List<BoostData> ActiveBoostarray;
    Core_BoostDataSc BD;
    Core_LevelControlSc LC;
    Core_CharacterControllerSc CC;
    /// <summary>
    /// The slot of ActiveBoostPowers that ClickItem edits and that Show marks as state 1;
    /// UiMainMenu sets it to 1, 2 or 3.
    /// </summary>
    public static int LastTrgSlot;
    /// <summary>
    /// Hides the panel first, then looks up, by scene object name, each reference not already set.
    /// </summary>
    void Start()
    {
        Hide();
        if(BD == null)
        {
            BD = (Core_BoostDataSc)GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc));
        }

        if (LC == null)
        {
            LC = (Core_LevelControlSc)GameObject.Find("SceneControl").GetComponent(typeof(Core_LevelControlSc));
        }

        if (CC == null)
        {
            CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        }
    }

    void Update () 
    {
    }

    public void Show()
    {
        if (PlayPanelManager.instance.Uimain.ShopPanel.gameObject.activeInHierarchy)
        {
            PlayPanelManager.instance.Uimain.ShopPanel.Hide();
        }

        if (MessagePanelManager.instance.messagePanel.activeInHierarchy)
        {
            MessagePanelManager.instance.showMessagePanel(false);
        }

        this.gameObject.SetActive(true);
        for (int i = 0; i < AbilityItems.Length; i++)
        {
            AbilityItems[i].Hide();
        }

        ActiveBoostarray = BD.GetAvailableBoost(LC.PlayerLevel);
        // Shows Count-1 items, one for each list entry after the first; an empty or one-entry list
        // shows none.
        for (int i = 0; i < ActiveBoostarray.Count-1; i++)
        {
            AbilityItems[i].Show();
        }

        // State 1 means the boost is in the target slot, 2 that it is only in another of the four
        // slots, 0 that it is in none. Example: with LastTrgSlot 2 and the boost in slot 3, the
        // item gets state 2.
        for (int i = 1; i < ActiveBoostarray.Count; i++)
        {
            bool hasBoost = false;
            for (int t = 0; t < 4; t++)
            {
                 if (CC.ActiveBoostPowers[t] == ActiveBoostarray[i].BoostPower)
                 {
                     hasBoost = true;
                 }
            }

            int trgIndex = LastTrgSlot;

            if (CC.ActiveBoostPowers[trgIndex] == ActiveBoostarray[i].BoostPower)  
            {
                AbilityItems[i-1].ShowState(1);
            }
            else if (hasBoost)
            {
                 AbilityItems[i-1].ShowState(2);
            }


            else
            {
                AbilityItems[i - 1].ShowState(0);
            }
        }

        InitGridHeight(ActiveBoostarray.Count-1);
    }
    //调整阵模型的大小摆放的位置
    void InitGridHeight (int itemNum)
    {
        ActiveBoostarray = BD.GetAvailableBoost(LC.PlayerLevel);
        if (Grid != null)
        {
            // Example: 3 items, cell height 100, spacing 10 and top padding 20 give 300 + 20 + 40
            // = 360; only the height of sizeDelta changes.
            float h = itemNum* Grid.cellSize.y + (itemNum-1)*Grid.spacing.y + Grid.padding.top*2;
            RectTransform r = Grid.GetComponent<RectTransform>();
            r.sizeDelta = new Vector2(r.sizeDelta.x,h);
        }
    }


    /// <summary>
    /// index is a position in the list Show read, so Show must run first; its item is
    /// AbilityItems[index-1].
    /// </summary>
    public void ClickItem (int index)
    {
        bool hasBoost = false;
        for (int t = 0; t < 4; t++)
        {
            if (CC.ActiveBoostPowers[t] == ActiveBoostarray[index].BoostPower)
            {
                hasBoost = true;
            }
        }

        // Clicking the boost already in the target slot empties that slot and keeps the panel
        // open; a boost held in another slot changes nothing.
        if (CC.ActiveBoostPowers[LastTrgSlot] == ActiveBoostarray[index].BoostPower)
        {
            CC.ActiveBoostPowers[LastTrgSlot] = BoostPower.None;
            AbilityItems[index-1].ShowState(0);
        }
        else if (!hasBoost)
        {
            // A boost held in no slot goes into the target slot and the panel closes.
            CC.ActiveBoostPowers[LastTrgSlot] = ActiveBoostarray[index].BoostPower;
            Hide();
        }
        // 刷新跳主界面的 spell图标
        FindObjectOfType<UiMainMenu>().UpdateBoostBuild();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /*ButtonClicks:
        CloseButton
    */
    public void Onclick(string name)
    {
        // Names other than CloseButton are ignored.
        switch (name)
        {
            case "CloseButton":
                Hide();
                break;
        }
    }
}
