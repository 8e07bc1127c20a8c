/*
 * Forwards toast, dialog, alarm and settings requests to one Java plug-in object through Unity's
 * Android bridge. Init must run first: it takes the current activity from UnityPlayer and builds
 * the plug-in with it, and every other method calls into mPlugin by Java method name. Alarms carry
 * request codes, so RemoveAlarm can refer to them by the same code.
 */
using UnityEngine;

/// <summary>
/// Passes UModule's native calls (toasts, dialogs, alarms, settings) through the Android bridge to
/// the app's native plug-in class.
/// </summary>
public class NativeMgr : MonoBehaviour
{
    private const string PLUGIN_CLASS = MyConst.PACKAGE_NAME + ".NativePlugin";

    // 알람 요청 코드
    public const int ALARM_DAILY = 107;
    /// <summary>
    /// These codes differ from each other and from HeartManager.ALARM_HEART, which is 103.
    /// </summary>
    public const int ALARM_THREE_DAYS = 104;
    /// <summary>
    /// 60 * 60 * 24 * 3 = 259200 seconds.
    /// </summary>
    private const int SECONDS_THREE_DAYS = 60 * 60 * 24 * 3;

    private AndroidJavaObject mActivity = null;
    private AndroidJavaObject mPlugin = null;

    public void Init()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The plug-in is constructed with the activity as its only argument.
        mPlugin = new AndroidJavaObject(PLUGIN_CLASS, mActivity);
    }

    public void ShowToast(string _msg)
    {
        ShowToast(_msg, C.LENGTH_SHORT);
    }

    public void ShowToast(string _msg, int _length)
    {
        mPlugin.Call("showToast", _msg, _length);
    }

    public void ShowToastTop(string _msg, int _length)
    {
        mPlugin.Call("showToastTop", _msg, _length);
    }

    public void ShowDialog(string _title, string _message, string _yesbutton, string _nobutton, string _target, string _method)
    {
        mPlugin.Call("showDialog", _title, _message, _yesbutton, _nobutton, _target, _method);
    }

    public void ShowMessage(string _title, string _message, string _yesbutton, string _target, string _method)
    {
        mPlugin.Call("showMessage", _title, _message, _yesbutton, _target, _method);
    }

    public void SetAlarmRepeatDaily(string _msg, long _interval)
    {
        // Repeating alarms always use request code ALARM_DAILY, and the interval is passed as a
        // long.
        mPlugin.Call("setAlarmRepeat", _msg, ALARM_DAILY, _interval);
    }

    public void SetAlarmThreeDays(string _msg)
    {
        SetAlarm(_msg, ALARM_THREE_DAYS, SECONDS_THREE_DAYS);
    }

    public void SetAlarm(string _msg, int _reqCode, int _seconds)
    {
        mPlugin.Call("setAlarm", _msg, _reqCode, _seconds);
    }

    public void RemoveAlarm(int _reqCode)
    {
        mPlugin.Call("removeAlarm", _reqCode);
    }

    public void RemoveAlarm(params int[] list)
    {
        // Each code is removed in the order given; a call with no codes removes nothing.
        foreach (int reqCode in list)
        {
            RemoveAlarm(reqCode);
        }
    }

    public bool GetSettingAutoTime()
    {
        return mPlugin.Call<bool>("getSettingAutoTime");
    }
}
