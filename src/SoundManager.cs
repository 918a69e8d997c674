/*
 * Plays music and effects through two AudioSources that Init adds, along with an AudioListener, to
 * this object. Clips load from the sounds bundle by SoundName and stay cached in m_ACDic. The
 * Sound setting is read once in Init as volume 1 or 0, and SetSoundVolume changes both sources
 * together.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    /// <summary>
    /// Must run before any Play method, because the sources are null until here.
    /// </summary>
    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;

        m_ASEffect.volume = m_ASBGM.volume = GameDataManager.IsSoundOn ? 1 : 0;
    }

    public void PlayBGM(SoundName SoundName)
    {
        AudioClip AC;
        if (!m_ACDic.TryGetValue(SoundName, out AC))
        {
            AC = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, AC);
        }

        // Requesting the track that is already playing does nothing, so it does not restart. A
        // different track, or any track when stopped, starts from the beginning.
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == AC) { return; }
            m_ASBGM.clip = AC;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = AC;
            m_ASBGM.Play();
        }
    }

    public void PlayEffect(SoundName SoundName, int VolumeScale = 1)
    {
        AudioClip AC;
        if (!m_ACDic.TryGetValue(SoundName, out AC))
        {
            AC = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, AC);
        }
        // PlayOneShot lets effects overlap on one source and scales this clip by VolumeScale on
        // top of the source volume.
        m_ASEffect.PlayOneShot(AC, VolumeScale);
    }

    public void PlayEffect(string SoundName, int VolumeScale = 1)
    {
        // The name must match a SoundName member exactly, otherwise Enum.Parse throws.
        PlayEffect((global::SoundName)System.Enum.Parse(typeof(global::SoundName), SoundName), VolumeScale);
    }

    public void SetSoundVolume(float Value)
    {
        m_ASEffect.volume = m_ASBGM.volume = Value;
    }
}
