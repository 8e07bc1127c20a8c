/*
 * Runs one play session as a singleton state machine. Start sets up score, items and rank
 * progress, then SetState(INIT) leads through COUNTDOWN and a MAKE delayed by 4 seconds into
 * TARGETING. Each state switches bubble spawning, the timer and the aim line on or off. A shot
 * moves play to INPLAY, and EQUIP or item use lead back toward TARGETING. SetState ignores a
 * request for the current state and every request once the game is over, so pause, resume and
 * continue write NONE or clear mbGameOver before calling it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

namespace halloween
{


    public class Game : MonoBehaviour
    {


        public static Game instance = null;    //  인스턴스 캐싱용

        public BubbleSpawner scriptBubble;
        public Timer scriptTimer;
        public Liner scriptLiner;
        public Score scriptScore;
        public RankProgress scriptProgress;
        public ItemController scriptItem;
        public FrostEffect scriptFrozen;
        public Alert scriptAlert;

        /// <summary>
        /// Backing field for State, written only by SetState and by the paths that first reset it
        /// to NONE.
        /// </summary>
        enumState state;

        /// <summary>
        /// Set on entering END and cleared only by ContinuePlay; while it is true, SetState drops
        /// every request.
        /// </summary>
        public bool mbGameOver;

        public enumState State
        {
            get { return state; }
        }

        public GameData gameData;

        protected Canvas m_canvas;
        public GameObject pfResultPop;
        public GameObject pfPausePop;
        public GameObject objCountdown;
        public GameObject objGameOver;

        /// <summary>
        /// Set by ContinuePlay so that OpenResultPopup plays one video ad when the session ends and
        /// then clears the flag.
        /// </summary>
        public bool mbReservedAD = false;

        public int miContinueCount = 0;

        void Awake()
        {

            // The first Game becomes instance; any later duplicate destroys its own GameObject.
            if (instance == null)
                instance = this;
            else if (instance != this)
                GameObject.Destroy(gameObject);

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Turns off 2D collisions between pairs of objects that are both on layer 2.
            Physics2D.IgnoreLayerCollision(2, 2, true);
        }

        void Start()
        {
            m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

            if (gameData == null)
            {
                gameData = new GameData();
            }

            DataManager.miTooltipTempCount = 0;
            DataManager.Instance.ResetQuestCount();
            QuestManager.Instance.SetPlayTime();

            scriptScore.Init(gameData);
            scriptItem.Init();

            // Hands the rank progress bar the game data and ten threshold values.
            scriptProgress.SetInfo(gameData, new int[] { 1000, 1000, 1000, 1000, 2000, 10000, 12000, 14000, 16000, 18000 });

            SetState(enumState.INIT);
        }
      
        public enumState GetState()
        {
            return state;
        }

        /// <summary>
        /// Entering a state runs its side effects once. INIT, MAKE and RESUME recurse straight into
        /// the next state, so a single call can pass through several states.
        /// </summary>
        public void SetState(enumState _state)
        {

            if (mbGameOver)
                return;

            // Requests for the current state are dropped, so callers that must re-enter a state
            // set NONE first.
            if (_state == state)
                return;

            // A shot or item button pending when the pause opened still equips the next bubble,
            // but only RESUME returns to TARGETING.
            if ((state == enumState.PAUSE || state == enumState.COUNTDOWN_TO_RESUME) && (_state == enumState.EQUIP || _state == enumState.TARGETING))
            {
                if (_state == enumState.EQUIP)
                    scriptBubble.Equip();
                return;
            }

            state = _state;

            switch (state)
            {

                case enumState.INIT:

                    scriptBubble.Init();
                    scriptTimer.Init();

                    SetState(enumState.COUNTDOWN);

                    break;

                // 게임 시작할 때
                case enumState.COUNTDOWN:

                    objCountdown.SetActive(true);
                    // CountDown shows 3, 2, 1 and hides itself after about 3 seconds; MAKE follows
                    // at 4 seconds.
                    Invoke("DelayStateMake", 4f);

                    break;

                case enumState.MAKE:

                    scriptBubble.ResumeMake();
                    scriptBubble.InitShooter();

                    scriptTimer.StartTimer();

                    // After MAKE the state ends as TARGETING, the only state in which Liner reads
                    // aim input.
                    SetState(enumState.TARGETING);

                    break;

                case enumState.ITEM_MAKE:

                    // When the item came from a button, UseItem schedules the return to TARGETING
                    // one second later.
                    scriptLiner.HideLine();

                    break;

                case enumState.TARGETING:

                    scriptBubble.ResumeMake();
                    scriptLiner.ShowLine();

                    break;

                case enumState.INPLAY:

                    // Spawning pauses while the shot bubble travels, and Liner ignores input
                    // because the state is not TARGETING, so a second shot cannot start.
                    scriptBubble.PauseMake();

                    break;

                case enumState.EQUIP:

                    scriptBubble.Equip();

                    break;

                case enumState.PAUSE:

                    scriptBubble.PauseMake();
                    scriptTimer.PauseTimer();
                    scriptLiner.HideLine();

                    break;

                case enumState.COUNTDOWN_TO_RESUME:

                    objCountdown.SetActive(true);

                    Invoke("DelayStateResume", 4f);

                    break;

                case enumState.RESUME:

                    // Unlike MAKE, this path makes a bubble instead of calling ResumeMake, then
                    // restarts the timer and moves to TARGETING.
                    scriptBubble.MakeBubble();
                    scriptTimer.StartTimer();

                    SetState(enumState.TARGETING);

                    break;

                case enumState.END:

                    // The flag is set before GameOver runs, so any SetState call from here on is
                    // ignored until ContinuePlay.
                    mbGameOver = true;
                    GameOver();
                    scriptTimer.PauseTimer();
                    scriptBubble.PauseMake();
                    scriptLiner.HideLine();

                    break;
            }
        }

        void DelayStateMake()
        {
            SetState(enumState.MAKE);
        }

        void DelayStateResume()
        {
            SetState(enumState.RESUME);
        }

        public void EnableTimeItem()
        {
            // Time items are never enabled in survival mode.
            if (DataManager.gameMode != enumGameMode.survival)
                scriptBubble.EnableTimeItem();
        }

        public void SetGhostImage(enumBubbleKind _kind)
        {
            scriptLiner.SetGhostImage(_kind);
        }

        public void Shoot(Vector2 _dir)
        {
            // The state changes before the shot so that spawning pauses and the aim path hides
            // during the flight.
            SetState(enumState.INPLAY);

            scriptBubble.ShootBubble(_dir);
        }

        public void UseItem(enumBubbleKind _kind, Vector3 _pos, bool _byButton)
        {

            // Eyebomb, pumpkin and cannon spawn an item bubble at _pos. The magic items return
            // early when the spawner refuses them, which leaves the timer state and the frost
            // effect unchanged.
            switch (_kind)
            {
                case enumBubbleKind.item_eyebomb:
                case enumBubbleKind.item_pumpkin:
                case enumBubbleKind.item_cannon:

                    SetState(enumState.ITEM_MAKE);
                    scriptBubble.SpawnItem(_kind, _pos);

                    if (_byButton)
                        Invoke("DelayTargeting", 1f);

                    break;

                case enumBubbleKind.item_timestop:

                    if (!scriptBubble.UseMagicTimeAdd(_pos))
                        return;
 
                    break;

                case enumBubbleKind.item_erase:

                    if (!scriptBubble.UseMagicItem(enumGameItem.Eraser))
                        return;

                    scriptTimer.SetState(enumTimerState.erase);

                    break;

                case enumBubbleKind.item_snow:

                    if (!scriptBubble.UseMagicItem(enumGameItem.Snow))
                        return;

                    scriptFrozen.StartFrozen(D.ITEM_SNOW_SECONDS);

                    scriptTimer.SetState(enumTimerState.snow);

                    break;

                case enumBubbleKind.item_time:

                    scriptTimer.AddTime(10);

                    break;
            }
        }

        public void AddTime()
        {
            scriptTimer.AddTime(10);
        }

        void DelayTargeting()
        {
            SetState(enumState.TARGETING);
        }

        public void RemoveSelf(GameObject obj)
        {
            scriptBubble.RemoveSelf(obj);
        }

        public void RemoveAfterCannon()
        {
            StartCoroutine(IERemoveAfterCannon());
        }

        /// <summary>
        /// Removes floating bubbles hit by the cannon, resets the trigger after 0.1 s, and requests
        /// EQUIP another 0.1 s later.
        /// </summary>
        System.Collections.IEnumerator IERemoveAfterCannon()
        {
            scriptBubble.FindAndRemoveFloatListByCannon();

            yield return new WaitForSeconds(0.1f);

            scriptBubble.ResetTrigger();

            yield return new WaitForSeconds(0.1f);


            SetState(enumState.EQUIP);
        }

        /// <summary>
        /// Reached from END. It deactivates the timer and the alert, stops spawning, and shows the
        /// game-over banner, which hides itself after 2.5 s. The result popup opens 2 s later.
        /// </summary>
        public void GameOver()
        {
            scriptTimer.SetState(enumTimerState.inactive);
            scriptAlert.StopAlert();

            scriptBubble.PauseMake();

            objGameOver.SetActive(true);

            Invoke("OpenResultPopup", 2f);
        }

        public void ContinuePlay()
        {
            // Clearing the flag and setting NONE lets SetState accept COUNTDOWN again, which
            // returns to MAKE after the countdown.
            mbGameOver = false;
            
            state = enumState.NONE;

            miContinueCount++;

            DataManager.Instance.ResetQuestCount();
            mbReservedAD = true;

            ToastManager.instance.ShowToast("Your ad will play after this game.");

            // The continue grants 30 extra seconds and resets the bubble field, and an ad is
            // reserved for the end of the game.
            scriptTimer.AddTime(30);

            scriptBubble.ResetForContinue();

            SetState(enumState.COUNTDOWN);
        }

        /// <summary>
        /// Stops spawning and the timer without changing state, unlike OpenPausePopup, which goes
        /// through PAUSE.
        /// </summary>
        public void PausePlay()
        {
            scriptBubble.PauseMake();
            scriptTimer.PauseTimer();
        }

        public void ResumePlay()
        {
            // NONE lets COUNTDOWN_TO_RESUME be entered even when it is already the current state.
            state = enumState.NONE;
            SetState(enumState.COUNTDOWN_TO_RESUME);            
        }

        public void SetPenalty()
        {
            // Range(0, 100) yields 0 to 99, which holds 50 even and 50 odd values, so each penalty
            // has equal odds.
            int iRandNum = Random.Range(0, 100) % 2;

            if( iRandNum == 0 )
            {
                scriptBubble.AddUsableList();
            }
            else
            {
                scriptBubble.ReduceSpawnInterval();
            }
        }

        public void SetAlert()
        {
        }

        public virtual void OpenResultPopup()
        {
            SoundManager.Instance.StopBGM();

            if (mbReservedAD)
            {
                DataManager.mbRewardVideo = false;
                ADInfo.Instance.ShowVideo();
                mbReservedAD = false;
            }

            scriptFrozen.StopFrozen();

            GameObject popup = Instantiate(pfResultPop);
            popup.SetActive(true);
            // The popup starts at scale zero and keeps its local layout when parented to the
            // canvas, because SetParent is called with false, before Open runs.
            popup.transform.localScale = Vector3.zero;
            popup.transform.SetParent(m_canvas.transform, false);
            popup.GetComponent<Popup>().Open();

            popup.GetComponent<ResultPopup>().SetLevelInfo(gameData);
        }

        public virtual void OpenPausePopup()
        {

            // No pause popup opens during either countdown or after game over. Otherwise the state
            // is forced through NONE, so PAUSE always runs its side effects.
            if (state == enumState.COUNTDOWN || state == enumState.COUNTDOWN_TO_RESUME || mbGameOver)
                return;

            state = enumState.NONE;
            SetState(enumState.PAUSE);

            GameObject popup = Instantiate(pfPausePop);
            popup.SetActive(true);
            popup.transform.localScale = Vector3.zero;
            popup.transform.SetParent(m_canvas.transform, false);
            popup.GetComponent<Popup>().Open();
        }

        public void StartAlert()
        {
            scriptAlert.StartAlert();
        }

        public void StopAlert()
        {
            scriptAlert.StopAlert();
        }

        public void ShowBat()
        {
            scriptBubble.SpawnWarningBat();
        }


    }
}
