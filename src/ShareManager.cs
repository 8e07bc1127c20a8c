/* Send Share by Android */
/* ShareFileName를 Intent에서 파일명으로 사용가능 */
/* 파일명을 screenshot.png를 사용 (for capture) */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Shares the store link or a saved screenshot through the Android share chooser.
/// </summary>
public class ShareManager : MonoBehaviour
{
    /// <summary>
    /// Every share method writes into this one Intent; the text shares remove the image stream that
    /// an earlier capture share put on it. Both statics are null until Init runs.
    /// </summary>
    static AndroidJavaObject objIntent;
    static AndroidJavaClass classIntent = null;
    private string ShareFileName = "screenshot.png";

    public void Init()
    {
        classIntent = new AndroidJavaClass("android.content.Intent");
        objIntent = new AndroidJavaObject("android.content.Intent");
    }

    public void SendShare()
    {
        // Used only to reach the static Intent.createChooser; its own contents are never set.
        AndroidJavaObject uriobj = new AndroidJavaObject("android.content.Intent");
        objIntent.Call<AndroidJavaObject>("setAction", classIntent.GetStatic<string>("ACTION_SEND"));
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_SUBJECT"), "Bubble Witch PangPang");
        objIntent.Call("removeExtra", classIntent.GetStatic<string>("EXTRA_STREAM"));
        objIntent.Call<AndroidJavaObject>("setType", "text/plain");
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=kr.lannonia.bubblewitchpang");
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jchooser = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        jchooser.Call("startActivity", uriobj.CallStatic<AndroidJavaObject>("createChooser", objIntent, "Bubble Witch PangPang"));
    }

    public void SendShare(string _subject, string _extraText)
    {
        AndroidJavaObject uriobj = new AndroidJavaObject("android.content.Intent");
        objIntent.Call<AndroidJavaObject>("setAction", classIntent.GetStatic<string>("ACTION_SEND"));
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_SUBJECT"), _subject);
        objIntent.Call("removeExtra", classIntent.GetStatic<string>("EXTRA_STREAM"));
        objIntent.Call<AndroidJavaObject>("setType", "text/plain");
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_TEXT"), _extraText);
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jchooser = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        jchooser.Call("startActivity", uriobj.CallStatic<AndroidJavaObject>("createChooser", objIntent, _subject));
    }

    public void SendShareCaptureNoRecord()
    {
        SendShareCapture("https://play.google.com/store/apps/details?id=kr.lannonia.bubblewitchpang");
    }

    public void SendShareCaptureWithRecord()
    {
        SendShareCapture("'Amazing game !! play with me ~^^\nhttps://play.google.com/store/apps/details?id=kr.lannonia.bubblewitchpang");
    }

    public void SendShareCapture(string _msg)
    {
        // CaptureScreen saves a bare file name, which Unity places under the persistent data path
        // on mobile, so both sides must use the same name.
        string filePath = Path.Combine(Application.persistentDataPath, ShareFileName);

        // Without a file nothing is shared; the player only sees a toast.
        if (File.Exists(filePath) == false)
        {
            UModule.instance.ShowToast("There is no captured image.");
            return;
        }

        AndroidJavaObject uriobj = new AndroidJavaObject("android.content.Intent");

        AndroidJavaObject imageFile = new AndroidJavaObject("java.io.File", filePath);
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", imageFile);

        objIntent.Call<AndroidJavaObject>("setAction", classIntent.GetStatic<string>("ACTION_SEND"));
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_SUBJECT"), "'Amazing game !! play with me ~^^\n");
        objIntent.Call<AndroidJavaObject>("setType", "text/plain");
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_TEXT"), _msg);
        objIntent.Call<AndroidJavaObject>("putExtra", classIntent.GetStatic<string>("EXTRA_STREAM"), uriObject);
        // This replaces the earlier text/plain type, so the chooser offers apps that accept PNG
        // images.
        objIntent.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jchooser = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        jchooser.Call("startActivity", uriobj.CallStatic<AndroidJavaObject>("createChooser", objIntent, "'Amazing game !! play with me ~^^\n"));
    }

    /// <summary>
    /// Unity writes the file at the end of the frame, so a share in the same frame may not find it
    /// yet.
    /// </summary>
    public void CaptureScreen(string _name)
    {
        try
        {
            ScreenCapture.CaptureScreenshot(_name);
        }
        catch (IOException ex)
        {
            // Errors are only logged; callers get no sign that the capture failed.
            Debug.Log("Exception : " + ex.Message);
        }
    }

    public void CaptureScreen()
    {
        CaptureScreen(ShareFileName);
    }
}
