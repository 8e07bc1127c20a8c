using UnityEngine;

/// <summary>
/// Base for ad modules. Every member does nothing or returns false until a subclass overrides it.
/// </summary>
public class BaseModule
{
    /// <summary>
    /// Init is virtual. An override runs here, before the derived constructor body and after only
    /// the field initializers.
    /// </summary>
    public BaseModule()
    {
        Init();
    }

    //Do not call base
    public virtual void Init()
    {
    }

    //Do not call base
    public virtual void Load()
    {
    }

    //Call base!!
    public virtual bool IsReady()
    {
        return false;
    }

    //Do not call base
    public virtual void Show()
    {
    }

    //Call base!!
    public virtual void LoadVideo()
    {
    }

    //Call base!!
    public virtual bool IsReadyVideo()
    {
        return false;
    }

    public virtual bool IsReadyByZoneId(int _id)
    {
        return false;
    }

    public virtual void ShowVideo()
    {
    }

    //Call base!!
    public virtual void ShowVideoByZoneId(int _id)
    {
    }

    public virtual void Clear()
    {
    }

    #region CAULY_NATIVE_AD

    public virtual void ShowCaulyNativeAD(string callbackTarget, string callbackMethod)
    {
    }

    #endregion
}
