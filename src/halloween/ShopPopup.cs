/*
 * Shop window that refills its item rows each time it is enabled and spawns a ShopConfirm popup
 * under the scene's Canvas when a row asks to buy. Awake looks up the object named Canvas once, so
 * one must exist when the shop wakes. Closing refreshes LevelManager's text before the popup
 * closes.
 */
using UnityEngine;

namespace halloween
{
    public class ShopPopup : Popup
    {
        public ShopItem[] items;

        public GameObject popConfirm;

        private Canvas m_canvas;

        void Awake()
        {
            m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        }

        void OnEnable()
        {
            SetShopInfo();
        }

        public void SetShopInfo()
        {
            // Fills exactly D.ITEM_KIND entries, so items and every D.SHOP_ITEM_* table must cover
            // indices 0 to D.ITEM_KIND - 1.
            for (int i = 0; i < D.ITEM_KIND; i++)
                items[i].SetInfo(this, i);
        }

        public void ButtonClose()
        {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Close);

            // LevelManager's text is refreshed before Close, so it can pick up coins or items
            // changed while the shop was open.
            LevelManager.instance.SetText();

            Close();
        }

        public void ShowConfirm(int _itemIndex)
        {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Open);

            // Each confirmation is a new copy of popConfirm, started at zero scale and parented
            // keeping its local transform; Open runs before Init chooses the item.
            GameObject pop = Instantiate(popConfirm);
            pop.SetActive(true);
            pop.transform.localScale = Vector3.zero;
            pop.transform.SetParent(m_canvas.transform, false);
            pop.GetComponent<ShopConfirm>().Open();

            pop.GetComponent<ShopConfirm>().Init(_itemIndex);
        }
    }
}
