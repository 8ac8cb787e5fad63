/*
 * Keeps a fixed pool of eight audio tracks on one shared object parented to the player's body, and
 * applies presets to them. Initiate must run before SetSound or any other track use, because each
 * AudioTrack adds its AudioSource to SourceObject when it is constructed.
 */
using UnityEngine;

public static class AudioManager
{
    public static GameObject SourceObject;
    public static AudioTrack[] Tracks = new AudioTrack[8];  // Up to 8 sounds at once.

    public static void Initiate()
    {
        SourceObject = new GameObject("AudioTracks");
        SourceObject.transform.SetParent(Player.Instance.PlayerBody.transform);
        SourceObject.transform.position = Vector3.up * 1.6f;

        for (int i = 0; i < Tracks.Length; i++)
        {
            Tracks[i] = new AudioTrack();
        }
    }

    public static void SetSound(AudioPreset sound)
    {
        if(sound == null) { return; }

        if (sound.Sound != null)
        {
            // A preset with no clip keeps the track's current clip but still updates its other
            // settings.
            Tracks[sound.TrackSlot].SetSound(sound.Sound);
        }

        // The preset volume is scaled by the global option. For example, a preset volume of 0.5
        // with an option of 0.8 gives 0.4. TrackSlot must lie from 0 to 7 to index the pool.
        Tracks[sound.TrackSlot].Volume = sound.Volume * Options.AudioVolume;
        Tracks[sound.TrackSlot].Pitch = sound.Pitch;
        Tracks[sound.TrackSlot].Loop = sound.Looping;
        Tracks[sound.TrackSlot].Mute = sound.Muted;
    }
}
