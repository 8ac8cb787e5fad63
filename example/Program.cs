// The host: loads the main menu, runs the frames and turns typed lines into the player's input,
// doing the Unity engine's part on the stand-in in stubs/UnityEngine.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The only axis names that "axis" accepts; any other name makes the line not understood.
    /// </summary>
    static readonly string[] Axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };

    public static void Main()
    {
        Start();
        string line;
        // Reads until end of input or until something calls Application.Quit, which sets
        // quitRequested; a quit during "frames" also ends the loop before the next line is read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Run(line)) Console.WriteLine($"Not understood: {line}");
        }
    }

    /// <summary>
    /// Registers the scene builders, builds scene 0 and runs one frame, so the menu's Awake and
    /// Start have run before the first typed line; the tests call it again to start over from the
    /// menu.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>Carries out one typed line; false when it can't be read.</summary>
    public static bool Run(string line)
    {
        // An empty or all-space line gives no words, so command is null, every branch fails and
        // the line is not understood.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // "Mouse X" and "Mouse Y" hold a space: the value is the last word, the name the rest.
        string name = string.Join(' ', words.Skip(1).SkipLast(1));
        // The last word is read in the invariant culture, so "0.5" parses the same on any locale;
        // for "slider Volume 0.456" value is 0.456 and name is "Volume".
        bool number = float.TryParse(words.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);

        // Find skips inactive objects, so a button under a hidden screen is not found and the line
        // counts as not understood.
        if (command == "click" && words.Length == 2 && GameObject.Find(words[1])?.GetComponent<Button>() is Button button)
            button.onClick();
        else if (command == "slider" && number && GameObject.Find(name + "Slider")?.GetComponent<Slider>() is Slider slider)
            slider.value = value;
        else if (command == "axis" && number && Axes.Contains(name))
            Input.SetAxis(name, value);
        else if ((command == "press" || command == "release") && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
            Input.SetKey(key, command == "press");
        else if (command == "touch" && (words.Length == 2 || words.Length == 3)
                 && GameObject.Find(words[1]) is GameObject trigger
                 && GameObject.Find(words.Length == 3 ? words[2] : "PlayerBody")?.GetComponent<Collider>() is Collider other)
            Engine.Trigger(trigger, other);
        else if (command == "frames" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame();
        }
        else if (command == "show" && words.Length == 1)
            Show();
        else
            return false;
        return true;
    }

    /// <summary>
    /// Prints the menu's screens, options and button colour in scene 0; in other scenes the player,
    /// camera, game state, playing tracks and moving objects.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"scene: {Engine.Scene}");
        if (Engine.Scene == 0)
        {
            MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
            foreach (GameObject screen in new[] { menu.MainMenuScreen, menu.OptionsMenuScreen, menu.LoadingScreen, menu.ExtraOptionText })
                Console.WriteLine($"{screen.name}: {(screen.activeInHierarchy ? "shown" : "hidden")}");
            Console.WriteLine($"Options: sensitivity {Options.MouseSensitivity}, volume {Options.AudioVolume}");
            Console.WriteLine($"value texts: {menu.SensitivityValueText.text} {menu.VolumeValueText.text}");
            // Engine.Objects holds inactive objects too, so an animated button on a hidden screen
            // is still listed.
            foreach (ButtonAnimation animated in Engine.Objects.Select(o => o.GetComponent<ButtonAnimation>()).Where(a => a != null))
                Console.WriteLine($"{animated.gameObject.name} button highlighted: {animated.Target.colors.highlightedColor}");
            return;
        }
        Player player = Player.Instance;
        if (player == null) return;  // the scene's first frame has not run yet
        float pitch = player.Camera.localRotation.eulerAngles.x;
        // The pitch comes in [0, 360); above 180 it is shown negative, so 275 prints as -85.0.
        Console.WriteLine($"player: {player.PlayerBody.position}, yaw {player.PlayerBody.eulerAngles.y:F1}, camera pitch {(pitch > 180 ? pitch - 360 : pitch):F1}, inputs {(player.FreezeInputs ? "frozen" : "free")}");
        Camera camera = player.Camera.GetComponent<Camera>();
        Console.WriteLine($"overlay alpha: {player.TransitionOverlayImage.color.a:F2}, background {camera.backgroundColor}, fog {RenderSettings.fogColor}, far clip {camera.farClipPlane}, cursor {Cursor.lockState}");
        GameManager manager = GameManager.Instance;
        if (manager != null)
        {
            Console.WriteLine($"Act {manager.Act}, towers complete: {string.Join(' ', manager.Towers.Select(t => t.Complete))}, Tower5 {(manager.Tower5.activeSelf ? "shown" : "hidden")}");
            foreach (ExtraObjects extra in manager.ExtraContentObjects)
                Console.WriteLine($"{extra.Object.name}: {(extra.Object.activeSelf ? "shown" : "hidden")}");
        }
        // A track's slot is its source's place in this array; only sources that are playing are
        // printed.
        AudioSource[] sources = AudioManager.SourceObject.GetComponents<AudioSource>();
        for (int slot = 0; slot < sources.Length; slot++)
        {
            if (sources[slot].isPlaying)
                Console.WriteLine($"track {slot}: {sources[slot].clip.name}, volume {sources[slot].volume}, pitch {sources[slot].pitch}, loop {sources[slot].loop}");
        }
        // Find gives null for a missing or inactive object, so these lines print only in scenes
        // that have these objects.
        foreach (string moving in new[] { "Follower", "Watcher", "Windmill" })
        {
            if (GameObject.Find(moving) is GameObject found)
                Console.WriteLine($"{moving}: {found.transform.position}, angles {found.transform.eulerAngles}");
        }
        if (GameObject.Find("Water")?.GetComponent<ScrollingMaterial>() is ScrollingMaterial water)
            Console.WriteLine($"Water offset: {water.Target.mainTextureOffset}");
    }
}
