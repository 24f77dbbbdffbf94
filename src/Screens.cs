using System;
using UnityEngine;

/// <summary>
/// The menu's three screens; one is shown at a time.
/// </summary>
[Serializable]
public class Screens
{
    public GameObject Menu;
    public GameObject Levels;
    public GameObject Settings;

    public void ChangeScreen(GameObject show, GameObject hide)
    {
        hide.SetActive(false);
        show.SetActive(true);
    }

    public void ShowMenu()
    {
        Levels.SetActive(false);
        Settings.SetActive(false);
        Menu.SetActive(true);
    }
}
