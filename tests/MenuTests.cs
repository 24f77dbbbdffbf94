/*
 * Drives the menu and game scenes through the Host harness with Run command strings (clicks, key
 * presses, frame counts). After each step it checks the saved prefs file, UserData, label texts,
 * which objects are active and which scene is loaded. Start is called again to begin afresh and
 * read back what was saved, and Play enters the game.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Host
{
    [Fact]
    public void ArrowsIsStoredAsZeroAndReadBackAsArrows()
    {
        // Saving writes Control=0 to the prefs file, so the control type is stored as its integer
        // value, not its name.
        UserData.Control = ControlType.Arrows;
        PlayerPrefs.Save();
        Assert.Contains("Control=0", File.ReadAllLines(Prefs));

        // Load re-reads the file, so the next assertion checks the round trip and not only the
        // value held in memory.
        UserData.Load();
        Assert.Equal(ControlType.Arrows, UserData.Control);
    }

    [Fact]
    public void MenuScreensChangeAndBackSaves()
    {
        // The screen objects are taken once, before any click, so the same objects are checked
        // after each switch.
        var screens = Object("MenuButtons").GetComponent<MenuButtons>().UiScreens;
        Run("click Levels");
        Assert.True(screens.Levels.activeSelf);
        Assert.False(screens.Menu.activeSelf);

        Run("click Back");
        Assert.True(screens.Menu.activeSelf);
        Assert.False(screens.Levels.activeSelf || screens.Settings.activeSelf);
        // The file only exists if leaving a screen with Back saved the prefs.
        Assert.True(File.Exists(Prefs));

        Run("click Settings");
        Assert.True(screens.Settings.activeSelf);
        // With fresh data the defaults are music on, sound on and Tilt control.
        Assert.Equal(new[] { "ON", "ON", "Tilt" }, new[] { "MusicLabel", "SoundLabel", "ControlLabel" }.Select(n => Get<UILabel>(n).text));
    }

    [Fact]
    public void SettingsFlipAndAreReadAtTheNextStart()
    {
        Run("click Settings", "click Music", "click Sound", "click Control");
        Assert.Equal(new[] { "OFF", "OFF", "Arrows" }, new[] { "MusicLabel", "SoundLabel", "ControlLabel" }.Select(n => Get<UILabel>(n).text));
        // Turning sound off also sets the global NGUI sound volume to 0.
        Assert.Equal(0, NGUITools.soundVolume);
        Run("click Back");

        // Restarting must read back the flipped values, with Music and Sound stored as 0.
        Start();
        Assert.Equal((0, 0, ControlType.Arrows), (UserData.Music, UserData.Sound, UserData.Control));

        Play();
        Run("click Pause");
        // In the pause window the labels carry a prefix, so the same setting reads "Control Arrow"
        // here but "Arrows" on the menu.
        Assert.Equal("Control Arrow", Get<UILabel>("ControlLabel").text);
        Assert.True(Object("Arrows").activeSelf && Object("ArrowControl").activeSelf);
        Assert.False(Object("TiltControl").activeSelf);

        Run("click Music", "click Sound", "click Control");
        Assert.Equal(new[] { "Music ON", "Sound ON", "Control Tilt" }, new[] { "MusicLabel", "SoundLabel", "ControlLabel" }.Select(n => Get<UILabel>(n).text));
        // Turning music back on sets the Police audio source volume to 1.
        Assert.Equal(1, Get<AudioSource>("Police").volume);
        Assert.Equal(1, NGUITools.soundVolume);
        Assert.False(Object("Arrows").activeSelf || Object("ArrowControl").activeSelf);
        Assert.True(Object("TiltControl").activeSelf);
    }

    [Fact]
    public void LockedLevelIgnoresTheTap()
    {
        // The two extra frames give any scene load time to start, so the unchanged screen and
        // scene show that the tap was ignored.
        Run("click Levels", "click 1", "frames 2");
        Assert.True(Object("Levels").activeSelf);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0, GameManager.Instance.LevelIndex);
    }

    [Fact]
    public void LevelSelectLoadsTheGameAndItsButtonsLoadAgain()
    {
        var manager = GameManager.Instance;
        Run("click Levels", "click 0");
        // Button 0 gives LevelIndex 1, so buttons count from zero and levels from one.
        Assert.Equal(("Game", 1), (Application.loadedLevelName, manager.LevelIndex));
        Assert.False(Object("Loading").activeSelf);
        Assert.Equal(new Vector3(0, 0, -30), Object("Police").transform.position);
        Assert.Equal(Vector3.zero, Object("Thief").transform.position);
        Assert.Equal(1, Get<AICarScript>("Thief").ACar.CurrentPathObject);

        Run("click Pause", "click PlayAgain");
        Assert.Equal((1, 1f, false), (manager.LevelIndex, Time.timeScale, GameTools.GamePaused));
        Assert.True(Object("GameUi").activeSelf);

        // The won window is shown by hand so that Next Level can be clicked without winning a
        // round.
        Object("WonWindow").SetActive(true);
        Run("click Next Level", "frames 1");
        Assert.Equal(new Vector3(0, 0, 10), Object("Police").transform.position);
        // At index 20 Next Level neither moves on nor closes the window, so 20 acts as the last
        // level.
        manager.LevelIndex = 20;
        Object("WonWindow").SetActive(true);
        Run("click Next Level", "frames 1");
        Assert.Equal(20, manager.LevelIndex);
        Assert.True(Object("WonWindow").activeSelf);

        Run("click Pause", "key Space", "frames 2");
        Assert.Equal((false, 1f, false), (Object("PauseWindow").activeSelf, Time.timeScale, GameTools.GamePaused));

        Run("click Pause", "click Menu");
        Assert.Equal(("Menu", 1f, false), (Application.loadedLevelName, Time.timeScale, GameTools.GamePaused));
        // Going back to the menu must not create a second GameManager; the single one must be the
        // same instance as before.
        Assert.Same(manager.gameObject, Assert.Single(Player.Objects, g => g.GetComponent<GameManager>()));
    }
}
