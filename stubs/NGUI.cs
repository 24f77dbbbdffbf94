// Small replacement for the NGUI plug-in: labels, buttons, a filled sprite and the sound volume.
// A click reaches a button as the message OnClick, which sets UIButton.current while the handler
// wired in the scene runs, as NGUI does.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    /// <summary>The handler wired in the scene: a method of this component.</summary>
    public MonoBehaviour target;
    public string method;

    private void OnClick()
    {
        current = this;
        Player.Send(target, method);
        current = null;
    }
}

public class UI2DSprite : MonoBehaviour
{
    private float _fillAmount = 1;

    /// <summary>Kept within 0..1.</summary>
    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

public static class NGUITools
{
    public static float soundVolume = 1;
}
