/*
 * Owns one persistent GameObject whose AudioSources play music and pooled sound effects, while the
 * volume and mute settings are static and shared by every instance. Clip requests go through
 * GetAudioClip, which tries a mod file first when local files are on, keeping each result (even
 * null) until SetLoadLocalFiles is called again, and otherwise loads from Resources. Update has to
 * be called once per frame: it steps a music fade, keeps music volume in line with the global
 * settings, and, while setUpdateWorld is on, runs the world sounds. World sounds are AudioSources
 * added to map objects, and their volume follows the camera's distance and zoom range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music. Volumes and muting are global; clips are loaded by asset
/// path from Resources, or from a mod's folder (.wav or .ogg files) when local files are on.
/// Music fades out over MUSIC_FADE_TIME seconds when asked to. World sounds belong to objects on
/// the map and get quieter with the camera's distance.
/// </summary>
public class MAudioManager
{
    const float MUSIC_FADE_TIME = 1.0f;

    /// <summary>
    /// One map object's sound: the AudioSource added to it, the clips to pick from once it falls
    /// silent, and the behavior text, which is stored but only logged.
    /// </summary>
    class WorldSound
    {
        public GameObject gameObject;
        public AudioSource source;
        public List<AudioClip> clips;
        public string behavior;
    }

    /// <summary>
    /// Static, so every instance reads and writes the same mute flag and volumes.
    /// </summary>
    static bool sbMuted;
    static float sfFXVolume = 1.0f;
    static float sfMusicVolume = 1.0f;

    /// <summary>
    /// Marked DontDestroyOnLoad so that music and effects go on across scene loads; every FX source
    /// is also added to this object.
    /// </summary>
    GameObject mAudioObject;
    AudioSource mMusicSource;
    /// <summary>
    /// A pool of effect sources that only grows: one is added whenever all of them are busy, so its
    /// size is the most effects that have played at once.
    /// </summary>
    List<AudioSource> mFXSources = new List<AudioSource>();
    bool mbMusicFading;
    bool mbPrintAudioRequests;
    bool mbLoadLocalFiles;
    string mzLocalFilesPath = string.Empty;
    bool mbUpdateWorld;
    MMainCamera mCamera;
    List<WorldSound> mWorldSounds = new List<WorldSound>();
    /// <summary>
    /// Keyed by asset path; it also keeps null results, so a missing mod file is looked up only
    /// once.
    /// </summary>
    Dictionary<string, AudioClip> mLocalClips = new Dictionary<string, AudioClip>();

    public MAudioManager(MDebugUtils debugUtils)
    {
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
        mLocalClips.Clear();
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
        // A mod file takes precedence over the Resources asset with the same path.
        AudioClip clip = mbLoadLocalFiles ? GetLocalAudioClip(asset) : null;
        if (clip == null)
        {
            clip = Resources.Load<AudioClip>(asset);
        }
        if (clip == null && logMissing)
        {
            Debug.LogWarning("Audio clip not found: " + asset);
        }
        return clip;
    }

    // The mod's own file for the asset path (asset.wav or asset.ogg under the mod folder), or null.
    AudioClip GetLocalAudioClip(string asset)
    {
        AudioClip clip;
        if (mLocalClips.TryGetValue(asset, out clip))
        {
            return clip;
        }
        string stem = mzLocalFilesPath + "/" + asset;
        try
        {
            if (File.Exists(stem + ".wav"))
            {
                clip = ReadWav(File.ReadAllBytes(stem + ".wav"), Path.GetFileName(asset));
            }
            else if (File.Exists(stem + ".ogg"))
            {
                clip = ReadOgg(File.ReadAllBytes(stem + ".ogg"), Path.GetFileName(asset));
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Audio file could not be read: " + stem + " (" + e.Message + ")");
        }
        // Stored even when the read fails or finds no file, so the disk is not searched again for
        // this asset.
        mLocalClips[asset] = clip;
        return clip;
    }

    // RIFF/WAVE: the "fmt " chunk gives channels, rate and bits; the "data" chunk's size the samples.
    static AudioClip ReadWav(byte[] bytes, string name)
    {
        int channels = 0, frequency = 0, bits = 0;
        // Reading starts at 12, past the RIFF header (the RIFF tag, its size and the WAVE tag);
        // each chunk is a 4-byte id followed by a 4-byte little-endian size.
        for (int pos = 12; pos + 8 <= bytes.Length; )
        {
            string id = Encoding.ASCII.GetString(bytes, pos, 4);
            int size = BitConverter.ToInt32(bytes, pos + 4);
            if (id == "fmt ")
            {
                // In the fmt chunk's body, which starts at pos + 8, channels are at body offset 2,
                // the sample rate at 4 and the bits per sample at 14.
                channels = BitConverter.ToInt16(bytes, pos + 10);
                frequency = BitConverter.ToInt32(bytes, pos + 12);
                bits = BitConverter.ToInt16(bytes, pos + 22);
            }
            else if (id == "data" && channels > 0 && bits > 0)
            {
                // The sample count is the data size divided by bytes per frame: for 176400 bytes
                // of 16-bit stereo, that is 176400 / (2 * 16 / 8) = 44100.
                return AudioClip.Create(name, size / (channels * bits / 8), channels, frequency, false);
            }
            // Chunks with an odd size are followed by one pad byte; for example, a chunk with size
            // 5 moves pos by 8 + 5 + 1 = 14.
            pos += 8 + size + (size & 1);
        }
        return null;
    }

    // Ogg Vorbis: the identification header gives channels and rate; the last page's granule
    // position is the length in samples.
    static AudioClip ReadOgg(byte[] bytes, string name)
    {
        int header = IndexOf(bytes, Encoding.ASCII.GetBytes("\u0001vorbis"), 0);
        int lastPage = -1;
        // Walks every "OggS" capture pattern to find the last page, whose granule position holds
        // the final sample count.
        for (int pos = IndexOf(bytes, Encoding.ASCII.GetBytes("OggS"), 0); pos >= 0; pos = IndexOf(bytes, Encoding.ASCII.GetBytes("OggS"), pos + 4))
        {
            lastPage = pos;
        }
        // The + 14 check makes sure the 8-byte granule position at page offset 6 is inside the
        // buffer.
        if (header < 0 || lastPage < 0 || lastPage + 14 > bytes.Length)
        {
            return null;
        }
        // After the 7-byte packet tag and the 4-byte version, the identification header has the
        // channel count at offset 11 and the 4-byte rate at 12.
        int channels = bytes[header + 11];
        int frequency = BitConverter.ToInt32(bytes, header + 12);
        long samples = BitConverter.ToInt64(bytes, lastPage + 6);
        return AudioClip.Create(name, (int)samples, channels, frequency, false);
    }

    static int IndexOf(byte[] bytes, byte[] pattern, int start)
    {
        // A plain forward scan that returns the first match at or after start, or -1 when there is
        // none.
        for (int i = start; i + pattern.Length <= bytes.Length; i++)
        {
            int j = 0;
            while (j < pattern.Length && bytes[i + j] == pattern[j])
            {
                j++;
            }
            if (j == pattern.Length)
            {
                return i;
            }
        }
        return -1;
    }

    // Returns the clip's length in seconds (0 when nothing plays).
    public float Play(AudioClip clip, bool ducking, float pan)
    {
        if (clip == null || sbMuted)
        {
            return 0.0f;
        }
        // Reuses the first idle source; only when all of them are busy is a new one added.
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
        // While muted the track still plays at volume 0, so unmuting in Update brings it back at
        // its current position.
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
        // Fading is only set when a track is playing; the volume is then lowered in Update.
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

    /// <summary>
    /// Gives the object a sound of its own, driven by manager's Update: the main file starts at
    /// once (looping if loop), and whenever the object is silent one of soundFiles plays (picked at
    /// random; empty names are types without a file). The object's earlier world sound is replaced.
    /// </summary>
    public void AddWorld(MAudioManager manager, GameObject gameObject, string mainFile, bool loop, List<string> soundFiles, string behavior)
    {
        if (gameObject == null)
        {
            return;
        }
        // The earlier sound is removed first, so each object has at most one entry and one added
        // AudioSource.
        manager.RemoveWorld(gameObject);

        WorldSound sound = new WorldSound();
        sound.gameObject = gameObject;
        sound.source = gameObject.AddComponent<AudioSource>();
        sound.clips = new List<AudioClip>();
        foreach (string file in soundFiles)
        {
            // Files that are missing are dropped without a warning, so the random list holds only
            // clips that loaded.
            AudioClip clip = manager.GetAudioClip(file, false);
            if (clip != null)
            {
                sound.clips.Add(clip);
            }
        }
        sound.behavior = behavior;
        if (mbPrintAudioRequests)
        {
            Debug.Log("World audio on " + gameObject.name + ": " + mainFile + " (" + behavior + ")");
        }

        sound.source.clip = manager.GetAudioClip(mainFile, false);
        // Looping is only set when the main clip exists, so with no main clip the source is silent
        // right away and the random clips take over.
        sound.source.loop = loop && sound.source.clip != null;
        sound.source.volume = manager.WorldVolume(gameObject);
        sound.source.Play();
        manager.mWorldSounds.Add(sound);
    }

    public void RemoveWorld(GameObject gameObject)
    {
        mWorldSounds.RemoveAll(sound =>
        {
            if (sound.gameObject != gameObject)
            {
                return false;
            }
            if (sound.source != null)
            {
                sound.source.Stop();
                // Destroys the AudioSource component and leaves the object itself in place.
                UnityEngine.Object.Destroy(sound.source);
            }
            return true;
        });
    }

    // Full FX volume while the camera is as close as its nearest zoom, silent beyond its farthest.
    float WorldVolume(GameObject gameObject)
    {
        if (sbMuted)
        {
            return 0.0f;
        }
        if (mCamera == null)
        {
            return sfFXVolume;
        }
        float distance = Vector3.Distance(mCamera.transform.position, gameObject.transform.position);
        // The range has a floor of 1, which avoids dividing by zero or by a negative number. With
        // zoom 10 to 50 and distance 30: 1 - (30 - 10) / 40 = 0.5, so the sound plays at half FX
        // volume.
        float range = Mathf.Max(mCamera.maximumZoom - mCamera.minimumZoom, 1.0f);
        return sfFXVolume * Mathf.Clamp01(1.0f - (distance - mCamera.minimumZoom) / range);
    }

    void UpdateWorldSounds()
    {
        // sounds of destroyed objects go
        mWorldSounds.RemoveAll(sound => sound.gameObject == null || sound.source == null);
        foreach (WorldSound sound in mWorldSounds)
        {
            // The volume is worked out again every frame, so it follows the camera as it moves.
            sound.source.volume = WorldVolume(sound.gameObject);
            if (!sound.source.isPlaying && sound.clips.Count > 0)
            {
                // Looping is turned off so the picked clip plays once; the next silent frame then
                // picks another one at random (Range's int upper bound is exclusive).
                sound.source.loop = false;
                sound.source.clip = sound.clips[UnityEngine.Random.Range(0, sound.clips.Count)];
                sound.source.Play();
            }
        }
    }

    public void Update()
    {
        if (mbMusicFading)
        {
            // Uses unscaled time, so the fade still runs when the game's timescale is 0. From
            // volume 0.8 it takes 0.8 seconds to reach silence.
            mMusicSource.volume = Mathf.Max(0.0f, mMusicSource.volume - Time.unscaledDeltaTime / MUSIC_FADE_TIME);
            if (mMusicSource.volume <= 0.0f)
            {
                StopMusic();
            }
        }
        else if (mMusicSource.isPlaying)
        {
            // Keeps the playing track in line with volume and mute changes made while it plays.
            mMusicSource.volume = sbMuted ? 0.0f : sfMusicVolume;
        }
        if (mbUpdateWorld)
        {
            UpdateWorldSounds();
        }
    }
}
