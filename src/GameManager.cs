/*
 * Runs the tower progression in the game scene. It plays named sounds through AudioManager and
 * sets the camera far clip and background colour as the player enters or leaves a tower. It
 * unlocks a fifth tower once all four towers are complete. Tower calls OnTowerEnter before its
 * teleport, Player's teleport coroutine calls OnTowerEnterLate once the screen is covered, and
 * Tower calls OnTowerExit before teleporting out. An empty marker file in the persistent data
 * folder records the extra unlock across runs and decides which ExtraContentObjects are active.
 */
using System.IO;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public Tower[] Towers = new Tower[4];
    public Transform WaterTeleport;
    public byte Act = 0;
    public GameObject Tower5;
    public AudioPreset[] AudioPresets;
    bool ExtraUnlocked;
    public ExtraObjects[] ExtraContentObjects;

    private void Start()
    {
        // Player.Start skips its opening sound while this is still null, so that sound depends on
        // which Start runs first.
        Instance = this;

        Debug.Log("Loaded scene 1 \"Game\"");
        
        Tower5.SetActive(false);
        Act = 0;

        // Only the file's presence matters. EnableTower5 creates it empty.
        if (File.Exists(Application.persistentDataPath + "\\extraunlock.tw5"))
        {
            ExtraUnlocked = true;
            for (int i = 0; i < ExtraContentObjects.Length; i++)
            {
                ExtraContentObjects[i].Object.SetActive(ExtraContentObjects[i].Enable);
            }
        }
        else
        {
            for (int i = 0; i < ExtraContentObjects.Length; i++)
            {
                ExtraContentObjects[i].Object.SetActive(!ExtraContentObjects[i].Enable);
            }
        }
    }

    public void PlaySound(string soundname)
    {
        // Linear search by Name in which the first match wins, so a later preset with a duplicate
        // name is never played.
        for (int i = 0; i < AudioPresets.Length; i++)
        {
            if(AudioPresets[i] == null) { continue; }

            if (AudioPresets[i].Name == soundname)
            {
                AudioManager.SetSound(AudioPresets[i]);
                // The slot is shared, so playing a sound replaces whatever that slot was already
                // playing.
                AudioManager.Tracks[AudioPresets[i].TrackSlot].Play();
                Debug.Log("Playing sound : " + soundname);
                return;
            }
        }
        Debug.Log("Could not find sound : " + soundname);
    }

    public void OnTowerEnter(byte index)
    {
        PlaySound("doorclose");
    }

    public void OnTowerEnterLate(byte index)
    {
        // 2000 is the far clip plane outdoors too.
        float FarClipPlane = 2000;
        // An index outside 0 to 3 keeps the outdoor 2000 and leaves the music and background
        // colour unchanged.
        switch (index)
        {
            case 0:
                FarClipPlane = 2000;
                PlaySound("tower1music");
                Player.Instance.SetBackgroundColour(new Color32(77, 84, 190, 255));
                break;
            case 1:
                FarClipPlane = 50;
                PlaySound("tower2music");
                Player.Instance.SetBackgroundColour(new Color32(0, 255, 255, 255));
                break;
            case 2:
                FarClipPlane = 90;
                PlaySound("tower3music");
                Player.Instance.SetBackgroundColour(new Color32(0, 0, 0, 255));
                break;
            case 3:
                FarClipPlane = 50;
                PlaySound("tower4music");
                Player.Instance.SetBackgroundColour(new Color32(127, 127, 127, 255));
                break;
        }
        Player.Instance.Camera.gameObject.GetComponent<Camera>().farClipPlane = FarClipPlane;

    }

    public void OnTowerExit(byte index)
    {
        Player.Instance.Camera.gameObject.GetComponent<Camera>().farClipPlane = 2000;

        PlaySound("doorclose");
        Player.Instance.SetBackgroundColour(new Color32(77, 84, 190, 255));

        // The loop breaks at the first incomplete tower, so reaching i == 3 means towers 0 to 3
        // are all complete. Tower.ExitTower sets Complete before calling this method, so the tower
        // just left already counts.
        for (int i = 0; i < Towers.Length; i++)
        {
            if (!Towers[i].Complete) { break; }
            if (i == 3)
            {
                EnableTower5();
                return;
            }
        }
        AudioManager.Tracks[0].Stop();
        PlaySound("thinwindsound");
    }

    private void EnableTower5()
    {
        // Act becomes 1 on the first unlock. Tower.ExitTower checks Act == 1 right after
        // OnTowerExit returns, and then sends the player to the roof target instead of the exit.
        Act += 1;
        Debug.Log($"Act {Act}");
        Debug.Log("Tower 5 enabled");
        Tower5.SetActive(true);
        
        if (ExtraUnlocked)
        {
            Player.Instance.SetBackgroundColour(new Color32(255, 0, 0, 255));
            PlaySound("tower2music");
        }
        else
        {
            // File.Create returns an open stream. Closing it at once leaves an empty marker file
            // for MainMenu and the next Start to find.
            File.Create(Application.persistentDataPath + "\\extraunlock.tw5").Close();
            PlaySound("thickwindsound");
        }
    }
}
