using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sounds (Resources/Sound/&lt;name&gt;, an AudioSource each) and one looping music track
/// (Resources/Music/&lt;name&gt;) on its own object, kept across scenes so the volumes set in the
/// settings hold in the race too. Volumes run from 0 (off) to 1; more counts as 1 (SettingPanel.Init
/// sets 100, its toggle 1).
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    private readonly Dictionary<SoundName, AudioSource> sounds = new Dictionary<SoundName, AudioSource>();
    private AudioSource music;
    private float musicVolume = 1f;
    private float soundVolume = 1f;

    public float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = Mathf.Clamp01(value);
            if (music != null)
            {
                music.volume = musicVolume;
            }
        }
    }

    public float SoundVolume
    {
        get { return soundVolume; }
        set
        {
            soundVolume = Mathf.Clamp01(value);
            foreach (AudioSource source in sounds.Values)
            {
                source.volume = soundVolume;
            }
        }
    }

    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Starts the sound from the beginning, even when it is already playing.
    /// </summary>
    public void PlaySound(SoundName name)
    {
        if (!sounds.TryGetValue(name, out AudioSource source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Sound/" + name);
            source.volume = soundVolume;
            sounds[name] = source;
        }
        source.Play();
    }

    public void StopSound(SoundName name)
    {
        if (sounds.TryGetValue(name, out AudioSource source))
        {
            source.Stop();
        }
    }

    public bool IsPlayingSound(SoundName name)
    {
        return sounds.TryGetValue(name, out AudioSource source) && source.isPlaying;
    }

    public void PlayMusic(MusicName name)
    {
        if (music == null)
        {
            music = gameObject.AddComponent<AudioSource>();
            music.loop = true;
            music.volume = musicVolume;
        }
        music.clip = Resources.Load<AudioClip>("Music/" + name);
        music.Play();
    }

    public void StopMusic()
    {
        if (music != null)
        {
            music.Stop();
        }
    }

    /// <summary>
    /// Goes on with paused music; stopped music stays stopped.
    /// </summary>
    public void UnPauseMusic()
    {
        if (music != null)
        {
            music.UnPause();
        }
    }

    public void StopAll()
    {
        StopMusic();
        foreach (AudioSource source in sounds.Values)
        {
            source.Stop();
        }
    }
}
