using UnityEngine;

/// <summary>
/// Plays the game's sounds through engine audio sources: one for short effects, one for a long
/// sound (a new one replaces it), one for music. The player's music and sound switches are kept in
/// PlayerPrefs and mute the sources.
/// </summary>
public class AudioMgr : MonoBehaviour
{
    private static AudioMgr mInstance;

    private AudioSource mEffectSource;
    private AudioSource mLongSource;
    private AudioSource mBgSource;
    private BgName mCurBg = BgName.None;

    public static AudioMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                // AddComponent runs Awake at once, so the audio sources exist before the new
                // instance is returned.
                mInstance = new GameObject("AudioMgr").AddComponent<AudioMgr>();
            }
            return mInstance;
        }
    }

    public bool IsMusic
    {
        // With no saved value the default is 1, so music and sound start switched on.
        get { return PlayerPrefs.GetInt("IsMusic", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("IsMusic", value ? 1 : 0);
            mBgSource.mute = !value;
        }
    }

    public bool IsAudio
    {
        get { return PlayerPrefs.GetInt("IsAudio", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("IsAudio", value ? 1 : 0);
            mEffectSource.mute = !value;
            mLongSource.mute = !value;
        }
    }

    void Awake()
    {
        mEffectSource = gameObject.AddComponent<AudioSource>();
        mLongSource = gameObject.AddComponent<AudioSource>();
        mBgSource = gameObject.AddComponent<AudioSource>();
        mBgSource.loop = true;
        mBgSource.mute = !IsMusic;
        mEffectSource.mute = !IsAudio;
        mLongSource.mute = !IsAudio;
    }

    private static AudioClip LoadClip(string name)
    {
        var clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    public void PlayeAudio(AudioName name)
    {
        // PlayOneShot lets effects overlap, while the long source plays one clip at a time.
        mEffectSource.PlayOneShot(LoadClip(name.ToString()));
    }

    public void PlayLongAudio(AudioName name)
    {
        // Stopping first ends the previous long sound before its clip is replaced.
        mLongSource.Stop();
        mLongSource.clip = LoadClip(name.ToString());
        mLongSource.Play();
    }

    public void SwitchBgAudio(BgName name)
    {
        // Asking for the current music again leaves it playing rather than restarting it. None
        // only stops it.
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
