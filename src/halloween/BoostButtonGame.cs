/*
 * Drives one power-up button in a game. Init looks up the power-up and its sprite and decides how
 * many uses the current game mode allows. CheckState turns that count into a state, which
 * UpdateIcon shows. A click in the enabled state, made while the bubble spawner allows an item and
 * the game is targeting, spends one local use. It also reduces the stored amount in DataManager
 * and asks Game to use the item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace halloween
{
    public class BoostButtonGame : MonoBehaviour
    {
        public Image imgBack;
        public Image imgItem;
        public GameObject objCheck;
        public GameObject objLock;        
        public GameObject objCountBack;
        public Text txtCount;
        public GameObject objPlus;                

        private ItemController scriptItemController;
        private enumItemState state = enumItemState.locked;

        public Color enabledColor;
        public Color disabledColor;        
      
        private Sprite sprItem;
        private enumGameMode gameMode;
        private int miItemIndex;
        /// <summary>
        /// Uses left in this game; the starting value of 3 stays for any mode the switch in Init
        /// does not handle.
        /// </summary>
        private int miUsableCount = 3;
        private ST_ITEM item;

        public void Init(enumBubbleKind _kind)
        {
            item = DataManager.Instance.GetItemByKind(_kind);                      

            sprItem = SpriteManager.instance.GetSpriteByType(_kind);

            gameMode = DataManager.gameMode;
            // The basic modes lock the button and return before CheckState. item_limit allows one
            // use per game. item_unlimit allows the stored amount capped at 99, so 150 stored
            // shows 99.
            switch (gameMode)
            {
                case enumGameMode.basic:
                case enumGameMode.basic_time:
                case enumGameMode.basic_item:
                    SetLock();
                    return;
                case enumGameMode.item_limit:
                    miUsableCount = 1;                    
                    break;
                case enumGameMode.item_unlimit:
                    miUsableCount = item.amount > 99 ? 99 : item.amount;
                    break;
            }   
            
            CheckState();
        }

        public void SetLock()
        {
            state = enumItemState.locked;
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Each state sets the visibility of every widget, so switching states leaves nothing
            // stale. Only enabled shows the count, and exhausted shows the plus sign instead.
            switch (state)
            {
                case enumItemState.locked:
                    imgItem.gameObject.SetActive(false);
                    objCheck.SetActive(false);
                    objLock.SetActive(true);
                    objCountBack.SetActive(false);
                    txtCount.text = string.Empty;
                    objPlus.SetActive(false);
                    imgBack.color = disabledColor;
                    break;
                case enumItemState.exhausted:    
                    imgItem.gameObject.SetActive(true);
                    objCheck.SetActive(false);
                    objLock.SetActive(false);
                    objCountBack.SetActive(false);
                    objPlus.SetActive(true);
                    imgBack.color = enabledColor;
                    imgItem.sprite = sprItem;
                    txtCount.text = string.Empty;
                    break;
                case enumItemState.enabled:
                    imgItem.gameObject.SetActive(true);
                    objCheck.SetActive(false);
                    objLock.SetActive(false);
                    objCountBack.SetActive(true);
                    objPlus.SetActive(false);
                    imgBack.color = enabledColor;
                    imgItem.sprite = sprItem;
                    txtCount.text = miUsableCount.ToString();
                    break;
            }
        }

        private void CheckState()
        {
            // A count of 0 or less locks the button; this method never selects the exhausted
            // state.
            if(miUsableCount <= 0)
            {
                state = enumItemState.locked;
            }
            else
            {
                state = enumItemState.enabled;
            }

            UpdateIcon();
        }

        public void ButtonClicked()
        {
            switch (state)
            {
                case enumItemState.locked:
                case enumItemState.exhausted:
                    return;
                case enumItemState.enabled:
                    // Both guards return before a use is spent and also skip CheckState, so the
                    // icon stays as it was.
                    if (false == Game.instance.scriptBubble.GetItemSpawnable())
                    {
                        return;
                    }
                    if (Game.instance.GetState() != enumState.TARGETING)
                    {
                        return;
                    }
                    SoundManager.Instance.PlayEffect(enumSound.Use_Item);
                    // The local count and the stored amount drop together, so the number shown
                    // follows this game's uses.
                    miUsableCount--;
                    DataManager.Instance.ReduceItem(item.kind);                    
                    Game.instance.UseItem(item.kind, D.POS_ITEM_BUBBLE, true);
                    break;
            }
            CheckState();
        }
    }
}
