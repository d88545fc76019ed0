// The player's scenes: builds the root objects of Loading, Main and Game as the engine would load
// them, and prints what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Loading", LoadingScene);
        Engine.RegisterScene("Main", MainScene);
        Engine.RegisterScene("Game", GameScene);
    }

    // GooglePlayController loads the data, signs in, syncs the saved game, then loads Main itself.
    static void LoadingScene()
    {
        var services = new GameObject("GooglePlayController");
        services.AddComponent<GooglePlayController>();
        services.AddComponent<TimeManager>();
        services.AddComponent<Purchaser>();
        Object.DontDestroyOnLoad(services);
        AddLoader();
    }

    // The camera, the Loader and the Track come before the Pandos, whose Awake looks them up.
    static void MainScene()
    {
        AddCamera();
        AddLoader();
        new GameObject("Init_Menu").AddComponent<Init_Menu>();
    }

    static void GameScene()
    {
        AddCamera().AddComponent<CameraController>();
        AddLoader();
        var track = new GameObject("Track");
        track.tag = "Track";
        track.AddComponent<TrackView>();
        new GameObject("Init").AddComponent<Init>();
    }

    static GameObject AddCamera()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        return camera;
    }

    static void AddLoader()
    {
        new GameObject("Loader").AddComponent<Loader>().googleAnalytics = Resources.Load("Prefab/GoogleAnalytics") as GameObject;
    }

    /// <summary>
    /// The active objects in hierarchy order with their paths. Objects under a CanvasGroup whose
    /// alpha is 0 are left out: the engine draws nothing of them.
    /// </summary>
    public static List<KeyValuePair<string, GameObject>> Visible()
    {
        var list = new List<KeyValuePair<string, GameObject>>();
        foreach (var root in Engine.Roots())
        {
            Walk(root, root.name, list);
        }
        return list;
    }

    static void Walk(GameObject go, string path, List<KeyValuePair<string, GameObject>> list)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        var group = go.GetComponent<CanvasGroup>();
        if (group != null && group.alpha <= 0)
        {
            return;
        }
        list.Add(new KeyValuePair<string, GameObject>(path, go));
        foreach (Transform child in go.transform)
        {
            Walk(child.gameObject, path + "/" + child.name, list);
        }
    }

    /// <summary>
    /// The scene's name and the screen size, then a line per object that shows a sprite, a text or
    /// a button: path, world position, sprite (and its tint), text and button. A card's collider
    /// is on the object whose Face child has the sprite, so the Face line names the card.
    /// </summary>
    public static string Show()
    {
        var output = new StringBuilder();
        output.Append("scene " + Engine.sceneName + " " + Screen.width + "x" + Screen.height + "\n");
        foreach (var item in Visible())
        {
            string line = Describe(item.Value);
            if (line == null)
            {
                continue;
            }
            Vector3 position = item.Value.transform.position;
            output.Append(item.Key + " (" + Number(position.x) + ", " + Number(position.y) + ")" + line + "\n");
        }
        return output.ToString();
    }

    static string Describe(GameObject go)
    {
        var line = new StringBuilder();
        bool shown = false;

        var renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null && renderer.enabled && renderer.sprite != null)
        {
            shown = true;
            line.Append(" sprite=" + renderer.sprite.name);
            Color32 color = renderer.color;
            if (color.r != 255 || color.g != 255 || color.b != 255 || color.a != 255)
            {
                line.Append(" color=" + color.r.ToString("x2") + color.g.ToString("x2") + color.b.ToString("x2") + color.a.ToString("x2"));
            }
        }

        var image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
        {
            shown = true;
            line.Append(" sprite=" + image.sprite.name);
        }

        string text = null;
        var uiText = go.GetComponent<Text>();
        if (uiText != null && uiText.enabled)
        {
            text = uiText.text;
        }
        var tmpText = go.GetComponent<TMPro.TextMeshProUGUI>();
        if (tmpText != null && tmpText.enabled)
        {
            text = tmpText.text;
        }
        if (text != null)
        {
            shown = true;
            line.Append(" text=\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"");
        }

        var button = go.GetComponent<Button>();
        if (button != null && button.enabled)
        {
            shown = true;
            line.Append(button.interactable ? " button" : " button(disabled)");
        }

        return shown ? line.ToString() : null;
    }

    public static string Number(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
