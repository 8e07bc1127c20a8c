using UnityEngine;
using System.Collections;

namespace halloween
{
    /// <summary>
    /// The wheel of SpinPopup: one sector per enumWheelItem. A spin turns it, grants the item it
    /// stops on and shows it through SpinResult.
    /// </summary>
    public class SpinWheel : MonoBehaviour
    {
        private const int SECTOR_COUNT = 8;
        private const float TIME_SPIN = 3f;

        public SpinResult scriptResult;

        private SpinPopup scriptParent;

        public void SetParent(SpinPopup _parent)
        {
            scriptParent = _parent;
        }

        public void Spin()
        {
            StartCoroutine(IESpin());
        }

        IEnumerator IESpin()
        {
            enumWheelItem item = (enumWheelItem)Random.Range(0, SECTOR_COUNT);

            // 세 바퀴를 돌고 해당 칸에서 멈춘다
            float angle = 360f * 3 + (360f / SECTOR_COUNT) * (int)item;
            LeanTween.rotateAround(gameObject, Vector3.forward, -angle, TIME_SPIN).setEase(LeanTweenType.easeOutExpo);
            yield return new WaitForSeconds(TIME_SPIN);

            DataManager.Instance.GiveWheelBonus(item);
            DataManager.Instance.Save();

            scriptResult.gameObject.SetActive(true);
            scriptResult.Init(item, item == enumWheelItem.random_bonus);

            scriptParent.SetText();
            scriptParent.EnableButton();
        }
    }
}
