/*
 * Maps the drive buttons, picked by this GameObject's name, onto the controlled PoliceCar. pressed
 * is true when a button goes down and false when it is released. Gaz and Tormuz set VerticalValue
 * to +1 or -1 while held, and on release they clear it and call Stop. Right and Left set one
 * steering flag and clear the other, and on release both are cleared. Presses are ignored while
 * GameTools.GamePaused is set.
 */
using UnityEngine;

public class GazTormuz : MonoBehaviour
{
    public PoliceCar _policeCar;

    private void OnPress(bool pressed)
    {
        if (GameTools.GamePaused)
        {
            return;
        }
        // The names must match the button objects exactly; any other name does nothing.
        switch (name)
        {
            case "Gaz":
                if (pressed)
                {
                    _policeCar._Move = true;
                    _policeCar.VerticalValue = 1f;
                }
                else
                {
                    _policeCar._Move = false;
                    _policeCar.VerticalValue = 0;
                    _policeCar.Stop();
                }
                break;
            case "Tormuz":
                if (pressed)
                {
                    _policeCar._Move = true;
                    _policeCar.VerticalValue = -1f;
                }
                else
                {
                    _policeCar._Move = false;
                    _policeCar.VerticalValue = 0;
                    _policeCar.Stop();
                }
                break;
            case "Right":
                if (pressed)
                {
                    _policeCar.RightArrow = true;
                    // Clearing the opposite flag keeps only one steering direction active at a
                    // time.
                    _policeCar.LeftArrow = false;
                }
                else
                {
                    _policeCar.RightArrow = false;
                    _policeCar.LeftArrow = false;
                }
                break;
            case "Left":
                if (pressed)
                {
                    _policeCar.RightArrow = false;
                    _policeCar.LeftArrow = true;
                }
                else
                {
                    _policeCar.RightArrow = false;
                    _policeCar.LeftArrow = false;
                }
                break;
            default:
                break;
        }
    }
}
