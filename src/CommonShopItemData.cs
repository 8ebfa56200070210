/*
 * Plain property bag for a shop item's sprite name, purchase id, title, description and two flags;
 * it has no logic.
 */
using UnityEngine;

    public class CommonShopItemData{

        //组件精灵图片名称
        public string SpriteName { get; set; }

        //购买
        public int PurchaseId { get; set; }

        //标题
        public string Title { get; set; }

        //说明(在StartUpInApp表中对应SubDescription)
        public string Introduce { get; set; }

        public bool IsBestBuy { get; set; }

        public bool PurchasePrice { get; set; }
        
        

}
