/*
 * Runs a menu scene whose buttons open MyGoogle's saved-game load or save flow or the leaderboard,
 * or return to the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HistoryManager : MonoBehaviour
{
    public Text txtStart;
    public GameObject[] images;
    public Text[] arrayTextHistory;

    public GameObject popSavedGameForLoad;
    public GameObject popSavedGameForSave;

	void Start ()
    {
        SetText();
	}

    private void SetText()
    {
    }

    public void BtnLoad()
    {
        MyGoogle.Instance.UpdateTotalPlayTimeMinutes();
        // The callback is named by a string here and in BtnSave, so renaming ShowSavedPopup or
        // ShowSavedPopupForSave means changing these literals too.
        MyGoogle.Instance.OpenForLoad(this.gameObject, "ShowSavedPopup");
    }

    public void ShowSavedPopup()
    {
        popSavedGameForLoad.SetActive(true);
    }

    public void BtnSave()
    {
        MyGoogle.Instance.OpenForSave(this.gameObject, "ShowSavedPopupForSave");
    }

    public void ShowSavedPopupForSave()
    {
        popSavedGameForSave.SetActive(true);
    }

    public void BtnRank()
    {
        MyGoogle.Instance.OpenLeaderBoard();
    }

    public void BtnExit()
    {
        // Loads by name, so a scene called Main must be in the build settings.
        SceneManager.LoadScene("Main");
    }
}
