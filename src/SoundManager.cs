/*
 * Keeps one looping music source and a growing set of effect sources on one GameObject, caching
 * clips loaded by id from Resources/Sound. A stored on/off setting feeds both music and effect
 * states, and the static Locked flag freezes them. Manage creates the object on first use; Awake,
 * which runs inside that AddComponent, builds the sources and applies the stored setting before
 * any play call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Plays background music and sound effects, loading clips from Resources/Sound by id.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private AudioSource bgmAS;
    private List<AudioSource> effectASList;
    private Dictionary<int, AudioClip> audioClipDic;
    private static bool _locked;
    private static SoundManager _manage;
    private string PP_SOUND_PLAY_STATE = "ppSoundPlayState";
    public readonly object _syncObject = new object();

    /// <summary>
    /// Static, so the states outlive the instance; both start at 1.
    /// </summary>
    private static int _bgmState = 1;
    private static int _effectState = 1;

    public static SoundManager Manage
    {
        get
        {
            if (_manage == null)
            {
                var go = new GameObject();
                go.name = "SoundManager";
                _manage = go.AddComponent<SoundManager>();
            }
            return _manage;
        }
    }

    private void Awake()
    {
        effectASList = new List<AudioSource>();
        audioClipDic = new Dictionary<int, AudioClip>();
        bgmAS = createAudioSource();
        bgmAS.playOnAwake = false;
        bgmAS.loop = true;
        // The stored value defaults to 1. With 1 stored, the music state already equals 1 and its
        // setter returns without playing; with 0 it disables and stops the source.
        SavePlayState = PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1);
        _manage = this;
    }

    private void OnDestroy()
    {
        _manage = null;
    }

    public bool Locked
    {
        get { return _locked; }
        set { _locked = value; }
    }

    public int SavePlayState
    {
        // The getter reads PlayerPrefs each time; the setter stores first, then pushes the value
        // into both states.
        get { return PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1); }
        set
        {
            PlayerPrefs.SetInt(PP_SOUND_PLAY_STATE, value);
            BGMPlayState = value;
            EffectPlayState = value;
        }
    }

    public int BGMPlayState
    {
        get
        {
            lock (_syncObject)
            {
                return _bgmState;
            }
        }
        set
        {
            lock (_syncObject)
            {
                // While Locked, every assignment is ignored.
                if (Locked)
                    return;
                if (_bgmState == value)
                    return;
                _bgmState = value;
                // Any on value is replaced by the stored setting: assigning 2 with 1 stored leaves
                // 1, and with 0 stored music stays off.
                if (value >= 1)
                    _bgmState = SavePlayState;
                bgmAS.enabled = _bgmState >= 1;
                if (_bgmState >= 1)
                    bgmAS.Play();
                else
                    bgmAS.Stop();
            }
        }
    }

    public int EffectPlayState
    {
        get { return _effectState; }
        set
        {
            if (Locked)
                return;
            _effectState = value;
            if (value >= 1)
                _effectState = SavePlayState;
            for (var i = 0; i < effectASList.Count; i++)
            {
                effectASList[i].enabled = _effectState >= 1;
                if (_effectState <= 0)
                    effectASList[i].Stop();
            }
        }
    }

    public void playBGMByAudioClip(AudioClip audioClip)
    {
        bgmAS.Stop();
        bgmAS.clip = audioClip;
        if (BGMPlayState >= 1)
            bgmAS.Play();
    }

    public void playBGMById(int clipId)
    {
        playBGMByAudioClip(getAudioClipById(clipId));
    }

    public void setBGMPitch(int num)
    {
        // The int parameter allows only whole-number pitches, 1 being normal speed.
        bgmAS.pitch = num;
    }

    public void playEffectByAudioClip(AudioClip audioClip)
    {
        if (EffectPlayState <= 0)
            return;
        AudioSource source = null;
        // Reuse an idle source if there is one
        for (var i = 0; i < effectASList.Count; i++)
        {
            if (!effectASList[i].isPlaying)
            {
                source = effectASList[i];
                break;
            }
        }
        // Capped at 60 sources; when all are busy at the cap, the effect is dropped.
        if (source == null && effectASList.Count < 60)
        {
            source = createAudioSource();
            effectASList.Add(source);
        }
        if (source != null)
        {
            source.Stop();
            source.clip = audioClip;
            source.Play();
        }
    }

    public void playEffectById(int clipId)
    {
        // Checked here too so a muted call skips loading the clip.
        if (EffectPlayState <= 0)
            return;
        var clip = getAudioClipById(clipId);
        playEffectByAudioClip(clip);
    }

    private AudioSource createAudioSource()
    {
        return gameObject.AddComponent<AudioSource>();
    }

    private AudioClip getAudioClipById(int id)
    {
        if (!audioClipDic.ContainsKey(id))
        {
            // A missing clip loads as null, and that null is cached as well.
            var clip = Resources.Load<AudioClip>("Sound/" + id);
            audioClipDic.Add(id, clip);
        }
        return audioClipDic[id];
    }

    public void loadGameSceneBGM(int clipId, AudioClip clip)
    {
        // Registers a clip for getAudioClipById without overwriting an id already cached.
        if (!audioClipDic.ContainsKey(clipId))
            audioClipDic.Add(clipId, clip);
    }
}
