/*
 * Drives the main menu scene. It switches between the main, options and loading screens, and it
 * copies the slider values into the static Options every frame so the game scene reads them after
 * loading. It loads scene 1 for the game or scene 2 for the extra content. The extra option shows
 * only when the unlock marker file written by GameManager exists.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MainMenu : MonoBehaviour
{
    public RectTransform SelectCursor;
    public GameObject MainMenuScreen;
    public GameObject LoadingScreen;
    public GameObject OptionsMenuScreen;
    public GameObject ExtraOptionText;
    public bool ExtraEnabled;

    public Slider SensitivitySlider;
    public Slider VolumeSlider;
    public TMP_Text SensitivityValueText;
    public TMP_Text VolumeValueText;

    private void Start()
    {
        // This is the same frame cap that Player sets in the game scene.
        Application.targetFrameRate = 45;

        Debug.Log("Loaded scene 0 \"MainMenu\"");

        LoadingScreen.SetActive(false);
        OptionsMenuScreen.SetActive(false);
        MainMenuScreen.SetActive(true);

        ExtraEnabled = File.Exists(Application.persistentDataPath + "\\extraunlock.tw5");
        ExtraOptionText.SetActive(ExtraEnabled);
    }

    private void Update()
    {
        // Written every frame rather than on slider change, so Options holds the current slider
        // values whenever a scene loads. Sensitivity is floored, so 124.7 becomes 124.
        Options.MouseSensitivity = Mathf.FloorToInt(SensitivitySlider.value);
        Options.AudioVolume = VolumeSlider.value;
        SensitivityValueText.text = $"{Mathf.FloorToInt(SensitivitySlider.value)}°/ΔpxΔt";
        // For example, a slider value of 0.756 shows as 75%.
        VolumeValueText.text = $"{Mathf.FloorToInt(VolumeSlider.value * 100)}%";
    }

    public void OpenOptionsMenu()
    {
        MainMenuScreen.SetActive(false);
        OptionsMenuScreen.SetActive(true);
    }

    public void CloseOptionsMenu()
    {
        MainMenuScreen.SetActive(true);
        OptionsMenuScreen.SetActive(false);
    }

    public void LoadGame()
    {
        Debug.Log("Loading game.");
        LoadingScreen.SetActive(true);
        MainMenuScreen.SetActive(false);
        // Scene 1 is the game scene, whose GameManager and Player then read Options.
        SceneManager.LoadScene(1);
    }

    public void LoadExtra()
    {
        Debug.Log("Loading extra.");
        LoadingScreen.SetActive(true);
        MainMenuScreen.SetActive(false);
        SceneManager.LoadScene(2);
    }

    public void QuitGame()
    {
        Debug.Log("Quit game.");

        Application.Quit();
    }

}
