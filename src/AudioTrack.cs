/*
 * Wraps one AudioSource added to AudioManager.SourceObject. Volume, pitch, loop and mute are kept
 * in backing fields, and each setter writes straight through to the source. The constructor needs
 * SourceObject to exist, so tracks can be made only after AudioManager.Initiate has created it.
 */
using UnityEngine;

public class AudioTrack
{
    private AudioSource Source;
    public float Volume
    {
        get
        {
            return volume;
        }
        set
        {
            volume = value;
            Source.volume = volume;
        }
    }
    public float Pitch
    {
        get
        {
            return pitch;
        }
        set
        {
            pitch = value;
            Source.pitch = pitch;
        }
    }
    public bool Loop
    {
        get
        {
            return loop;
        }
        set
        {
            loop = value;
            Source.loop = loop;
        }
    }
    public bool Mute
    {
        get
        {
            return mute;
        }
        set
        {
            mute = value;
            Source.mute = mute;
        }
    }
    float volume;
    /// <summary>
    /// Starts at 1, which is AudioSource's default pitch, so the getter agrees with the source
    /// before any setter runs.
    /// </summary>
    float pitch = 1;
    bool loop;
    bool mute;

    public AudioTrack()
    {
        Source = AudioManager.SourceObject.AddComponent<AudioSource>();
        // The clip then plays only when Play is called, not when the component wakes.
        Source.playOnAwake = false;
    }

    public void Play()
    {
        Source.Play();
    }

    public void Stop()
    {
        Source.Stop();
    }

    public void SetSound(AudioClip sound)
    {
        Source.clip = sound;
    }
}
