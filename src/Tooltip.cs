/*
 * Writes the tooltip's current and target counts from DataManager into txtRemain once at start,
 * for example "x 2 / 5".
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour
{
    public Image imgColor;
    public Image imgPattern;
    
    public Text txtRemain;

    void Start()
    {
        Init();
    }

    void Init()
    {
        txtRemain.text = string.Format("x {0} / {1}", DataManager.miTooltipCurrentCount, DataManager.miTooltipTargetCount);
    }
}
