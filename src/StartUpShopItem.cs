/*
 * Shows one in-app purchase entry in the shop. InitView fills the icon and text fields from a
 * StartUpInApp entry and keeps that entry. Click hands the entry to the scene's UiShopPanel. Start
 * looks up the in-app controller, which Update then asks every frame whether to show or hide the
 * countdown text.
 */
using UnityEngine;
using UnityEngine.UI;

 public class StartUpShopItem:MonoBehaviour {

     public CommonShopItemData data;

	 private StartUpInApp inAppEntry;

        //组件
        public Image icon;

        public Text Name;
        public Text Describe;
        public Text Price;
        public Text CountTime;
        public Text BuyValue;

     private Core_InAppControlSc CoreInApp;

        public void InitView(StartUpInApp entry)
        {
            if (entry != null)
            {
                this.inAppEntry = entry;
                // The sprite is loaded from the Resources folder path "Texture2D/Main/Shop/" plus
                // the entry's DisplayTexture name.
                this.icon.sprite = Resources.Load<Sprite>("Texture2D/Main/Shop/" + entry.DisplayTexture);
                this.Name.text = entry.Description;
                this.Describe.text = entry.SubDescription;
                this.Price.text = entry.DisplayPrice;
            }
        }

        public void Click()
        {
            Sound.PlayBtnClick();
            // If InitView never got a non-null entry, the click only plays the sound.
            if (this.inAppEntry != null)
            {
                GameObject.FindObjectOfType<UiShopPanel>().ClickItem(this.inAppEntry);
            }
        }

        void Start () {
            // This needs a scene object named "InAppControl" that has a Core_InAppControlSc
            // component, because Update uses CoreInApp without a null check.
            this.CoreInApp = (Core_InAppControlSc) GameObject.Find("InAppControl").GetComponent(typeof(Core_InAppControlSc));
            Update();
        }
     
        void Update () {
            if (this.CoreInApp.IsSpecialInApp())
            {
                this.CountTime.text = (string)this.CoreInApp.GetSpecialTime();
            }
            else
            {
                // Nothing here turns the countdown back on once it has been hidden.
                this.CountTime.gameObject.SetActive(false);
            }
        }
 }
