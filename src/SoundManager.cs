using UnityEngine;

/// <summary>
/// Plays the effects and the background music, one clip per enumSound and enumBgm value; kept
/// across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;

    public AudioSource audioBGM;
    public AudioSource audioEffect;
    public AudioClip[] clipBGM;
    public AudioClip[] clipEffect;

    void Awake()
    {
        if (null == Instance)
        {
            Instance = this;
        }
        else if (this != Instance)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public void PlayEffect(enumSound _sound)
    {
        if (DataManager.mbEffect)
        {
            audioEffect.PlayOneShot(clipEffect[(int)_sound]);
        }
    }

    public void PlayBGM(enumBgm _bgm)
    {
        audioBGM.clip = clipBGM[(int)_bgm];
        StartBGM();
    }

    public void StopBGM()
    {
        audioBGM.Stop();
    }

    /// <summary>
    /// 음악 설정이 켜져 있을 때만 재생한다
    /// </summary>
    public void StartBGM()
    {
        if (DataManager.mbMusic)
        {
            audioBGM.Play();
        }
        else
        {
            audioBGM.Stop();
        }
    }
}
