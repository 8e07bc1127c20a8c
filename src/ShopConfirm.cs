/*
 * Confirms a shop purchase: Init shows the chosen item by index, and ButtonYes grants that item,
 * deducts its price and saves, all through the same index into the D shop tables.
 */
using UnityEngine;

public class ShopConfirm : Popup
{
    private const int RANDOM_MAX = 6;
    public GameObject[] objItems;

    private int miItemIndex;

    /// <summary>
    /// Must run before ButtonYes, since miItemIndex picks both the shown object and the D entries;
    /// it must be a valid index into objItems.
    /// </summary>
    public void Init(int _itemIndex)
    {
        miItemIndex = _itemIndex;
        HideAll();
        objItems[miItemIndex].SetActive(true);
    }

    private void HideAll()
    {
        foreach (GameObject o in objItems)
            o.SetActive(false);
    }

    public void ButtonYes()
    {
        SoundManager.Instance.PlayEffect(enumSound.Button);

        // No coin check here; ShopItem.ButtonBuy checks the balance before this popup is opened.
        DataManager.Instance.AddItem(D.SHOP_ITEM_KIND[miItemIndex], D.SHOP_ITEM_AMOUNT[miItemIndex]);
        DataManager.Instance.ReduceCoin(D.SHOP_ITEM_PRICE[miItemIndex]);

        DataManager.Instance.Save();

        Close();
    }
    public void ButtonNo()
    {
        SoundManager.Instance.PlayEffect(enumSound.Button);

        Close();
    }
}
