using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message on screen for a while, then hides it; kept across scenes.
/// </summary>
public class ToastManager : MonoBehaviour
{
    private const float TIME_SHOW = 2f;

    public static ToastManager instance = null;

    public GameObject objToast;
    public Text txtToast;

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }
        else if (this != instance)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public void ShowToast(string _msg)
    {
        txtToast.text = _msg;
        objToast.SetActive(true);

        CancelInvoke("HideToast");
        Invoke("HideToast", TIME_SHOW);
    }

    void HideToast()
    {
        objToast.SetActive(false);
    }
}
