/*
 * Handles aiming while the state is TARGETING. While the mouse button is held above y = -3.2, the
 * aimer turns toward the pointer, clamps its tilt and draws a predicted path; on release it shoots
 * along transform.up through Game.Shoot. The path comes from a circle cast against layers 8 and 9,
 * which places the ghost image where the bubble would stop, followed by a ray against layer 8 for
 * a second segment. Two DotLiners draw the two segments. In any other state, or below that line,
 * the path and the ghost are hidden every frame.
 */
using UnityEngine;


namespace halloween
{
    [RequireComponent(typeof(LineRenderer))]
    public class Liner : MonoBehaviour
    {
        /// <summary>
        /// Lowest y allowed for the aim vector, so aiming sideways or downward still points
        /// slightly up; for example, an offset of (3, -1) becomes (3, 0.4).
        /// </summary>
        const float MIN_DIR_Y = 0.4f;
        /// <summary>
        /// Radius of the swept circle used for path prediction, and the half-length of the marker
        /// line in ShowDebug.
        /// </summary>
        const float COLLIDER_RADIUS = 0.3f;

        Vector2 mouseDir;
        Vector2 mousePos;
        Vector2 mousePosBefore;

        public Transform objParticle1;
        public Transform objParticle2;

        Transform curTransform;

        public GameObject objGhost;

        public Transform p1;
        public Transform p2;

        public DotLiner dotLiner1;
        public DotLiner dotLiner2;

        public Vector2 firstPoint;
        public Vector2 secondPoint;

        /// <summary>
        /// Normal of the surface the circle cast last hit; HideDirections does not reset it.
        /// </summary>
        public Vector2 linerNormal = Vector2.zero;

        void Awake()
        {
            Init();
        }

        void Init()
        {
            curTransform = GetComponent<Transform>();

            mousePosBefore = Vector2.zero;
            mousePos = Vector2.zero;
        }

        public void SetGhostImage(enumBubbleKind _kind)
        {
            objGhost.GetComponent<SpriteRenderer>().sprite = SpriteManager.instance.GetSpriteByType(_kind);
        }

        void Update()
        {

            if (Game.instance.State != enumState.TARGETING)
            {
                HideDirections();
                return;
            }

            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Below y = -3.2 input is ignored, including button release, so no shot can fire from
            // there.
            if (mousePos.y < -3.2f)
            {
                HideDirections();
                return;
            }

            InputForEditor();
        }

        void InputForEditor()
        {

            if (Input.GetMouseButton(0))
            {
                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                mouseDir = mousePos - (Vector2)transform.position;
                mouseDir = new Vector2(mouseDir.x, mouseDir.y < MIN_DIR_Y ? MIN_DIR_Y : mouseDir.y);

                // LookRotation with forward as Z turns the 2D up axis toward mouseDir, so
                // transform.up points at the pointer before clamping.
                transform.rotation = Quaternion.LookRotation(Vector3.forward, mouseDir);
                objParticle1.rotation = Quaternion.LookRotation(Vector3.forward, mouseDir);
                objParticle2.rotation = Quaternion.LookRotation(Vector3.forward, mouseDir);

                mousePosBefore = mousePos;

                ClampRotation();

                DrawDirections();
            }
            else
            {
                HideDirections();

                if (Input.GetMouseButtonUp(0))
                {
                    mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    mouseDir = mousePos - (Vector2)transform.position;
                    mouseDir = new Vector2(mouseDir.x, mouseDir.y < MIN_DIR_Y ? MIN_DIR_Y : mouseDir.y);
                    mouseDir = mouseDir.normalized;

                    // The shot direction is transform.up, the clamped aim left over from the last
                    // frame the button was held.
                    Game.instance.Shoot(transform.up);

                    HideDirections();
                }
            }

        }

        void ClampRotation()
        {
            // A Z angle of 0 means straight up. Angles below 180 are clamped to 0..85 and the rest
            // to 275..360, keeping the aim within 85 degrees of vertical; for example, 100 becomes
            // 85 and 200 becomes 275.
            Vector3 localRotation = transform.eulerAngles;
            
            if (localRotation.z < 180)
                localRotation.z = Mathf.Clamp(localRotation.z, 0, 85);
            else
                localRotation.z = Mathf.Clamp(localRotation.z, 275, 360);

            transform.eulerAngles = localRotation;
        }

