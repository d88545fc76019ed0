using UnityEngine;

/// <summary>
/// Plays the game's sounds through one AudioSource on an object kept across scenes, made on first
/// use and again if it was destroyed. Nothing plays while GlobalSettings.audio is off.
/// </summary>
public static class SoundsMenuController
{
    private static AudioSource audioSource;

    public static void Initialize()
    {
        Play("Sounds/Initialize");
    }

    public static void MenuButton()
    {
        Play("Sounds/MenuButton");
    }

    public static void TapOrMove()
    {
        Play("Sounds/TapOrMove");
    }

    public static void ToStack()
    {
        Play("Sounds/ToStack");
    }

    public static void PositiveMove()
    {
        Play("Sounds/PositiveMove");
    }

    private static void Play(string clip)
    {
        if (!GlobalSettings.audio)
        {
            return;
        }

        if (audioSource == null)
        {
            GameObject gameObject = new GameObject("Sounds");
            Object.DontDestroyOnLoad(gameObject);
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        audioSource.PlayOneShot(Resources.Load<AudioClip>(clip));
    }
}
