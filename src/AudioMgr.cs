using UnityEngine;

/// <summary>
/// Plays the game's sounds through one engine audio source for effects and one for music.
/// </summary>
public class AudioMgr : MonoBehaviour
{
    private static AudioMgr mInstance;

    private AudioSource mEffectSource;
    private AudioSource mBgSource;
    private BgName mCurBg = BgName.None;

    public static AudioMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("AudioMgr").AddComponent<AudioMgr>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        mEffectSource = gameObject.AddComponent<AudioSource>();
        mBgSource = gameObject.AddComponent<AudioSource>();
        mBgSource.loop = true;
    }

    private static AudioClip LoadClip(string name)
    {
        var clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    public void PlayeAudio(AudioName name)
    {
        mEffectSource.PlayOneShot(LoadClip(name.ToString()));
    }

    public void SwitchBgAudio(BgName name)
    {
        if (mCurBg == name)
        {
            return;
        }
        mCurBg = name;
        mBgSource.Stop();
        if (name != BgName.None)
        {
            mBgSource.clip = LoadClip(name.ToString());
            mBgSource.Play();
        }
    }
}