        void DrawDirections()
        {
            RaycastHit2D hit;
            Vector2 FirstPoint = Vector2.zero;

            // Layers 8 and 9 both stop the circle cast, but only layer 8 stops the second ray.
            int layerMaskWall = (1 << 8) | (1 << 9);


            // The assignment inside the condition both stores and tests the hit. FirstPoint is the
            // circle's centre at contact, not the contact point itself, which places the ghost
            // where the bubble would rest.
            if (hit = Physics2D.CircleCast(curTransform.localPosition, COLLIDER_RADIUS, transform.up, Mathf.Infinity, layerMaskWall))
            {
                FirstPoint = (Vector2)curTransform.localPosition + (Vector2)transform.up * hit.distance;
                objGhost.transform.localPosition = FirstPoint;
                objGhost.SetActive(true);

                Debug.DrawRay(objGhost.transform.localPosition, hit.normal);
                ShowDebug(hit);

                linerNormal = hit.normal;

            }

            // A zero FirstPoint means the cast hit nothing, and both dotted lines are hidden.
            if (Vector2.zero != FirstPoint)
            {
                RaycastHit2D secondHit;
                int layerMaskEmpty = (1 << 8);
                secondHit = Physics2D.Raycast(FirstPoint, transform.up, Mathf.Infinity, layerMaskEmpty);

                dotLiner1.StartDraw(curTransform.position, FirstPoint);

                // The second segment is drawn only when the ray hit something and the first hit
                // carries the Wall tag. It continues along transform.up from the contact centre.
                if (Vector2.zero != secondHit.point)
                {
                    
                    if( hit.collider.tag.Equals("Wall") ) 
                    {
                        dotLiner2.StartDraw(FirstPoint, secondHit.point);
                    }
                    else
                    {
                        dotLiner2.StopDraw();
                    }
                }
                else
                {
                    dotLiner2.StopDraw();
                }

            }
            else
            {
                dotLiner1.StopDraw();
                dotLiner2.StopDraw();
            }

        }

        void ForecastBall()
        {
            RaycastHit2D hit = Physics2D.CircleCast(curTransform.position, COLLIDER_RADIUS, mouseDir);
            

            if (hit)
            {
                Vector2 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - curTransform.position;
                dir.Normalize();
                objGhost.transform.position = (Vector2)curTransform.position + dir * hit.distance;

                Debug.DrawRay(objGhost.transform.position, hit.normal);
            }
        }

        /// <summary>
        /// Game calls this on ITEM_MAKE, PAUSE and END. Unlike HideDirections, it leaves firstPoint
        /// and secondPoint unchanged.
        /// </summary>
        public void HideLine()
        {
            objGhost.SetActive(false);
            dotLiner1.StopDraw();
            dotLiner2.StopDraw();
        }

        /// <summary>
        /// Only activates the GameObject; the path itself appears on the next frame in TARGETING
        /// with the button held.
        /// </summary>
        public void ShowLine()
        {
            gameObject.SetActive(true);
        }

        void HideDirections()
        {
            firstPoint = Vector2.zero;
            secondPoint = Vector2.zero;

            dotLiner1.StopDraw();
            dotLiner2.StopDraw();

            objGhost.SetActive(false);
        }

        /// <summary>
        /// Places p1 and p2 on the tangent through the hit point, COLLIDER_RADIUS to either side.
        /// Crossing the normal with forward gives the perpendicular; for example, a normal of (1,
        /// 0) gives the direction (0, -1).
        /// </summary>
        void ShowDebug(RaycastHit2D hit)
        {
            Debug.DrawRay(hit.point, hit.normal);

            Vector3 res = Vector3.Cross(hit.normal, Vector3.forward);
            Vector2 dir = new Vector2(res.x, res.y);

            dir.Normalize();

            Vector2 pos1 = dir * COLLIDER_RADIUS + (Vector2)hit.point;
            Vector2 pos2 = -dir * COLLIDER_RADIUS + (Vector2)hit.point;

            p1.position = pos1;
            p2.position = pos2;

            Debug.DrawLine(pos1, pos2);
        }

    }
}
