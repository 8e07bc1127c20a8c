/*
 * Runs the in-game countdown as a small state machine driven from Update. In play, it counts the
 * main time down, raises the low-time alert, and every 40 s triggers a penalty and enables a time
 * item. time_stop freezes all of that until the item timer runs out, while snow runs the main
 * clock at half speed. StartTimer, PauseTimer and SetState change the state. Reaching zero ends
 * the game through Game.instance.SetState(enumState.END).
 */
using UnityEngine;
using UnityEngine.UI;

namespace halloween
{
    public class Timer : MonoBehaviour
    {
        public Text txtTime;
        private float mfRemainTime;
        private float mfElapsedTime;
        private float mfElapsedTimePenalty;
        private float MAX_TIME;
        private float mfTotalPlayTime;
        private float mfRemainItemTime;

        private enumTimerState state;

        public GameObject pfTimeText;

        public void Init()
        {
            state = enumTimerState.inactive;
            // Integer division gives 30 extra seconds per 15 levels: level indices 0–14 get 60 s,
            // 15–29 get 90 s, and 30 gets 120 s.
            MAX_TIME = 60 + DataManager.miCurrentLevel / 15 * 30;
            mfRemainTime = MAX_TIME;
            // Total play time starts at the full allowance and grows only by added time, so it
            // measures time granted rather than seconds played.
            mfTotalPlayTime = MAX_TIME;
            mfElapsedTime = 0f;
            mfElapsedTimePenalty = 0f;
            mfRemainItemTime = 0f;
            SetText();
        }

        public void StartTimer()
        {
            state = enumTimerState.play;
        }

        public void PauseTimer()
        {
            state = enumTimerState.pause;
        }

        public bool IsActiveItem()
        {
            // This returns true for every state other than play, including inactive and pause.
            if (state == enumTimerState.play)
                return false;

            return true;
        }

        public void SetState(enumTimerState _state)
        {
            // Items take effect only from play, so one item cannot replace another that is still
            // running.
            if (state != enumTimerState.play)
                return;

            switch (_state)
            {
                case enumTimerState.time_stop:
                    mfRemainItemTime = D.ITEM_TIME_STOP_SECONDS;
                    break;
                case enumTimerState.snow:
                    mfRemainItemTime = D.ITEM_SNOW_SECONDS;
                    break;
                // Erase sets no duration, and Update does nothing in that state, so the timer
                // stays there until StartTimer or PauseTimer is called.
                case enumTimerState.erase:
                    break;
            }

            state = _state;
        }

        void Update()
        {
            switch (state)
            {
                case enumTimerState.inactive:
                    break;
                case enumTimerState.pause:
                    break;
                case enumTimerState.play:
                    UpdateMainTimer();
                    UpdatePenaltyTimer();
                    UpdateItemSpawnTimer();
                    SetText();
                    break;
                case enumTimerState.time_stop:
                    // Only the item countdown runs here; the main clock, the penalty and spawn
                    // counters, and the text stay frozen.
                    UpdateItemTimer();
                    break;
                case enumTimerState.snow:
                    UpdateItemTimer();
                    UpdateMainTimerSnow();
                    UpdatePenaltyTimerSnow();
                    UpdateItemSpawnTimerSnow();
                    SetText();
                    break;
                case enumTimerState.erase:
                    break;
            }
        }

        void UpdateMainTimer()
        {
            mfRemainTime -= Time.deltaTime;
            // The alert is requested every frame while 5 s or less remain and stopped every frame
            // above that, so adding time clears it.
            if (mfRemainTime <= 5f)
            {
                Game.instance.StartAlert();
            }
            else
            {
                Game.instance.StopAlert();
            }

            // The time is clamped to zero so the text never shows a negative value, and leaving
            // play stops further ticks.
            if (mfRemainTime <= 0f)
            {
                Game.instance.StopAlert();
                Game.instance.SetState(enumState.END);
                state = enumTimerState.inactive;
                mfRemainTime = 0f;
            }
        }

        void UpdateMainTimerSnow()
        {
            mfRemainTime -= Time.deltaTime * 0.5f;
            if (mfRemainTime <= 0f)
            {
                Game.instance.SetState(enumState.END);
                state = enumTimerState.inactive;
                mfRemainTime = 0f;
            }
        }

        void UpdatePenaltyTimer()
        {
            mfElapsedTimePenalty += Time.deltaTime;
            if (mfElapsedTimePenalty > 40f)
            {
                // Subtracting 40 rather than zeroing keeps the overshoot, so the next penalty
                // comes 40 s after the previous threshold.
                mfElapsedTimePenalty -= 40f;
                Game.instance.SetPenalty();
            }
        }

        void UpdatePenaltyTimerSnow()
        {
            mfElapsedTimePenalty += Time.deltaTime;
            if (mfElapsedTimePenalty > 80f)
            {
                mfElapsedTimePenalty -= 40f;
                Game.instance.SetPenalty();
            }
        }

        void UpdateItemSpawnTimer()
        {
            mfElapsedTime += Time.deltaTime;
            if (mfElapsedTime > 40f)
            {
                mfElapsedTime -= 40f;
                Game.instance.EnableTimeItem();
            }
        }

        void UpdateItemSpawnTimerSnow()
        {
            mfElapsedTime += Time.deltaTime;
            if (mfElapsedTime > 80f)
            {
                mfElapsedTime -= 40f;
                Game.instance.EnableTimeItem();
            }
        }

        void UpdateItemTimer()
        {
            mfRemainItemTime -= Time.deltaTime;
            if (mfRemainItemTime <= 0f)
            {
                mfRemainItemTime = 0f;
                // The timer returns to play when the item runs out.
                state = enumTimerState.play;
            }
        }

        void SetText()
        {
            // The text shows whole minutes and seconds; for example, 75.4 s shows "01:15".
            txtTime.text = string.Format("{0:D2}:{1:D2}", (int)mfRemainTime / 60, (int)mfRemainTime % 60);
        }

        /// <summary>
        /// 추가해야될 시간값만큼 MAX 값이 아니라면
        /// </summary>
        public void AddTime(int _time)
        {
            // Spawns the time-text effect at this timer's local position, under the same parent.
            GameObject objTimeText = GameObject.Instantiate(pfTimeText, gameObject.transform.localPosition, Quaternion.identity);
            objTimeText.transform.SetParent(transform.parent, false);

            float term = MAX_TIME - mfRemainTime;
            // Adds no more than fits under MAX_TIME; for example, with MAX_TIME 60, 55 s left and
            // 10 requested, only 5 is added.
            term = Mathf.Min(term, _time);
            mfRemainTime += term;
            mfTotalPlayTime += term;
        }

        public int GetRemainTime()
        {
            return (int)mfRemainTime;
        }

        public int GetTotalPlayTime()
        {
            return (int)mfTotalPlayTime;
        }
    }
}
