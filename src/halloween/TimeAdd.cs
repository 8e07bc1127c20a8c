/*
 * Moves this object to D.POS_TIME_TEXT over 0.5 s, then calls Game.instance.AddTime and destroys
 * itself.
 */
using UnityEngine;

namespace halloween
{
    public class TimeAdd : MonoBehaviour
    {
        void Awake()
        {
            LeanTween.moveLocal(gameObject, D.POS_TIME_TEXT, 0.5f).setOnComplete(() => { AddTime(); });
        }

        void AddTime()
        {
            Game.instance.AddTime();
            Destroy(gameObject);
        }
    }
}
