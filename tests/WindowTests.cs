/*
 * Exercises the pause window, the store and developer links, and the Escape exit window. It checks
 * time scale, the pause flag, blur, the banner log lines and quit requests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowTests : Host
{
    /// <summary>
    /// Rate in both the pause window and the exit window must open this store page.
    /// </summary>
    private const string Store = "https://play.google.com/store/apps/details?id=com.example.policechase";

    /// <summary>
    /// Active PreCloseWindow objects are counted by name, so a second window opened by a repeated
    /// Escape would make the count 2.
    /// </summary>
    private static int OpenWindows => Player.Objects.Count(g => g.name == "PreCloseWindow" && g.activeInHierarchy);

    [Fact]
    public void PauseResumeExitAndLinks()
    {
        Run("click More Games");
        Assert.Contains("/developer?id=", Player.OpenedUrl);
        Play();
        var blur = Get<BlurEffect>("Main Camera");
        Run("click Pause");
        // Pausing stops time, sets the pause flag, turns on the blur and hides the game UI.
        Assert.Equal((0f, true, true, false), (Time.timeScale, GameTools.GamePaused, blur.enabled, Object("GameUi").activeSelf));
        Assert.True(Object("PauseWindow").activeSelf);
        Run("click Rate");
        Assert.Equal(Store, Player.OpenedUrl);

        Run("click Resume");
        Assert.Equal((1f, false, false, true), (Time.timeScale, GameTools.GamePaused, blur.enabled, Object("GameUi").activeSelf));
        Assert.False(Object("PauseWindow").activeSelf);
        // Resume also saves the prefs.
        Assert.True(File.Exists(Prefs));

        Run("click Pause", "click Exit");
        // Exit asks to quit and sets time scale back to 1.
        Assert.Equal((true, 1f), (Player.QuitAsked, Time.timeScale));
    }

    [Fact]
    public void BackKeyOpensOneExitWindow()
    {
        // A second Escape while the window is open must not open another, so the count stays 1.
        Run("key Escape", "frames 1", "key Escape", "frames 1");
        Assert.Equal((1, 0f, true), (OpenWindows, Time.timeScale, GameManager.Instance.Preclose));
        Assert.Contains("hideBanner", Log.ToString());

        Run("click No");
        Assert.Equal((0, 1f, false), (OpenWindows, Time.timeScale, GameManager.Instance.Preclose));
        // Closing with No shows the banner again, which the Log text records.
        Assert.Contains("showBanner", Log.ToString());

        Run("key Escape", "frames 1", "click Rate");
        Assert.Equal((0, Store, false), (OpenWindows, Player.OpenedUrl, GameManager.Instance.Preclose));

        Play();
        Run("click Pause", "click Menu", "frames 1", "key Escape", "frames 1", "click Yes");
        // After Yes the window is still counted, because only a quit is requested.
        Assert.Equal((1, true), (OpenWindows, Player.QuitAsked));
    }

    [Fact]
    public void NoLeavesAPausedGamePaused()
    {
        Play();
        Run("click Pause", "key Escape", "frames 1", "click No");
        // Declining the exit leaves time stopped, because the game was paused before the window
        // opened.
        Assert.Equal((0f, false), (Time.timeScale, GameManager.Instance.Preclose));
    }
}
