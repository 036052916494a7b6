using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and every sound of the game. It lives across scene loads, so a loop started in
/// one room (the basement fans) is still found playing in the next one.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Only set by the Instance getter; a copy placed in a scene by hand is never picked up here.
    /// </summary>
    private static SoundManager _Instance;
    private SoundManager() { }

    /// <summary>
    /// Music audio source, on the child object "Music".
    /// </summary>
    private AudioSource MusicAudioSource;

    /// <summary>
    /// Pool of sound audio sources, on the child objects "Sound 0", "Sound 1"... A source is
    /// reused once it has stopped playing; the pool grows when every source is busy.
    /// </summary>
    private List<AudioSource> SoundAudioSources = new List<AudioSource>();

    /// <summary>
    /// Reverb filter of each sound audio source (same index as SoundAudioSources).
    /// </summary>
    private List<AudioReverbFilter> SoundReverbFilters = new List<AudioReverbFilter>();

    /// <summary>
    /// Volume each sound source was asked to play at (same index as SoundAudioSources), before the
    /// sound volume setting is applied.
    /// </summary>
    private List<float> SoundBaseVolumes = new List<float>();

    /// <summary>
    /// Music volume setting (0..10).
    /// </summary>
    private int _MusicVolume = 10;

    /// <summary>
    /// Sound volume setting (0..10).
    /// </summary>
    private int _SoundVolume = 10;

    /// <summary>
    /// Reverb room size given to every sound source (-10000..0).
    /// </summary>
    private float _ReverbRoomSize = -10000;

    /// <summary>
    /// Current music attenuation multiplier (0..1), set at once or reached by a fade.
    /// </summary>
    private float MusicAttenuation = 1;

    /// <summary>
    /// Is a music fade running?
    /// </summary>
    private bool IsMusicFading;

    /// <summary>
    /// Attenuation the running fade goes to.
    /// </summary>
    private float MusicFadeTarget;

    /// <summary>
    /// Attenuation change per second of the running fade.
    /// </summary>
    private float MusicFadeSpeed;

    /// <summary>
    /// Lazily creates the manager on its own object on first access, kept across scene loads.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("Sound Manager").AddComponent<SoundManager>();

                DontDestroyOnLoad(_Instance.gameObject);
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Music volume setting, 0 (silent) to 10 (full); applied at once to the music.
    /// </summary>
    public int MusicVolume
    {
        get { return _MusicVolume; }
        set
        {
            _MusicVolume = Mathf.Clamp(value, 0, 10);
            ApplyMusicVolume();
        }
    }

    /// <summary>
    /// Sound volume setting, 0 (silent) to 10 (full); applied at once to the sounds playing.
    /// </summary>
    public int SoundVolume
    {
        get { return _SoundVolume; }
        set
        {
            _SoundVolume = Mathf.Clamp(value, 0, 10);

            for (int i = 0; i < SoundAudioSources.Count; i++)
            {
                if (SoundAudioSources[i].isPlaying)
                    SoundAudioSources[i].volume = SoundBaseVolumes[i] * SoundVolumeFactor;
            }
        }
    }

    /// <summary>
    /// Reverb room size of the sounds, in millibels from -10000 (no room) to 0 (large room). Each
    /// room sets its own on Start.
    /// </summary>
    public float ReverbRoomSize
    {
        set
        {
            _ReverbRoomSize = Mathf.Clamp(value, -10000, 0);

            for (int i = 0; i < SoundReverbFilters.Count; i++)
                SoundReverbFilters[i].room = _ReverbRoomSize;
        }
    }

    private float SoundVolumeFactor { get { return _SoundVolume / 10f; } }

    /// <summary>
    /// Creates the music source and takes the saved volumes (the title screens play music before
    /// anything else reads the settings); sound sources are created when first needed.
    /// </summary>
    private void Awake()
    {
        GameObject MusicObject = new GameObject("Music");
        MusicObject.transform.SetParent(transform, false);

        MusicAudioSource = MusicObject.AddComponent<AudioSource>();
        MusicAudioSource.loop = true;

        GameSettingsData Saved = GameManager.Instance.GameSettings.Data;
        MusicVolume = Saved.MusicVolume;
        SoundVolume = Saved.SoundVolume;
    }

    /// <summary>
    /// Runs the music fade.
    /// </summary>
    private void Update()
    {
        if (IsMusicFading == false)
            return;

        MusicAttenuation = Mathf.MoveTowards(MusicAttenuation, MusicFadeTarget, MusicFadeSpeed * Time.unscaledDeltaTime);

        if (Mathf.Approximately(MusicAttenuation, MusicFadeTarget))
        {
            MusicAttenuation = MusicFadeTarget;
            IsMusicFading = false;
        }

        ApplyMusicVolume();
    }

    #region Music
    /// <summary>
    /// Plays a music clip in a loop. The same clip already playing goes on without restarting.
    /// </summary>
    public void PlayMusic(AudioClip Clip)
    {
        if (MusicAudioSource.clip == Clip && MusicAudioSource.isPlaying)
            return;

        MusicAudioSource.clip = Clip;
        MusicAudioSource.loop = true;
        ApplyMusicVolume();
        MusicAudioSource.Play();
    }

    /// <summary>
    /// Stops the music.
    /// </summary>
    public void StopMusic()
    {
        MusicAudioSource.Stop();
    }

    /// <summary>
    /// Sets the music attenuation multiplier at once (0 silent, 1 full), ending any fade.
    /// </summary>
    public void SetMusicAttenuation(float Attenuation)
    {
        IsMusicFading = false;
        MusicAttenuation = Mathf.Clamp01(Attenuation);
        ApplyMusicVolume();
    }

    /// <summary>
    /// Fades the music attenuation multiplier to Target over Seconds.
    /// </summary>
    public void SetMusicFade(float Target, float Seconds)
    {
        MusicFadeTarget = Mathf.Clamp01(Target);

        if (Seconds <= 0)
        {
            SetMusicAttenuation(MusicFadeTarget);
            return;
        }

        MusicFadeSpeed = Mathf.Abs(MusicFadeTarget - MusicAttenuation) / Seconds;
        IsMusicFading = true;
    }

    /// <summary>
    /// Music source volume: the volume setting times the attenuation.
    /// </summary>
    private void ApplyMusicVolume()
    {
        MusicAudioSource.volume = _MusicVolume / 10f * MusicAttenuation;
    }
    #endregion

    #region Sounds
    /// <summary>
    /// Plays a sound once at full volume, normal pitch and centered.
    /// </summary>
    public void PlaySound(AudioClip Clip)
    {
        PlaySound(Clip, 1f, 0f);
    }

    /// <summary>
    /// Plays a sound once at full volume and centered, at the given pitch.
    /// </summary>
    public void PlaySound(AudioClip Clip, float Pitch)
    {
        PlaySound(Clip, Pitch, 0f);
    }

    /// <summary>
    /// Plays a sound once at full volume, at the given pitch and stereo pan (-1 left, 1 right).
    /// </summary>
    public void PlaySound(AudioClip Clip, float Pitch, float Pan)
    {
        StartSound(Clip, false, 1f, Pitch, Pan);
    }

    /// <summary>
    /// Plays a sound in a loop at full volume and centered. The caller stops it through the
    /// returned source.
    /// </summary>
    public AudioSource PlaySoundLooped(AudioClip Clip)
    {
        return PlaySoundLooped(Clip, 1f, 0f);
    }

    /// <summary>
    /// Plays a sound in a loop at the given volume (0..1) and stereo pan (-1 left, 1 right). The
    /// caller stops it through the returned source.
    /// </summary>
    public AudioSource PlaySoundLooped(AudioClip Clip, float Volume, float Pan)
    {
        return StartSound(Clip, true, Volume, 1f, Pan);
    }

    /// <summary>
    /// Returns the sound source playing the clip, or null if no sound source plays it.
    /// </summary>
    public AudioSource FindPlayingClipInSoundAudioSources(AudioClip Clip)
    {
        for (int i = 0; i < SoundAudioSources.Count; i++)
        {
            if (SoundAudioSources[i].isPlaying && SoundAudioSources[i].clip == Clip)
                return SoundAudioSources[i];
        }

        return null;
    }

    /// <summary>
    /// Plays a clip on a free sound source.
    /// </summary>
    private AudioSource StartSound(AudioClip Clip, bool Loop, float Volume, float Pitch, float Pan)
    {
        int Index = GetFreeSoundSourceIndex();
        AudioSource Source = SoundAudioSources[Index];

        SoundBaseVolumes[Index] = Volume;

        Source.clip = Clip;
        Source.loop = Loop;
        Source.volume = Volume * SoundVolumeFactor;
        Source.pitch = Pitch;
        Source.panStereo = Pan;
        Source.Play();

        return Source;
    }

    /// <summary>
    /// Index of the first sound source not playing; adds a new one when all are busy.
    /// </summary>
    private int GetFreeSoundSourceIndex()
    {
        for (int i = 0; i < SoundAudioSources.Count; i++)
        {
            if (SoundAudioSources[i].isPlaying == false)
                return i;
        }

        GameObject SoundObject = new GameObject("Sound " + SoundAudioSources.Count);
        SoundObject.transform.SetParent(transform, false);

        SoundAudioSources.Add(SoundObject.AddComponent<AudioSource>());

        AudioReverbFilter Reverb = SoundObject.AddComponent<AudioReverbFilter>();
        Reverb.room = _ReverbRoomSize;
        SoundReverbFilters.Add(Reverb);

        SoundBaseVolumes.Add(1f);

        return SoundAudioSources.Count - 1;
    }
    #endregion
}
