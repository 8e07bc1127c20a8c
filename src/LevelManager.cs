/*
 * Awake stores the latest instance in a static field; Start runs QuestManager's stay-time check
 * before filling the three counters, and SetText rereads DataManager so it can refresh them later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Level screen: shows the hearts, coins and spins.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance = null;

    public Text txtHeart;
    public Text txtCoin;
    public Text txtSpin;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        QuestManager.Instance.CheckStayTime();
        SetText();
    }

    public void SetText()
    {
        txtHeart.text = DataManager.miHeart.ToString();
        txtCoin.text = DataManager.miCoin.ToString();
        txtSpin.text = DataManager.Instance.GetItemByKind(enumBubbleKind.item_wheel).amount.ToString();
    }
}
