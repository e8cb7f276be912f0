/*
 * Plays music through AudioManager from one persistent object. Instance creates that object on
 * first use and keeps it across scene loads, and Awake destroys any later copy. PlayMusic cancels
 * a pending level sequence before starting the main menu track or the level intro-then-loop.
 * SetVolume maps 0..1 to decibels and honours the saved mute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hyper;
using RensaVia.AudioManagement;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance
    {
        get
        {
            if(instance == null)
            {
                // Creating the GameObject with the component runs Awake at once, which already
                // sets instance to this component.
                instance = new GameObject("MusicManager", typeof(MusicManager)).GetComponent<MusicManager>();
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }
    private static MusicManager instance;
    private AudioMixer audioMixer;

    Coroutine levelMusicRoutine;

    public static AudioMixer AudioMixer
    {
        get
        {
            return Instance.audioMixer;
        }
    }

    private void Awake()
    {
        // A second copy destroys itself, so the first one stays the only instance.
        if(instance != null && instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        audioMixer = AudioManager.Mixer;
    }

    public void PlayMusic(MusicType type)
    {
        if (levelMusicRoutine != null)
        {
            // Stopping the routine first keeps a pending switch to "LevelLoop" from firing after
            // another track has been chosen mid-intro.
            StopCoroutine(levelMusicRoutine);
        }

        if (type == MusicType.Level)
        {
            PlayLevelMusic();
        }
        else if(type == MusicType.MainMenu)
        {
            AudioManager.PlayMusic("MainMenu", 0.1f);
        }
    }
    public void StopMusic()
    {
        // -80 dB is the silent end of the range used in SetVolume; when muted, the music stops and
        // the volume is restored to full with no fade (SetVolume keeps a saved mute).
        if(AudioManager.GetVolumeForTrack(ACollectionGroup.MUSIC) == -80f)
        {
            if (levelMusicRoutine != null)
            {
                StopCoroutine(levelMusicRoutine);
            }

            AudioManager.StopMusic(1);
            SetVolume(1, 0);
        }
        else
        {
            if (levelMusicRoutine != null)
            {
                StopCoroutine(levelMusicRoutine);
            }

            AudioManager.StopMusic(0.1f);
        }
    }
    private void PlayLevelMusic()
    {
        levelMusicRoutine = StartCoroutine(PlayLevelMusicRoutine());
    }
    private IEnumerator PlayLevelMusicRoutine()
    {
        AudioManager.PlayMusic("LevelIntro", 0.1f);

        AudioClip introClip = AudioManager.MusicCollection.GetMusicByName("LevelIntro");

        // WaitForSeconds follows Time.timeScale, so a slowed or paused game delays the switch to
        // the loop.
        yield return new WaitForSeconds(introClip.length);

        AudioManager.PlayMusic("LevelLoop", 1f);
    }

    public void SetVolume(float volume, float fadeTime)
    {
        // Volume 0..1 maps linearly to -80..0 dB. For example, 0.5 gives -40 dB. A saved music
        // mute keeps the track at -80 dB.
        if (ExtendedPlayerPrefs.GetBool(SettingsController.MusicMuteStateKey)) volume = 0;
        AudioManager.SetVolumeLevelForTrack(ACollectionGroup.MUSIC, Mathf.Lerp(-80f, 0f, volume), fadeTime);
    }
}
