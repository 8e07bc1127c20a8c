/*
 * Rises along its own up axis at 5 units per second. Any bubble it touches is removed through
 * RemoveByGhost, and on reaching the Top trigger it reports to the spawner and destroys itself 0.1
 * s later.
 */
using UnityEngine;

namespace halloween
{
    public class Ghost : MonoBehaviour
    {

        float mfSpeedY = 5f;

        void Update()
        {

            transform.Translate(Vector3.up * Time.deltaTime * mfSpeedY, Space.Self);

        }

        void OnTriggerEnter2D(Collider2D other)
        {

            if (other.CompareTag("Bubble"))
            {
                other.GetComponent<Bubble>().RemoveByGhost();
            }
            else if (other.CompareTag("Top"))
            {
                Game.instance.scriptBubble.ReduceEraserCount(gameObject);
                Destroy(gameObject, 0.1f);
            }
        }
    }
}
