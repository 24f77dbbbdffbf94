/*
 * Handles in-game menu input. Init shows the saved music, sound and control settings, and Buttons
 * dispatches on the name of the UI button being pressed. Pause and the end screens set
 * Time.timeScale to 0, so every path that leaves or resumes the level sets it back to 1 first.
 * Scene changes go through LoadingScript by setting its static LevelName and activating its
 * object.
 */
using System;
using UnityEngine;

public class UIButtons : MonoBehaviour
{
    [Serializable]
    public class UIElemtnts
    {
         public GameObject PauseWindow;
         public GameObject GameUi;
         public GameObject Arrows;
         public GameObject ArrowControl;
         public GameObject TiltControl;
         public GameObject UiRoot;
         public UILabel MusicLabel;
         public UILabel SoundLabel;
         public UILabel ControlLabel;

        public void Init()
        {
            // Music and Sound are stored as 1 for on; any other value reads as off.
            MusicLabel.text = "Music" + ((UserData.Music == 1) ? " ON" : " OFF");
            SoundLabel.text = "Sound" + ((UserData.Sound == 1) ? " ON" : " OFF");
            ControlLabel.text = "Control" + ((UserData.Control == ControlType.Arrows) ? " Arrow" : " Tilt");
            Arrows.SetActive(UserData.Control == ControlType.Arrows);
            ArrowControl.SetActive(UserData.Control == ControlType.Arrows);
            TiltControl.SetActive(UserData.Control == ControlType.Tilt);
        }
    }

    public UIElemtnts UiElemtnts;

    void Start()
    {
        UiElemtnts.Init();
    }


    void Update()
    {
        // Space resumes time and activates the loader, leaving LevelName as it is.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = 1;
            GameTools.GamePaused = false;
            Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
        }
    }
    public void Buttons()
    {
        // UIButton.current is the button firing this callback. Names not listed fall through and
        // do nothing.
        switch (UIButton.current.name)
        {
            case  "PlayAgain":
                Time.timeScale = 1;
                GameTools.GamePaused = false;
                LoadingScript.LevelName = "Game";
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                UiElemtnts.UiRoot.SetActive(false);
                break;
            case "Exit":
                Time.timeScale = 1;
                Application.Quit();
                break;
            case "Next Level":
                Time.timeScale = 1;
                GameTools.GamePaused = false;	
                // Capped at level 20: from the last level, time resumes but nothing loads.
                if (Singleton<GameManager>.Instance.LevelIndex < 20)
                {
                    Singleton<GameManager>.Instance.LevelIndex++;
                    LoadingScript.LevelName = "Game";
                    Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                    UiElemtnts.UiRoot.SetActive(false);
                }
                break;
            case "Menu":
                Time.timeScale = 1;
                GameTools.GamePaused = false;
                LoadingScript.LevelName = "Menu";
                // Preferences are saved before leaving for the menu. Resume also saves, after
                // settings may have changed in the pause window.
                PlayerPrefs.Save();
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                UiElemtnts.UiRoot.SetActive(false);
                break;
            case "Pause":
                Time.timeScale = 0;
                UiElemtnts.PauseWindow.SetActive(true);
                GameTools.GamePaused = true;
                UiElemtnts.GameUi.SetActive(false);
                GameTools.SetBlur(true);
                break;
            case "Resume":
                Time.timeScale = 1;
                UiElemtnts.PauseWindow.SetActive(false);
                UiElemtnts.GameUi.SetActive(true);
                GameTools.GamePaused = false;
                GameTools.SetBlur(false);
                PlayerPrefs.Save();
                break;
            case "Music":
                UserData.Music = (UserData.Music == 1)? 0 : 1;
                UiElemtnts.MusicLabel.text = "Music" + ((UserData.Music == 1) ? " ON" : " OFF");
                // Music is 0 or 1 and is used directly as the player's audio volume, which needs a
                // PoliceCar in the scene.
                PoliceCar.Instance.audio.volume = UserData.Music;
                break;
            case "Sound":
                // Only the stored flag and the label change here.
                UserData.Sound = (UserData.Sound == 1) ? 0 : 1;
                UiElemtnts.SoundLabel.text = "Sound" + ((UserData.Sound == 1) ? " ON" : " OFF");
                break;
            case "Control":
                // Swaps between the two modes and shows only the matching controls. PoliceCar
                // reads UserData.Control every frame, so the switch applies at once.
                UserData.Control = (UserData.Control == ControlType.Arrows) ? ControlType.Tilt : ControlType.Arrows;
                UiElemtnts.ControlLabel.text = string.Format("Control{0}", ((UserData.Control == ControlType.Arrows) ? " Arrow" : " Tilt"));
                UiElemtnts.Arrows.SetActive(UserData.Control == ControlType.Arrows);
                UiElemtnts.ArrowControl.SetActive(UserData.Control == ControlType.Arrows);
                UiElemtnts.TiltControl.SetActive(UserData.Control == ControlType.Tilt);
                break;
            case "Rate":
                // Opens the store page for GameManager's BundleId.
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Singleton<GameManager>.Instance.BundleId);
                break;
            
        }
    }
}
