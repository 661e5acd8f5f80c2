/*
 * Pools and plays named sound effects through static calls. Play looks up a named group of clips
 * and picks one at random. It then reuses a pooled sound object with the same name and clip index,
 * or instantiates the prefab, and positions and starts it. Each playing object sits in the enabled
 * list, and its qSoundObject calls back when it finishes or pauses, so the manager moves it to the
 * pool (deactivated, under the manager) or to the paused list. Every static call goes through the
 * instance set in Awake, so Awake must run before any of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class qSoundManager : MonoBehaviour
{
    [System.Serializable]
    public class SoundClass
    {
        public string name;
        public AudioClip[] clips;
    }

    [System.Serializable]
    public class SoundObjectClass
    {
        public string name;
        public GameObject go;
        public qSoundObject script;
        public int id;
        public int selectClip;
    }

    public bool DontDestroyThis;                                            //if this manager need to use in other scenes
    public bool DontDestroySoundObjects;                                    //if sounds objects need to stay after scene change or not    
    public GameObject soundObject;                                          //sound object used in manager
    static GameObject root;                                                 //parent of pool objects
    static qSoundManager instance;                                          //manager instance
    [Range(0.0f, 1.0f)]                              
    public float globalVolume = 1;                                          //global volume

    public List<SoundClass> soundList = new List<SoundClass>();             //all sounds in this manager assign here

    private List<SoundObjectClass> soundObjectEnable = new List<SoundObjectClass>();            //enable sound
    private List<SoundObjectClass> soundObjectPool = new List<SoundObjectClass>();              //pool of sound objects
    private List<SoundObjectClass> soundObjectPause = new List<SoundObjectClass>();                     //pause sounds

    private void Awake()
    {
        // Set before SetGlobalVolume, which writes through instance; a later manager's Awake
        // replaces this reference.
        instance = this;

        if(DontDestroyThis)
            DontDestroyOnLoad(gameObject);

        // Finished objects are reparented here by OnFinishSound.
        root = gameObject;
        // Pushes the inspector value onto AudioListener.volume at startup.
        SetGlobalVolume(globalVolume);
    }

    /// <summary>
    /// Linear search by exact name; the first match wins and null means no such group.
    /// </summary>
    SoundClass GetSoundClass(string soundName)
    {
        for (int i = 0; i < soundList.Count; i++)
        {
            if (soundList[i].name == soundName)
            {
                return (soundList[i]);
            }
        }

        return null;
    }

    /// <summary>
    /// Matches both name and clip index, and removes the match from the pool so the caller owns it;
    /// null tells Play to instantiate a new object.
    /// </summary>
    SoundObjectClass GetPoolObject(string soundName,int selectClip)
    {
        for (int i = 0; i < soundObjectPool.Count; i++)
        {
            if (soundObjectPool[i].name == soundName && soundObjectPool[i].selectClip == selectClip)
            {
                SoundObjectClass obj = soundObjectPool[i];
                soundObjectPool.RemoveAt(i);
                return (obj);
            }
        }

        return null;
    }

    /// <summary>
    /// The id is the GameObject instance ID stored in Play; the callbacks pass isRemove true to
    /// take the entry out of the enabled list.
    /// </summary>
    SoundObjectClass GetEnableSoundObject(int id,bool isRemove)
    {
        for (int i = 0; i < soundObjectEnable.Count; i++)
        {
            if (soundObjectEnable[i].id == id)
            {
                SoundObjectClass obj = soundObjectEnable[i];

                if (isRemove)
                    soundObjectEnable.RemoveAt(i);

                return (obj);
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the earliest-added enabled object with that name, so with several copies playing,
    /// Pause and Stop act on the oldest one.
    /// </summary>
    SoundObjectClass GetEnableSoundObject(string soundName, bool isRemove)
    {
        // Sound objects destroyed with a scene, or with their parent, leave the list here.
        soundObjectEnable.RemoveAll(s => s.go == null);
        for (int i = 0; i < soundObjectEnable.Count; i++)
        {
            if (soundObjectEnable[i].name == soundName)
            {
                SoundObjectClass obj = soundObjectEnable[i];

                if(isRemove)
                    soundObjectEnable.RemoveAt(i);

                return (obj);
            }
        }

        return null;
    }

    SoundObjectClass GetPauseSoundObject(string soundName,bool isRemove)
    {
        // Same pruning as the enabled list, for objects destroyed while paused.
        soundObjectPause.RemoveAll(s => s.go == null);
        for (int i = 0; i < soundObjectPause.Count; i++)
        {
            if (soundObjectPause[i].name == soundName)
            {
                SoundObjectClass obj = soundObjectPause[i];

                if (isRemove)
                    soundObjectPause.RemoveAt(i);

                return (obj);
            }
        }

        return null;
    }

    /// <summary>
    /// Wraps one clip into a one-element array.
    /// </summary>
    public static void AddSoundList(string soundName, AudioClip sound)
    {
        AddSoundList(soundName, new AudioClip[] { sound });
    }

    public static void AddSoundList(string soundName, AudioClip[] sounds)
    {
        // If the name already exists, a warning is logged and the existing clips are kept.
        SoundClass sound = instance.GetSoundClass(soundName);

        if (sound != null)
        {
            Debug.LogWarning("The element with name '" + soundName + "' exists");
            return;
        }

        SoundClass newSound = new SoundClass();
        newSound.name = soundName;
        newSound.clips = sounds;
        instance.soundList.Add(newSound);
    }

    /// <summary>
    /// These overloads fill in volume 1, pitch 1, the zero position and no parent.
    /// </summary>
    public static void Play(string soundName, bool loop)
    {
        Play(soundName, 1, loop, 1, Vector3.zero, null);
    }

    public static void Play(string soundName,Vector3 position)
    {
        Play(soundName, 1, false, 1, position, null);
    }

    public static void Play(string soundName,Transform parent)
    {
        Play(soundName, 1, false, 1, Vector3.zero, parent);
    }

    public static void Play(string soundName, float volume = 1, bool loop = false, float pitch = 1, Vector3 position = default(Vector3), Transform parent = null)
    {
        SoundClass sound = instance.GetSoundClass(soundName);

        if (sound == null)
        {
            Debug.LogWarning("'" + soundName + "'such element not found");
            return;
        }

        // The integer Random.Range excludes its maximum, so 3 clips give index 0, 1 or 2.
        int index = Random.Range(0, sound.clips.Length);
        SoundObjectClass soundObj = instance.GetPoolObject(soundName,index);

        if (soundObj == null)
        {
            soundObj = new SoundObjectClass();
            // The prefab must carry a qSoundObject, because its script receives every setting
            // below.
            GameObject obj = (GameObject)Instantiate(instance.soundObject);
            soundObj.go = obj;
            soundObj.script = obj.GetComponent<qSoundObject>();
            soundObj.name = soundName;
            // The instance ID is unique among live objects and is how the finish and pause
            // callbacks find this entry.
            soundObj.id = obj.GetInstanceID();
            soundObj.selectClip = index;
            soundObj.script.AddSettings(instance,soundObj.id, sound.clips[index], instance.DontDestroySoundObjects,loop,pitch);
        }
        else
        {
            soundObj.script.AddSettings(instance, soundObj.id, sound.clips[index], instance.DontDestroySoundObjects, loop, pitch);
            // Pooled objects are inactive, so the new settings are applied before reactivation.
            soundObj.go.SetActive(true);
        }

        // With a null parent, localPosition is the world position; with a parent, it is an offset
        // from that transform.
        soundObj.go.transform.parent = parent;
        soundObj.go.transform.localPosition = position;

        // The object must be in the enabled list so that OnFinishSound and OnPauseSound can find
        // it by id.
        instance.soundObjectEnable.Add(soundObj);
        soundObj.script.Play(volume);
    }

    /// <summary>
    /// The object's Pause reports back through OnPauseSound, which moves it to the paused list.
    /// </summary>
    public static void Pause(string soundName)
    {
        SoundObjectClass obj = instance.GetEnableSoundObject(soundName, false);

        if (obj != null)
            obj.script.Pause();
    }

    /// <summary>
    /// Resumes the oldest paused copy at the given volume (default 1, not its earlier volume) and
    /// returns it to the enabled list; Play reschedules its finish from the source's current time.
    /// </summary>
    public static void UnPause(string soundName,float volume = 1)
    {
        SoundObjectClass obj = instance.GetPauseSoundObject(soundName,true);

        if (obj != null)
        {
            obj.script.Play(volume);
            instance.soundObjectEnable.Add(obj);
        }
    }

    /// <summary>
    /// Stop reports finish at once, so the object returns to the pool immediately.
    /// </summary>
    public static void Stop(string soundName)
    {
        SoundObjectClass obj = instance.GetEnableSoundObject(soundName, false);

        if (obj != null)
            obj.script.Stop();
    }

    #region On actions

    /// <summary>
    /// Called by qSoundObject when a clip ends or is stopped; the object leaves the enabled list,
    /// joins the pool, and is parked inactive under root.
    /// </summary>
    public void OnFinishSound(int id)
    {
        SoundObjectClass obj = GetEnableSoundObject(id, true);

        instance.soundObjectPool.Add(obj);
        obj.go.transform.parent = root.transform;
        obj.go.transform.localPosition = Vector3.zero;
        obj.go.SetActive(false);
    }

    /// <summary>
    /// The object stays active and in place; only its list changes until UnPause.
    /// </summary>
    public void OnPauseSound(int id)
    {
        SoundObjectClass obj = GetEnableSoundObject(id, true);
        instance.soundObjectPause.Add(obj);
    }

    #endregion

    /// <summary>
    /// AudioListener.volume scales all audio heard in the scene; it is also kept on the instance so
    /// the inspector shows it.
    /// </summary>
    public static void SetGlobalVolume(float volume)
    {
        AudioListener.volume = volume;
        instance.globalVolume = volume;
    }

    /// <summary>
    /// Reads the listener directly, so changes made to it elsewhere are reflected too.
    /// </summary>
    public static float GetGlobalVolume()
    {
        return AudioListener.volume;
    }
}
