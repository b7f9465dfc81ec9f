using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Defines the sound manager behaviour.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// The mixer must expose the parameters MasterVolume, MusicVolume, FXVolume, Ambience and
    /// MasterPitch, because the setters below write to them by these exact names.
    /// </summary>
    public AudioMixer masterAudioMixer;
    public AudioMixerGroup defaultAudioGroup;

    /// <summary>
    /// Changes made to this field while the game runs reach the mixer on the next Update.
    /// </summary>
    [Range(0f, 1f)]
    public float masterVolume = 1f;
    [Range(0f, 1f)]
    public float defaultMasterVolume = 1f;

    /// <summary>
    /// Update pushes any change to this field into MasterPitch as is, with no conversion.
    /// </summary>
    [Range(0f, 1f)]
    public float pitch = 1f;
    [Range(0f, 1f)]
    public float defaultFXVolume = 1f;
    [Range(0f, 1f)]
    public float defaultMusicVolume = 1f;

    /// <summary>
    /// The device names to stop sound. For example "POOL".
    /// </summary>
    public string[] deviceNamesToStopSound;

    /// <summary>
    /// Defines the way Sound modes are defined in the inspector.
    /// </summary>
    /// Just a more expressive alias for the masterAudioMixer sound modes
    public enum SoundMangerAudiomixers
    {
        /// <summary>
        /// Every value used for playback needs a row in groups. MainPlaySound and PlayMusic look it
        /// up with the dictionary indexer, which throws KeyNotFoundException for a missing mode.
        /// </summary>
        NORMAL,
        LOW,
        FOOTSTEPS,
        AMBIENCE,
        JINGLE,
        UI,
        MUSIC,
        CONSTRUCTION,
        SFX,
        InGameSFX,
        UI_GENERAL,
        FOREGROUND,
        BACKGROUND,
        Management
    }

    /// <summary>
    /// One inspector row binds a mode to a mixer group. Awake adds each row to groupsDictionary, so
    /// a mode listed twice throws ArgumentException there.
    /// </summary>
    [System.Serializable]
    public class AudioToEnum
    {
        public SoundMangerAudiomixers audioGroupSoundManger;
        public AudioMixerGroup audioGroup;
    }

    [SerializeField]
    private AudioToEnum[] groups;


    /// <summary>
    /// Gets a value indicating whether this <see cref="SoundManager"/> has been destroyed.
    /// </summary>
    public static bool hasBeenDestroyed = false;

    /// <summary>
    /// Class that defines a pool of audio sources shared by all the sounds to be played.
    /// </summary>
    public class AudioSourcePool
    {
        #region Members

        /// <summary>
        /// The audio sources.
        /// </summary>
        private LinkedList<AudioSource> audioSources;

        /// <summary>
        /// The first reference audio source.
        /// </summary>
        private AudioSource firstReferenceAudioSource;

        /// <summary>
        /// The parent.
        /// </summary>
        private GameObject parent;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SoundManager+AudioSourcePool"/> class.
        /// </summary>
        /// <param name="_maxsounds">The maxsounds.</param>
        /// <param name="_parent">The parent.</param>
        /// <param name="_createAsSeparateGameObjects">If set to <c>true</c> create as separate game objects.</param>
        /// <param name="_persistent">If set to <c>true</c> persistent.</param>
        /// <param name="_referenceAudioSource">The reference audio source.</param>
        public AudioSourcePool(int _maxsounds, GameObject _parent, bool _createAsSeparateGameObjects, bool _persistent, AudioSource _referenceAudioSource = null)
        {
            audioSources = new LinkedList<AudioSource>();
            parent = _parent;
            firstReferenceAudioSource = _referenceAudioSource;
            string audioSourceName = "AudioSource";
            // The word "Persistent" in this prefix is what PrepareAudioSources tests to put these
            // sources in the cached persistent list.
            if (_persistent)
                audioSourceName = "AudioSource Persistent ";

            // The pool size is fixed here and sources are numbered 0 to _maxsounds-1. A source is
            // only added again to replace one that was destroyed.
            for (int i = 0; i < _maxsounds; i++)
            {
                audioSources.AddLast(CreateAudioSource(audioSourceName, i, _parent, _createAsSeparateGameObjects, _referenceAudioSource));
            }
        }

        /// <summary>
        /// Creates the audio source.
        /// </summary>
        /// <param name="_name">The name.</param>
        /// <param name="_number">The number.</param>
        /// <param name="_parent">The parent.</param>
        /// <param name="_createAsSeparateGameObjects">If set to <c>true</c> create as separate game objects.</param>
        /// <param name="_referenceAudioSource">The reference audio source.</param>
        /// <returns>Returns an AudioSource to use</returns>
        private AudioSource CreateAudioSource(string _name, int _number, GameObject _parent, bool _createAsSeparateGameObjects, AudioSource _referenceAudioSource)
        {
            GameObject audioSourceGO;

            if (_createAsSeparateGameObjects)
            {
                // For example "AudioSource3", or "AudioSource Persistent 3" for the persistent
                // pool.
                audioSourceGO = new GameObject(string.Format("{0}{1}", _name, _number));
                audioSourceGO.transform.position = _parent.transform.position;
                audioSourceGO.transform.parent = _parent.transform;
                // The notifier carries the slot number, so RemoveAudioPool can build a replacement
                // with that number when this object is destroyed.
                AudioNotifyOnDestroy notifier = audioSourceGO.AddComponent<AudioNotifyOnDestroy>();
                notifier.number = _number;
            }
            else
            {
                // Here every source is one more AudioSource component on the parent, so when
                // MainPlaySound sets a position it moves the parent itself.
                audioSourceGO = _parent;
            }

            AudioSource aSource = audioSourceGO.AddComponent(typeof(AudioSource)) as AudioSource;

            // Only these settings are copied from the reference. Everything else keeps the
            // AudioSource defaults until MainPlaySound sets it.
            if (_referenceAudioSource != null)
            {
                aSource.volume = _referenceAudioSource.volume;
                aSource.minDistance = _referenceAudioSource.minDistance;
                aSource.dopplerLevel = _referenceAudioSource.dopplerLevel;
                aSource.rolloffMode = _referenceAudioSource.rolloffMode;
                aSource.panStereo = _referenceAudioSource.panStereo;
                aSource.maxDistance = _referenceAudioSource.maxDistance;
                aSource.minDistance = _referenceAudioSource.minDistance;
                aSource.pitch = _referenceAudioSource.pitch;
            }

            if (_createAsSeparateGameObjects)
            {
                // Pooled objects start inactive. getAudioSource activates the one it hands out.
                aSource.gameObject.SetActive(false);
            }
            return aSource;
        }

        /// <summary>
        /// Gets an AudioSource from the pool.
        /// </summary>
        /// <returns>Returns an audio source to use</returns>
        public AudioSource getAudioSource()
        {
            // Preference order: an idle source, then a playing non-looping one, then any non-null
            // one even if it loops. Returns null only when the list is empty or every entry has
            // been destroyed.
            AudioSource audioSource = null;

            if (audioSources == null)
                return audioSource;

            foreach (AudioSource aSource in audioSources)
            {
                if (aSource == null)
                {
                    continue;
                }

                if (!aSource.isPlaying)
                {
                    audioSource = aSource;
                    break;
                }
            }

            //If not AudioSource has been found (because all of them are being used and none is free), 
            //a "looping" audio source is taken. This is usually the case of background (music-like) sounds
            if (audioSource == null)
            {
                // This pass takes a playing non-looping source and cuts its sound short. Looping
                // sources are spared until the last pass.
                foreach (AudioSource aSource in audioSources)
                {
                    if (aSource == null)
                    {
                        continue;
                    }

                    if (!aSource.loop)
                    {
                        audioSource = aSource;
                        break;
                    }
                }
            }
            if (audioSource == null)
            {
                // Last resort: the first surviving source, even a looping one.
                foreach (AudioSource aSource in audioSources)
                {
                    audioSource = aSource;
                    if (audioSource != null)
                        break;
                }
            }

            //In the unlikely case that no audio source is left in the pool,
            //It will return a null AudioSource.
            if (audioSource == null)
            {
                return null;
            }

            //Gets the first audio source of the List and puts at the end of the list.  
            //This way, sucesive calls will return different AudioSources.
            audioSources.Remove(audioSource);
            // Searches scan from the front, so the front always holds the source handed out
            // longest ago.
            audioSources.AddLast(audioSource);

            // This is required for sources created inactive. When the source sits on the parent,
            // it activates the parent instead.
            audioSource.gameObject.SetActive(true);

            return audioSource;
        }

        /// <summary>
        /// Free all the AudioClips being used by the audio sources
        /// </summary>
        public void FreeResources()
        {
            // Looping sources are stopped too. Dropping the clip reference leaves no pooled source
            // pointing at an AudioClip.
            foreach (AudioSource aSource in audioSources)
            {
                if (aSource == null)
                {
                    continue;
                }

                aSource.Stop();
                aSource.clip = null;
            }
        }

        /// <summary>
        /// Renews the lost audio source. The has ben destroyed by a scene unload
        /// </summary>
        /// <param name="_number">The number.</param>
        public void RenewLostAudioSource(int _number)
        {
            // A replacement is always a separate, inactive object with the same number and without
            // the "Persistent" prefix.
            audioSources.AddLast(CreateAudioSource("AudioSource", _number, parent, true, firstReferenceAudioSource));
        }

        /// <summary>
        /// Gets the pool.
        /// </summary>
        /// <returns>Returns linked list of audio sources</returns>
        public LinkedList<AudioSource> GetPool()
        {
            // This is the live list, so removing entries from it changes the pool itself.
            return audioSources;
        }
    }

    private Dictionary<SoundMangerAudiomixers, AudioMixerGroup> groupsDictionary = new Dictionary<SoundMangerAudiomixers, AudioMixerGroup>();

    /// <summary>
    /// Gets the instance (Singleton pattern).
    /// If the instance hasn't been created yet, it will search for it 
    /// in the scene (user created instance in editor) 
    /// and if it doesn't find it there it will load it from the resources
    /// </summary>
    /// <value>The instance.</value>
    public static SoundManager Instance
    {
        get
        {
            // Lookup order: the cached field, then any SoundManager in the scene, then a
            // "SoundManager" prefab from Resources. The result is null if that prefab is missing.
            if (instance == null)
            {
                // Get SoundManager from Scene
                instance = FindObjectOfType<SoundManager>();

                // If it is still null, load it from the resources
                if (instance == null)
                {
                    Object prefab = Resources.Load("SoundManager");
                    if (prefab == null)
                    {
                        return null;
                    }
                    // Instantiate runs Awake, which also sets instance.
                    instance = (Instantiate(prefab) as GameObject).GetComponent<SoundManager>();
                    instance.name = "SoundManager";
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Called when the application is quiting.
    /// Used to remove references to the instance of the sound manager
    /// </summary>
    public void OnApplicationQuit()
    {
        // After this, the next Instance access searches again and may instantiate a new manager
        // from Resources.
        instance = null;
    }

    /// <summary>
    /// Creates the pools, restores the saved volumes and maps the mixer groups.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // An optional AudioSource on this object acts as the template for the pooled sources. It
        // may be null.
        referenceAudioSource = GetComponent<AudioSource>();

        generalPool = new AudioSourcePool(MAX_GENERAL_AUDIO_SOURCES, gameObject, true, false, referenceAudioSource);
        persistentPool = new AudioSourcePool(MAX_PERSISTANT_AUDIO_SOURCES, gameObject, true, true, referenceAudioSource);

        // The pooled objects are children of this object, so they survive scene loads with it.
        DontDestroyOnLoad(gameObject);

        PrepareAudioSources();

        // A saved master volume takes precedence over defaultMasterVolume. FX and music volumes
        // change only when a saved value exists; otherwise the mixer keeps its own values.
        if (PlayerPrefs.HasKey("SoundManagerVolume"))
        {
            float savedVolume = PlayerPrefs.GetFloat("SoundManagerVolume");

            SetVolume(savedVolume);
            if (masterVolume != savedVolume)
            {
                SaveMasterVolume();
            }
        }
        else
        {
            SetVolume(defaultMasterVolume);
        }

        if (PlayerPrefs.HasKey("SoundFXVolume"))
        {
            SetFXVolume(PlayerPrefs.GetFloat("SoundFXVolume"));
        }

        if (PlayerPrefs.HasKey("SoundMusicVolume"))
        {
            SetMusicVolume(PlayerPrefs.GetFloat("SoundMusicVolume"));
        }

        foreach (var group in groups)
        {
            // Throws ArgumentException if two rows name the same mode.
            groupsDictionary.Add(group.audioGroupSoundManger, group.audioGroup);
        }
    }

    /// <summary>
    /// Called on Start. if there are filtered device names we set the volume to 0 (stop sounds). For instance POOL.
    /// </summary>
    private void Start()
    {
        // Silences the master volume when the OS user name matches an entry. SetVolume does not
        // save it, so the stored preference is left as it was.
        foreach (string deviceName in deviceNamesToStopSound)
        {
            if (deviceName == System.Environment.UserName)
            {
                SetVolume(0);
            }
        }
        MenuMaker.StartMenu();
    }

    /// <summary>
    /// Called on Update. We check if we need a new pitch or volume in the audio mixers and update.
    /// </summary>
    private void Update()
    {
        // Comparing against last frame's values lets inspector edits take effect. previousVolume
        // starts at 0, so the first Update applies a nonzero masterVolume again.
        if (masterVolume != previousVolume)
        {
            SetVolume(masterVolume);
        }

        if (pitch != previousPitch)
        {
            SetPitch(pitch);
        }

        previousVolume = masterVolume;
        previousPitch = pitch;
    }

    /// <summary>
    /// Prepares the audio sources by finding them in the scene and checking if the audio is persistent (and then putting in a special list not to be removed on scene change)
    /// </summary>
    public void PrepareAudioSources()
    {
        // Both lists are rebuilt from scratch and sorted by object name. "MusicManager" becomes
        // the music source, names containing "Persistent" go to the cached list, and the rest go
        // to the scene list. FindObjectsOfType returns only active objects, so inactive pooled
        // sources are left out.
        seceneAudioSources.Clear();
        cachedPersistentAudioSources.Clear();

        foreach (AudioSource aSource in FindObjectsOfType(typeof(AudioSource)))
        {
            if (!aSource.name.Equals("MusicManager"))
            {
                if (aSource.name.Contains("Persistent"))
                {
                    cachedPersistentAudioSources.Add(aSource);
                }
                else
                {
                    seceneAudioSources.Add(aSource);
                }
            }
            else
            {
                musicAudioSource = aSource;
            }
        }
    }

    /// <summary>
    /// Removes the audio source from a pool.
    /// </summary>
    /// <param name="_audioSourceToRemove">The audio source to remove.</param>
    /// <param name="_notifier">The notifier that warns on AudioSource is destroyed while is playing.</param>
    public void RemoveAudioPool(AudioSource _audioSourceToRemove, AudioNotifyOnDestroy _notifier)
    {
        // Only the general pool is repaired, and _notifier must be non-null. Removing the old
        // source and adding a new one keeps the pool at its original size.
        if (generalPool != null)
        {
            generalPool.GetPool().Remove(_audioSourceToRemove);
            generalPool.RenewLostAudioSource(_notifier.number);
        }
    }

    /// <summary>
    /// Clears the general audio sources.
    /// </summary>
    public void ClearGeneralAudioSources()
    {
        generalPool.FreeResources();
    }

    /// <summary>
    /// Sets the volume in the audio mixer given a parameter string name
    /// </summary>
    /// <param name="_volume">The volume.</param>
    /// <param name="_parameter">The parameter.</param>
    private void SetVolumeInAudioMixer(float _volume, string _parameter)
    {
        // Conversions from 0 to 1 to -80 to 0                
        float logVolume = Mathf.Log10(_volume);
        // Lerp clamps its factor to 0..1, so 1 gives 0 dB, 0.5 gives log10 -0.301, a factor of
        // 0.699 and about -24.1 dB, and any value at or below 0.1, including 0, gives -80 dB.
        float mixerVolume = Mathf.Lerp(-80f, 0f, logVolume + 1);
        masterAudioMixer.SetFloat(_parameter, mixerVolume);
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the sound to play</param>
    /// <param name="_mixer">the AudioMixer (basically different sound modes, which can be changed in the inspector)</param>
    public AudioSource Play2DSound(AudioClip _clip, SoundMangerAudiomixers _mixer = SoundMangerAudiomixers.UI)
    {
        // Defaults for this call: UI group, pitch 1, volume 1, spatialBlend 0, general pool.
        return MainPlaySound(_clip, Vector3.zero, false, 1, 1, 0, _mixer, false);
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the sound to play</param>
    /// <param name="_pitch">The pitch of the sound</param>
    /// <param name="_mixer">the AudioMixer (basically different sound modes, which can be changed in the inspector)</param>
    public AudioSource Play2DSound(AudioClip _clip, float _pitch, SoundMangerAudiomixers _mixer = SoundMangerAudiomixers.UI)
    {
        return MainPlaySound(_clip, Vector3.zero, false, _pitch, 1, 0, _mixer, false);
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the sound to play</param>
    /// <param name="_pitch">The pitch of the sound</param>
    /// <param name="_loop">Activate the looping of the sound</param>
    /// <param name="_volume">The volume of the sound (Can go from 0 to 1)</param>
    /// <param name="_mixer">the AudioMixer (basically different sound modes, which can be changed in the inspector)</param>
    /// <param name="_persistent">If true, the sound will not be erased when the scene changes</param>
    public AudioSource Play2DSound(AudioClip _clip, bool _loop, float _volume, float _pitch,
        SoundMangerAudiomixers _mixer, bool _persistent)
    {
        // Only this overload can use the persistent pool, which holds two sources.
        return MainPlaySound(_clip, Vector3.zero, _loop, _pitch, _volume, 0, _mixer, _persistent);
    }

    /// <summary>
    /// Plays the music.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the music to play</param>
    public AudioSource PlayMusic(AudioClip _clip)
    {
        // The source is created on the first call and kept with DontDestroyOnLoad, so music
        // carries on across scene loads.
        if (musicAudioSource == null)
        {
            //If there is no music source yet, create it! 
            GameObject musicAudioGameObject = new GameObject("MusicManager");
            DontDestroyOnLoad(musicAudioGameObject);
            musicAudioSource = musicAudioGameObject.AddComponent<AudioSource>();

            // Requires a MUSIC row in groups.
            musicAudioSource.outputAudioMixerGroup = groupsDictionary[SoundMangerAudiomixers.MUSIC];
            musicAudioSource.pitch = 1;
            musicAudioSource.loop = true;
            musicAudioSource.volume = 1;
            musicAudioSource.spatialBlend = 0;
        }

        // Passing the clip already set keeps it playing without a restart. A different clip starts
        // from the beginning, and null clears the clip and leaves the source silent.
        if (_clip != musicAudioSource.clip)
        {
            musicAudioSource.clip = _clip;
            musicAudioSource.Stop();
            musicAudioSource.Play();
        }

        return musicAudioSource;
    }

    /// <summary>
    /// Plays the sound as 3D.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the sound to play</param>
    /// <param name="_position">Where the sound should be positioned</param>
    /// <param name="_mixer">the AudioMixer (basically different sound modes, which can be changed in the inspector)</param>
    public AudioSource Play3DSound(AudioClip _clip, Vector3 _position,
        SoundMangerAudiomixers _mixer = SoundMangerAudiomixers.NORMAL)
    {
        // 3D calls always use the general pool with spatialBlend 1.
        return MainPlaySound(_clip, _position, false, 1, 1, 1, _mixer, false);
    }

    /// <summary>
    /// Plays the sound as 3D.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the sound to play</param>
    /// <param name="_position">Where the sound should be positioned</param>
    /// <param name="_pitch">The pitch of the sound</param>
    /// <param name="_mixer">the AudioMixer (basically different sound modes, which can be changed in the inspector)</param>
    public AudioSource Play3DSound(AudioClip _clip, Vector3 _position, float _pitch,
        SoundMangerAudiomixers _mixer = SoundMangerAudiomixers.NORMAL)
    {
        return MainPlaySound(_clip, _position, false, _pitch, 1, 1, _mixer, false);
    }

    /// <summary>
    /// Plays the sound as 3D.
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The clip of the sound to play</param>
    /// <param name="_position">Where the sound should be positioned</param>
    /// <param name="_pitch">The pitch of the sound</param>
    /// <param name="_loop">Activate the looping of the sound</param>
    /// <param name="_volume">Volume of the sound when playing</param>
    /// <param name="_mixer">the AudioMixer (basically different sound modes, which can be changed in the inspector)</param>
    public AudioSource Play3DSound(AudioClip _clip, Vector3 _position, bool _loop, float _pitch, float _volume,
        SoundMangerAudiomixers _mixer)
    {
        return MainPlaySound(_clip, _position, _loop, _pitch, _volume, 1, _mixer, false);
    }

    /// <summary>
    /// Sets the volume.
    /// </summary>
    /// <param name="_volume">Volume.</param>
    public void SetVolume(float _volume)
    {
        // Not persisted. Call SaveMasterVolume to keep the value.
        masterVolume = _volume;
        SetVolumeInAudioMixer(_volume, "MasterVolume");
    }

    /// <summary>
    /// Sets the volume of the MASTER - AMBIENCE group
    /// </summary>
    /// <param name="_volume">The wanted volume</param>
    public void SetAmbienceVolume(float _volume)
    {
        // Not persisted, unlike the FX and music volumes.
        SetVolumeInAudioMixer(_volume, "Ambience");
    }

    /// <summary>
    /// Sets the volume of the MASTER - MUSIC group
    /// </summary>
    /// <param name="_volume">The wanted volume</param>
    public void SetMusicVolume(float _volume)
    {
        // Writes the preference on every call, so Awake restores the last value set.
        SetVolumeInAudioMixer(_volume, "MusicVolume");
        PlayerPrefs.SetFloat("SoundMusicVolume", _volume);
    }

    /// <summary>
    /// Sets the volume of the MASTER - FX group
    /// </summary>
    /// <param name="_volume">The wanted volume</param>
    public void SetFXVolume(float _volume)
    {
        SetVolumeInAudioMixer(_volume, "FXVolume");
        PlayerPrefs.SetFloat("SoundFXVolume", _volume);
    }

    /// <summary>
    /// Sets the pitch.
    /// </summary>
    /// <param name="_pitch">The wanted pitch.</param>
    public void SetPitch(float _pitch)
    {
        pitch = _pitch;
        masterAudioMixer.SetFloat("MasterPitch", pitch);
    }

    /// <summary>
    /// Frees the resources by calling <seealso cref="AudioSourcePool.FreeResources"/> in the current generalPool.
    /// </summary>
    public void FreeResources()
    {
        generalPool.FreeResources();
    }

    /// <summary>
    /// Saves the master volume on the user preferences.
    /// </summary>
    public void SaveMasterVolume()
    {
        PlayerPrefs.SetFloat("SoundManagerVolume", masterVolume);
    }

    public float GetMusicVolume()
    {

        // Returns 0 when nothing has been saved yet, not defaultMusicVolume.
        return PlayerPrefs.GetFloat("SoundMusicVolume");
    }

    // --- private methods --- //

    /// <summary>
    /// Common method to play all kind of sounds. 
    /// </summary>
    /// <returns>The AudioSource that has been used to play the sound</returns>
    /// <param name="_clip">The sound clip to play</param>
    /// <param name="_location">The location where the sound should be played</param>
    /// <param name="_loop">Sets if the sound in the audiosource should be looped</param>
    /// <param name="_pitch">The pitch of the audiosource</param>
    /// <param name="_volume">The volume of the audiosource</param>
    /// <param name="_audioMixer">The AudioMixer of the audiosource</param>
    /// <param name="_persistent">If true, the sound will not be erased when the scene changes</param>
    /// <param name="_spatialBlend">If 0, the sound is 2d. If 1, the sound is 3D</param>
    AudioSource MainPlaySound(AudioClip _clip, Vector3 _location, bool _loop, float _pitch, float _volume,
        float _spatialBlend, SoundMangerAudiomixers _audioMixer, bool _persistent)
    {
        // Returns null for a null clip or when the pool yields no source, so callers must check
        // the result.
        if (_clip == null)
        {
            return null;
        }

        // Throws for an unmapped mode before any pooled source is taken.
        AudioMixerGroup group = groupsDictionary[_audioMixer];

        AudioSource sourceToPlay = null;

        if (_persistent)
        {
            sourceToPlay = persistentPool.getAudioSource();
        }
        else
        {
            sourceToPlay = generalPool.getAudioSource();
        }

        if (sourceToPlay == null)
        {
            return null;
        }

        // Parenting under the manager keeps the source alive across scene loads along with it.
        sourceToPlay.transform.parent = transform;

        // These values are read again on every play, so changes to the reference distances reach
        // sources that were created earlier.
        if (referenceAudioSource != null)
        {
            sourceToPlay.maxDistance = referenceAudioSource.maxDistance;
            sourceToPlay.minDistance = referenceAudioSource.minDistance;
        }

        sourceToPlay.enabled = true;
        // A source taken while still playing is stopped before it receives its new clip.
        if (sourceToPlay.isPlaying)
        {
            sourceToPlay.Stop();
        }
        sourceToPlay.outputAudioMixerGroup = group;
        sourceToPlay.clip = _clip;
        sourceToPlay.pitch = _pitch;
        sourceToPlay.loop = _loop;
        sourceToPlay.volume = _volume;
        sourceToPlay.spatialBlend = _spatialBlend;

        //If it is a 3D sound, the position will be the given one.
        sourceToPlay.transform.position = _location;
        // For 2D calls _location is Vector3.zero, and with spatialBlend 0 the position has no
        // effect on the mix.
        sourceToPlay.Play();

        return sourceToPlay;
    }

    /// <summary>
    /// Stops the given audio source.
    /// </summary>
    /// <param name="_audioSource">The audio source to stop</param>
    public void Stop(AudioSource _audioSource)
    {
        _audioSource.Stop();
    }

    /// <summary>
    /// Stops the audio sources of the general pool that are playing the specified clip
    /// </summary>
    /// <param name="_soundClip">The clip that is played by the audio sources you want to stop</param>
    /// <param name="_whereIsPlaying">The object where the sound is playing</param>
    /// <param name="_stopAll">If false, only the first audio source found is stopped</param>
    public void Stop(AudioClip _soundClip, GameObject _whereIsPlaying, bool _stopAll = false)
    {
        LinkedList<AudioSource> audioSources = null;
        audioSources = generalPool.GetPool();

        // Only the general pool is searched, front to back. With _stopAll false, the source
        // playing the clip that was handed out longest ago is the one stopped.
        foreach (AudioSource aSource in audioSources)
        {
            if (aSource.isPlaying && aSource.clip == _soundClip)
            {
                Stop(aSource);
                if (!_stopAll)
                    break;
            }

        }
    }

    /// <summary>
    /// Destroys the instance.
    /// </summary>
    void OnDestroy()
    {
        // Instance does not read this flag, and nothing shown here resets it.
        hasBeenDestroyed = true;
        instance = null;
    }

    /// <summary>
    /// Gets the list with the current scene audioSources.
    /// </summary>
    /// <returns>The scene audio sources.</returns>
    /// <param name="_includePersistent">If set to <c>true</c> include persistent.</param>
    public List<AudioSource> GetSceneAudioSources(bool _includePersistent)
    {
        if (_includePersistent)
        {
            // With persistent sources included, the result is a new list.
            return seceneAudioSources.Concat(cachedPersistentAudioSources).ToList<AudioSource>();
        }

        // Without them, the internal list itself is returned, so changes made by the caller affect
        // it.
        return seceneAudioSources;
    }

    /// <summary>
    /// The instance.
    /// </summary>
    private static SoundManager instance;

    /// <summary>
    /// Max number of active general audio sources.
    /// </summary>
    private const int MAX_GENERAL_AUDIO_SOURCES = 20;

    /// <summary>
    /// Max number of active persistent audio sources.
    /// </summary>
    private const int MAX_PERSISTANT_AUDIO_SOURCES = 2;

    /// <summary>
    /// The general Pool.
    /// </summary>
    private AudioSourcePool generalPool;

    /// <summary>
    /// The persistent Pool.
    /// </summary>
    private AudioSourcePool persistentPool;

    /// <summary>
    /// The previous volume.
    /// </summary>
    private float previousVolume;

    /// <summary>
    /// The previous pitch.
    /// </summary>
    private float previousPitch;

    /// <summary>
    /// The reference audio source.
    /// </summary>
    private AudioSource referenceAudioSource;

    /// <summary>
    /// The current music audio source.
    /// </summary>
    private AudioSource musicAudioSource;

    /// <summary>
    /// List of audio sources that are playing in a scene
    /// </summary>
    private List<AudioSource> seceneAudioSources = new List<AudioSource>();

    /// <summary>
    /// The cached persistent audio sources.
    /// </summary>
    private List<AudioSource> cachedPersistentAudioSources = new List<AudioSource>();

}
