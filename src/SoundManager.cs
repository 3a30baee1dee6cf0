/*
 * Routes game audio through an AudioMixer: per-chapter music and ambiance, one-shot sound effects
 * looked up by id, and weighted random chapter chimes. Awake stores the component in a static
 * field that every static method dereferences, builds the id-to-clip dictionary and reads the
 * starting mixer volumes. Start then reapplies the saved mute flags. Volume and mute changes
 * arrive through SystemEvents handlers, which keep the last volume while a group is muted so
 * unmuting restores it. Unless music loops, Update and a coroutine replay the music musicDelay
 * seconds after it stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public enum AudioType
    {
        none = 0,
        all = 1,
        music = 2,
        sfx = 3
    }

    public AudioMixer mixer;
    public AudioSource musicPlayer;
    public AudioSource ambiancePlayer;
    public AudioSource sfxPlayer;

    public AudioMixerSnapshot DefaultSnapshot;
    public AudioMixerSnapshot HintsSnapshot;

    public AudioClip[] ChapterMusicClips;
    public AudioClip[] ChapterAmbianceClips;

    /// <summary>
    /// Seconds of silence between music plays; 0 makes PlayMusic switch to looping instead.
    /// </summary>
    public float musicDelay = 5f;
    bool musicIsPaused;
    bool musicIsLooped;
    /// <summary>
    /// Handle of the pending RestartMusic coroutine, kept so SetChapter can cancel it.
    /// </summary>
    Coroutine pauseYield;

    public SFXData[] SFXClips;
    Dictionary<string, SFXClipData> sfxClips;
    /// <summary>
    /// Ids whose clip is still inside its configured length; PlaySFXClip ignores them until
    /// ClearPlayingSFXClip removes them.
    /// </summary>
    List<string> currentSFXClips = new List<string>();
    List<string> SFXBlackList = new List<string>();

    static SoundManager instance = null;


    /// <summary>
    /// Mixer group volumes in decibels as last set, kept apart from the mixer so a mute at -80 dB
    /// can be undone.
    /// </summary>
    public static float currentMusicVolume, currentEffectsVolume;
    public static bool musicMuted, sfxMuted;
    public static bool currentlyMuted;

    void Awake()
    {
        instance = this;
        sfxClips = new Dictionary<string, SFXClipData>();
        foreach (SFXData data in SFXClips)
        {
            // Dictionary.Add throws on a repeated id, so every SFXData entry needs a distinct id
            // for Awake to finish.
            sfxClips.Add(data.id, data.clipData);
        }

        mixer.GetFloat("musicVolume", out currentMusicVolume);
        mixer.GetFloat("sfxVolume", out currentEffectsVolume);
    }

    void Start()
    {
        // GetInt gives 0 for a missing key, so a first run starts unmuted; each call also writes
        // the flag back to PlayerPrefs.
        onMuteEvent(PlayerPrefs.GetInt("musicMuted") == 1, AudioType.music);
        onMuteEvent(PlayerPrefs.GetInt("sfxMuted") == 1, AudioType.sfx);
    }

    void OnEnable()
    {
        SystemEvents.musicVolumeChangeEvent += OnMusicVolumeChange;
        SystemEvents.effectsVolumeChangeEvent += OnEffectsVolumeChange;
        SystemEvents.muteEvent += onMuteEvent;
        SystemEvents.levelLoadEvent += OnLevelLoadEventHandler;
    }

    void OnDisable()
    {
        SystemEvents.musicVolumeChangeEvent -= OnMusicVolumeChange;
        SystemEvents.effectsVolumeChangeEvent -= OnEffectsVolumeChange;
        SystemEvents.muteEvent -= onMuteEvent;
        SystemEvents.levelLoadEvent -= OnLevelLoadEventHandler;
    }

    void OnLevelLoadEventHandler(SystemEvents.LevelLoadEventType type, string name = "")
    {
        if (type == SystemEvents.LevelLoadEventType.Started)
        {
            // Swaps chime audio only when the tracked chapter is below the chapter count and
            // differs from the loaded one. The previous chapter's clips are unloaded first, with
            // -1 meaning none loaded yet, so only one chapter's chimes are held in memory at a
            // time.
            if(TrackingManager.tracker.currChapter < Defines.totalChapters && currChapter != TrackingManager.tracker.currChapter)
            {
                if (currChapter != -1) 
                {                
                    foreach (AudioClip clip in ChapterChimes[currChapter].clips)
                    {
                        clip.UnloadAudioData();
                    }
                }
                
                currChapter = TrackingManager.tracker.currChapter;
                
                foreach (AudioClip clip in ChapterChimes[currChapter].clips)
                {
                    clip.LoadAudioData();
                }
            }
        }
    }

    void OnEffectsVolumeChange(float volume)
    {
        currentEffectsVolume = volume;
        // While muted the volume is only stored, for the unmute.
        mixer.SetFloat("sfxVolume", sfxMuted ? -80f : currentEffectsVolume);
    }

    void OnMusicVolumeChange(float volume)
    {
        currentMusicVolume = volume;
        mixer.SetFloat("musicVolume", musicMuted ? -80f : currentMusicVolume);
    }

    void onMuteEvent(bool mute = false, AudioType audioType = AudioType.all)
    {
        if (audioType == AudioType.all)
        {
            currentlyMuted = mute;
            // The master mute is not written to PlayerPrefs, unlike the music and sfx flags below.
            mixer.SetFloat("masterVolume", currentlyMuted ? -80 : 0);
        }
        else if (audioType == AudioType.music)
        {
            musicMuted = mute;
            mixer.SetFloat("musicVolume", musicMuted ? -80f : currentMusicVolume);
            PlayerPrefs.SetInt("musicMuted", musicMuted ? 1 : 0);
            PlayerPrefs.Save();
        }
        else if (audioType == AudioType.sfx)
        {
            sfxMuted = mute;
            mixer.SetFloat("sfxVolume", sfxMuted ? -80f : currentEffectsVolume);
            PlayerPrefs.SetInt("sfxMuted", sfxMuted ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public void SetChapter(int chapter)
    {
        // Cancels a delayed restart from PauseMusic, since the new clip starts right away.
        if (pauseYield != null)
        {
            StopCoroutine(pauseYield);
        }

        musicIsPaused = false;
        // Chapters past the end reuse the last clip: with 3 clips, chapter 5 plays index 2.
        // Ambiance has no such fallback; without a clip the ambiance player is left as it was.
        if (chapter < ChapterMusicClips.Length)
        {
            musicPlayer.clip = ChapterMusicClips[chapter];
        }
        else
        {
            musicPlayer.clip = ChapterMusicClips[ChapterMusicClips.Length - 1];
        }
        musicPlayer.Play();
        
        if (chapter < ChapterAmbianceClips.Length)
        {
            ambiancePlayer.clip = ChapterAmbianceClips[chapter];
            ambiancePlayer.Play();
        }
    }

    public void PlayMusic()
    {
        // With no delay the music loops, and musicIsLooped then makes Update return early from
        // here on.
        if (musicDelay == 0)
        {
            musicIsLooped = true;
            musicPlayer.loop = true;
        }
        // Resets the master level from the mute flag, replacing any value left by FadeMaster.
        mixer.SetFloat("masterVolume", (currentlyMuted) ? -80 : 0);
        musicPlayer.Play();
    }

    public void FadeMaster(float value, float animTime)
    {
        // Tweens the masterVolume property linearly; every step goes through its setter, which
        // converts the 0 to 1 value into decibels.
        DOTween.To(() => masterVolume, x => masterVolume = x, value, animTime).SetEase(Ease.Linear);
    }

    void Update()
    {
        if (musicIsLooped == true)
        {
            return;
        }

        // Once the clip ends, PauseMusic sets musicIsPaused, so this fires once per gap rather
        // than every frame until RestartMusic plays again.
        if (!musicPlayer.isPlaying && musicIsPaused == false && musicDelay > 0f)
        {
            PauseMusic();
        }
    }

    void PauseMusic()
    {
        musicIsPaused = true;
        pauseYield = StartCoroutine(RestartMusic());
    }

    IEnumerator RestartMusic()
    {
        yield return new WaitForSeconds(musicDelay);
        musicIsPaused = false;
        musicPlayer.Play();
    }

    public static void PlaySFXClip(string id, float volume = 1f)
    {
        // Blacklisted ids and ids still within their length are dropped silently; unknown ids only
        // log a warning.
        if (instance.SFXBlackList.Contains(id))
        {
            return;
        }
        if (instance.currentSFXClips.Contains(id))
        {
            return;
        }
        SFXClipData clipData = null;
        if (instance.sfxClips.TryGetValue(id, out clipData))
        {
            LogAudioTriggered(id);
            PlaySFXClip(clipData.clip, clipData.volume);

            float lenght = 0;
            // A length of -1, the default, plays without a lock. Otherwise the id is locked for
            // that many seconds, so a clip with length 2 cannot retrigger within 2 seconds.
            if (clipData.length != -1)
            {
                lenght = clipData.length;
                instance.currentSFXClips.Add(id);
                instance.StartCoroutine(instance.ClearPlayingSFXClip(lenght, id));
            }
        }
        else
        {
            Debug.LogWarning("SoundManager :: Trying to play clip : " + id + "But it's not added to SoundManager > SFXClips.");
        }
    }

    IEnumerator ClearPlayingSFXClip(float delay, string id)
    {
        yield return new WaitForSeconds(delay);
        currentSFXClips.Remove(id);
    }

    public static void PlaySFXClip(AudioClip clip, float volume = 1f)
    {
        instance.sfxPlayer.PlayOneShot(clip, volume);
    }
    
    public static void LogAudioTriggered(string identifier)
    {
        SFXTriggersLabel.LogSoundEffect(identifier);
    }

    public static void AddSfxToBlackList(string id)
    {
        instance.SFXBlackList.Add(id);
    }

    public static void RemoveSfxFromBlackList(string id)
    {
        instance.SFXBlackList.Remove(id);
    }
    
    public enum AudioSnapshotTypes{
        defaultSnapshot = 0,
        hintsSnapshot = 1
    }

    /// <summary>
    /// A time of 0 switches snapshots at once; other values cross-fade over that many seconds.
    /// </summary>
    public static void BlendToSnapshot(AudioSnapshotTypes snapshotType, float time = 0f)
    {
        switch(snapshotType){
            case AudioSnapshotTypes.defaultSnapshot:
                instance.DefaultSnapshot.TransitionTo(time);
                break;
            case AudioSnapshotTypes.hintsSnapshot:
                instance.HintsSnapshot.TransitionTo(time);
            break;
        default:
            break;
        }
    }

    [System.Serializable]
    public class SFXData
    {
        public string id = string.Empty;
        public SFXClipData clipData;
    }

    [System.Serializable]
    public class SFXClipData
    {
        public AudioClip clip;
        public float volume = 1f;
        public float length = -1f;
    }
    
#region CHIME
    
    [System.Serializable]
    public class ChimeData
    {
        public AudioClip[] clips;
        public float volume = 1f;
    }
    
    public ChimeData[] ChapterChimes;
    public AnimationCurve chimeProbabilityCurve;
    
    float _masterVolume = 1.0f;
    
    int currChapter = -1;

    public float masterVolume {
        get { return _masterVolume; }
        set {
            _masterVolume = value;

            // Maps 0 to 1 linearly onto -80 to 0 dB: 0.5 gives -40 dB, 1 gives 0 dB.
            float db = -80f + 80f * _masterVolume;
            mixer.SetFloat("masterVolume", db);
        }
    }
    WeightedRandom randomizer;

    public static void PlayChime()
    {
        // Uses the tracker's current chapter directly, not the chapter whose clips
        // OnLevelLoadEventHandler loaded.
        if(instance.ChapterChimes != null && instance.ChapterChimes.Length > 0 && TrackingManager.tracker.currChapter < instance.ChapterChimes.Length)
        {
            ChimeData data = instance.ChapterChimes[TrackingManager.tracker.currChapter];
            
            if(data.clips != null && data.clips.Length > 0)
            {
                if(instance.randomizer == null)
                {
                    // The randomizer is created on the first chime and reused afterwards.
                    instance.randomizer = new WeightedRandom(10);
                }
                // The returned value is used directly as the clip index, and the chime plays at
                // full one-shot volume.
                int index = instance.randomizer.Get(instance.chimeProbabilityCurve, data.clips.Length - 1, 1);
                instance.sfxPlayer.PlayOneShot(data.clips[index]);
                
            }
        }
    }
#endregion
}
