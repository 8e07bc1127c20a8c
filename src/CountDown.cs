/*
 * Shows a 3-2-1 count each time it is enabled, counting down once per second, and deactivates its
 * GameObject when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{

    public Text txtCount;
    int miCount;

    void OnEnable()
    {
        miCount = 3;
        txtCount.text = miCount.ToString();

        InvokeRepeating( "UpdateCount", 1f, 1f );
    }

    void UpdateCount()
    {
        miCount--;

        if (miCount <= 0)
        {
            CancelInvoke("UpdateCount");
            gameObject.SetActive(false);
        }

        txtCount.text = miCount.ToString();
    }
}
