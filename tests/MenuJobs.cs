/*
 * One test a job of the "Main Menu" scene, run through the scripts as the example's scene joins
 * them.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuJobs
{
    [Fact]
    public void BackgroundCyclesThroughTheColoursOneSecondEach()
    {
        Table.Load("Main Menu");
        MainMenuBackgroundColor cycle = Table.Find("Main Camera").GetComponent<MainMenuBackgroundColor>();
        // Starting half a second in samples each colour midway through its one-second span. The
        // cycle runs red, yellow, green, blue and back to red without repeating blue.
        Engine.Run(0.5f);
        foreach (Color32 colour in new[] { cycle.red, cycle.yellow, cycle.green, cycle.blue, cycle.green, cycle.yellow, cycle.red })
        {
            Table.SameColour(colour, Camera.main.backgroundColor);
            Engine.Run(1f);
        }
    }

    [Fact]
    public void NavigationSlidesTheCameraToEachPanel()
    {
        MenuManager menu = Table.LoadMenu();
        menu.toOptionsMenu();
        // The panels are screen widths apart: Options at +1920, Multiplayer at -1920, and the
        // start panel at 0. The camera is expected there after 1.7 seconds, to within two units.
        Engine.Run(1.7f);
        Assert.Equal(1920f, Camera.main.transform.position.x, 2f);
        menu.toMultiplayerMenu();
        Engine.Run(1.7f);
        Assert.Equal(-1920f, Camera.main.transform.position.x, 2f);
        Assert.True(Table.Find("Menu/Multiplayer").gameObject.activeSelf);
        Assert.False(Table.Find("Menu/Singleplayer").gameObject.activeSelf);
        menu.exitMultiplayerMenu();
        Engine.Run(1.7f);
        Assert.Equal(0f, Camera.main.transform.position.x, 2f);
        menu.toSingleplayerMenu();
        // Singleplayer is checked without waiting, so the panel switch is immediate. Each check
        // sees only one of Multiplayer and Singleplayer active.
        Assert.True(Table.Find("Menu/Singleplayer").gameObject.activeSelf);
        Assert.False(Table.Find("Menu/Multiplayer").gameObject.activeSelf);
        menu.quitGame();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GameSettingsShowTheModeKeepItsRulesAndStartTheGame()
    {
        MenuManager menu = Table.LoadMenu();
        menu.toGameSettingsMP("2V2");
        Engine.Run(1.7f);
        // 2V2 settings sit two screen widths to the left. The subtitle shows the mode as "2v2".
        Assert.Equal(-3840f, Camera.main.transform.position.x, 2f);
        Assert.Equal("Gamemode: 2v2 multiplayer", Table.Find("Menu/GameSettings/Subtitle").GetComponent<TextMeshProUGUI>().text);
        // Stacking, switched once here, is expected still on after going back and reopening the
        // same 2V2 mode. Choosing the tutorial mode turns it off.
        menu.gsStacking(false);
        menu.gsBack();
        Assert.True(Table.Find("Menu/Multiplayer").gameObject.activeSelf);
        menu.toGameSettingsMP("2V2");
        Assert.True(menu.Stacking);
        menu.gsBack();
        menu.toGameSettingsTut();
        Assert.False(menu.Stacking);
        Assert.Equal("Gamemode: Tutorial", Table.Find("Menu/GameSettings/Subtitle").GetComponent<TextMeshProUGUI>().text);
        menu.gsBack();
        Assert.True(Table.Find("Menu/Singleplayer").gameObject.activeSelf);
        menu.TempChangeSceneToGame();
        Engine.Frame();
        Assert.Equal("Game", Engine.sceneName);
    }

    [Fact]
    public void PreferencesAreSavedOnLeavingTheOptionsAndAppliedAtTheNextStart()
    {
        // Deleting the prefs file makes the first LoadMenu start from defaults. The dropdown lists
        // three resolutions and selects the current 1920 x 1080 at index 2.
        File.Delete(PlayerPrefs.path);
        Screen.SetResolution(1920, 1080, true);
        MenuManager menu = Table.LoadMenu();
        TMP_Dropdown dropdown = Table.Find("Menu/Options/Screen Settings/ResolutionDropdown").GetComponent<TMP_Dropdown>();
        Assert.Equal(new[] { "1280 x 720", "1600 x 900", "1920 x 1080" }, dropdown.options);
        Assert.Equal(2, dropdown.value);
        menu.onLowQualityBtn();
        menu.setSoundVolume(-20);
        menu.setMusicVolume(-10);
        menu.setFullscreen(false);
        dropdown.value = 0;
        menu.setResolution(0);
        Assert.Equal(1280, Screen.currentResolution.width);
        // Leaving the options menu is where the preferences are saved.
        menu.exitOptionsMenu();

        // Screen and quality are set back to other values by hand. The second LoadMenu can then
        // show the saved low quality, volumes, windowed mode and 1280 width only by reading them
        // from the prefs file.
        Screen.SetResolution(1920, 1080, true);
        QualitySettings.SetQualityLevel(2);
        menu = Table.LoadMenu();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.True(Table.Find("Menu/Options/Graphics/Low/lowBackground").gameObject.activeSelf);
        Assert.False(Table.Find("Menu/Options/Graphics/High/highBackground").gameObject.activeSelf);
        Assert.Equal(-20f, Scenes.mixer.values["soundVolume"]);
        Assert.Equal(-10f, Table.Find("Menu/Options/Music/musicSlider").GetComponent<Slider>().value);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal(0, Table.Find("Menu/Options/Screen Settings/ResolutionDropdown").GetComponent<TMP_Dropdown>().value);
    }
}
