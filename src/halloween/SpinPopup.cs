/*
 * Wheel spin window: shows how many spin items and daily reward videos remain, spends one spin per
 * press to start the SpinWheel, and offers a rewarded video. OnEnable links the wheel back to this
 * popup, and mbButtonSpinEnable blocks further spins until EnableButton is called. ButtonMovie
 * spends a daily video use, saves, sets DataManager.mbRewardVideo and stores this popup in
 * DataManager.scriptSpin before showing the ad. Labels are refreshed after each change and when
 * the app resumes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace halloween
{
    public class SpinPopup : Popup
    {
        public Text txtSpinCount;
        public Text txtRemainVideoCount;

        public SpinWheel scriptWheel;

        private bool mbButtonSpinEnable = true;

        void OnEnable()
        {
            scriptWheel.SetParent(this);
            SetText();
        }

        public void SetText()
        {
            int count = DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount;

            // Display is capped at two digits: 150 spins shows "99".
            txtSpinCount.text = Mathf.Min(count, 99).ToString();

            txtRemainVideoCount.text = string.Format("{0} Time Remains.", DataManager.miDailySpinMovie);
        }

        public void ButtonSpin()
        {
            SoundManager.Instance.PlayEffect(enumSound.Button);

            int remain = DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount;

            // Both checks come before anything is spent, so a press mid-spin or with no spins left
            // costs nothing.
            if (remain <= 0 || !mbButtonSpinEnable)
                return;

            // Cleared before the spin is spent and started, so repeated presses start one spin
            // until EnableButton runs.
            mbButtonSpinEnable = false;

            DataManager.Instance.ReduceSpinCount();

            DataManager.Instance.Save();

            SetText();

            SoundManager.Instance.PlayEffect(enumSound.SpinWheel);

            scriptWheel.Spin();
        }

        public void EnableButton()
        {
            mbButtonSpinEnable = true;
        }

        public void ButtonMovie()
        {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Close);

            // The daily limit is checked before ad readiness, so with no uses left the limit toast
            // shows even if a video is ready.
            if (DataManager.miDailySpinMovie <= 0)
            {
                ToastManager.instance.ShowToast("You can only do it three times a day.");
                return;
            }

            if (!ADInfo.Instance.IsReadyVideo())
            {
                ToastManager.instance.ShowToast("There are no video ads that can be played.");
                return;
            }

            // Reduced and saved before ShowVideo, and the label redrawn, so the shown count
            // already includes this use while the video plays.
            DataManager.Instance.ReduceDailySpinMovie();
            DataManager.Instance.Save();
            SetText();

            DataManager.mbRewardVideo = true;

            DataManager.Instance.scriptSpin = this;

            ADInfo.Instance.ShowVideo();
        }

        public void ButtonClose()
        {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Close);

            LevelManager.instance.SetText();

            Close();
        }

        /// <summary>
        /// Called with false when the app resumes, so the labels are redrawn from DataManager's
        /// current values.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                SetText();
            }
        }
    }
}
