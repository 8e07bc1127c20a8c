using UnityEngine;

public class UModule : MonoBehaviour
{
    public static UModule instance = null;

    private IgaManager   mIgaWorks = null;
    private ShareManager mShare    = null;
    private NativeMgr    mNative   = null;

	private bool mbEnableNative = true;

    public GameObject objSceneLoader;

    void Awake()
    { 
        if( null == instance )
        {
            instance = this;
        }
        else if( this != instance )
        {
            Destroy(this.gameObject);
        }

        // Also runs on a duplicate being destroyed. Destroy only takes effect at the end of the
        // frame.
        DontDestroyOnLoad(this.gameObject);
    }

	void Start()
	{
		Init();
	}
    public void Init()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// 네이티브 기능 사용 여부 - Release 시에는 true
		mbEnableNative = false;

		// Overrides the line above, so native features are always enabled.
		mbEnableNative = true;

		if( mbEnableNative )
		{
			// IgaManager, ShareManager and NativeMgr must be on this same GameObject, or the Init
			// calls below throw NullReferenceException.
			mIgaWorks = this.GetComponent<IgaManager>();
			mShare    = this.GetComponent<ShareManager>();
			mNative   = this.GetComponent<NativeMgr>();

			mIgaWorks.Init();
			mShare.Init();
			mNative.Init();
		}

        // DataManager is loaded after native init and before CheckStatus activates the scene
        // loader.
        DataManager.Instance.Load();
        QuestManager.Instance.CheckQuest();

        this.CheckStatus();
    }

    private void CheckStatus()
    {
        if( !mbEnableNative )
        {
            // 네이티브 기술 미사용시 UModuleIga 컴포넌트는 그냥 넘어간다
            objSceneLoader.SetActive(true);
        }
        else
        {
            if( !MyUtil.CheckInternet() )
            {
                // 인내넷 연결이 되어있지 않으면 prmotion을 보여주지 않고 바로 앱 시작
                objSceneLoader.SetActive(true);
            }
            else
            {
                // 인터넷 연결이 되어 있으면 like 광고 표시
                mIgaWorks.ShowPromtion();

                // The scene loader is activated in every branch. The promotion call does not hold
                // it back.
                objSceneLoader.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 이그액션 like 광고 강제 표시 - 테스트가 아닌 정상 운영에서는 호출할 필요가 없다
    /// </summary>
    public void ShowPromtion()
    {
        mIgaWorks.ShowPromtion();
    }

    /// <summary>
	/// gui 에 toast를 표시한다
	/// </summary>
	/// <param name="_msg">Message.</param>
	public void ShowToast(string _msg)
	{
		// With native disabled, toasts are silently dropped.
		if( mbEnableNative )
		{
			mNative.ShowToast(_msg);
		}
	}

    public void ShowToast(string _msg, int _length)
    {
        if( mbEnableNative )
        {
            mNative.ShowToast(_msg, _length);
        }
    }


    public void ShowToastTop(string _msg, int _length)
    {
        if (mbEnableNative)
        {
            mNative.ShowToastTop(_msg, _length);
        }

    }


	/// <summary>
	/// gui 에 다이얼로그를 표시한다
	/// </summary>
	/// <param name="_title">다이얼로그 타이틀.</param>
	/// <param name="_message">메시지.</param>
	/// <param name="_yesbutton">"예" 버튼의 텍스트.</param>
	/// <param name="_nobutton">"아니오" 버튼의 텍스트.</param>
	/// <param name="_target">유니티에서 리턴받을 게임오브젝트의 이름.</param>
	/// <param name="_method">SendMessage로 호출할 함수의 이름</param>
	public void ShowDialog(string _title, string _message, string _yesbutton, string _nobutton, string _target, string _method)
	{
		if( mbEnableNative )
		{
			mNative.ShowDialog(_title, _message, _yesbutton, _nobutton, _target, _method);
		}
	}

	/// <summary>
	/// gui 에 메시지 상자를 표시한다.
	/// </summary>
	/// <param name="_title">다이얼로그 타이틀.</param>
	/// <param name="_message">메시지.</param>
	/// <param name="_yesbutton">버튼 텍스트.</param>
	/// <param name="_target">유니티에서 리턴받을 게임오브젝트의 이름.</param>
	/// <param name="_method">SendMessage로 호출할 함수의 이름</param>
	public void ShowMessage(string _title, string _message, string _yesbutton, string _target, string _method)
	{
		if( mbEnableNative )
		{
			mNative.ShowMessage(_title, _message, _yesbutton, _target, _method);
		}
	}


	/// <summary>
	/// 하루 단위로 알람설정
	/// </summary>
	/// <param name="_msg">Message.</param>
	/// <param name="_interval">밀리세컨드 단위</param>
	public void SetAlarmRepeat(string _msg, long _interval)
	{
		if( !mbEnableNative )
		{
			return;
		}

		mNative.SetAlarmRepeatDaily(_msg, _interval);
	}

	public void SetAlarmThreeDays(string _msg)
	{
		if( !mbEnableNative )
		{
			return;
		}

		mNative.SetAlarmThreeDays(_msg);
	}

	

	/// <summary>
	/// 예약된 알람을 지운다
	/// </summary>
	/// <param name="_reqCode">Req code.</param>
	public void RemoveAlarm(int _reqCode)
	{
		if( !mbEnableNative )
		{
			return;
		}

		mNative.RemoveAlarm(_reqCode);
	}

    /// <summary>
    /// 알람을 설정한다
    /// </summary>
    /// <param name="_msg">알람 메시지.</param>
    /// <param name="_reqCode">Req code.</param>
    /// <param name="_seconds">알람까지의 시간(초).</param>
    public void SetAlarm(string _msg, int _reqCode, int _seconds)
    {
        // Unlike the methods above, there is no mbEnableNative check. mNative must have been set
        // by Init.
        mNative.SetAlarm(_msg, _reqCode, _seconds);
    }

    public void RemoveAlarm(params int[] list)
    {
        mNative.RemoveAlarm(list);
    }

	/// <summary>
	/// 화면을 캡쳐한다
	/// </summary>
	public void CaptureScreen()
	{
		// There is no mbEnableNative check here either, so mShare must have been set by Init.
		mShare.CaptureScreen();
	}

	/// <summary>
	/// 레코드 정보와 이미지를 카카오/페북 공유
	/// </summary>
	public void SendShareCaptureWithRecord()
	{
		mShare.SendShareCaptureWithRecord();
	}

	public void SendShareCaptureNoRecord()
	{
		mShare.SendShareCaptureNoRecord();
	}

	/// <summary>
	/// 레코드 정보를 공유
	/// </summary>
	/// <param name="_title">Title.</param>
	/// <param name="_contents">Contents.</param>
	public void SendShare(string _title, string _contents)
	{
		mShare.SendShare(_title, _contents);
	}
    
    public bool GetSettingAutoTime()
    {
        return mNative.GetSettingAutoTime();
    }

}
