/*
 * Popup that shows wealth, level and play time from MyGoogle's loaded saved game, and lets the
 * player apply it or close the popup; it survives scene loads and only hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopSavedGame : MonoBehaviour {
    public Text txtDataInfo;
    public Text txtSavedDate;
    public Text txtQuestion;
    public Text txtBtnCancel;
    public Text txtBtnOk;

	void Awake () {
        DontDestroyOnLoad (gameObject);
    }
	
	void OnEnable () {
        SetText ();
	}

    /// <summary>
    /// Filled on every showing, so the popup shows the saved game last read.
    /// </summary>
    void SetText() {
        txtDataInfo.text = string.Format("재산: {0}\n레벨: {1}", MyGoogle.Instance.pData.userWealth, MyGoogle.Instance.pData.userLevel);
        txtSavedDate.text = "플레이시간: " + MyGoogle.Instance.strPlayTime;
    }

    public void BtnCancel() {
        gameObject.SetActive (false);
    }

    public void BtnOk() {
        // The replacement is requested before the popup hides.
        MyGoogle.Instance.ReplaceDataBySavedGames ();
        gameObject.SetActive (false);
    }
}
