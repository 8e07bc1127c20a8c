/*
 * Flashes a full-canvas red overlay behind this object and plays its AudioSource while an alert is
 * on. StartAlert builds the overlay on first use (Create) and reuses it afterwards (Restart). Both
 * paths start the IEBlink coroutine, which loops for as long as mbEnable stays true. StopAlert
 * clears that flag, stops the sound and fades out. Repeated Start or Stop calls add nothing,
 * because each returns early when the flag already matches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Alert : MonoBehaviour
{
    const float alphaStart = 0.2f;
    const float timeFade = 0.5f;
    
    GameObject m_background;
    Color colorBack = Color.red;
    Image imgBack;

    bool mbEnable = false;

    public void StartAlert()
    {
        // The guard keeps a second StartAlert from stacking another blink coroutine and replaying
        // the sound.
        if (mbEnable) return;
        mbEnable = true;

        gameObject.SetActive(true);

        if (null == m_background)
        {
            Create();
        }
        else
        {
            Restart();
        }
    }

    void Create()
    {
        Texture2D m_Tex2D = new Texture2D(1, 1);
        m_Tex2D.SetPixel(0, 0, colorBack);
        m_Tex2D.Apply();

        m_background = new GameObject("AlertBackground");
        imgBack = m_background.AddComponent<Image>() as Image;
        Rect rect = new Rect(0, 0, m_Tex2D.width, m_Tex2D.height);
        // A 1x1 texture at one pixel per unit gives a one-unit sprite; the RectTransform size set
        // below stretches it across the canvas.
        Sprite newSprite = Sprite.Create(m_Tex2D, rect, new Vector2(0.5f, 0.5f), 1);

        imgBack.material.mainTexture = m_Tex2D;
        imgBack.sprite = newSprite;
        imgBack.color = colorBack;
        imgBack.canvasRenderer.SetAlpha(alphaStart);
        // The overlay is not a raycast target, so taps pass through it to the UI beneath.
        imgBack.raycastTarget = false;

        GameObject CanvasMain = GameObject.Find("Canvas");
        m_background.transform.localScale = new Vector3(1, 1, 1);
        m_background.GetComponent<RectTransform>().sizeDelta = CanvasMain.GetComponent<RectTransform>().sizeDelta;
        m_background.transform.SetParent(CanvasMain.transform, false);
        // The overlay takes this object's sibling index; when both sit under the canvas, that puts
        // the overlay directly before the alert, so it draws behind it.
        m_background.transform.SetSiblingIndex(transform.GetSiblingIndex());

        if (DataManager.mbEffect)
        {
            GetComponent<AudioSource>().Play();
        }

        StartCoroutine(IEBlink());
    }

    void Restart()
    {
        imgBack.canvasRenderer.SetAlpha(alphaStart);

        if (DataManager.mbEffect)
        {
            GetComponent<AudioSource>().Play();
        }

        StartCoroutine(IEBlink());
    }

    IEnumerator IEBlink()
    {
        // Each pass fades to 0 and then back to alphaStart, timeFade each way, for a 1 s cycle;
        // after StopAlert the loop ends at its next check.
        while(mbEnable)
        {
            imgBack.CrossFadeAlpha(0f, timeFade, false);
            yield return new WaitForSeconds(timeFade);
            imgBack.CrossFadeAlpha(alphaStart, timeFade, false);
            yield return new WaitForSeconds(timeFade);
        }
    }

    void FadeOut()
    {
        if (imgBack != null)
        {
            imgBack.CrossFadeAlpha(0f, timeFade, false);
        }

        // Deactivating this object also stops any coroutine running on it, including IEBlink.
        gameObject.SetActive(false);
    }

    public void StopAlert()
    {
        if (!mbEnable) return;

        if (GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }

        mbEnable = false;
        FadeOut();
    }
}
