/*
 * Drives the Master, Music and SFX groups of an AudioMixer from 0 to 1 volume properties, and
 * keeps the music and SFX mute choices in PlayerPrefs. Each property setter converts its value to
 * decibels and writes the mixer parameter, so the DOTween fades and the mute handlers all go
 * through the same path. Start restores the saved mute state, and mute events received while
 * enabled are saved and applied at once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Audio;

public class MainMenuAudioManager : MonoBehaviour
{
    public AudioMixer mixer;

    public AudioSource MusicSource;
    public AudioSource SFXSource;

    public AudioClip[] swishes;

    /// <summary>
    /// These are the unmuted levels captured in Start from the serialized volumes, and they are
    /// restored when a channel is unmuted.
    /// </summary>
    float originalMusicVolume;
    float originalSFXVolume;

    public float _masterVolume = 1f;
    public float _musicVolume = 1f;
    public float _sfxVolume = 1f;

    private void OnEnable()
    {
        MainMenuEvents.muteMusicEvent += OnMuteMusic;
        MainMenuEvents.muteSFXEvent += OnMuteSFX;
    }

    private void OnDisable()
    {
        MainMenuEvents.muteMusicEvent -= OnMuteMusic;
        MainMenuEvents.muteSFXEvent -= OnMuteSFX;
    }

    // Use this for initialization
    void Start()
    {
        masterVolume = _masterVolume;

        // The levels are captured before the mute check, so a saved mute does not make 0 the level
        // restored on unmute.
        originalMusicVolume = _musicVolume;
        originalSFXVolume = _sfxVolume;

        // A stored 1 means muted; a missing key reads as 0, so a first run starts unmuted.
        musicVolume = PlayerPrefs.GetInt("musicMuted") == 1 ? 0f : originalMusicVolume;
        sfxVolume = PlayerPrefs.GetInt("sfxMuted") == 1 ? 0f : originalSFXVolume;
    }

    void OnMuteMusic(bool mute)
    {
        Debug.Log("Mute music : " + mute);
        PlayerPrefs.SetInt("musicMuted", mute ? 1 : 0);
        PlayerPrefs.Save();
        musicVolume = mute ? 0f : originalMusicVolume;
    }

    void OnMuteSFX(bool mute)
    {
        PlayerPrefs.SetInt("sfxMuted", mute ? 1 : 0);
        PlayerPrefs.Save();
        sfxVolume = mute ? 0f : originalSFXVolume;
    }

    public void PlayMusic()
    {
        MusicSource.Play();
    }

    public void PlaySwish()
    {
        // The int overload of Random.Range excludes its upper bound, so any clip in swishes can be
        // picked.
        SFXSource.PlayOneShot(swishes[UnityEngine.Random.Range(0, swishes.Length)]);

    }

    public void FadeMaster(float value, float animTime)
    {
        // Tweening through the property rather than the field makes every tween step update the
        // mixer.
        DOTween.To(() => this.masterVolume, x => masterVolume = x, value, animTime);                
    }

    public void FadeMusic(float value, float animTime)
    {
        DOTween.To(() => this.musicVolume, x => musicVolume = x, value, animTime);
    }

    public void FadeSFX(float value, float animTime)
    {
        DOTween.To(() => this.sfxVolume, x => sfxVolume = x, value, animTime);
    }

    public float masterVolume
    {
        get
        {
            return _masterVolume;
        }
        set
        {
            _masterVolume = value;

            // This maps linear 0 to 1 onto -80 to 0 dB: 1 gives 0 dB, 0.5 gives -40 dB and 0 gives
            // -80 dB.
            float decibels = -80 + 80 * _masterVolume;

            mixer.SetFloat("MasterVolume", decibels);
        }
    }

    public float musicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
            _musicVolume = value;

            float decibels = -80 + 80 * _musicVolume;

            mixer.SetFloat("MusicVolume", decibels);
        }
    }

    public float sfxVolume
    {
        get
        {
            return _sfxVolume;
        }
        set
        {
            _sfxVolume = value;

            float decibels = -80 + 80 * _sfxVolume;

            mixer.SetFloat("SFXVolume", decibels);
        }
    }

}
