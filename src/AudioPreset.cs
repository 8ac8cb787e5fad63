/*
 * Inspector-set description of one named sound: its clip, its playback settings and the track slot
 * it plays on.
 */
using UnityEngine;

[System.Serializable]
public class AudioPreset
{
    public string Name;
    public AudioClip Sound;
    public float Volume;
    public float Pitch;
    public bool Looping;
    public bool Muted;
    public int TrackSlot;
}
