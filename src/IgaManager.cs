/*
 * Starts the IGAWorks plugin and its session, sets the device ID as the user ID for cross
 * promotion, and ends or restarts the session as the app pauses and resumes. Nothing starts until
 * Init is called.
 */
using UnityEngine;
using IgaworksUnityAOS;

public class IgaManager : MonoBehaviour
{
    bool mbStarted = false;

    public void Init()
    {
        InitCommon();
        InitCrossPromotion();
    }

    private void InitCommon()
    {
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startApplication();
        IgaworksUnityPluginAOS.Common.startSession();

        // Lets a resume restart the session only after Init has run once.
        mbStarted = true;
    }

    private void InitCrossPromotion()
    {
        IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier);
        // Pressing play in a shown promotion hides it again.
        IgaworksUnityPluginAOS.OnPlayBtnClickListener = mOnPlayBtnClickListener;
    }

    public void ShowPromtion()
    {
        IgaworksUnityPluginAOS.Promotion.showAD(MyConst.IGA_ADSPACEKEY);
    }

    public void mOnPlayBtnClickListener()
    {
        IgaworksUnityPluginAOS.Promotion.hideAD();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            if (mbStarted)
            {
                IgaworksUnityPluginAOS.Common.startSession();
            }
        }
    }
}
