using UnityEngine;

namespace halloween
{
    /// <summary>
    /// The pop particle: removes its object after mfTime, playing its sound if asked.
    /// </summary>
    public class TimedDestroy : MonoBehaviour
    {
        public float mfTime = 1f;

        void Start()
        {
            Destroy(gameObject, mfTime);
        }

        public void SetSound(bool _play)
        {
            if (_play && DataManager.mbEffect)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
