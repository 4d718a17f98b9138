using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music. Volumes and muting are global; clips are loaded by asset
/// path from Resources. Music fades out over MUSIC_FADE_TIME seconds when asked to.
/// </summary>
public class MAudioManager
{
    const string MANAGERS_ISSUE = "The application's managers and the networking layer";
    const float MUSIC_FADE_TIME = 1.0f;

    static bool sbMuted;
    static float sfFXVolume = 1.0f;
    static float sfMusicVolume = 1.0f;

    MDebugUtils mDebugUtils;
    GameObject mAudioObject;
    AudioSource mMusicSource;
    List<AudioSource> mFXSources = new List<AudioSource>();
    bool mbMusicFading;
    bool mbPrintAudioRequests;
    bool mbLoadLocalFiles;
    string mzLocalFilesPath = string.Empty;
    bool mbUpdateWorld;
    MMainCamera mCamera;

    public MAudioManager(MDebugUtils debugUtils)
    {
        mDebugUtils = debugUtils;
        mAudioObject = new GameObject("MAudioManager");
        UnityEngine.Object.DontDestroyOnLoad(mAudioObject);
        mMusicSource = mAudioObject.AddComponent<AudioSource>();
    }

    public static bool IsMuted
    {
        get { return sbMuted; }
        set { sbMuted = value; }
    }

    public static float getFXVolume()
    {
        return sfFXVolume;
    }

    public static void SetFXVolume(float volume)
    {
        sfFXVolume = Mathf.Clamp01(volume);
    }

    public static float getMusicVolume()
    {
        return sfMusicVolume;
    }

    public static void SetMusicVolume(float volume)
    {
        sfMusicVolume = Mathf.Clamp01(volume);
    }

    public void PrintAudioRequests(bool print)
    {
        mbPrintAudioRequests = print;
    }

    public void SetLoadLocalFiles(bool loadLocalFiles, string path)
    {
        mbLoadLocalFiles = loadLocalFiles;
        mzLocalFilesPath = path ?? string.Empty;
    }

    public void setCamera(MMainCamera camera)
    {
        mCamera = camera;
    }

    public bool getUpdateWorld()
    {
        return mbUpdateWorld;
    }

    public void setUpdateWorld(bool updateWorld)
    {
        mbUpdateWorld = updateWorld;
    }

    public AudioClip GetAudioClip(string asset, bool logMissing = true)
    {
        if (mbPrintAudioRequests)
        {
            Debug.Log("Audio request: " + asset);
        }
        if (string.IsNullOrEmpty(asset))
        {
            return null;
        }
        if (mbLoadLocalFiles)
        {
            throw new NotImplementedException(MANAGERS_ISSUE);
        }
        AudioClip clip = Resources.Load<AudioClip>(asset);
        if (clip == null && logMissing)
        {
            Debug.LogWarning("Audio clip not found: " + asset);
        }
        return clip;
    }

    // Returns the clip's length in seconds (0 when nothing plays).
    public float Play(AudioClip clip, bool ducking, float pan)
    {
        if (clip == null || sbMuted)
        {
            return 0.0f;
        }
        AudioSource source = mFXSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = mAudioObject.AddComponent<AudioSource>();
            mFXSources.Add(source);
        }
        source.clip = clip;
        source.volume = sfFXVolume;
        source.panStereo = pan;
        source.Play();
        return clip.length;
    }

    public float Play(string asset, bool ducking, float pan)
    {
        return Play(GetAudioClip(asset), ducking, pan);
    }

    // Returns the track's length in seconds (0 for no clip).
    public float PlayMusic(AudioClip clip)
    {
        if (clip == null)
        {
            return 0.0f;
        }
        mbMusicFading = false;
        mMusicSource.clip = clip;
        mMusicSource.volume = sbMuted ? 0.0f : sfMusicVolume;
        mMusicSource.Play();
        return clip.length;
    }

    public void StopMusic()
    {
        mbMusicFading = false;
        mMusicSource.Stop();
    }

    public void startMusicFading()
    {
        mbMusicFading = mMusicSource.isPlaying;
    }

    public bool isMusicFading()
    {
        return mbMusicFading;
    }

    public bool isMusicPlaying()
    {
        return mMusicSource.isPlaying;
    }

    public void AddWorld(MAudioManager manager, GameObject gameObject, string mainFile, bool loop, List<string> soundFiles, string behavior)
    {
        throw new NotImplementedException(MANAGERS_ISSUE);
    }

    public void RemoveWorld(GameObject gameObject)
    {
        throw new NotImplementedException(MANAGERS_ISSUE);
    }

    public void Update()
    {
        if (mbMusicFading)
        {
            mMusicSource.volume = Mathf.Max(0.0f, mMusicSource.volume - Time.unscaledDeltaTime / MUSIC_FADE_TIME);
            if (mMusicSource.volume <= 0.0f)
            {
                StopMusic();
            }
        }
        else if (mMusicSource.isPlaying)
        {
            mMusicSource.volume = sbMuted ? 0.0f : sfMusicVolume;
        }
    }
}
