/*
 * Shows the play time held by MyGoogle beside the local total, and on OK asks MyGoogle to save
 * before hiding; the object persists across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleSavedGameSave : MonoBehaviour
{
    public Text txtPlayTime;
    public Text txtPlayTimeLocal;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnEnable()
    {
        // Runs on every showing, so reopening the popup shows the current play times.
        SetText();
    }

    private void SetText()
    {
        txtPlayTime.text = string.Format("총 놀이 시간 {0}", MyGoogle.Instance.strPlayTime);
        // The local minutes are split by integer division and remainder, so 125 minutes shows as 2
        // hours and 5 minutes.
        txtPlayTimeLocal.text = string.Format("총 놀이 시간 {0}", string.Format("{0}시간 {1}분",MyGoogle.Instance.GetTotalPlayMinutes()/60, MyGoogle.Instance.GetTotalPlayMinutes() % 60));
    }

    public void BtnCancel()
    {
        this.gameObject.SetActive(false);
    }

    public void BtnOk()
    {
        MyGoogle.Instance.ConfirmSave();
        this.gameObject.SetActive(false);
    }
}
