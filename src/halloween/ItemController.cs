/*
 * Sets up the in-game item buttons for the current game mode. Survival, basic_time and basic_item
 * lock the first three buttons; any other mode gives button i the i-th selected item, so there
 * must be at least as many buttons as selected items. GetSpecialItemIndex picks a random special
 * item kind.
 */
using UnityEngine;


namespace halloween
{
    public class ItemController : MonoBehaviour
    {

        public BoostButtonGame[] scriptBoostButton;

        enumGameMode gameMode;
        /// <summary>
        /// Starts true and only Init turns it off, so item use is allowed unless the mode is one of
        /// the three listed there.
        /// </summary>
        bool mbItemUsable = true;

        public void Init()
        {
            gameMode = DataManager.gameMode;

            if (gameMode == enumGameMode.survival || 
                gameMode == enumGameMode.basic_time ||
                gameMode == enumGameMode.basic_item)
            {
                mbItemUsable = false;
            }

            SetItemList();
        }

        void SetItemList()
        {
            if (!mbItemUsable)
            {
                for (int i = 0; i < 3; i++)
                {
                    scriptBoostButton[i].SetLock();
                }
            }
            else
            {
                int i = 0;
                foreach (enumBubbleKind item in DataManager.listItemSelected)
                {
                    scriptBoostButton[i].Init(item);
                    i++;
                }
            }
        }

        public int GetSpecialItemIndex()
        {
            // The integer Range excludes the maximum, so this returns item_eyebomb, item_pumpkin
            // or item_cannon.
            return Random.Range((int)enumBubbleKind.item_eyebomb, (int)enumBubbleKind.item_wheel);
        }
    }
}
