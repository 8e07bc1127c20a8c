/*
 * Shows a wheel spin's outcome by activating the objItems entry indexed by the enumWheelItem
 * value, plus a fail or success marker, then deactivates itself. With _random false the result
 * appears at once and Disappear is scheduled 1.5 seconds later. With _random true a coroutine
 * first flashes through the items before showing the chosen one with the success and bonus-spin
 * markers. Init clears every marker first, so a reused instance does not keep the previous result.
 */
using UnityEngine;
using System.Collections;

public class SpinResult : MonoBehaviour
{
    private const int RANDOM_MAX = 6;
    public GameObject[] objItems;
    public GameObject resultFail;
    public GameObject resultSuccess;
    public GameObject objBonusSpin;

    private enumWheelItem item;

    public void Init(enumWheelItem _item, bool _random)
    {
        item = _item;

        HideAll();
        resultFail.SetActive(false);
        resultSuccess.SetActive(false);
        objBonusSpin.SetActive(false);

        if (_random)
            StartCoroutine(IERandomBonus());
        else
        {
            objItems[(int)_item].SetActive(true);
            if (_item == enumWheelItem.blank)
                resultFail.SetActive(true);
            else
                resultSuccess.SetActive(true);
            // Disappear is called by name after 1.5 seconds.
            Invoke("Disappear", 1.5f);
        }
    }

    private IEnumerator IERandomBonus()
    {
        int count = 0;
        // RANDOM_MAX/2 gives 3 rounds of 6 items at 0.05 s each, about 0.9 s of flashing; objItems
        // needs at least 6 entries.
        while (count < RANDOM_MAX/2)
        {
            int i = 0;
            while(i < RANDOM_MAX)
            {
                HideAll();
                objItems[i].SetActive(true);
                yield return new WaitForSeconds(0.05f);
                i += 1;
            }
            count += 1;
        }

        HideAll();
        objItems[(int)item].SetActive(true);

        yield return new WaitForSeconds(0.5f);
        // This path shows the success marker whatever item was passed, blank included.
        resultSuccess.SetActive(true);
        objBonusSpin.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        Disappear();
    }

    private void HideAll()
    {
        foreach (GameObject o in objItems)
            o.SetActive(false);
    }

    private void Disappear()
    {
        gameObject.SetActive(false);
    }
}
