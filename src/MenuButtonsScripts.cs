/*
 * Main-menu handlers for NGUI buttons. Start loads saved user settings, logs the screen and
 * requests a bottom smart banner. Buttons switches on the clicked button's name to change screens,
 * toggle music, sound or control mode, and open store pages. Each toggle refreshes its label and
 * logs an event. LevelButtons starts a level by setting GameManager.LevelIndex and turning on the
 * loading object.
 */
using System;
using UnityEngine;

[Serializable]
public class Labels
{
    public UILabel MusicLabel;
    public UILabel SoundLabel;
    public UILabel ControlLabel;
}

public class MenuButtons : MonoBehaviour
{
    public Screens UiScreens;
    public Labels _Labels;

    private void Start()
    {
        UserData.Load();

        GoogleAnalytics.Instance.LogScreen("Main Menu");

        AdMob_Manager.Instance.loadBanner(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom, true);
        AdMob_Manager.Instance.showInterstitial(false);
    }

    public void Buttons()
    {
        // UIButton.current is the button NGUI is notifying, so this must be called from a button
        // callback.
        switch (UIButton.current.name)
        {
            case "Levels":
                GoogleAnalytics.Instance.LogScreen("Select Level");
                UiScreens.ChangeScreen(UiScreens.Levels, UiScreens.Menu);
                break;
            case "Settings":
                // The labels are refreshed from UserData on each visit, so they reflect values
                // loaded in Start.
                _Labels.MusicLabel.text = UserData.Music == 1 ? "ON" : "OFF";
                _Labels.SoundLabel.text = UserData.Sound == 1 ? "ON" : "OFF";
                _Labels.ControlLabel.text = UserData.Control == ControlType.Arrows ? "Arrows" : "Tilt";

                GoogleAnalytics.Instance.LogScreen("Settings");
                UiScreens.ChangeScreen(UiScreens.Settings, UiScreens.Menu);
                break;
            case "Back":
                UiScreens.ShowMenu();
                // Flushes the toggled settings to disk when leaving a screen.
                PlayerPrefs.Save();
                break;
            case "Music":
                // Music and Sound are stored as 1 for on and 0 for off; any value other than 1
                // toggles to 1.
                UserData.Music = UserData.Music == 1 ? 0 : 1;
                _Labels.MusicLabel.text = UserData.Music == 1 ? "ON" : "OFF";
                GoogleAnalytics.Instance.LogEvent("Music", _Labels.MusicLabel.text);
                break;
            case "Sound":
                UserData.Sound = UserData.Sound == 1 ? 0 : 1;
                _Labels.SoundLabel.text = UserData.Sound == 1 ? "ON" : "OFF";
                GoogleAnalytics.Instance.LogEvent("Sounds", _Labels.SoundLabel.text);
                break;
            case "Control":
                UserData.Control = (UserData.Control == ControlType.Arrows) ? ControlType.Accelerometer : ControlType.Arrows;
                _Labels.ControlLabel.text = UserData.Control == ControlType.Arrows ? "Arrows" : "Tilt";
                GoogleAnalytics.Instance.LogEvent("Control", _Labels.ControlLabel.text);
                break;
            case "Rate":
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Singleton<GameManager>.Instance.BundleId);
                break;
            case "More Games":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                break;
        }
    }

    public void LevelButtons()
    {
        // The button name is a 0-based level index and int.Parse throws on a non-numeric name. For
        // example, "2" requires UnlockedLevel of at least 2, logs "Level 3" and sets LevelIndex to
        // 3.
        int index = int.Parse(UIButton.current.name);

        if (index > UserData.UnlockedLevel)
            return;

        UiScreens.Levels.SetActive(false);
        GoogleAnalytics.Instance.LogScreen("Level " + (index + 1));
        Singleton<GameManager>.Instance.LevelIndex = index + 1;
        // LevelName is set before the loading object is activated, so the loader sees the target
        // scene.
        LoadingScript.LevelName = "Game";
        Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
    }
}
