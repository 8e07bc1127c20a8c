/*
 * Pause menu popup that shows the one-based level number and the current music and effect sprites
 * each time it is enabled. Resume closes the popup and starts Game's resume countdown. Restart
 * spends a heart and reloads the Game scene, and Quit loads the Level scene. The music and effect
 * buttons flip the stored settings, refresh the sprites and save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace halloween
{
    public class PausePopup : Popup
    {
        public Text txtLevel;

        public Sprite sprMusicEnable;
        public Sprite sprMusicDisable;
        public Sprite sprEffectEnable;
        public Sprite sprEffectDisable;

        public Image imgEffectButton;
        public Image imgMusicButton;

        void OnEnable()
        {
            SetText();
            SetButtons();
        }

        void SetText()
        {
            // miCurrentLevel is zero-based here, so a value of 0 shows as "Level 1".
            txtLevel.text = string.Format("Level {0}", DataManager.miCurrentLevel + 1);
        }

        public void ButtonResume()
        {
            Close();
            Game.instance.ResumePlay();
        }

        public void ButtonRestart()
        {
            // With no hearts left, the restart is refused with a toast and nothing is spent or
            // saved.
            if (DataManager.miHeart <= 0)
            {
                ToastManager.instance.ShowToast("There is not enough heart.");
                return;
            }

            DataManager.Instance.ReduceHeart();
            DataManager.Instance.Save();

            SceneManager.LoadScene("Game");
        }

        public void ButtonQuit()
        {
            SceneManager.LoadScene("Level");
        }

        public void ButtonMusic()
        {
            DataManager.mbMusic = !DataManager.mbMusic;

            // Turning music on restarts the game BGM immediately, and turning it off stops it.
            if (DataManager.mbMusic)
                SoundManager.Instance.PlayBGM(enumBgm.Game);
            else
                SoundManager.Instance.StopBGM();

            SetButtons();

            DataManager.Instance.Save();
        }

        public void ButtonEffect()
        {
            DataManager.mbEffect = !DataManager.mbEffect;

            SetButtons();

            DataManager.Instance.Save();
        }

        void SetButtons()
        {
            imgMusicButton.sprite = DataManager.mbMusic ? sprMusicEnable : sprMusicDisable;
            imgEffectButton.sprite = DataManager.mbEffect ? sprEffectEnable : sprEffectDisable;
        }
    }
}
