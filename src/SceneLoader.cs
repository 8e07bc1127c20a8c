/*
 * Each time it is enabled, it picks Intro on the first run and Title afterwards, records the flag
 * through DataManager, and then loads that scene in the background. A fill image and a percent
 * label track the progress, and the scene is switched only once loading is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public string FIRST_SCENE_NAME = "Title";
    AsyncOperation asyncOper = null;

    public Image imgProgress;
    public Text txtLoading;

    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        if (false == DataManager.mbIntro)
        {
            FIRST_SCENE_NAME = "Intro";

            DataManager.mbIntro = true;
            DataManager.Instance.Save();
        }
        else
        {
            FIRST_SCENE_NAME = "Title";
        }

        txtLoading.text = "0%";
        StartCoroutine(IELoadLevelWithRealProgress());
    }

    IEnumerator IELoadLevelWithRealProgress()
    {
        yield return new WaitForSeconds(1f);

        asyncOper = SceneManager.LoadSceneAsync(FIRST_SCENE_NAME);
        // With activation held back, progress stops at 0.9, so the loop below waits for 0.9 rather
        // than 1.
        asyncOper.allowSceneActivation = false;

        while (asyncOper.progress < 0.9f)
        {
            imgProgress.fillAmount = asyncOper.progress;
            // Example: a progress of 0.456 gives a fill of 0.456 and shows 46%.
            txtLoading.text = string.Format("{0}%", Mathf.RoundToInt(100 * asyncOper.progress));
            yield return null;
        }

        imgProgress.fillAmount = 1f;
        txtLoading.text = "100%";

        yield return new WaitForSeconds(0.2f);

        asyncOper.allowSceneActivation = true;
    }
}
