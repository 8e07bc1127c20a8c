/*
 * Spawns timed rows of bubbles at the top of a bubble-shooter board, loads the shooter's current
 * and next bubbles, and works out what each landed shot removes. Update runs a small state machine
 * on `state`: in play it calls MakeBubble every mfSpawnInterval seconds, in snow it spawns at half
 * rate while an item countdown runs, and in pause, erase and inactive it spawns nothing.
 * listBubbles holds the board bubbles and is shared by every search. The Find methods clone it,
 * walk neighbours closer than 0.55 units, and fill shakeList, sameList, floatList, eyeBombList or
 * itemList. Removal coroutines then use those lists and hand control back with
 * Game.instance.SetState(EQUIP). Init must run before any spawning or searching, because it
 * creates the lists and picks the bubble kinds in play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace halloween
{
    public class BubbleSpawner : MonoBehaviour
    {
        //============================
		public GameObject pfBubble;
		public GameObject pfGhost;
        public GameObject pfTimeAdd;
        public GameObject pfWarningBat;

        //============================
        private int miMakeCount = 0;
        /// <summary>
        /// Number of distinct bubble kinds held in listUsableBubble; Init sets it from the level
        /// and AddUsableList raises it by one.
        /// </summary>
        private int miStartBubbleKind = 4;
		/// <summary>
		/// One-shot request set by EnableTimeItem and cleared by the next MakeBubble that places a
		/// time item.
		/// </summary>
		private bool mbActiveTimeItem = false;

        /// <summary>
        /// Seconds between spawned rows, chosen per level by Init and floored at 0.5 by
        /// ReduceSpawnInterval.
        /// </summary>
        private float mfSpawnInterval = 0f;

		private ArrayList listBubbles;
		/// <summary>
		/// Bubble kind values, stored as ints, that rows and the shooter may use; it is filled by
		/// drawing from blocks of six consecutive values.
		/// </summary>
		private ArrayList listUsableBubble = new ArrayList ();
		private float mfSpawnElapsedTime = 0f;
        /// <summary>
        /// Countdown for a timed item effect; UpdateItemTimer puts the state back to play once it
        /// reaches zero.
        /// </summary>
        private float mfRemainItemTime = 0f;

        /// <summary>
        /// The loaded shooter bubble; ShootBubble sets it to null, and IEEquipNormal uses that null
        /// to know it must promote nextBubble.
        /// </summary>
        private GameObject curBubble;
        private GameObject nextBubble;

        private enumTimerState state;


        //============================

        private ArrayList shakeList;
        /// <summary>
        /// Bubbles in the matched colour cluster. FindSameCluster and FindAllSameBubble fill it,
        /// and IERemoveProcess pops it only when it holds three or more.
        /// </summary>
        private ArrayList sameList;
        /// <summary>
        /// Bubbles reached from row 1 during FindFloatClusters; anything on the board not in it
        /// ends up in floatList.
        /// </summary>
        private ArrayList topList;
        private ArrayList floatList;

        private ArrayList eyeBombList;
        private ArrayList itemList;
        private ArrayList ghostList;

        /// <summary>
        /// Mode gates set by SetItemUsable: whether rows may contain time items and special items
        /// at all.
        /// </summary>
        private bool mbUsableTimeItem = false;
        private bool mbUsableSpecialItem = false;
        /// <summary>
        /// Set by FindItemBubble when the shot touched an item bubble; IERemoveProcess reads it to
        /// choose its no-match branch.
        /// </summary>
        private bool mbFoundItem = false;

        private int miEraserCount = 0;
        /// <summary>
        /// Stops a second pop-spawned item until the next shot clears it. While set, Equip skips
        /// the normal reload, because IESpawnItemBubble already loads the item.
        /// </summary>
        private bool mbSpawItemByPop = false;

        /// <summary>
        /// In basic_item mode, records that a random special appeared, so the next fifth-row
        /// special is skipped once.
        /// </summary>
        private bool mbSpecialSpawned = false;

        //============================

        public void Init()
        {
            // The lists are created first so that the searches and removals below never meet a
            // null list.
            InitArrayList();

            // Three kinds plus one per 15 levels: level 0 gives 3, level 32 gives 3 + 2 = 5.
            miStartBubbleKind = 3 + DataManager.miCurrentLevel / 15;
            
            // The index cycles 0, 1, 2 every five levels, so level 7 gives 1 and level 15 gives 0
            // again. It picks one of three preset spawn intervals.
            int idx = (DataManager.miCurrentLevel / 5) % 3;
            mfSpawnInterval = D.BUBBLE_SPAWN_SPEED [ idx ];
                        
            if (null == listBubbles)
            {
                listBubbles = new ArrayList();
            }
            listBubbles.Clear();

            MakeStartUsableList();

            SetItemUsable();

			// Starting the elapsed time at a full interval makes the first play frame spawn a row
			// at once.
			mfSpawnElapsedTime = mfSpawnInterval;
        }

        private void InitArrayList()
        {
            if (null == shakeList)
            {
                shakeList = new ArrayList();
            }
            if (null == sameList)
            {
                sameList = new ArrayList();
            }
            if (null == topList)
            {
                topList = new ArrayList();
            }
            if (null == floatList)
            {
                floatList = new ArrayList();
            }



            if (null == eyeBombList)
            {
                eyeBombList = new ArrayList();
            }
            if (null == itemList)
            {
                itemList = new ArrayList();
            }
            if (null == ghostList)
            {
                ghostList = new ArrayList();
            }
        }

        /// <summary>
        /// basic allows no items, basic_time allows only time items, and every other mode allows
        /// both time and special items.
        /// </summary>
        private void SetItemUsable()
        {
            switch (DataManager.gameMode)
            {
                case enumGameMode.basic:
                {
                    mbUsableTimeItem = false;
                    mbUsableSpecialItem = false;
                }
                break;
                case enumGameMode.basic_time:
                {
                    mbUsableTimeItem = true;
                    mbUsableSpecialItem = false;
                }
                break;
                default:
                {
                    mbUsableTimeItem = true;
                    mbUsableSpecialItem = true;
                }
                break;
            }
        }

		/// <summary>
		/// Draws one kind from each block of six values: cnt 0 picks from 0..5, cnt 1 from 6..11,
		/// cnt 2 from 12..17. Because of cnt % 6, a seventh kind would draw from 0..5 again and
		/// must differ from the value already taken there.
		/// </summary>
		private void MakeStartUsableList()
		{
			int nIndex = 0;
			int nLast = nIndex + 6;
            
			int cnt = 0;
			int nValue = -1;
			
			while (cnt < miStartBubbleKind)
			{
                nIndex = ((cnt % 6)*6);
                nLast = nIndex + 6;
				nValue = UnityEngine.Random.Range(nIndex, nLast);
                // A duplicate draw does not advance cnt, so the loop keeps drawing until it has
                // miStartBubbleKind distinct values. Random.Range with int bounds never returns
                // nLast.
                if (false == listUsableBubble.Contains(nValue))
                {
                    listUsableBubble.Add(nValue);
                    cnt += 1;
                }
			}
		}

        /// <summary>
        /// Each call speeds spawning by 0.3 seconds with a 0.5 floor; for example 1.0 goes to 0.7,
        /// then to 0.5 and stays there.
        /// </summary>
        public void ReduceSpawnInterval()
        {
            mfSpawnInterval -= 0.3f;
            if (mfSpawnInterval <= 0.5f)
            {
                mfSpawnInterval = 0.5f;
            }
        }

        public void AddUsableList()
        {
            // The raised count chooses the block for the new kind: going from 4 to 5 gives (4 % 6)
            // * 6 = 24, so the draw is from 24..29.
            miStartBubbleKind++;

            int nIndex = (((miStartBubbleKind-1) % 6) * 6);
            int nLast = nIndex + 6;

            int cnt = 0;
            int nValue = 0;

            // Retries until it finds a value not already in the list, so exactly one new kind is
            // added per call.
            while (cnt < 1)
            {
                nValue = UnityEngine.Random.Range(nIndex, nLast);
                if (false == listUsableBubble.Contains(nValue))
                {
                    listUsableBubble.Add(nValue);
                    cnt += 1;
                }
            }
        }

        private void DebugList(ArrayList list)
        {
            string strTemp = string.Empty;

            foreach (int nValue in list)
            {
                strTemp = strTemp + ((enumBubbleKind)nValue).ToString() + ", ";
            }
        }

        /// <summary>
        /// Builds one row of kinds: 10 on even rows and 9 on odd rows, each drawn from
        /// listUsableBubble. Optional item overrides are applied, then MakeBubbles instantiates the
        /// row.
        /// </summary>
        public void MakeBubble()
        {
            bool bEvenFlag = (0 == miMakeCount % 2);
            int nMax = (bEvenFlag) ? 10 : 9;
            int[] _temp = new int[nMax];

            for (int i = 0; i < nMax; i++)
            {
                _temp[i] = (int)listUsableBubble[ Random.Range(0, listUsableBubble.Count) ];
            }


            // Overwrites one random cell with a time item. Clearing the flag means each
            // EnableTimeItem call yields at most one.
            if (mbUsableTimeItem && mbActiveTimeItem)
            {
                _temp[UnityEngine.Random.Range(0, nMax)] = (int)enumBubbleKind.item_time;
                mbActiveTimeItem = false;
            }
            
            // basic_item places a guaranteed special on rows where miMakeCount is a multiple of 5
            // above 1 (5, 10, 15, ...). A special that already appeared at random since the last
            // such row cancels that one.
            if (DataManager.gameMode == enumGameMode.basic_item)
            {
                if (miMakeCount > 1 && miMakeCount % 5 == 0)
                {
                    if (mbSpecialSpawned == false)
                    {
                        // Random.Range with int bounds excludes the upper bound, so item_snow
                        // itself is never chosen here. Only the kinds from item_x_eyebomb up to
                        // the one before item_snow can appear.
                        _temp[UnityEngine.Random.Range(0, nMax)] = UnityEngine.Random.Range((int)enumBubbleKind.item_x_eyebomb, (int)enumBubbleKind.item_snow);
                    }
                    else
                    {
                        mbSpecialSpawned = false;
                    }
                }
                else
                {
                    // Range(0, 100) yields 0..99, so matching 9 gives a 1 in 100 chance per row.
                    if (mbUsableSpecialItem && UnityEngine.Random.Range(0, 100) == 9)
                    {
                        _temp[UnityEngine.Random.Range(0, nMax)] = UnityEngine.Random.Range((int)enumBubbleKind.item_x_eyebomb, (int)enumBubbleKind.item_snow);
                        mbSpecialSpawned = true;
                    }
                }
            }
            else
            {
                // Outside basic_item this roll is the only source of specials, and it applies only
                // where SetItemUsable enabled them.
                if (mbUsableSpecialItem && UnityEngine.Random.Range(0, 100) == 9)
                {
                    _temp[UnityEngine.Random.Range(0, nMax)] = UnityEngine.Random.Range((int)enumBubbleKind.item_x_eyebomb, (int)enumBubbleKind.item_snow);
                }
            }

			MakeBubbles(nMax, bEvenFlag, _temp );
        }

        /// <summary>
        /// Refuses any item while time_stop, erase or snow is active, so timed effects never stack.
        /// TimeStop returns true without changing state in this method.
        /// </summary>
        public bool UseMagicItem(enumGameItem _item)
        {
            if (state == enumTimerState.time_stop || state == enumTimerState.erase || state == enumTimerState.snow)
            {
                return false;
            }

            switch(_item)
            {
                case enumGameItem.TimeStop :
                {
                    return true;
                }
                case enumGameItem.Eraser:
                {
                    SoundManager.Instance.PlayEffect(enumSound.Item_Erase);
                    miEraserCount = 0;
                    // The erase state makes Update skip spawning until the state changes again.
                    state = enumTimerState.erase;
                    StartCoroutine(IEMakeEraser());
                }
                return true;
                case enumGameItem.Snow:
                {
                    SoundManager.Instance.PlayEffect(enumSound.Item_Snow);
                    // Snow sets the countdown and the snow state; Update then ticks the countdown
                    // and spawns at half rate until it expires.
                    mfRemainItemTime = D.ITEM_SNOW_SECONDS;
                    state = enumTimerState.snow;
                }
                return true;
            }
            return false;
        }

        public bool UseMagicTimeAdd(Vector3 _pos)
        {
            SoundManager.Instance.PlayEffect(enumSound.Item_TimeStop);

            // With worldPositionStays false, the values of _pos end up as the local position under
            // this object's parent.
            GameObject objTimeAdd = Instantiate(pfTimeAdd, _pos, Quaternion.identity); 
            objTimeAdd.transform.SetParent( transform.parent, false );
            objTimeAdd.SetActive(true);

            return true;
        }

        /// <summary>
        /// Places ten ghosts 0.1 seconds apart, on the same x columns as an even row (-2.21 + 0.5 *
        /// i) at y = -2. Each ghost is recorded in ghostList so ReduceEraserCount can tell when the
        /// last one is gone.
        /// </summary>
        IEnumerator IEMakeEraser()
        {
            for (int i = 0; i < 10; ++i )
            {
                GameObject objEraser = Instantiate(pfGhost, new Vector3(-2.21f + 0.5f * i, -2f, 0f), Quaternion.identity);
                objEraser.transform.SetParent(transform, false);
                objEraser.layer = 9;

                ghostList.Add(objEraser);
                
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// When the last tracked ghost is removed, the timer restarts and the game passes through
        /// NONE to EQUIP, which ends the eraser sequence.
        /// </summary>
        public void ReduceEraserCount(GameObject _obj)
        {
            ghostList.Remove(_obj);

            if (ghostList.Count <= 0)
            {
                Game.instance.scriptTimer.StartTimer();

                Game.instance.SetState(enumState.NONE);
                Game.instance.SetState(enumState.EQUIP);
            }
        }

        public void PauseMake()
        {
            state = enumTimerState.pause;
        }

        public void ResumeMake()
        {
            state = enumTimerState.play;
        }
		
		public void MakeBubbles(int _count, bool _even, int[] _temp)
		{
			for (int i = 0; i < _count; ++i)
			{
				// localPosition is set before SetParent, and worldPositionStays false keeps it
				// relative to this object.
				GameObject objBubble = Instantiate(pfBubble, D.POS_PF_BUBBLE, Quaternion.identity);
				objBubble.transform.localPosition = GetMakePosition(_even, i);
                objBubble.transform.SetParent(transform, false );
				
				Bubble script = objBubble.GetComponent<Bubble>();
								
				// New bubbles start in row 0; odd rows are flagged as shifted, matching the 0.25
				// offset from GetMakePosition.
				script.SetProperties(i, 0, (enumBubbleKind)_temp[i], !_even);
                script.mbSnapped = true;

                CircleCollider2D col = objBubble.GetComponent<CircleCollider2D> ();
                col.enabled = true;

				listBubbles.Add(objBubble);
			}

            // Incremented after the row exists, so the next MakeBubble uses the other parity.
            miMakeCount += 1;

            // MoveDown steps every bubble, the new row included, so the new row also leaves the
            // spawn line.
            MoveDown();
		}

		public void EnableTimeItem()
		{
			mbActiveTimeItem = true;
		}
		
		/// <summary>
		/// Even rows start at x = -2.21 and odd rows at -1.96, both stepping by 0.5; column 9 of an
		/// even row sits at 2.29 and column 8 of an odd row at 2.04. Every row spawns at y = 4.5.
		/// </summary>
		private Vector2 GetMakePosition(bool _isEven, int _col)
		{
			Vector2 vec;
			float fX = 0f;
			if (_isEven)
			{
                fX = -2.21f + 0.5f * _col;
			}
			else
			{
                fX = -1.96f + 0.5f * _col;
			}
            vec = new Vector2(fX, 4.5f);
			return vec;
		}
		
		public void MoveDown()
        {
            lock(listBubbles.SyncRoot)
            {
                foreach (GameObject obj in listBubbles)
                {
                    // Destroyed Unity objects compare equal to null, so entries destroyed
                    // elsewhere are skipped.
                    if (null == obj)
                    {
                        continue;
                    }
                    Bubble script = obj.GetComponent<Bubble>();
                    script.MoveDown();
                }
            }
		}

        /// <summary>
        /// Picks a random kind from the plain kinds still on the board, falling back to blue_ghost
        /// when there are none.
        /// </summary>
        private enumBubbleKind GetExistingType()
        {
            ArrayList colors = FindColors();
            enumBubbleKind _type = enumBubbleKind.blue_ghost;

            if (colors.Count > 0)
            {
                int nRandom = Random.Range(0, colors.Count);
                _type = (enumBubbleKind)(colors[nRandom]);
            }

            return _type;
        }

        private ArrayList FindColors()
        {
            ArrayList _colors = new ArrayList();

            lock(listBubbles.SyncRoot)
            {
                foreach (GameObject bubble in listBubbles)
                {
                    enumBubbleKind _type = (bubble.GetComponent<Bubble>().type);
                    // Kinds below item_time count as plain colours; each is added once.
                    if (
                        false == _colors.Contains(_type) && 
                        _type < enumBubbleKind.item_time)
                    {
                        _colors.Add(_type);
                    }
                }
            }
            
            return _colors;
        }

        private enumBubbleKind GetAvailableType()
        {
            return (enumBubbleKind)(listUsableBubble[Random.Range(0, listUsableBubble.Count)]);
        }

        /// <summary>
        /// Clears the visited marker mbProcessed on every board bubble; each cluster search starts
        /// here so earlier searches do not hide bubbles.
        /// </summary>
        public void ResetProcess()
        {
            lock(listBubbles.SyncRoot)
            {
                foreach (GameObject bubble in listBubbles)
                {
                    Bubble obj = bubble.GetComponent<Bubble>();
                    obj.mbProcessed = false;
                }
            }
        }

        /// <summary>
        /// The shot is added to listBubbles first, so the searches below treat it as part of the
        /// board.
        /// </summary>
        public void RemoveProcess(GameObject objShootBall)
        {
            AddToList(objShootBall);

            enumBubbleKind kind = objShootBall.GetComponent<Bubble>().GetKind();
            
            shakeList.Clear();

            switch (kind)
            {
                // An eye bomb removes itself and every bubble within its blast radius, then
                // animates the result.
                case enumBubbleKind.item_eyebomb:
                {
                    FindEyeBombCluster(objShootBall);
                    StartCoroutine(IERemoveEyeBombProcess(objShootBall.transform.localPosition));
                }
                break;
                case enumBubbleKind.item_cannon:
                break;
                // Clearing sameList sends IERemoveProcess down its fewer-than-three path.
                case enumBubbleKind.item_pumpkin:
                {
                    sameList.Clear();
                    StartCoroutine(IERemoveProcess());
                }
                break;

                // Generics
                default:
                {
                    // Neighbours of the shot are found first. If one of them is an item,
                    // IEProcessItem resolves it before any colour match; otherwise the colour
                    // cluster is searched directly.
                    FindShakeCluster(objShootBall);
                    FindItemBubble();

                    if (itemList.Count > 0)
                    {
                        StartCoroutine(IEProcessItem(objShootBall));
                    }
                    else
                    {
                        FindSameCluster(objShootBall);

                        StartCoroutine(IERemoveProcess());
                    }
                }
                break;

            }
        }

        /// <summary>
        /// Only the first entry in itemList is handled, because every case ends the coroutine, and
        /// FindItemBubble stores at most one entry anyway.
        /// </summary>
        IEnumerator IEProcessItem(GameObject obj)
        {
            lock(itemList.SyncRoot)
            {
                foreach (GameObject item in itemList)
                {
                    Bubble script = item.GetComponent<Bubble>();
                    enumBubbleKind kind = script.GetKind();
                    switch (kind)
                    {
                        case enumBubbleKind.item_x_eyebomb:
                        {
                            // An x-marker is replaced by its real item in the shooter. The 1.2
                            // second wait lets IESpawnItemBubble animate before the shot's colour
                            // match is resolved.
                            SpawnItem(enumBubbleKind.item_eyebomb, item.transform.localPosition);
                            RemoveSelfImmediate( item );

                            yield return new WaitForSeconds(1.2f);

                            FindSameCluster(obj);
                            StartCoroutine(IERemoveProcess());
                            yield break;
                        }
                        case enumBubbleKind.item_x_pumpkin:
                        {
                            SpawnItem(enumBubbleKind.item_pumpkin, item.transform.localPosition);
                            RemoveSelfImmediate(item);

                            yield return new WaitForSeconds(1.2f);

                            FindSameCluster(obj);
                            StartCoroutine(IERemoveProcess());
                            yield break;
                        }
                        case enumBubbleKind.item_x_cannon:
                        {
                            SpawnItem(enumBubbleKind.item_cannon, item.transform.localPosition);
                            RemoveSelfImmediate(item);

                            yield return new WaitForSeconds(1.2f);

                            FindSameCluster(obj);
                            StartCoroutine(IERemoveProcess());
                            yield break;
                        }
                        case enumBubbleKind.item_time:
                        case enumBubbleKind.item_snow:
                        {
                            // Time and snow take effect at once and need no position; the shot's
                            // match is then resolved as usual.
                            Game.instance.UseItem(kind, Vector3.zero, false);
                            RemoveSelfImmediate(item);

                            FindSameCluster(obj);
                            StartCoroutine(IERemoveProcess());
                            yield break;
                        }
                        case enumBubbleKind.item_timestop:
                        {
                            Game.instance.UseItem(kind, item.transform.localPosition, false);
                            RemoveSelfImmediate(item);

                            FindSameCluster(obj);
                            StartCoroutine(IERemoveProcess());
                            yield break;
                        }
                        case enumBubbleKind.item_erase:
                        {
                            // The eraser path ends without a match search or EQUIP; the ghost
                            // sequence and ReduceEraserCount finish the turn instead.
                            Game.instance.UseItem(kind, Vector3.zero, false);
                            RemoveSelfImmediate(item);

                            yield break;
                        }
                        case enumBubbleKind.item_pumpkin:
                        {
                            enumBubbleKind _kindShootBall = (obj.GetComponent<Bubble>().GetKind());
                            // The pumpkin takes the shot's kind, then every bubble of that kind
                            // anywhere on the board is gathered, not only adjacent ones.
                            script.ChangeBubble(_kindShootBall);

                            FindAllSameBubble(_kindShootBall);

                            // FindAllSameBubble took the gathered bubbles out of listBubbles.
                            // Under three, the shot and the pumpkin are put back, and
                            // IERemoveProcess takes its no-match path.
                            if (sameList.Count < 3)
                            {
                                listBubbles.Add(obj);
                                listBubbles.Add(item);
                            }

                            StartCoroutine(IERemoveProcess());
                            yield break;
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// Board-wide match by kind, with no adjacency test; every match is taken out of
        /// listBubbles so the float search that follows treats it as gone.
        /// </summary>
        private void FindAllSameBubble(enumBubbleKind _kind)
        {
			ResetProcess ();
			
			if (null == sameList)
            {
				sameList = new ArrayList();
			}
			sameList.Clear();

            lock(listBubbles.SyncRoot)
            {
                foreach(GameObject obj in listBubbles)
                {
                    Bubble script = obj.GetComponent<Bubble>();
                    if (script.GetKind() == _kind)
                    {
                        sameList.Add(obj);
                    }
                }
            }
            
            foreach(GameObject obj in sameList)
            {
                if (listBubbles.Contains(obj))
                {
                    listBubbles.Remove(obj);
                }
            }
        }
		
		/// <summary>
		/// Recomputes which bubbles are no longer connected to row 1 and drops them, with scoring.
		/// </summary>
		public void FindAndRemoveFloatListByCannon()
		{
			FindFloatClusters ();
			
			// remove float list
			if (floatList.Count > 0)
			{
				RemoveFloatList ();
			}
		}
		
		/// <summary>
		/// Forwards the trigger reset to every board bubble.
		/// </summary>
		public void ResetTrigger()
		{
			int i = 0;
            lock (listBubbles.SyncRoot)
            {
                foreach (GameObject bubble in listBubbles)
                {
                    Bubble script = bubble.GetComponent<Bubble>();
                    script.ResetTrigger();
                    i += 1;
                }
            }
		}
		
		/// <summary>
		/// ShootBubble calls this when a cannon is fired, switching each board bubble into its
		/// trigger mode.
		/// </summary>
		public void SetTrigger()
		{
            lock (listBubbles.SyncRoot)
            {
                foreach (GameObject bubble in listBubbles)
                {
                    Bubble script = bubble.GetComponent<Bubble>();
                    script.SetTrigger();
                }
            }
		}

        /// <summary>
        /// Plays the blast: the bubbles move toward the centre, pop after 0.5 seconds, and any
        /// floating bubbles drop one second later. Every path ends in EQUIP.
        /// </summary>
        IEnumerator IERemoveEyeBombProcess(Vector3 _pos)
        {
            if (eyeBombList.Count > 0)
            {
                SoundManager.Instance.PlayEffect(enumSound.Item_EyeBubble);
                // FindEyeBombCluster already removed the blasted bubbles from listBubbles, so this
                // float search sees the board without them.
                FindFloatClusters();

                GatherEffect(eyeBombList, _pos);

                yield return new WaitForSeconds(0.5f);
                RemoveEyeBombList();

                yield return new WaitForSeconds(1f);

                if (floatList.Count > 0)
                {
                    RemoveFloatList();
                    
                    Game.instance.SetState(enumState.EQUIP);
                } 
                else
                {
                    Game.instance.SetState(enumState.EQUIP);
                }
            }
            else
            {
                // Nothing in the blast: the next bubble is still equipped.
                Game.instance.SetState(enumState.EQUIP);
            }
        }

        /// <summary>
        /// Pops every blasted bubble, but only the first x-marker found in the blast fires its
        /// item; later markers just pop.
        /// </summary>
        private void RemoveEyeBombList()
        {
            bool bOneAtTime = false;
            enumBubbleKind _kind = enumBubbleKind.none;

            lock(eyeBombList.SyncRoot)
            {
                foreach (GameObject obj in eyeBombList)
                {
                    Bubble script = obj.GetComponent<Bubble>();

                    _kind = GetSpawnableItemKind(script.GetKind());

                    if (_kind != enumBubbleKind.none && bOneAtTime == false)
                    {
                        bOneAtTime = true;
                        Game.instance.UseItem(_kind, obj.transform.localPosition, false);
                    }

                    script.SetRemovedPop();
                }
            }
        }

        /// <summary>
        /// Maps an x-marker kind to the item it releases; any other kind gives none.
        /// </summary>
        private enumBubbleKind GetSpawnableItemKind(enumBubbleKind _kind)
        {
            switch(_kind)
            {
                case enumBubbleKind.item_x_cannon:
                {
                    return enumBubbleKind.item_cannon;
                }
                case enumBubbleKind.item_x_eyebomb:
                {
                    return enumBubbleKind.item_eyebomb;
                }
                case enumBubbleKind.item_x_pumpkin:
                {
                    return enumBubbleKind.item_pumpkin;
                }
            }
            return enumBubbleKind.none;
        }

        IEnumerator IERemoveProcess()
        {
            // A match needs at least three bubbles. FindSameCluster has already taken them out of
            // listBubbles, so bubbles that hung only from them show up in floatList.
            if (sameList.Count > 2)
            {
                FindFloatClusters();
                ShockEffect(shakeList);

                yield return new WaitForSeconds(0.5f);

                // Waits exactly as long as IERemoveSameList needs at 0.03 seconds per bubble; for
                // example 5 bubbles wait 0.15 seconds before floating bubbles drop.
                float delayTime = sameList.Count * 0.03f;
                StartCoroutine(IERemoveSameList());

                yield return new WaitForSeconds(delayTime);
                
                if (floatList.Count > 0)
                {
                    RemoveFloatList();

                    Game.instance.SetState(enumState.EQUIP);
                }
                else
                {
                    Game.instance.SetState(enumState.EQUIP);
                }
            }
            else
            {
                // item procesor

                if (mbFoundItem)
                {
                    // With an item touched but no match, the item may still have changed the
                    // board, so unsupported bubbles are checked for and dropped.
                    FindFloatClusters();

                   
                    if (shakeList.Count > 0)
                    {
                        ShockEffect(shakeList);
                        yield return new WaitForSeconds(0.5f);
                    }
                    
                    if (floatList.Count > 0)
                    {
                        RemoveFloatList();
                    }
                    Game.instance.SetState(enumState.EQUIP);
                }
                else
                {
                    if (shakeList.Count > 0)
                    {
                        ShockEffect(shakeList);

                        yield return new WaitForSeconds(0.5f);
                    }

                    Game.instance.SetState(enumState.EQUIP);
                }
            }
        }

        /// <summary>
        /// Scores the whole match once from its size, then pops one bubble every 0.03 seconds.
        /// </summary>
        private IEnumerator IERemoveSameList()
        {
            int i = 0;
            int nScoreOneBubble = Game.instance.gameData.CalcScore(sameList.Count, false);
            
            lock(sameList.SyncRoot)
            {
                foreach (GameObject same in sameList)
                {
                    same.GetComponent<Bubble>().SetRemovedPop();

                    i += 1;
                    yield return new WaitForSeconds(0.03f);
                }
            }
        }

        /// <summary>
        /// All floating bubbles are scored as one group with the flag set to true. Iterating
        /// backwards walks floatList while each bubble is removed from the board.
        /// </summary>
        private void RemoveFloatList()
        {
            Game.instance.gameData.CalcScore(floatList.Count, true);

            for (int i = floatList.Count-1; i >= 0; --i)
            {
                listBubbles.Remove(floatList[i]);
                ((GameObject)floatList[i]).GetComponent<Bubble>().SetRemoved();
            }
        }

        /// <summary>
        /// Scores one bubble and removes it with its normal removal effect.
        /// </summary>
        public void RemoveSelf(GameObject obj)
        {
            Game.instance.gameData.CalcScore(1, false);
            listBubbles.Remove(obj);
            obj.GetComponent<Bubble>().SetRemoved();
        }

        /// <summary>
        /// Drops a bubble with no score and no effect. Clearing shakeList keeps the shock effect
        /// from touching a destroyed object.
        /// </summary>
        public void RemoveSelfImmediate(GameObject obj)
        {
            shakeList.Clear();
            listBubbles.Remove(obj);
            Destroy((Object)obj);
        }

        public void AddToList(GameObject objBubble)
        {
            listBubbles.Add(objBubble);
        }

        /// <summary>
        /// Collects every board bubble closer than 0.55 to obj, which includes obj itself at
        /// distance 0. The 0.55 limit is just above the 0.5 column spacing, so a same-row neighbour
        /// at 0.5 counts and one two columns away at 1.0 does not.
        /// </summary>
        public void FindShakeCluster(GameObject obj)
        {
            ResetProcess();
            
            if (null == shakeList)
            {
                shakeList = new ArrayList();
            }
            shakeList.Clear();

            shakeList.Add(obj);

            ArrayList _temp = new ArrayList();
            _temp = (ArrayList)listBubbles.Clone();

            ArrayList check = new ArrayList();
            check.Clear();

            ArrayList addList = new ArrayList();
            addList.Clear();

            for (int i = _temp.Count-1; i >= 0; --i)
            {
                float distance = Vector2.Distance(obj.transform.localPosition, ((GameObject)_temp[i]).transform.localPosition);

                if (distance < 0.55f)
                {
                    check.Add((GameObject)(_temp[i]));
                    _temp.RemoveAt(i);
                }
            }
            shakeList = (ArrayList)(check.Clone());
            check.Clear();
            check = null;
        }

        /// <summary>
        /// Kinds from item_time upward are items. The search stops at the first one found, so
        /// itemList ends with at most one entry.
        /// </summary>
        public void FindItemBubble()
        {
            mbFoundItem = false;

            if (null == itemList)
            {
                itemList = new ArrayList();
            }
            itemList.Clear();

            lock(shakeList.SyncRoot)
            {
                foreach (GameObject bubble in shakeList)
                {
                    enumBubbleKind kind = bubble.GetComponent<Bubble>().GetKind();
                    if (kind >= enumBubbleKind.item_time)
                    {
                        itemList.Add(bubble);
                        mbFoundItem = true;
                        return;
                    }
                }
            }
        }
		
		/// <summary>
		/// Flood fill from obj over same-kind neighbours closer than 0.55. Each pass expands only
		/// from members not yet marked processed, and the search stops when a pass adds nothing.
		/// </summary>
		public void FindSameCluster(GameObject obj)
		{
            ResetProcess();
			
			if (null == sameList)
            {
				sameList = new ArrayList();
			}
			sameList.Clear();
			
			sameList.Add(obj);
			
			ArrayList _temp = new ArrayList();
			_temp = (ArrayList)listBubbles.Clone();

            ArrayList checkList = new ArrayList();

            while(true)
            {
                checkList.Clear();
                
                // update sameList
                lock(sameList.SyncRoot)
                {
                foreach(GameObject target in sameList)
                {
                    Bubble _targetScript = target.GetComponent<Bubble>();
				    if (false == _targetScript.mbProcessed)
				    {
					    for (int i = _temp.Count-1; i >= 0; --i)
					    {
						    float distance = Vector2.Distance(target.transform.localPosition, ((GameObject)_temp[i]).transform.localPosition );
						    if (distance < 0.55f)
						    {
							    Bubble script = ((GameObject)_temp[i]).GetComponent<Bubble>();
							    if (_targetScript.type == script.type && obj != (GameObject)_temp[i])
							    {
								    checkList.Add((GameObject)_temp[i]);
							    }
							    // Every bubble within range leaves _temp whatever its kind, so
							    // each one is tested only once, from the first member that reaches
							    // it.
							    _temp.RemoveAt(i);
						    }
					    }
					    _targetScript.mbProcessed = true;
				    }
                }
                }
				
				if (checkList.Count < 1)
                {
					// Only a cluster of three or more is taken off the board list; smaller ones
					// stay on it untouched.
					if (sameList.Count > 2)
                    {
                        lock(sameList.SyncRoot)
                        {
                        foreach(GameObject same in sameList)
					    {
						    Bubble _targetScript = same.GetComponent<Bubble>();
						    if (listBubbles.Contains(same))
						    {
							    listBubbles.Remove( same );
						    }
					    }
                        }
				    }
				    break; 
			    }

            	// New members are appended after the foreach ends, because changing sameList while
            	// enumerating it would throw.
            	foreach(GameObject matched in checkList)
			    {
				    sameList.Add(matched);
			    }
            }
		}
		
		/// <summary>
		/// Connectivity check anchored on row 1. It grows topList with every unremoved bubble
		/// within 0.55 of a reached bubble, then puts every board bubble never reached into
		/// floatList. For example, a bubble in row 4 that touches only removed bubbles is never
		/// reached and floats.
		/// </summary>
		public void FindFloatClusters()
		{
			// reset processed variable in all bubbles
			ResetProcess();
			
			// clear top list
			if (null == topList)
            {
				topList = new ArrayList();
			}
			topList.Clear();

            lock(listBubbles.SyncRoot)
            {
                foreach (GameObject obj in listBubbles)
                {
                    Bubble script = obj.GetComponent<Bubble>();
                    if (1 == script.row)
				    {
					    topList.Add(obj);
				    }
                }
            }
			
			// ok, find float clusters
			ArrayList _temp = new ArrayList();
			_temp = (ArrayList)listBubbles.Clone();
			
			ArrayList check = new ArrayList();


            while(true)
            {
			    check.Clear();
                foreach (GameObject _targetObj in topList)
			    {
				    Bubble _targetScript = _targetObj.GetComponent<Bubble>();
				    if (false == _targetScript.mbProcessed)
				    {
					    for (int i = _temp.Count-1; i >= 0; --i)
					    {
						    float distance = Vector2.Distance(_targetObj.transform.localPosition, ((GameObject)_temp[i]).transform.localPosition );
						    Bubble script = ((GameObject)_temp[i]).GetComponent<Bubble>();
						    // Bubbles already flagged as removed cannot carry support, which keeps
						    // popping bubbles from linking others to the top.
						    if (distance < 0.55f && false == script.mbProcessed && false == script.mbRemoved)
						    {
							    check.Add((GameObject)_temp[i]);
							    _temp.RemoveAt(i);
						    }
					    }
					    _targetScript.mbProcessed = true;
				    }
			    }
			
			    if (check.Count < 1)
                {
					if (null == floatList)
                    {
						floatList = new ArrayList();
					}
					floatList.Clear();
					
					for (int i = listBubbles.Count-1; i >= 0; --i)
					{
						if (false == topList.Contains(listBubbles[i]))
						{	
							floatList.Add((GameObject)listBubbles[i]);
						}
					}
				    break;
				}
				
				foreach (GameObject _target in check)
				{
					topList.Add(_target);
				}

            }
		}

        /// <summary>
        /// The bomb is destroyed at once, and its position is the centre for collecting every board
        /// bubble within 1.1 units. That radius covers neighbours up to two column steps (1.0)
        /// away.
        /// </summary>
        public void FindEyeBombCluster(GameObject obj)
        {
            ResetProcess();

            if (null == eyeBombList)
            {
                eyeBombList = new ArrayList();
            }
            eyeBombList.Clear();

            Vector3 _pos = obj.transform.localPosition;
            Game.instance.scriptBubble.RemoveSelfImmediate(obj);

            ArrayList _temp = new ArrayList();
            _temp = (ArrayList)listBubbles.Clone();

            ArrayList check = new ArrayList();
            check.Clear();

            // eye bomb size
            float bombSize = 1.1f;

            for (int i = _temp.Count - 1; i >= 0; --i)
            {
                float distance = Vector2.Distance(_pos, ((GameObject)_temp[i]).transform.localPosition);

                if (distance < bombSize)
                {
                    check.Add((GameObject)(_temp[i]));
                    _temp.RemoveAt(i);
                }
            }


            // Blasted bubbles leave listBubbles here, before the animation, so the float search
            // that follows already excludes them.
            if (check.Count > 0)
            {
                foreach (GameObject _obj in check)
                {
                    if (listBubbles.Contains(_obj))
                    {
                        listBubbles.Remove(_obj);
                    }
                }
            }

            eyeBombList = (ArrayList)check.Clone();
            check.Clear();
            check = null;
        }


		/// <summary>
		/// Destroys every board bubble plus the loaded current and next bubbles, leaving
		/// listBubbles empty.
		/// </summary>
		public void RemoveAll()
		{
            lock(listBubbles.SyncRoot)
            {
                foreach (GameObject bubble in listBubbles)
                {
                    Destroy(bubble);
                }
            }

            if (listBubbles != null)
            {
                listBubbles.Clear();
            }

			if (null != curBubble)
            {
				Destroy(curBubble);
			}
			if (null != nextBubble)
            {
				Destroy(nextBubble);
			}
		}

        /// <summary>
        /// Shakes every bubble in the given list; IERemoveProcess passes the shot's neighbours.
        /// </summary>
        public void ShockEffect(ArrayList _list)
        {
            foreach (GameObject _target in _list)
            {
                _target.GetComponent<Bubble>().SetWaveWithForce();
            }
        }

        /// <summary>
        /// Each bubble in the list animates toward the given centre, as the eye bomb does before
        /// popping.
        /// </summary>
        public void GatherEffect(ArrayList _list, Vector3 _posCenter)
        {
            foreach (GameObject _target in _list)
            {
                _target.GetComponent<Bubble>().SetGatherEffect(_posCenter);
            }
        }
		
		/// <summary>
		/// Only play and snow spawn rows; time_stop and snow also count down mfRemainItemTime.
		/// </summary>
		void Update()
		{
			switch(state)
			{
			case enumTimerState.inactive:
				{
					
				}
				break;
			case enumTimerState.pause:
				{
				}
				break;
			case enumTimerState.play:
				{
					UpdateMainTimer();
				}
				break;
            case enumTimerState.time_stop:
                {
                   UpdateItemTimer();
                }
                break;
            case enumTimerState.erase:
                {
                        
                }
                break;
            case enumTimerState.snow:
                {
                    UpdateItemTimer();
                    UpdateMainTimerSnow();
                }
                break;
			}
		}
		
		private void UpdateMainTimer()
		{
			// Normal Mode
			mfSpawnElapsedTime += Time.deltaTime;
			if (mfSpawnElapsedTime >= mfSpawnInterval)
			{
				// Resetting to zero rather than subtracting the interval drops leftover time, so a
				// long frame never causes two rows back to back.
				mfSpawnElapsedTime = 0f;
				MakeBubble ();
			}
		}

        /// <summary>
        /// Shared by time_stop and snow: when the countdown ends, spawning goes back to normal
        /// play.
        /// </summary>
        private void UpdateItemTimer()
        {
            mfRemainItemTime -= Time.deltaTime;
            if (mfRemainItemTime <= 0f)
            {
                mfRemainItemTime = 0f;
                state = enumTimerState.play;
            }
        }

        private void UpdateMainTimerSnow()
        {
            mfSpawnElapsedTime += Time.deltaTime;
            // Half-rate spawning while snow lasts: with a 1.5 second interval a row comes every 3
            // seconds.
            if (mfSpawnElapsedTime >= mfSpawnInterval*2f)
            {
                MakeBubble();
                mfSpawnElapsedTime = 0f;
            }
        }

        /// <summary>
        /// The current bubble's kind is also shown through SetGhostImage. Both bubbles stay on
        /// layer 0 until fired, and the next bubble is drawn at 0.79 scale.
        /// </summary>
        public void InitShooter()
        {
            curBubble = Instantiate(pfBubble, D.POS_CUR_BUBBLE, Quaternion.identity);
            curBubble.transform.localPosition = D.POS_CUR_BUBBLE;
            curBubble.transform.SetParent( transform, false );
            Bubble script = curBubble.GetComponent<Bubble>();
            enumBubbleKind _kind = GetAvailableType();
            Game.instance.SetGhostImage(_kind);
            script.SetProperties(0,0, _kind, false);
            script.gameObject.layer = 0;

            nextBubble = Instantiate(pfBubble, D.POS_NEXT_BUBBLE, Quaternion.identity);
            nextBubble.transform.localPosition = D.POS_NEXT_BUBBLE;
            nextBubble.transform.SetParent(transform, false);
            nextBubble.transform.localScale = new Vector3(0.79f, 0.79f, 1f);
            Bubble scriptNext = nextBubble.GetComponent<Bubble>();
            scriptNext.gameObject.layer = 0;
            scriptNext.SetProperties(0, 0, GetAvailableType(), false);
        }

        public void ShootBubble(Vector2 _dir)
        {
            if (null == curBubble)
            {
                return;
            }

            Bubble script = curBubble.GetComponent<Bubble>();
            // Firing a cannon switches every board bubble to trigger mode before it flies.
            if (script.GetKind() == enumBubbleKind.item_cannon)
            {
                SoundManager.Instance.PlayEffect(enumSound.Item_Cannon);
                SetTrigger();
            }
            // Each shot re-allows one pop-spawned item.
            mbSpawItemByPop = false;

            // Layer 9 marks the bubble as in flight. Clearing curBubble tells IEEquipNormal to
            // promote the next bubble.
            script.gameObject.layer = 9;
            script.Fire(_dir);
            

            curBubble = null;
        }

        public void Equip()
        {
            // A pop-spawned item is already being loaded by IESpawnItemBubble, so the normal
            // promotion is skipped.
            if (mbSpawItemByPop)
            {
                Game.instance.SetState(enumState.TARGETING);
                return;
            }

            StartCoroutine(IEEquipNormal());
        }

        /// <summary>
        /// Slides the next bubble into the current slot over 0.3 seconds, restores its full scale
        /// and makes a new next bubble. When curBubble is still set, it goes straight to TARGETING.
        /// </summary>
        IEnumerator IEEquipNormal()
        {
            if (null == curBubble)
            {
                LeanTween.moveLocal(nextBubble, D.POS_CUR_BUBBLE, 0.3f);
                yield return new WaitForSeconds(0.3f);

                curBubble = null;
                curBubble = nextBubble;
                curBubble.transform.localScale = Vector3.one;

                enumBubbleKind kind = curBubble.GetComponent<Bubble>().GetKind();
                Game.instance.SetGhostImage(kind);
                
                nextBubble = Instantiate(pfBubble, D.POS_NEXT_BUBBLE, Quaternion.identity);
                nextBubble.transform.localPosition = D.POS_NEXT_BUBBLE;
                nextBubble.transform.SetParent(transform, false);
                nextBubble.transform.localScale = new Vector3(0.79f, 0.79f, 1f);
                Bubble script = nextBubble.GetComponent<Bubble>();
                script.SetProperties(0, 0, GetAvailableType(), false);
                script.gameObject.layer = 0;
            }
            Game.instance.SetState(enumState.TARGETING);


            yield break;
        }

        public bool GetItemSpawnable()
        {
            if (null == curBubble)
            {
                return true;
            }

            // Kinds item_eyebomb to item_cannon block item spawns while one is loaded as the current
            // bubble, so an item already in the shooter is never replaced.
            if (enumBubbleKind.item_eyebomb <= curBubble.GetComponent<Bubble>().GetKind() &&
                enumBubbleKind.item_cannon >= curBubble.GetComponent<Bubble>().GetKind())
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Allows at most one pop-spawned item per shot, and only when the shooter is not already
        /// holding an item. x-markers are turned into their real items.
        /// </summary>
        public bool SpawnItemByBubblePop(enumBubbleKind _kind, Vector3 _pos)
        {
            if (false == GetItemSpawnable())
            {
                return false;
            }
            if (mbSpawItemByPop)
            {
                return false;
            }
            
            switch (_kind)
            {
                case enumBubbleKind.item_x_cannon:
                {
                    mbSpawItemByPop = true;
                    StartCoroutine(IESpawnItemBubble(enumBubbleKind.item_cannon, _pos));
                    return true;
                }
                case enumBubbleKind.item_x_eyebomb:
                {
                    mbSpawItemByPop = true;
                    StartCoroutine(IESpawnItemBubble(enumBubbleKind.item_eyebomb, _pos));
                    return true;
                }
                case enumBubbleKind.item_x_pumpkin:
                {
                    mbSpawItemByPop = true;
                    StartCoroutine(IESpawnItemBubble(enumBubbleKind.item_pumpkin, _pos));
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Like SpawnItemByBubblePop but without the per-shot flag; it is refused only while an
        /// item is loaded.
        /// </summary>
        public void SpawnItem(enumBubbleKind _kind, Vector3 _pos)
        {
            if (false == GetItemSpawnable())
            {
                return;
            }

            StartCoroutine(IESpawnItemBubble(_kind, _pos));
        }

        /// <summary>
        /// The item grows from zero scale over 0.2 seconds with its collider off. If a bubble is
        /// loaded, the old next bubble is destroyed and the current bubble slides into the next
        /// slot at 0.79 scale, then the item becomes current.
        /// </summary>
        IEnumerator IESpawnItemBubble(enumBubbleKind _kind, Vector3 _pos)
        {
            GameObject objItemBubble = Instantiate(pfBubble, _pos, Quaternion.identity);
            objItemBubble.transform.localScale = Vector3.zero;
            objItemBubble.GetComponent<Collider2D>().enabled = false;
            objItemBubble.transform.SetParent(transform, false);

            if (_kind == enumBubbleKind.item_cannon)
            {
                objItemBubble.tag = "Cannon";
            }

            Bubble script = objItemBubble.GetComponent<Bubble>();
            script.SetProperties(0, 0, _kind, false);
            script.gameObject.layer = 0;

            LeanTween.scale(objItemBubble, Vector3.one, 0.2f);
            yield return new WaitForSeconds(0.2f);

            if (null != curBubble)
            {
                Destroy(nextBubble);
                nextBubble = null;

                LeanTween.moveLocal(curBubble, D.POS_NEXT_BUBBLE, 0.5f).setEase(LeanTweenType.easeOutExpo);
                yield return new WaitForSeconds(0.3f);

                nextBubble = curBubble;
                nextBubble.transform.localScale = new Vector3(0.79f, 0.79f, 1f);
            }

            LeanTween.moveLocal(objItemBubble, D.POS_CUR_BUBBLE, 0.5f).setEase(LeanTweenType.easeOutExpo);
            yield return new WaitForSeconds(0.3f);

            curBubble = objItemBubble;
            curBubble.transform.localScale = Vector3.one;
            yield return new WaitForSeconds(0.2f);
            Game.instance.SetGhostImage(_kind);
        }

        /// <summary>
        /// Finds the deepest row, lowest on the board, with rows under 3 ignored. bShift is taken
        /// from that row's mbShift, inverted, and changes only when a strictly deeper row is found.
        /// </summary>
        public void ResetForContinue()
        {
            int nLastRow = 3;
            bool bShift = false;

            foreach (GameObject bubble in listBubbles)
            {
                Bubble script = bubble.GetComponent<Bubble>();

                if (script.row > nLastRow)
                {
                    nLastRow = script.row;

                    if (script.mbShift)
                    {
                        bShift = false;
                    }
                    else
                    {
                        bShift = true;
                    }
                }
            }
            
            // When nothing sits deeper than row 3, only the shooter bubbles are cleared and the
            // board stays as it is.
            if (nLastRow <= 3)
            {
                if (null != curBubble)
                {
                    Destroy(curBubble);
                }
                if (null != nextBubble)
                {
                    Destroy(nextBubble);
                }

                return;
            }

            // Example: deepest row 10 gives nDelta 7. Rows 1..7 are destroyed, and rows 8..10
            // become rows 1..3 at y = 4.5 - row * INTERVAL_Y.
            int nDelta = nLastRow - 3;

            ArrayList _temp = new ArrayList();

            foreach (GameObject bubble in listBubbles)
            {
                Bubble script = bubble.GetComponent<Bubble>();

                if (script.row <= nDelta)
                {
                    _temp.Add(bubble);
                }
                else
                {
                    script.row -= nDelta;
                    bubble.transform.localPosition = new Vector3(bubble.transform.localPosition.x, 4.5f - (script.row * D.INTERVAL_Y), 0f);

                }
            }

            foreach (GameObject objDelete in _temp)
            {
                listBubbles.Remove(objDelete);
                Destroy(objDelete);
            }
            _temp.Clear();

            // Restores the even/odd alternation so the next spawned row lines up with the kept
            // rows.
            miMakeCount = bShift ? 1 : 0;

            
            if (null != curBubble)
            {
                Destroy(curBubble);
            }
            if (null != nextBubble)
            {
                Destroy(nextBubble);
            }

        }

        /// <summary>
        /// Places the warning under this object's parent, with D.POS_BAT_WARNING as its local
        /// position.
        /// </summary>
        public void SpawnWarningBat()
        {
            GameObject objWarn = Instantiate(pfWarningBat, D.POS_BAT_WARNING, Quaternion.identity);
            objWarn.transform.SetParent(transform.parent, false);
        }

    }
}
