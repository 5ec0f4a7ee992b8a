/*
 * Drives the main menu. It finds its panels and option widgets by child name, restores saved
 * audio, graphics, fullscreen and resolution settings, and glides the camera sideways between
 * panels. Start must run LoadReferences first because every later step writes to the widgets it
 * finds, and findResolutions last because it may apply the saved resolution. Options reach
 * PlayerPrefs only when the options panel is left. The game settings panel holds six ON/OFF rule
 * toggles, which reset to OFF whenever a different play mode is entered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;

public class MenuManager : MonoBehaviour
{
    GameObject mainMenu;
    GameObject optionsMenu;
    GameObject singleplayerMenu;
    GameObject multiplayerMenu;
    GameObject gameSettings;

    /// <summary>
    /// Mixer must expose "soundVolume" and "musicVolume" parameters; the slider levels are written
    /// to them unchanged.
    /// </summary>
    public AudioMixer Mixer;

    TMP_Dropdown resolutionDropdown;
    Toggle fullscreenToggle;
    GameObject lowQualityBg;
    GameObject medQualityBg;
    GameObject highQualityBg;
    Slider soundSlider;
    Slider musicSlider;

    TextMeshProUGUI stackingText;
    TextMeshProUGUI sevenAndZeroText;
    TextMeshProUGUI jumpInText;
    TextMeshProUGUI forcePlayText;
    TextMeshProUGUI drawToMatchText;
    TextMeshProUGUI noBluffingText;
    TextMeshProUGUI subTitle;

    float soundLevel;
    float musicLevel;
    int graphicsQuality;
    int resolutionInt;
    bool isFullscreen;

    /// <summary>
    /// onColor and offColor tint the ON and OFF labels of the rule toggles.
    /// </summary>
    Color32 onColor = new Color32(0x4C, 0xAF, 0x50, 0xFF);
    Color32 offColor = new Color32(0xF4, 0x43, 0x36, 0xFF);

    /// <summary>
    /// One SmoothDamp velocity is shared by every camera move, so a move started mid-glide keeps
    /// the camera's current speed.
    /// </summary>
    Vector3 smoothDampVelocity = Vector3.zero;

    Resolution[] resolutions;

    /// <summary>
    /// Width and height of the last mode kept by setResolution, used to skip a repeated size.
    /// </summary>
    int tempWidthStorage;
    int tempHeightStorage;
    /// <summary>
    /// Dropdown position of the option that matches the screen's current size, used when no saved
    /// resolution applies.
    /// </summary>
    int currentResolutionIndex;

    /// <summary>
    /// tempPlayMode holds the mode last left through gsBack. updateGameMode resets the toggles only
    /// when the new playMode differs from it.
    /// </summary>
    string tempPlayMode;
    string playMode;

    #region Booleans
    /// <summary>
    /// Rule choices from the game settings panel. Each one changes only through its gs method,
    /// which keeps its label in step.
    /// </summary>
    [System.NonSerialized]
    public bool Stacking;
    [System.NonSerialized]
    public bool SevenAndZero;
    [System.NonSerialized]
    public bool JumpIn;
    [System.NonSerialized]
    public bool ForcePlay;
    [System.NonSerialized]
    public bool DrawToMatch;
    [System.NonSerialized]
    public bool NoBluffing;
    #endregion

    void Start()
    {
        LoadReferences();
        getPreferences();
        setGraphics();
        // Each setter also moves its widget to the loaded value, so the options panel shows the
        // saved state.
        setSoundVolume(soundLevel);
        setMusicVolume(musicLevel);
        setFullscreen(isFullscreen);
        findResolutions();
    }

    void LoadReferences()
    {
        mainMenu = transform.Find("Main").gameObject;
        optionsMenu = transform.Find("Options").gameObject;
        singleplayerMenu = transform.Find("Singleplayer").gameObject;
        multiplayerMenu = transform.Find("Multiplayer").gameObject;
        gameSettings = transform.Find("GameSettings").gameObject;

        Transform optionsMenuTransform = optionsMenu.transform;

        resolutions = Screen.resolutions;

        // Widgets are found by exact child names. If a child is renamed, Find returns null and the
        // next access throws.
        resolutionDropdown = optionsMenuTransform.Find("Screen Settings").Find("ResolutionDropdown").GetComponent<TMP_Dropdown>();
        fullscreenToggle = optionsMenuTransform.Find("Screen Settings").Find("FullscreenToggle").GetComponent<Toggle>();

        lowQualityBg = optionsMenuTransform.Find("Graphics").Find("Low").Find("lowBackground").gameObject;
        medQualityBg = optionsMenuTransform.Find("Graphics").Find("Medium").Find("medBackground").gameObject;
        highQualityBg = optionsMenuTransform.Find("Graphics").Find("High").Find("highBackground").gameObject;

        soundSlider = optionsMenuTransform.Find("Sound").Find("soundSlider").GetComponent<Slider>();
        musicSlider = optionsMenuTransform.Find("Music").Find("musicSlider").GetComponent<Slider>();

        LoadGameSettingsTextObjects();
    }

    void LoadGameSettingsTextObjects()
    {
        Transform gsTransform = gameSettings.transform.Find("Grid");

        stackingText = GameSettingsGetTextObject(gsTransform, "Stacking");
        sevenAndZeroText = GameSettingsGetTextObject(gsTransform, "SevenAndZero");
        jumpInText = GameSettingsGetTextObject(gsTransform, "JumpIn");
        forcePlayText = GameSettingsGetTextObject(gsTransform, "ForcePlay");
        drawToMatchText = GameSettingsGetTextObject(gsTransform, "DrawToMatch");
        noBluffingText = GameSettingsGetTextObject(gsTransform, "NoBluffing");
        subTitle = gsTransform.parent.Find("Subtitle").GetComponent<TextMeshProUGUI>();
    }

    TextMeshProUGUI GameSettingsGetTextObject(Transform parent, string name)
    {
        // Each rule entry's label is its second child (index 1).
        return parent.Find(name).GetChild(1).GetComponent<TextMeshProUGUI>();
    }

    void getPreferences()
    {
        // Defaults when nothing is saved: both volume levels 0, quality 2, fullscreen on, and
        // resolutionInt -1, which findResolutions treats as no saved choice.
        soundLevel = PlayerPrefs.GetFloat("soundLevel", 0f);
        musicLevel = PlayerPrefs.GetFloat("musicLevel", 0f);
        graphicsQuality = PlayerPrefs.GetInt("graphicsQuality", 2);

        isFullscreen = GameManager.intToBool(PlayerPrefs.GetInt("isFullscreen", 1));

        resolutionInt = PlayerPrefs.GetInt("resolutionInt", -1);
    }

    void savePreferences()
    {
        PlayerPrefs.SetFloat("soundLevel", soundLevel);
        PlayerPrefs.SetFloat("musicLevel", musicLevel);
        PlayerPrefs.SetInt("graphicsQuality", graphicsQuality);

        // Stored as 0 or 1 because PlayerPrefs has no bool type.
        PlayerPrefs.SetInt("isFullscreen", GameManager.boolToInt(isFullscreen));

        PlayerPrefs.SetInt("resolutionInt", resolutionInt);
    }


    #region Unnecesary (but useful) methods
    #region Menu Transitions

    public void toOptionsMenu()
    {
        // Stopping first leaves only one camera glide running; otherwise two coroutines would pull
        // the camera toward different panels.
        StopAllCoroutines();
        StartCoroutine(smoothDampCam(optionsMenu.transform));
    }

    public void toSingleplayerMenu()
    {
        // Only one of the singleplayer and multiplayer panels is active at a time; the chosen one
        // is enabled before the camera moves to it.
        singleplayerMenu.SetActive(true);
        multiplayerMenu.SetActive(false);

        StopAllCoroutines();
        StartCoroutine(smoothDampCam(singleplayerMenu.transform));
    }

    public void toMultiplayerMenu()
    {
        multiplayerMenu.SetActive(true);
        singleplayerMenu.SetActive(false);

        StopAllCoroutines();
        StartCoroutine(smoothDampCam(multiplayerMenu.transform));
    }
    #endregion

    #region Menu Exits

    public void quitGame()
    {
        Application.Quit();
    }

    public void exitOptionsMenu()
    {
        // The only place options are saved, so changes in the options panel persist only after
        // leaving it this way.
        savePreferences();

        StopAllCoroutines();
        StartCoroutine(smoothDampCam(mainMenu.transform));
    }

    public void exitSingleplayerMenu()
    {
        StopAllCoroutines();
        StartCoroutine(smoothDampCam(mainMenu.transform));
    }

    #region Game Settings

    public void toGameSettingsSP()
    {
        // updateGameMode must run after playMode is set, because it reads playMode for both the
        // subtitle and the reset check.
        playMode = "Singleplayer";
        updateGameMode();

        StopAllCoroutines();
        StartCoroutine(smoothDampCam(gameSettings.transform));
    }

    public void toGameSettingsTut()
    {
        playMode = "Tutorial";
        updateGameMode();

        StopAllCoroutines();
        StartCoroutine(smoothDampCam(gameSettings.transform));
    }
    #endregion



    public void exitMultiplayerMenu()
    {
        StopAllCoroutines();
        StartCoroutine(smoothDampCam(mainMenu.transform));
    }

    public void toGameSettingsMP(string type)
    {
        // type is appended as given. updateGameMode recognises only "Solo" and "2V2", giving
        // "Multiplayer, Solo" or "Multiplayer, 2V2", and logs an error for anything else.
        playMode = "Multiplayer, " + type;
        updateGameMode();

        StopAllCoroutines();
        StartCoroutine(smoothDampCam(gameSettings.transform));
    }


    public void gsBack()
    {
        // Remembering the mode being left lets a return to the same mode keep its toggles. Leave
        // Singleplayer with Stacking ON and pick Singleplayer again, and Stacking stays ON; pick
        // Tutorial instead, and all six reset to OFF.
        tempPlayMode = playMode;
        // Multiplayer modes return to the multiplayer panel; every other mode returns to the
        // singleplayer panel.
        if (playMode == "Multiplayer, Solo" || playMode == "Multiplayer, 2V2")
        {
            singleplayerMenu.SetActive(false);
            multiplayerMenu.SetActive(true);

            StopAllCoroutines();
            StartCoroutine(smoothDampCam(multiplayerMenu.transform));

        } else
        {
            multiplayerMenu.SetActive(false);
            singleplayerMenu.SetActive(true);

            StopAllCoroutines();
            StartCoroutine(smoothDampCam(singleplayerMenu.transform));

        }


    }
    #endregion
    #endregion

    #region Preference methods
    #region Graphic methods





    public void onLowQualityBtn()
    {
        graphicsQuality = 0;
        setGraphics();
    }

    public void onMedQualityBtn()
    {
        graphicsQuality = 1;
        setGraphics();
    }

    public void onHighQualityBtn()
    {
        graphicsQuality = 2;
        setGraphics();
    }

    #region Sound methods
    public void setSoundVolume(float level)
    {
        soundLevel = level;
        Mixer.SetFloat("soundVolume", level);
        // Setting slider.value keeps the slider in step when the level comes from saved
        // preferences rather than from the slider itself.
        soundSlider.value = level;
    }

    public void setMusicVolume(float level)
    {
        musicLevel = level;
        Mixer.SetFloat("musicVolume", level);
        musicSlider.value = level;
    }
    #endregion

    #region Resolution methods
    public void setFullscreen(bool toggle)
    {
        Screen.fullScreen = toggle;
        fullscreenToggle.isOn = toggle;
        isFullscreen = toggle;
    }

    public void setResolution(int resolutionIndex)
    {
        // The filtered list is rebuilt here so that resolutionIndex, a dropdown position, picks a
        // mode from a filtered list rather than from Screen.resolutions. For example, 1280x720 at
        // 60 and 144 Hz plus 1920x1080 at 60 and 144 Hz on a 144 Hz display keep [1280x720,
        // 1920x1080], so index 1 sets 1920x1080.
        List<Resolution> uniqueResolutions = new List<Resolution>();
        tempWidthStorage = 0;
        tempHeightStorage = 0;

        for (int i = 0; i < resolutions.Length; i++)
        {
            // Outside the editor only modes at the display's current rate count, in the editor only
            // 60 Hz; a size equal to the previous kept entry is skipped.
            if (!Application.isEditor && (resolutions[i].refreshRate != Screen.currentResolution.refreshRate ||
                (tempWidthStorage == resolutions[i].width && tempHeightStorage == resolutions[i].height)))
                continue;

            if (Application.isEditor && (resolutions[i].refreshRate != 60 ||
                (tempWidthStorage == resolutions[i].width && tempHeightStorage == resolutions[i].height)))
                continue;

            tempWidthStorage = resolutions[i].width;
            tempHeightStorage = resolutions[i].height;

            uniqueResolutions.Add(resolutions[i]);
        }

        Resolution[] uniqueResolutionsArray = uniqueResolutions.ToArray();

        // resolutionIndex must be below the number of kept modes; the current Screen.fullScreen
        // state is kept.
        Screen.SetResolution(uniqueResolutionsArray[resolutionIndex].width, uniqueResolutionsArray[resolutionIndex].height, Screen.fullScreen);

        // The saved index is read from the dropdown, not from the argument. setPrefferedResolution
        // sets the dropdown first, so both agree.
        resolutionInt = resolutionDropdown.value;
    }
    #endregion

    void setGraphics()
    {
        // Quality 0, 1 or 2 lights the low, medium or high button background. The same index is
        // then applied as the project quality level.
        switch (graphicsQuality)
        {
            case 0:
                lowQualityBg.SetActive(true);
                medQualityBg.SetActive(false);
                highQualityBg.SetActive(false);
                break;
            case 1:
                lowQualityBg.SetActive(false);
                medQualityBg.SetActive(true);
                highQualityBg.SetActive(false);
                break;
            case 2:
                lowQualityBg.SetActive(false);
                medQualityBg.SetActive(false);
                highQualityBg.SetActive(true);
                break;
            default:
                Debug.LogError("int graphicsQuality has gotten into a state that it shouldn't be in. MIN = 0, MAX = 2, current: "
                    + graphicsQuality);
                break;
        }

        QualitySettings.SetQualityLevel(graphicsQuality);
    }

    void findResolutions()
    {
        resolutionDropdown.ClearOptions();

        List<string> resolutionOptions = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            // Labels read "width x height", e.g. "1920 x 1080". Contains drops a size already
            // listed, so each size appears once however many rates it has.
            string option = resolutions[i].width + " x " + resolutions[i].height;

            if (!Application.isEditor && (resolutionOptions.Contains(option) || resolutions[i].refreshRate != Screen.currentResolution.refreshRate))
                continue;

            if (Application.isEditor && (resolutionOptions.Contains(option) || resolutions[i].refreshRate != 60))
                continue;

            resolutionOptions.Add(option);

            // Records the position in the option list, not in Screen.resolutions, because that is
            // the index the dropdown uses.
            if (resolutions[i].width == Screen.currentResolution.width)
                if (resolutions[i].height == Screen.currentResolution.height)
                    currentResolutionIndex = resolutionOptions.Count - 1;
        }

        resolutionDropdown.AddOptions(resolutionOptions);

        // A saved index is used only if it fits the current option list. For example, a saved 12
        // with 8 options falls back to the current screen size.
        if (resolutionInt != -1 && resolutionInt < resolutionOptions.Count)
            setPrefferedResolution();
        else
            resolutionDropdown.value = currentResolutionIndex;

        resolutionDropdown.RefreshShownValue();
        // Syncs resolutionInt to the option that ended up selected, so a later save stores the
        // shown choice.
        resolutionInt = resolutionDropdown.value;
    }

    void setPrefferedResolution()
    {
        resolutionDropdown.value = resolutionInt;
        setResolution(resolutionInt);

        resolutionDropdown.RefreshShownValue();
    }
    #endregion
    #region GameMode methods

    void updateGameMode()
    {
        // Labels the settings panel with the mode. An unknown playMode logs an error and leaves
        // the subtitle unchanged.
        switch (playMode)
        {
            case "Tutorial":
                subTitle.text = "Gamemode: Tutorial";
                break;
            case "Singleplayer":
                subTitle.text = "Gamemode: Singleplayer";
                break;
            case "Multiplayer, Solo":
                subTitle.text = "Gamemode: Solo multiplayer";
                break;
            case "Multiplayer, 2V2":
                subTitle.text = "Gamemode: 2v2 multiplayer";
                break;
            default:
                Debug.LogError("lol :b: why is the playmode " + playMode + " that's not even possible");
                break;
        }

        // The first entry always resets, because tempPlayMode is null until gsBack runs.
        if (tempPlayMode != playMode)
        {
            gsStacking(true);
            gsSevenAndZero(true);
            gsJumpIn(true);
            gsForcePlay(true);
            gsDrawToMatch(true);
            gsNoBluffing(true);
        }
    }

    /// <summary>
    /// With reset false the rule flips between OFF and ON; with reset true it is forced OFF
    /// whatever its state. The label text and color follow. The other five gs methods work the same
    /// way for their own rule.
    /// </summary>
    public void gsStacking(bool reset)
    {
        if (!Stacking && !reset)
        {
            stackingText.text = "ON";
            stackingText.color = onColor;
            Stacking = true;
        }
        else
        {
            stackingText.text = "OFF";
            stackingText.color = offColor;
            Stacking = false;
        }
    }

    public void gsSevenAndZero(bool reset)
    {
        if (!SevenAndZero && !reset)
        {
            sevenAndZeroText.text = "ON";
            sevenAndZeroText.color = onColor;
            SevenAndZero = true;
        }
        else
        {
            sevenAndZeroText.text = "OFF";
            sevenAndZeroText.color = offColor;
            SevenAndZero = false;
        }
    }

    public void gsJumpIn(bool reset)
    {
        if (!JumpIn && !reset)
        {
            jumpInText.text = "ON";
            jumpInText.color = onColor;
            JumpIn = true;
        }
        else
        {
            jumpInText.text = "OFF";
            jumpInText.color = offColor;
            JumpIn = false;
        }
    }

    public void gsForcePlay(bool reset)
    {
        if (!ForcePlay && !reset)
        {
            forcePlayText.text = "ON";
            forcePlayText.color = onColor;
            ForcePlay = true;
        }
        else
        {
            forcePlayText.text = "OFF";
            forcePlayText.color = offColor;
            ForcePlay = false;
        }
    }

    public void gsDrawToMatch(bool reset)
    {
        if (!DrawToMatch && !reset)
        {
            drawToMatchText.text = "ON";
            drawToMatchText.color = onColor;
            DrawToMatch = true;
        }
        else
        {
            drawToMatchText.text = "OFF";
            drawToMatchText.color = offColor;
            DrawToMatch = false;
        }
    }

    public void gsNoBluffing(bool reset)
    {
        if (!NoBluffing && !reset)
        {
            noBluffingText.text = "ON";
            noBluffingText.color = onColor;
            NoBluffing = true;
        }
        else
        {
            noBluffingText.text = "OFF";
            noBluffingText.color = offColor;
            NoBluffing = false;
        }
    }
    #endregion
    #endregion

    #region Animator loop
    /// <summary>
    /// Only the camera's x moves toward the target panel; y and z stay put. The loop runs 100 steps
    /// at least 0.01 s apart, using 20 frame-times as the SmoothDamp smoothing time.
    /// </summary>
    IEnumerator smoothDampCam(Transform target)
    {
        for (int i = 0; i < 100; i++)
        {
            Camera.main.transform.position = new Vector3(
                Vector3.SmoothDamp(Camera.main.transform.position, target.position, ref smoothDampVelocity, 20 * Time.deltaTime).x,
                Camera.main.transform.position.y, Camera.main.transform.position.z
                );
            yield return new WaitForSeconds(0.01f);
        }
    }
    #endregion


    public void TempChangeSceneToGame()
    {
        SceneManager.LoadSceneAsync("Game");
    }

}
