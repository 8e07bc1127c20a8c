/*
 * Runs one bubble of the grid: it is placed with public SetProperties, can be launched with Fire,
 * and keeps a fixed speed while flying. When it touches a bubble that is already snapped,
 * SnapBubble moves it onto the nearest free slot beside that bubble and gives it new grid
 * coordinates. The game state is then updated, and the bubble is passed on to
 * scriptBubble.RemoveProcess. Removal has three paths: an instant pop with an explosion, a fall
 * that explodes after one second, and a hit by a cannon trigger. mbRemoved keeps a bubble from
 * being counted twice.
 */
using UnityEngine;

namespace halloween
{
    public class Bubble : MonoBehaviour
    {
        public GameObject pfExplosion;
        public SpriteRenderer imgBubble;
        public int col;
        public int row;
        public enumBubbleKind type;

        /// <summary>
        /// Picks which neighbour table SnapBubble uses, since shifted and unshifted rows have their
        /// diagonal neighbours at different columns.
        /// </summary>
        public bool mbShift;
        public bool mbRemoved;
        /// <summary>
        /// Only bubbles with this set will stop a flying bubble; public SetProperties clears it,
        /// and the snap path sets it.
        /// </summary>
        public bool mbSnapped;
        /// <summary>
        /// Cleared by public SetProperties.
        /// </summary>
        public bool mbProcessed;
        Rigidbody2D rb;
        /// <summary>
        /// True from Fire until the bubble snaps; it gates the speed clamp and all collision
        /// handling.
        /// </summary>
        bool ballInPlay;
        /// <summary>
        /// World position recorded by SetWaveWithForce and SetGatherEffect; Comback tweens back to
        /// it.
        /// </summary>
        Vector3 originalPos;
        /// <summary>
        /// Id of the shake tween from TweenShake, kept so TweenShakeStop can cancel it.
        /// </summary>
        int miShakeId;

