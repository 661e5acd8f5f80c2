/*
 * Drives one AudioSource for the manager. AddSettings loads the clip, loop, pitch and owner, and
 * Play sets the volume and schedules a finish callback. Pause and Stop cancel that callback and
 * report to the manager by the id given in AddSettings.
 */
using UnityEngine;

public class qSoundObject : MonoBehaviour
{
    public AudioSource soundSource;

    private int soundID;
    private float soundVolume;
    private AudioClip soundClip;
    private qSoundManager soundManager;

    void Awake()
    {
        // Falls back to an AudioSource on the same GameObject when none is assigned.
        if (soundSource == null)
            soundSource = GetComponent<AudioSource>();
    }

    public void AddSettings(qSoundManager manager,int id,AudioClip sound,bool dontDestroy,bool loop,float pitch)
    {
        soundManager = manager;
        soundID = id;
        soundClip = sound;
        soundSource.clip = sound;
        // Renames the GameObject after the clip so pooled objects are recognisable in the
        // hierarchy.
        name = "SoundObject " + sound.name;
        soundSource.loop = loop;
        soundSource.pitch = pitch;

        if(dontDestroy)
            DontDestroyOnLoad(gameObject);
    }

    public void Play(float volume)
    {
        soundVolume = volume;
        soundSource.volume = soundVolume;

        // Waits only the remaining time at the source's pitch, e.g. a 3 s clip at 1.2 s schedules
        // 1.8 s, or 3.6 s at half speed. Looped sounds never schedule it.
        if (soundSource.loop == false)
            Invoke("OnStop", (soundClip.length - soundSource.time) / soundSource.pitch);

        soundSource.Play();
    }

    public void Pause()
    {
        // Cancelling first keeps a paused sound from being pooled when its old timer fires.
        CancelInvoke("OnStop");
        soundSource.Pause();
        OnPause();
    }

    public void Stop()
    {
        CancelInvoke("OnStop");
        soundSource.Stop();
        // Stopping reports the sound as finished, so the manager pools this object straight away.
        OnStop();
    }

    void OnStop()
    {
        soundManager.OnFinishSound(soundID);
    }

    void OnPause()
    {
        soundManager.OnPauseSound(soundID);
    }
}
