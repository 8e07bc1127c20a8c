/*
 * Keeps a single persistent object that shows a Unity Ads rewarded video for
 * MyConst.UNITY_PLACEMENTID and turns the result into a DataManager reward or failure; callers
 * check IsReadyVideo before ShowVideo.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADInfo : MonoBehaviour
{
    public static ADInfo Instance = null;

    void Awake()
    {
        if (null == Instance)
        {
            Instance = this;
        }
        else if (this != Instance)
        {
            // A later copy destroys its own object, so the first Instance stays in place.
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public bool IsReadyVideo()
    {
        return Advertisement.IsReady(MyConst.UNITY_PLACEMENTID);
    }

    public void ShowVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show(MyConst.UNITY_PLACEMENTID, options);
    }

    void HandleShowResult(ShowResult result)
    {
        // Skipped and Failed both lead to FailReward, so a reward needs a fully watched video.
        if (result == ShowResult.Finished)
        {
            DataManager.Instance.GiveReward();
        }
        else if (result == ShowResult.Skipped)
        {
            DataManager.Instance.FailReward();
        }
        else if (result == ShowResult.Failed)
        {
            DataManager.Instance.FailReward();
        }
    }

    public void FastExit()
    {
        Application.Quit();
    }
}
