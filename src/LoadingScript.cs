using System.Collections;
using UnityEngine;

/// <summary>
/// Loading screen. Activating its object loads LevelName; once loaded it hides itself again.
/// </summary>
public class LoadingScript : Singleton<LoadingScript>
{
    public static string LevelName;

    protected override void Awake()
    {
        base.Awake();
        // Hidden until a button activates it.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        yield return Application.LoadLevelAsync(LevelName);
        gameObject.SetActive(false);
    }
}
