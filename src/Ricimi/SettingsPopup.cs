/*
 * Shows music, sound-effect and notification settings as two sliders and a toggle bound to
 * DataManager's static flags, applying each change live and then either saving or reverting it.
 * OnEnable copies the flags into the controls and records their values at open time in the *Old
 * fields. ButtonBackground, ButtonEffect and ButtonNotification write each change straight into
 * DataManager, so music and alarms react before anything is saved. ButtonSave reads the controls
 * again and persists them, while ButtonClose restores the recorded values and reapplies music and
 * alarm state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
    public class SettingsPopup : Popup
    {
        public Sprite sprEnableBack;
        public Sprite sprDisableBack;
        public Sprite sprEnableButton;
        public Sprite sprDisableButton;

        public Image imgSoundBack;
        public Image imgSoundButton;
        public Image imgMusicBack;
        public Image imgMusicButton;

        public Slider sliderMusic;
        public Slider sliderEffect;
        public Toggle toggleNotification;
        public Toggle[] toggleQualities;

        private int miQualityIndex = 0;
        
        /// <summary>
        /// True only between OnEnable and OnDisable; the three change handlers play their click
        /// sound only while it is set.
        /// </summary>
        private bool mbEnabled = false;

        /// <summary>
        /// Flag values captured by SetInitValue when the popup opens, written back by
        /// RollbackSetting when the user closes without saving.
        /// </summary>
        private bool mbEffectOld;
        private bool mbBGMOld;
        private bool mbNotiOld;
        private int miQualityOld;
        
        /// <summary>
        /// The controls are set in SetButtons while mbEnabled is still false, so any handler those
        /// value changes reach skips the click sound.
        /// </summary>
        void OnEnable () {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Open);
            SetButtons();

            mbEnabled = true;

            SetInitValue();
        }

        private void SetInitValue() {
            mbEffectOld = DataManager.mbEffect;
            mbBGMOld = DataManager.mbMusic;
            mbNotiOld = DataManager.mbAlarm;
        }

        private void RollbackSetting() {
            DataManager.mbEffect = mbEffectOld;
            DataManager.mbMusic = mbBGMOld;
            DataManager.mbAlarm = mbNotiOld;

            // StartBGM runs again after mbMusic is restored, the same pairing ButtonBackground
            // uses after changing it; the alarm branch below matches ButtonNotification.
            SoundManager.Instance.StartBGM();

            if (DataManager.mbAlarm) {
                UModule.instance.SetAlarmRepeat("Would you like to challenge the best witch now?", 900000L);
            } else {
                UModule.instance.RemoveAlarm(new int[] {107, 103});
            }
        }

        void OnDisable () {
            mbEnabled = false;
        }

        private void SetButtons() {
            // Sliders act as on/off switches: true becomes 1 and false 0, and the handlers read
            // back only an exact 1 as on.
            sliderMusic.value = DataManager.mbMusic ? 1f : 0f;
            sliderEffect.value = DataManager.mbEffect ? 1f : 0f;
            toggleNotification.isOn = DataManager.mbAlarm;
            SetToggleQuality();
        }

        public void ButtonBackground() {
            if (mbEnabled) SoundManager.Instance.PlayEffect(enumSound.Button);

            // Any value other than exactly 1, such as 0.99, counts as off.
            DataManager.mbMusic = sliderMusic.value == 1f;
            SoundManager.Instance.StartBGM();

            SetBGMSprite();
        }

        public void ButtonEffect() {
            if (mbEnabled) SoundManager.Instance.PlayEffect(enumSound.Button);

            DataManager.mbEffect = sliderEffect.value == 1f;
            SetEffectSprite();
        }

        public void ButtonNotification() {
            if (mbEnabled) SoundManager.Instance.PlayEffect(enumSound.Button);

            DataManager.mbAlarm = toggleNotification.isOn;

            if (DataManager.mbAlarm) {
                UModule.instance.SetAlarmRepeat("Would you like to challenge the best witch now?", 900000L);
            } else {
                UModule.instance.RemoveAlarm(new int[] {107, 103});
            }
        }

        private void SetToggleQuality() {

        }

        /// <summary>
        /// Reads all three controls again rather than relying on what the handlers wrote, so the
        /// saved flags are what the controls show.
        /// </summary>
        public void ButtonSave() {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Close);

            DataManager.mbMusic = sliderMusic.value == 1f;
            DataManager.mbEffect = sliderEffect.value == 1f;
            DataManager.mbAlarm = toggleNotification.isOn;

            DataManager.Instance.Save();

            Close();
        }

        /// <summary>
        /// Discards every change made since the popup opened by restoring the snapshot before
        /// closing.
        /// </summary>
        public void ButtonClose() {
            SoundManager.Instance.PlayEffect(enumSound.Pop_Close);
            RollbackSetting();
            Close();
        }

        /// <summary>
        /// The music and effect rows share one pair of enabled and disabled sprites.
        /// </summary>
        private void SetBGMSprite() {
            if (DataManager.mbMusic) {
                imgMusicBack.sprite = sprEnableBack;
                imgMusicButton.sprite = sprEnableButton;
            } else {
                imgMusicBack.sprite = sprDisableBack;
                imgMusicButton.sprite = sprDisableButton;
            }
        }

        private void SetEffectSprite() {
            if (DataManager.mbEffect) {
                imgSoundBack.sprite = sprEnableBack;
                imgSoundButton.sprite = sprEnableButton;
            } else {
                imgSoundBack.sprite = sprDisableBack;
                imgSoundButton.sprite = sprDisableButton;
            }
        }

        private void SetNotification() {
            if (DataManager.mbAlarm) {
                toggleNotification.isOn = true;
            } else {
                toggleNotification.isOn = false;
            }
        }
    }
}
