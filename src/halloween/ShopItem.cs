/*
 * One row of the shop list: SetInfo binds it to its ShopPopup and a shop index and fills name,
 * description and price from the D tables. ButtonBuy opens that popup's confirmation only when the
 * player's coins cover the price.
 */
using UnityEngine;
using UnityEngine.UI;

namespace halloween
{
    public class ShopItem : MonoBehaviour
    {
        public Text txtItem;
        public Text txtItemDesc;
        public Text txtPrice;

        private int miItemIndex;

        private ShopPopup scriptShop;


        public void SetInfo(ShopPopup _parent, int _index)
        {
            scriptShop = _parent;

            miItemIndex = _index;
            txtItem.text = D.SHOP_ITEM_NAME[miItemIndex];
            txtItemDesc.text = D.SHOP_ITEM_DESC[miItemIndex];
            // Price shows as, for example, "x 30".
            txtPrice.text = string.Format("x {0}", D.SHOP_ITEM_PRICE[miItemIndex]);
        }

        public void ButtonBuy()
        {
            SoundManager.Instance.PlayEffect(enumSound.Buy);

            // A balance equal to the price is enough: 10 coins buy a 10-coin item, 9 coins get the
            // toast.
            if (DataManager.miCoin < D.SHOP_ITEM_PRICE[miItemIndex])
            {
                ToastManager.instance.ShowToast("There is not enough coin.");
                return;
            }

            scriptShop.ShowConfirm(miItemIndex);
        }
    }
}
