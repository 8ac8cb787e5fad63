// The scenes of the build, made in code as the scene files would make them, with each script's
// fields set as in the inspector: 0 the main menu, 1 the game, 2 the extra scene.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Index 2 is wrapped in a lambda because PlayerObjects returns a Player and so cannot convert
    /// to an Action directly; that scene holds only the player's objects.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[0] = MainMenuScene;
        Engine.Scenes[1] = GameScene;
        Engine.Scenes[2] = () => PlayerObjects();
    }

    static void MainMenuScene()
    {
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.MainMenuScreen = new GameObject("MainMenuScreen");
        menu.LoadingScreen = new GameObject("LoadingScreen");
        menu.OptionsMenuScreen = new GameObject("OptionsMenuScreen");
        // A child of MainMenuScreen, so hiding that screen also hides this text and the button
        // under it from Find.
        menu.ExtraOptionText = Child("ExtraOptionText", menu.MainMenuScreen);
        menu.SensitivitySlider = Child("SensitivitySlider", menu.OptionsMenuScreen).AddComponent<Slider>();
        // The starting values the menu finds: sensitivity 125 and full volume.
        menu.SensitivitySlider.value = 125;
        menu.VolumeSlider = Child("VolumeSlider", menu.OptionsMenuScreen).AddComponent<Slider>();
        menu.VolumeSlider.value = 1;
        menu.SensitivityValueText = Child("SensitivityValueText", menu.OptionsMenuScreen).AddComponent<TMP_Text>();
        menu.VolumeValueText = Child("VolumeValueText", menu.OptionsMenuScreen).AddComponent<TMP_Text>();

        // A button is named after the method its onClick calls and can only be clicked while shown.
        Button play = MenuButton(menu.MainMenuScreen, menu.LoadGame);
        // Only the play button gets the highlight animation.
        play.gameObject.AddComponent<ButtonAnimation>().Target = play;
        MenuButton(menu.MainMenuScreen, menu.OpenOptionsMenu);
        MenuButton(menu.MainMenuScreen, menu.QuitGame);
        // The LoadExtra button sits under ExtraOptionText, so it can only be clicked while that
        // text is shown.
        MenuButton(menu.ExtraOptionText, menu.LoadExtra);
        MenuButton(menu.OptionsMenuScreen, menu.CloseOptionsMenu);
    }

    static void GameScene()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // Towers 0 to 3 stand at x 100, 200, 300 and 400; tower 2 (i = 1) has its inside at (200,
        // 0, 10) facing yaw 0, its door at (200, 0, -10) facing 180 and its roof at (200, 30, 0)
        // facing 90.
        for (byte i = 0; i < 4; i++)
        {
            float x = 100 * (i + 1);
            manager.Towers[i] = new Tower
            {
                index = i,
                EnterTarget = Target($"Tower{i + 1}Inside", x, 0, 10, 0),
                ExitTarget = Target($"Tower{i + 1}Door", x, 0, -10, 180),
                RoofTarget = Target($"Tower{i + 1}Roof", x, 30, 0, 90),
            };
        }
        manager.WaterTeleport = Target("WaterTeleportTarget", -50, 0, 0, 270);
        manager.Tower5 = new GameObject("Tower5");
        // The tests expect the first object shown and the second hidden when the unlock marker
        // exists, and the reverse without it.
        manager.ExtraContentObjects = new[]
        {
            new ExtraObjects { Enable = true, Object = new GameObject("ExtraShownWhenUnlocked") },
            new ExtraObjects { Enable = false, Object = new GameObject("ExtraHiddenWhenUnlocked") },
        };
        // Each name is both the preset's name and its clip's; doorclose plays once on slot 1,
        // every other sound loops on slot 0.
        string[] sounds = { "doorclose", "tower1music", "tower2music", "tower3music", "tower4music", "thinwindsound", "thickwindsound" };
        manager.AudioPresets = sounds.Select(sound => new AudioPreset
        {
            Name = sound,
            Sound = new AudioClip { name = sound },
            Volume = 1,
            Pitch = 1,
            Looping = sound != "doorclose",
            TrackSlot = sound == "doorclose" ? 1 : 0,
        }).ToArray();

        Player player = PlayerObjects();

        // One trigger per InteractionType value, named by the value, so "touch" finds it by that
        // name and Engine.Trigger reaches its Interact.
        foreach (InteractionType type in Enum.GetValues<InteractionType>())
        {
            GameObject trigger = new GameObject(type.ToString());
            trigger.AddComponent<Collider>();
            trigger.AddComponent<Interact>().InteractionType = type;
        }

        Follow follow = new GameObject("Follower").AddComponent<Follow>();
        // The Follower moves its own transform after the player's body.
        follow.Follower = follow.transform;
        follow.Target = player.PlayerBody;
        // Watcher stands at (0, 10, 50) facing yaw 180 and is then pitched 20 degrees about its
        // own x axis; with LockX set the tests expect that pitch to stay.
        LookAt lookAt = Target("Watcher", 0, 10, 50, 180).gameObject.AddComponent<LookAt>();
        lookAt.transform.Rotate(new Vector3(20, 0, 0));
        lookAt.Target = player.PlayerBody;
        lookAt.LockX = true;
        new GameObject("Windmill").AddComponent<Rotate>().Speed = 90;
        ScrollingMaterial water = new GameObject("Water").AddComponent<ScrollingMaterial>();
        water.Target = new Material();
        water.Speed = 0.5f;
    }

    /// <summary>
    /// Builds the player for both the game and the extra scene: a body tagged Player with a
    /// CharacterController, and a camera child on it.
    /// </summary>
    static Player PlayerObjects()
    {
        Player player = new GameObject("Player").AddComponent<Player>();
        GameObject body = new GameObject("PlayerBody") { tag = "Player" };
        player.PlayerBody = body.transform;
        player.Controller = body.AddComponent<CharacterController>();
        player.Camera = Child("Camera", body).transform;
        player.Camera.position = new Vector3(0, 1.6f, 0);
        Camera camera = player.Camera.gameObject.AddComponent<Camera>();
        camera.farClipPlane = 2000;
        // The Color32 converts to Color for both, so sky and fog start the same; the tests call
        // this colour Outdoor.
        camera.backgroundColor = RenderSettings.fogColor = new Color32(77, 84, 190, 255);
        player.TransitionOverlayImage = new GameObject("TransitionOverlayImage").AddComponent<Image>();
        // Start position (10, 0, -20) facing yaw 90, where the tests expect the player after the
        // fade-in.
        player.StartPosition = Target("StartPosition", 10, 0, -20, 90);
        return player;
    }

    /// <summary>
    /// SetParent keeps the world pose, so a position set afterwards is in world coordinates; the
    /// camera's (0, 1.6, 0) is 1.6 above the body only because the body is still at the origin.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Button MenuButton(GameObject screen, Action click)
    {
        // The button object takes the method's name: menu.LoadGame makes "LoadGame", the word that
        // "click LoadGame" looks for.
        Button button = Child(click.Method.Name, screen).AddComponent<Button>();
        button.onClick = click;
        return button;
    }

    /// <summary>
    /// Places a bare object at (x, y, z) turned only about y by yaw degrees; the scripts read its
    /// pose as a target.
    /// </summary>
    static Transform Target(string name, float x, float y, float z, float yaw)
    {
        Transform target = new GameObject(name).transform;
        target.position = new Vector3(x, y, z);
        target.eulerAngles = new Vector3(0, yaw, 0);
        return target;
    }
}
