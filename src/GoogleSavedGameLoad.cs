/*
 * Backs a popup that survives scene loads: Cancel only hides it, and OK asks MyGoogle.Instance to
 * replace the current data with the saved game before hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleSavedGameLoad : MonoBehaviour
{
    public Text txtKing;
    public Text txtWealth;
    public Text txtPlayer;
    public Text txtRecord;
    public Text txtPlayTime;

    public Text txtKingLocal;
    public Text txtWealthLocal;
    public Text txtPlayerLocal;
    public Text txtRecordLocal;
    public Text txtPlayTimeLocal;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        SetText();
        SetTextLocal();
    }

    private void SetText()
    {

    }

    private void SetTextLocal()
    {

    }

    public void BtnCancel()
    {
        this.gameObject.SetActive(false);
    }

    public void BtnOk()
    {
        // The popup hides right after this call returns, whatever its outcome.
        MyGoogle.Instance.ReplaceDataBySavedGames();
        this.gameObject.SetActive(false);
    }
}
