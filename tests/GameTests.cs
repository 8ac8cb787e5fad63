/*
 * Plays the example's scenes through Program.Run with the same typed lines as the console, then
 * checks positions, sounds, colours and files. The constructor resets the engine's and the game's
 * static state and points persistentDataPath at a fresh temporary folder, which Dispose deletes,
 * so each test starts like a new run. An unlock marker file in that folder decides whether the
 * menu offers the extra scene and how the fourth tower plays out. Play fails a test on any line
 * Run does not understand, StartGame gets the player through the menu and the fade-in, and At
 * compares the body's x and z.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game and the engine keep static state across scenes, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the scenes that the example registers, from typed lines, as the program does.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The same colour Scenes gives the camera background and the fog at start.
    /// </summary>
    static readonly Color Outdoor = new Color32(77, 84, 190, 255);
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own folder.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        // What a new run of the program starts with.
        Application.persistentDataPath = Path.Combine(folder, "data");
        Application.quitRequested = false;
        // Cleared so that a test cannot read the previous test's manager or player.
        GameManager.Instance = null;
        Player.Instance = null;
        Cursor.lockState = CursorLockMode.None;
        // Input is static, so the axes and the Escape key held by one test would carry into the
        // next.
        foreach (string axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) Input.SetAxis(axis, 0);
        Input.SetKey(KeyCode.Escape, false);
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// The tests create this file to unlock the extra content and expect the game to create it
    /// after the fourth tower.
    /// </summary>
    static string Marker => Application.persistentDataPath + "\\extraunlock.tw5";
    static Transform Body => Player.Instance.PlayerBody;
    static Camera Camera => Player.Instance.Camera.GetComponent<Camera>();
    static AudioSource Track(int slot) => AudioManager.SourceObject.GetComponents<AudioSource>()[slot];
    /// <summary>
    /// Find gives null for a missing or inactive object, so this throws a NullReferenceException
    /// for such a name.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Play(params string[] lines)
    {
        // The line is the assertion's message, so a failure names the line that was not
        // understood.
        foreach (string line in lines) Assert.True(Program.Run(line), line);
    }

    /// <summary>
    /// The marker is made before Start so the menu and the game both see it; 70 frames after
    /// LoadGame covers the scene load and the fade-in.
    /// </summary>
    static void StartGame(bool unlocked = false)
    {
        if (unlocked) File.Create(Marker).Close();
        Program.Start();
        Play("click LoadGame", "frames 70");
    }

    static void At(float x, float z)
    {
        // Compared to 2 decimal places; the height is not checked.
        Assert.Equal(x, Body.position.x, 2);
        Assert.Equal(z, Body.position.z, 2);
    }

    /// <summary>
    /// The previous writer is restored in finally, so a throwing action does not leave Console.Out
    /// redirected.
    /// </summary>
    static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void MenuOpensOnItsMainScreenWithOptionsAndTheExtraOptionOnlyWithTheMarker()
    {
        Program.Start();
        MainMenu menu = Get<MainMenu>("MainMenu");
        Assert.True(menu.MainMenuScreen.activeSelf);
        Assert.False(menu.OptionsMenuScreen.activeSelf || menu.LoadingScreen.activeSelf || menu.ExtraOptionText.activeSelf);
        // Without the marker the extra option's text is hidden, so its button cannot be found.
        Assert.False(Program.Run("click LoadExtra"));

        Play("click OpenOptionsMenu", "slider Sensitivity 150.7", "slider Volume 0.456", "frames 1");
        Assert.True(menu.OptionsMenuScreen.activeSelf);
        Assert.False(menu.MainMenuScreen.activeSelf);
        // 150.7 on the slider gives a sensitivity of 150, and volume 0.456 shows as "45%", so the
        // fraction is dropped, not rounded.
        Assert.Equal(150, Options.MouseSensitivity);
        Assert.Equal(0.456f, Options.AudioVolume);
        Assert.Equal("150°/ΔpxΔt", menu.SensitivityValueText.text);
        Assert.Equal("45%", menu.VolumeValueText.text);
        Play("click CloseOptionsMenu");
        Assert.True(menu.MainMenuScreen.activeSelf);
        Assert.False(menu.OptionsMenuScreen.activeSelf);

        File.Create(Marker).Close();
        // A second Start rebuilds scene 0, which now sees the marker.
        Program.Start();
        Assert.True(Get<MainMenu>("MainMenu").ExtraOptionText.activeSelf);
    }

    [Fact]
    public void MenuLoadsTheGameOrTheExtraSceneAndQuits()
    {
        Program.Start();
        Play("click LoadGame");
        Assert.True(Get<MainMenu>("MainMenu").LoadingScreen.activeSelf);
        Play("frames 2");
        Assert.Equal(1, Engine.Scene);
        Assert.Same(Get<GameManager>("GameManager"), GameManager.Instance);

        GameManager.Instance = null;
        File.Create(Marker).Close();
        Program.Start();
        Play("click LoadExtra", "frames 2");
        Assert.Equal(2, Engine.Scene);
        Assert.Same(Get<Player>("Player"), Player.Instance);
        // The extra scene plays no music on track 0.
        Assert.False(Track(0).isPlaying);

        Program.Start();
        Play("click QuitGame");
        Assert.True(Application.quitRequested);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void GameStartsWithTower5HiddenTheWindAndThePlayerFadingInAtTheStart(bool unlocked)
    {
        if (unlocked) File.Create(Marker).Close();
        Program.Start();
        // The sensitivity set in the options reaches the player as 200.
        Play("click OpenOptionsMenu", "slider Sensitivity 200", "frames 1", "click CloseOptionsMenu", "click LoadGame", "frames 2");
        GameManager manager = GameManager.Instance;
        Assert.False(manager.Tower5.activeSelf);
        Assert.Equal(unlocked, manager.ExtraContentObjects[0].Object.activeSelf);
        Assert.Equal(!unlocked, manager.ExtraContentObjects[1].Object.activeSelf);
        Assert.Equal(8, AudioManager.SourceObject.GetComponents<AudioSource>().Length);
        Assert.Equal("thinwindsound", Track(0).clip.name);
        Assert.True(Track(0).isPlaying && Track(0).loop);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(200, Player.Instance.MouseSensitivity);
        Assert.True(Player.Instance.FreezeInputs);

        Play("frames 60");
        Assert.False(Player.Instance.FreezeInputs);
        Assert.True(Player.Instance.TransitionOverlayImage.color.a <= 0);
        At(10, -20);
        Assert.Equal(90, Body.eulerAngles.y, 2);
    }

    [Fact]
    public void AxesWalkAndTurnThePlayerOnTheFloorWithThePitchHeldWithin85Degrees()
    {
        Program.Start();
        // Inputs are frozen during the fade-in, so walking forward for 40 frames leaves the player
        // at the start.
        Play("click LoadGame", "frames 2", "axis Vertical 1", "frames 40");
        At(10, -20);
        Assert.Equal(0, Body.position.y);
        Assert.True(Player.Instance.Controller.isGrounded);

        Play("frames 30");
        float x = Body.position.x;
        Play("frames 45");
        // Facing yaw 90, forward is +x, so 45 frames of walking move the body 1.4 along x only.
        At(x + 1.4f, -20);

        Play("axis Vertical 0", "axis Mouse Y 1000", "frames 1");
        // A large upward mouse move stops at 85 degrees up, read as 275; a large downward one
        // stops at 85 down.
        Assert.Equal(275, Player.Instance.Camera.localRotation.eulerAngles.x, 2);
        Play("axis Mouse Y -1000", "frames 1");
        Assert.Equal(85, Player.Instance.Camera.localRotation.eulerAngles.x, 2);
        Play("axis Mouse Y 0", "axis Mouse X 9", "frames 1");
        // One frame with Mouse X at 9 turns the body from yaw 90 to 115.
        Assert.Equal(115, Body.eulerAngles.y, 2);
    }

    [Fact]
    public void EnteringATowerClosesTheDoorAndMovesThePlayerInsideWithItsSkyMusicAndClip()
    {
        StartGame();
        Play("touch EnterTower2");
        // The door sound starts on slot 1 at once, before the move inside.
        Assert.Equal("doorclose", Track(1).clip.name);
        Assert.True(Track(1).isPlaying);

        Play("frames 30");
        At(200, 10);
        Assert.Equal(50, Camera.farClipPlane);
        Assert.Equal("tower2music", Track(0).clip.name);
        Assert.Equal(new Color(0, 1, 1, 1), Camera.backgroundColor);
        Assert.Equal(new Color(0, 1, 1, 1), RenderSettings.fogColor);

        // After leaving, the tower counts as complete, so entering it again leaves the player at
        // its door (200, -10) with the outdoor far clip.
        Play("frames 60", "touch ExitTower2", "frames 80", "touch EnterTower2", "frames 60");
        At(200, -10);
        Assert.Equal(2000, Camera.farClipPlane);
    }

    [Fact]
    public void LeavingATowerCompletesItAndBringsBackTheOutdoorSkyWindAndClip()
    {
        StartGame();
        Play("touch EnterTower3", "frames 80", "touch ExitTower3");
        Assert.True(GameManager.Instance.Towers[2].Complete);
        Assert.Equal(2000, Camera.farClipPlane);
        Assert.Equal(Outdoor, Camera.backgroundColor);
        Assert.Equal(Outdoor, RenderSettings.fogColor);
        Assert.Equal("thinwindsound", Track(0).clip.name);
        Assert.True(Track(0).isPlaying);

        Play("frames 30");
        At(300, -10);
        // One completed tower does not change the act.
        Assert.Equal(0, GameManager.Instance.Act);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void LeavingTheFourthTowerRaisesTower5AndSendsThePlayerToTheRoof(bool unlocked)
    {
        StartGame(unlocked);
        // Leaving towers without entering them still completes them; three are not enough to raise
        // Tower5 or write the marker.
        for (int tower = 1; tower <= 3; tower++) Play($"touch ExitTower{tower}", "frames 60");
        Assert.False(GameManager.Instance.Tower5.activeSelf);
        Assert.Equal(unlocked, File.Exists(Marker));

        Play("touch ExitTower4", "frames 25");
        Assert.True(GameManager.Instance.Tower5.activeSelf);
        Assert.Equal(1, GameManager.Instance.Act);
        Assert.True(File.Exists(Marker));
        // With the marker the fourth tower ends with tower2music and a red sky, without it with
        // the thick wind and the outdoor sky.
        Assert.Equal(unlocked ? "tower2music" : "thickwindsound", Track(0).clip.name);
        Assert.Equal(unlocked ? new Color(1, 0, 0, 1) : Outdoor, Camera.backgroundColor);
        At(400, 0);
        // The roof target is at height 30.
        Assert.True(Body.position.y > 29);
    }

    [Fact]
    public void OtherTriggersTeleportQuitOrDoNothing()
    {
        StartGame();
        // The first touch has the ExitGame object as the collider instead of the player, and does
        // nothing; EnterTower5 only logs that it has no interaction.
        string log = Logged(() => Play("touch EnterTower1 ExitGame", "touch EnterTower5", "frames 1"));
        Assert.False(Player.Instance.FreezeInputs || Track(1).isPlaying || Application.quitRequested);
        Assert.Contains("Collision interaction undefined.", log);

        GameManager.Instance.WaterTeleport.eulerAngles = new Vector3(-30, 270, 0);
        Play("touch WaterTeleport", "frames 30");
        At(-50, 0);
        // The teleport target's pitch of -30 reaches the camera, read as 330.
        Assert.Equal(330, Player.Instance.Camera.localRotation.eulerAngles.x, 2);

        Play("frames 50", "touch ExitGame", "frames 10");
        Assert.False(Application.quitRequested);
        Play("frames 15");
        // Leaving through ExitGame quits after a delay of more than 10 and at most 25 frames, with
        // the overlay fully opaque.
        Assert.True(Application.quitRequested);
        Assert.True(Player.Instance.TransitionOverlayImage.color.a >= 1);

        StartGame();
        Application.quitRequested = false;
        Play("press Escape", "frames 25");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SoundsTakeTheMenuVolumeAndAnUnknownNameIsLogged()
    {
        Program.Start();
        Play("click OpenOptionsMenu", "slider Volume 0.5", "frames 1", "click CloseOptionsMenu", "click LoadGame", "frames 2");
        Assert.Equal(0.5f, Track(0).volume);
        // Calling PlaySound directly shows the message for a name that matches no preset.
        Assert.Contains("Could not find sound : nothing", Logged(() => GameManager.Instance.PlaySound("nothing")));
    }

    [Fact]
    public void FollowLookAtRotateScrollAndTheButtonBlinkDriveWhatTheyTarget()
    {
        Program.Start();
        Button button = Get<Button>("LoadGame");
        Color before = button.colors.highlightedColor;
        Play("frames 1");
        Assert.NotEqual(before, button.colors.highlightedColor);
        // One frame changes the button's highlight colour, and either the old or the new one is
        // the outdoor colour.
        Assert.Contains((Color)new Color32(77, 84, 190, 255), new[] { before, button.colors.highlightedColor });

        Play("click LoadGame", "frames 70", "axis Vertical 1", "axis Mouse X 9");
        Transform windmill = Get<Transform>("Windmill");
        Material water = Get<ScrollingMaterial>("Water").Target;
        float turned = windmill.eulerAngles.y, scrolled = water.mainTextureOffset.x;
        Play("frames 9");
        // In 9 frames the windmill turns 18 degrees about y and the water's offset moves 0.1 along
        // x.
        Assert.Equal(turned + 18, windmill.eulerAngles.y, 2);
        Assert.Equal(scrolled + 0.1f, water.mainTextureOffset.x, 4);
        Rotate windmillTurn = windmill.GetComponent<Rotate>();
        windmillTurn.RotateX = true;
        windmillTurn.RotateY = false;
        Vector3 facing = windmill.forward;
        Play("frames 90");
        // Switched to turn about x, after 90 frames the windmill's forward z is the opposite of
        // what it was.
        Assert.Equal(-facing.z, windmill.forward.z, 2);

        Transform follower = Get<Transform>("Follower"), watcher = Get<Transform>("Watcher");
        Assert.Equal(Body.position.x, follower.position.x, 4);
        Assert.Equal(Body.eulerAngles.y, follower.eulerAngles.y, 2);
        // With LockX the watcher keeps its 20 degree pitch while it turns to face the player.
        Assert.Equal(20, watcher.eulerAngles.x, 2);
        Vector3 toPlayer = Body.position - watcher.position;
        // The yaw to the player from Atan2, moved into [0, 360) as eulerAngles gives it.
        Assert.Equal((Math.Atan2(toPlayer.x, toPlayer.z) * 180 / Math.PI + 360) % 360, watcher.eulerAngles.y, 2);
    }
}
