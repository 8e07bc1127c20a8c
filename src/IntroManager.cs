/*
 * Plays a scripted intro over a black fade and then loads the Title scene. OnEnable calls FadeIn,
 * which lays a black overlay on "CanvasMiddle", fades it out over 2 s and after 1 s calls Init to
 * start IEScenario. The coroutine reads strScenario as three-character steps. It runs each step
 * through DoAction and then waits GetInterval seconds for that step's letter. ButtonSkip stops the
 * coroutine and calls FadeOut, which darkens the overlay created by FadeIn and loads Title 0.6 s
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    #region UI
    private GameObject m_background;
    public Color backgroundColor = new Color(0f, 0f, 0f, 1f);
    public float destroyTime = 0.5f;

    public GameObject objDialog;
    public Text txtDialog;
    public Image imgIcon;
    public Sprite[] sprIcons;
    public Monster[] scriptMonster;
    #endregion

    readonly string[] strDialog = new string[] {
        "Guys, girls. Did you hear that?",               // 0
        "…?",                                       // 1
        "A magical school that will be held every 100 years will be held today!",        // 2
        "Oh, great magical school",   // 3
        "It is said that every time it is opened, the witch is discharged!",             // 4
        "I heard that it is very difficult. Ha. ha. ha.", // 5
        "school… Nope… Well… .",                    // 6
        "It will be fun",                         // 7
        "Yes, I knew it. So I brought a magic school curriculum for you guys. Let's see ...",      //8
        "The first test is ... Classic bubble? Sounds like blowing down a bubble? Uh, guys, girls? Where? Are you going to bubble practice?",      //9
        "Best witch, it is me. not that right?",        //10
        "Hue. Well ~?"                                  //11
    };

  
    int idxString;
    string[] arrayScene;
    /// <summary>
    /// Each step is one action letter and a two-digit index; for example, "C00" shows
    /// scriptMonster[0]. The length must be a multiple of three, or the Substring and int.Parse
    /// calls throw.
    /// </summary>
    string strScenario = "C00C01C02C04C06C07C05C03C08E00D00E01D01E00D02E02D03E03D04E04D05E05D06E06D07E00D08E07E00D09F08F03F05F07F06F04F02E08D10F01E00D11F00O00";
    Coroutine scenarioRoutine;

    void OnEnable()
    {
        FadeIn();
    }

    void Init()
    {
        scenarioRoutine = StartCoroutine(IEScenario());
    }

    IEnumerator IEScenario()
    {
        string strParse = string.Empty;
        string action = string.Empty;
        int number = 0;
        
        strParse = strScenario;
        // i is advanced inside the body by three per step: one for the letter and two for the
        // number.
        for (int i = 0; i < strParse.Length;)
        {
            action = strParse.Substring(i, 1);
            i++;
            number = int.Parse(strParse.Substring(i, 2));
            i += 2;

            DoAction(action, number);
            // The wait uses the same letter as the action, so a "D" step holds its line for 2.5 s
            // before the next step runs.
            yield return new WaitForSeconds(GetInterval(action));
        }
    }

    public void DoAction(string _action, int _num)
    {
        if (string.Equals(_action, "C"))
        {
            // C and F index scriptMonster, E indexes sprIcons and D indexes strDialog; an index
            // past the array end throws and ends the coroutine.
            scriptMonster[_num].ShowChar();
        }
        else if (string.Equals(_action, "E"))
        {
            objDialog.SetActive(true);
            imgIcon.sprite = sprIcons[_num];
        }
        else if (string.Equals(_action, "D"))
        {
            txtDialog.text = strDialog[_num];
            // The text is cleared after the same 2.5 s the scenario waits, so the line disappears
            // as the next step starts.
            Invoke("HideDialog", GetInterval(_action));
        }
        else if (string.Equals(_action, "F"))
        {
            scriptMonster[_num].HideChar();
        }
        else if (string.Equals(_action, "O"))
        {
            // "O" ends the intro by loading Title directly, without FadeOut.
            SceneManager.LoadScene("Title");
        }
    }

    void HideDialog()
    {
        txtDialog.text = string.Empty;
    }

    float GetInterval(string _action)
    {
        if (string.Equals(_action, "C"))
        {
            return 0.5f;
        }
        else if (string.Equals(_action, "E"))
        {
            return 0.3f;
        }
        else if (string.Equals(_action, "D"))
        {
            return 2.5f;
        }
        else if (string.Equals(_action, "F"))
        {
            return 0.5f;
        }

        // "O" and any unknown letter fall through to 1 s.
        return 1f;
    }

    public void ButtonSkip()
    {
        if (scenarioRoutine != null)
        {
            // scenarioRoutine stays null until Init runs, one second after FadeIn.
            StopCoroutine(scenarioRoutine);
        }
        FadeOut();
    }

    void FadeIn()
    {
        Texture2D tex2d = new Texture2D(1, 1);
        tex2d.SetPixel(0, 0, Color.black);
        tex2d.Apply();

        m_background = new GameObject("PopupBackground");
        Image imgBack = m_background.AddComponent<Image>() as Image;
        Rect rect = new Rect(0, 0, tex2d.width, tex2d.height);
        Sprite newSprite = Sprite.Create(tex2d, rect, new Vector2(0.5f, 0.5f), 1);

        imgBack.material.mainTexture = tex2d;
        imgBack.sprite = newSprite;
        imgBack.color = Color.black;
        imgBack.canvasRenderer.SetAlpha(1f);
        // The overlay starts fully opaque and fades to transparent over 2 s, revealing the scene
        // beneath.
        imgBack.CrossFadeAlpha(0f, 2f, false);

        GameObject CanvasMain = GameObject.Find("CanvasMiddle");
        m_background.transform.localScale = new Vector3(1, 1, 1);
        m_background.GetComponent<RectTransform>().sizeDelta = CanvasMain.GetComponent<RectTransform>().sizeDelta;
        m_background.transform.SetParent(CanvasMain.transform, false);
        m_background.transform.SetSiblingIndex(transform.GetSiblingIndex());
        // The scenario starts 1 s in, while the 2 s fade is still running.
        Invoke("Init", 1f);
    }

    void FadeOut()
    {
        Image imgBack = m_background.GetComponent<Image>();
        if (imgBack != null)
        {
            // The overlay fades back to opaque over 0.5 s; ChangeScene is invoked at 0.6 s, so the
            // screen is black before loading.
            imgBack.CrossFadeAlpha(1f, 0.5f, false);
        }

        Invoke("ChangeScene", 0.6f);
    }

    void ChangeScene()
    {
        SceneManager.LoadScene("Title");
    }
}
