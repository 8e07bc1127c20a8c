using UnityEngine;

namespace halloween
{
    /// <summary>
    /// Shows the frost over the board while the snow item lasts.
    /// </summary>
    public class FrostEffect : MonoBehaviour
    {
        public GameObject objFrost;

        public void StartFrozen(float _seconds)
        {
            objFrost.SetActive(true);

            CancelInvoke("StopFrozen");
            Invoke("StopFrozen", _seconds);
        }

        public void StopFrozen()
        {
            CancelInvoke("StopFrozen");
            objFrost.SetActive(false);
        }
    }
}