        void Awake()
        {
            ballInPlay = false;
            rb = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Sets up a grid bubble: it clears every flag, including mbSnapped, and picks the sprite
        /// for the kind.
        /// </summary>
        public void SetProperties(int _col, int _row, enumBubbleKind _type, bool _shift)
        {
            col = _col;
            row = _row;
            type = _type;
            mbShift = _shift;
            mbRemoved = false;
            mbProcessed = false;
            mbSnapped = false;
            imgBubble.sprite = SpriteManager.instance.GetSpriteByType(_type);
        }

        public void ChangeBubble(enumBubbleKind _type)
        {
            SoundManager.Instance.PlayEffect(enumSound.Item_Pumpkin);
            type = _type;
            imgBubble.sprite = SpriteManager.instance.GetSpriteByType(_type);
        }

        /// <summary>
        /// Used only after snapping: it stores the new slot, marks the bubble snapped, then checks
        /// depth. For example, row 12 shows the bat, and row 13 or deeper ends the game.
        /// </summary>
        void SetProperties(int col, int row, bool shift)
        {
            this.col = col;
            this.row = row;
            this.mbShift = shift;
            this.mbSnapped = true;

            if (13 <= this.row)
            {
                Game.instance.SetState(enumState.END);
            }
            else if (row > 10)
            {
                Game.instance.ShowBat();
            }
        }

        public enumBubbleKind GetKind()
        {
            return this.type;
        }

        /// <summary>
        /// Rescales the velocity to length 20 every physics step, so bounces off walls change the
        /// direction but not the speed. A zero velocity stays zero, because its normalized form is
        /// zero.
        /// </summary>
        void FixedUpdate()
        {
            if (ballInPlay)
            {
                rb.velocity = rb.velocity.normalized * 20.0f;
            }
        }

        /// <summary>
        /// The speed is set at once from the direction; if _mouseDir is not unit length,
        /// FixedUpdate corrects it on the next step. For example, (0.6, 0.8) gives (12, 16).
        /// </summary>
        public void Fire(Vector2 _mouseDir)
        {
            ballInPlay = true;
            rb.bodyType = RigidbodyType2D.Dynamic;
            GetComponent<CircleCollider2D>().enabled = true;
            rb.velocity = _mouseDir * 20.0f;
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            if (ballInPlay)
            {
                if (other.gameObject.CompareTag("Bubble"))
                {
                    var sBubble = other.gameObject.GetComponent<Bubble>();
                    // A bubble that is not yet snapped is ignored, and ballInPlay stays true, so
                    // this bubble keeps flying.
                    if (!sBubble.mbSnapped)
                    {
                        return;
                    }
                    // The body is made static and ballInPlay is cleared before snapping, so
                    // physics and later collisions no longer move it.
                    gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    ballInPlay = false;
                    SnapBubble(other.transform.localPosition, sBubble.col, sBubble.row, sBubble.mbShift);
                }
                else if (other.gameObject.CompareTag("Top"))
                {
                    // A cannon item that reaches the top is removed at once and the cannon
                    // clean-up runs; any other bubble is removed, and play returns to EQUIP.
                    if (type == enumBubbleKind.item_cannon)
                    {
                        Game.instance.scriptBubble.RemoveSelfImmediate(gameObject);
                        Game.instance.RemoveAfterCannon();
                    }
                    else {
                        Game.instance.scriptBubble.RemoveSelf(gameObject);
                        Game.instance.SetState(enumState.EQUIP);
                    }
                }
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Only a resting bubble reacts to a Cannon trigger. Whether SpawnItemByBubblePop
            // returns true decides between removal at once through scriptBubble and removal
            // through Game.
            if (!ballInPlay && other.CompareTag("Cannon")) {
                var opt = false;
                opt = Game.instance.scriptBubble.SpawnItemByBubblePop(this.type, this.transform.localPosition);
                // Restores a solid collider, undoing SetTrigger, before the bubble is removed.
                ResetTrigger();

                if (opt) {
                    Game.instance.scriptBubble.RemoveSelfImmediate(this.gameObject);
                } else {
                    Game.instance.RemoveSelf(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Same removal as the cannon path, but the collider's trigger state is left as it is.
        /// </summary>
        public void RemoveByGhost()
        {
            var opt = false;
            opt = Game.instance.scriptBubble.SpawnItemByBubblePop(this.type, this.transform.localPosition);

            if (opt) {
                Game.instance.scriptBubble.RemoveSelfImmediate(this.gameObject);
            } else {
                Game.instance.RemoveSelf(this.gameObject);
            }
        }

        public void ResetTrigger()
        {
            gameObject.GetComponent<Collider2D>().isTrigger = false;
        } 

        /// <summary>
        /// Kinematic trigger mode lets other bodies pass through while OnTriggerEnter2D still
        /// fires.
        /// </summary>
        public void SetTrigger()
        {
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            gameObject.GetComponent<Collider2D>().isTrigger = true;
        }

        /// <summary>
        /// Builds candidate slots around the hit bubble at pos. Side neighbours sit 0.5 apart in x.
        /// Diagonal neighbours sit 0.25 apart in x and D.INTERVAL_Y apart in y, on the opposite
        /// shift.
        /// </summary>
        void SnapBubble(Vector2 pos, int col, int row, bool shift)
        {
            var aList = new System.Collections.ArrayList();

            // In a shifted row, the diagonals use columns col and col+1; at col 0 or 8 only one
            // side neighbour is added.
            if (shift)
            {
                switch (col)
                {
                    case 0:
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.5f, pos.y), col + 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y + D.INTERVAL_Y), col, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y + D.INTERVAL_Y), col + 1, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y - D.INTERVAL_Y), col, row + 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y - D.INTERVAL_Y), col + 1, row + 1, !shift));
                        break;
                    case 8:
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.5f, pos.y), col - 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y + D.INTERVAL_Y), col, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y + D.INTERVAL_Y), col + 1, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y - D.INTERVAL_Y), col, row + 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y - D.INTERVAL_Y), col + 1, row + 1, !shift));
                        break;
                    default:
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.5f, pos.y), col - 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.5f, pos.y), col + 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y + D.INTERVAL_Y), col, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y + D.INTERVAL_Y), col + 1, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y - D.INTERVAL_Y), col, row + 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y - D.INTERVAL_Y), col + 1, row + 1, !shift));
                        break;
                }
            }
            else
            {
                // In an unshifted row, the diagonals use columns col-1 and col; at col 0 or 9 only
                // one side neighbour is added.
                switch (col)
                {
                    case 0:
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.5f, pos.y), col + 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y + D.INTERVAL_Y), col, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y - D.INTERVAL_Y), col, row + 1, !shift));
                        break;
                    case 9:
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.5f, pos.y), col - 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y + D.INTERVAL_Y), col - 1, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y - D.INTERVAL_Y), col - 1, row + 1, !shift));
                        break;
                    default:
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.5f, pos.y), col - 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.5f, pos.y), col + 1, row, shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y + D.INTERVAL_Y), col - 1, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y + D.INTERVAL_Y), col, row - 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x - 0.25f, pos.y - D.INTERVAL_Y), col - 1, row + 1, !shift));
                        aList.Add(new SNAP_INFO(new Vector2(pos.x + 0.25f, pos.y - D.INTERVAL_Y), col, row + 1, !shift));
                        break;
                }
            }

            // Keeps the closest candidate within 0.55, and the first one wins a tie. For example,
            // candidates 0.3 and 0.5 away give the one 0.3 away.
            float dist = 0.55f;
            SNAP_INFO temp = new SNAP_INFO(Vector2.zero, 0, 0, false);
            Vector2 p = transform.localPosition;
            float d = 0.0f;

            foreach (SNAP_INFO tempPos in aList)
            {
                d = Vector2.Distance(p, tempPos.pos);
                if (d < dist)
                {
                    dist = d;
                    temp = tempPos;
                }
            }
            // No candidate was close enough, so temp still holds its zero position: the bubble
            // pops and play returns to EQUIP.
            if (temp.pos == Vector2.zero)
            {
                RemoveByPop();
                Game.instance.SetState(enumState.EQUIP);
                return;
            }

            // The bubble lands exactly on the slot and takes its coordinates, which may end the
            // game, before RemoveProcess runs.
            transform.localPosition = temp.pos;
       
            SetProperties(temp.col, temp.row, temp.shift);
            Game.instance.scriptBubble.RemoveProcess(gameObject);
        }

        /// <summary>
        /// Logs each candidate position in the list.
        /// </summary>
        void CheckList(System.Collections.ArrayList _list)
        {
            foreach (SNAP_INFO temp in _list)
            {
                Debug.Log("SNAP_INFO : " + temp.pos);
            }
        }

        public void SetRemovedPop()
        {
            // The guard makes UseItem and AddBubbleCount run only once for each bubble.
            if (mbRemoved)
                return;
            mbRemoved = true;
            Game.instance.UseItem(type, transform.localPosition, false);
            DataManager.Instance.AddBubbleCount(type);
            RemoveByPop();
        }

        public void RemoveByPop()
        {
            // Instantiate treats the local position as a world position, but SetParent with false
            // keeps the local values, so the explosion ends up at the bubble's spot under the same
            // parent.
            GameObject particle = Instantiate(pfExplosion, transform.localPosition, Quaternion.identity);
            particle.transform.SetParent(transform.parent, false);
            // Kinds at or after item_time in the enum play the explosion sound, so this
            // depends on the enum's declaration order.
            particle.GetComponent<TimedDestroy>().SetSound(type >= enumBubbleKind.item_time);
            // Destroy takes effect only later in the frame, so the collider is turned off first to
            // stop further contacts.
            GetComponent<CircleCollider2D>().enabled = false;
            Destroy(this.gameObject);
        }

        public void SetRemoved()
        {
            if (mbRemoved)
                return;
            mbRemoved = true;
            // A pumpkin is still counted but does not trigger UseItem.
            if (type != enumBubbleKind.item_pumpkin)
            {
                Game.instance.UseItem(type, transform.localPosition, false);
            }

            DataManager.Instance.AddBubbleCount(type);
            DelayRemove();
        }

        public void DelayRemove()
        {
            // The bubble turns dynamic with no collider, so it drops through the grid. It gets a
            // random impulse of -2 to 3 in x and 3 to 4 in y, falls under gravity, and explodes
            // after 1 second.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            GetComponent<CircleCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-2f, 3f), Random.Range(3f, 4f)), ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().gravityScale = 1.0f;
            Invoke("RemoveWithParticle", 1.0f);
        }

        /// <summary>
        /// The same explosion as RemoveByPop; DelayRemove has already turned the collider off.
        /// </summary>
        void RemoveWithParticle()
        {
            GameObject particle = Instantiate(pfExplosion, transform.localPosition, Quaternion.identity);
            particle.transform.SetParent(transform.parent, false);
            particle.GetComponent<TimedDestroy>().SetSound(type >= enumBubbleKind.item_time);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// A hop of 0.3 up and up to 0.2 sideways, in world space over 0.1 s, after which Comback
        /// springs it back.
        /// </summary>
        public void SetWaveWithForce()
        {
            originalPos = transform.position;
            Vector3 pos = new Vector3(transform.position.x + Random.Range(-0.2f, 0.2f), transform.position.y + 0.3f, 0.0f);
            LeanTween.move(this.gameObject, pos, 0.1f).setOnComplete(Comback).setEase(LeanTweenType.easeInQuad);
        }

        /// <summary>
        /// Slides in local space to _pos over 0.4 s; the recorded originalPos is not used to bring
        /// it back here.
        /// </summary>
        public void SetGatherEffect(Vector3 _pos)
        {
            originalPos = transform.position;
            LeanTween.moveLocal(this.gameObject, _pos, 0.4f).setEase(LeanTweenType.easeOutCirc);
        }

        public void TweenShake()
        {
            // A small shake around the Y axis, repeated 3 times, with its id kept for
            // TweenShakeStop.
            miShakeId = LeanTween.rotateAround(this.gameObject, Vector3.up, 1.0f, 0.2f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(3).id;
        }

        public void TweenShakeStop()
        {
            // This starts a new endless shake and cancels it by its own id, then cancels the shake
            // that TweenShake started.
            var id = LeanTween.rotateAround(this.gameObject, Vector3.up, 1.0f, 0.2f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(-1).id;

            LeanTween.cancel(this.gameObject, id, false);
            LeanTween.cancel(this.gameObject, miShakeId, false);
        }

        public void Comback()
        {
            // Returns to the position recorded before the last wave or gather, with an elastic
            // ease over 0.4 s.
            LeanTween.move(this.gameObject, originalPos, 0.4f).setEase(LeanTweenType.easeOutElastic);
        }

        public void MoveDown()
        {
            // Moves one row down; the target y is 4.5 - row*INTERVAL_Y, so row 3 sits at 4.5 -
            // 3*INTERVAL_Y. mbShift is left unchanged.
            row += 1;
            LeanTween.moveLocalY(this.gameObject, 4.5f - (row * D.INTERVAL_Y), 0.05f);

            // The same depth limits as the snap path: rows 11 to 12 show the bat, and 13 or more
            // ends the game.
            if (row > 12) {
                Game.instance.SetState(enumState.END);
            } else if (row > 10) {
                Game.instance.ShowBat();
            }
        }
    }
}
