// The player: plays the engine's part. It starts the Loading scene on a 1080 x 1920 screen, runs
// frames, turns typed commands into taps, drags, presses and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every handler appends to one shared buffer that Flush drains, so Start and Run return only new
/// text. Game time moves only through Frame, in fixed 1/30 s steps, each wrapped in Guard.
/// </summary>
public static class Player
{
    /// <summary>
    /// Wait divides by this: 0.5 s gives 15 frames, 1 s gives 30.
    /// </summary>
    const float FrameTime = 1f / 30;

    static StringBuilder output = new StringBuilder();

    /// <summary>
    /// Starts the engine afresh and loads Loading; returns what that printed (errors).
    /// </summary>
    public static string Start()
    {
        output.Clear();
        Engine.Reset();
        // Scenes are registered after Reset, and the screen is sized before LoadScene. No frame
        // runs here, so Loading's first frames pass during the first command that waits.
        Scenes.Register();
        Screen.SetSize(1080, 1920);
        Guard(() => Engine.LoadScene("Loading"));
        return Flush();
    }

    /// <summary>
    /// Runs one command line and returns what it printed; null for `quit`.
    /// </summary>
    public static string Run(string command)
    {
        // Quotes don't protect a #, and a # in the first column makes the whole line a comment.
        // For example, "tap Card#2 # second" skips the # after "Card" and cuts at the next one.
        int comment = command.IndexOf('#');
        // A `#` right after a name is the `NAME#N` form, not a comment.
        while (comment > 0 && !char.IsWhiteSpace(command[comment - 1]))
        {
            comment = command.IndexOf('#', comment + 1);
        }
        if (comment >= 0)
        {
            command = command.Substring(0, comment);
        }
        List<string> words = Split(command);
        if (words.Count == 0)
        {
            return "";
        }
        string verb = words[0];
        words.RemoveAt(0);

        switch (verb)
        {
            case "wait":
                float seconds;
                // A dot is the decimal mark in any locale; a zero or negative time, as in "wait
                // -1", runs no frames.
                if (words.Count != 1 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Error("wait S");
                    break;
                }
                Wait(seconds);
                break;
            case "tap":
                Tap(string.Join(" ", words));
                break;
            case "drag":
                Drag(words);
                break;
            case "press":
                int n = 1;
                // A final integer is N only when a name word comes before it, so "press 3" presses
                // a button named "3". The else restores 1 because a failed TryParse leaves n at 0.
                if (words.Count > 1 && int.TryParse(words[words.Count - 1], out n))
                {
                    words.RemoveAt(words.Count - 1);
                }
                else
                {
                    n = 1;
                }
                Press(string.Join(" ", words), n);
                break;
            case "key":
                if (words.Count != 1 || words[0] != "escape")
                {
                    Error("key escape");
                    break;
                }
                Input.SetKeyDown(KeyCode.Escape);
                Wait(0.5f);
                break;
            case "screen":
                int width, height;
                if (words.Count != 2 || !int.TryParse(words[0], out width) || !int.TryParse(words[1], out height))
                {
                    Error("screen W H");
                    break;
                }
                Screen.SetSize(width, height);
                Wait(0.5f);
                break;
            case "pref":
                int number;
                if (words.Count < 2)
                {
                    Error("pref KEY VALUE");
                    break;
                }
                // "pref name Ann Lee" stores "Ann Lee". "pref coins 10" stores an int and "pref
                // coins 10.5" a string, so text that reads as an integer can't be stored as a
                // string.
                string value = string.Join(" ", words.GetRange(1, words.Count - 1));
                if (int.TryParse(value, out number))
                {
                    PlayerPrefs.SetInt(words[0], number);
                }
                else
                {
                    PlayerPrefs.SetString(words[0], value);
                }
                break;
            case "show":
                output.Append(Scenes.Show());
                break;
            case "quit":
                Flush();
                return null;
            default:
                Error("unknown command: " + verb);
                break;
        }
        return Flush();
    }

    static void Tap(string target)
    {
        Vector3? point = Target(target);
        // Target has already printed why, and no frame runs.
        if (point == null)
        {
            return;
        }
        // Press and release fall on separate frames, then 15 more run: 17 frames per tap.
        Input.mousePosition = point.Value;
        Input.SetMouseButton(true);
        Frame();
        Input.SetMouseButton(false);
        Frame();
        Wait(0.5f);
    }

    // Without quotes, a name with spaces is found by trying each split of the words.
    static void Drag(List<string> words)
    {
        // With exactly two words, the first split is taken untested and Target reports the missing
        // half. Otherwise both halves must pass Known: "drag Ace Card Slot" tries "Ace" with "Card
        // Slot", then "Ace Card" with "Slot".
        Vector3? from = null, to = null;
        for (int i = 1; i < words.Count && to == null; i++)
        {
            string first = string.Join(" ", words.GetRange(0, i));
            string second = string.Join(" ", words.GetRange(i, words.Count - i));
            if (words.Count == 2 || (Known(first) && Known(second)))
            {
                from = Target(first);
                to = from == null ? null : Target(second);
                break;
            }
        }
        if (from == null || to == null)
        {
            // Two-word failures were already reported by Target; one word or none never enters the
            // loop and lands here.
            if (words.Count != 2)
            {
                Error("drag T U: no such targets");
            }
            return;
        }
        Input.mousePosition = from.Value;
        Input.SetMouseButton(true);
        Frame();
        // Ten steps at i/10 end exactly on the target, so from (100, 200) to (300, 200) the
        // pointer moves 20 px a frame. With the down, up and wait frames, a drag takes 27 frames.
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = Vector3.Lerp(from.Value, to.Value, i / 10f);
            Frame();
        }
        Input.SetMouseButton(false);
        Frame();
        Wait(0.5f);
    }

    /// <summary>
    /// The click goes straight to onClick, so the button's screen position and any overlap don't
    /// matter; WhyNot stands in for the engine's refusal.
    /// </summary>
    static void Press(string name, int n)
    {
        if (name == "")
        {
            Error("press NAME [N]");
            return;
        }
        Button button = null;
        foreach (var item in Scenes.Visible())
        {
            var found = item.Value.GetComponent<Button>();
            // Only same-named objects that have a Button are counted, unlike Find. An N of 0 or
            // below never matches and ends in the error.
            if (item.Value.name == name && found != null && --n == 0)
            {
                button = found;
                break;
            }
        }
        if (button == null)
        {
            Error("press: no active button " + name);
            return;
        }
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(button.gameObject);
        }
        string why = WhyNot(button);
        if (why != null)
        {
            // A refused press prints a plain line, not an error, and the wait below still runs.
            output.Append("press: " + name + " " + why + "\n");
        }
        else
        {
            Guard(() => button.onClick.Invoke());
        }
        Wait(0.5f);
    }

    // As the engine's Selectable: a disabled button or a CanvasGroup above it that is not
    // interactable or lets no touch through refuses the click.
    static string WhyNot(Button button)
    {
        if (!button.enabled)
        {
            return "is disabled";
        }
        if (!button.interactable)
        {
            return "is not interactable";
        }
        // The walk starts at the button's own object, so a CanvasGroup there counts, and the
        // nearest blocking group is the one named.
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && (!group.interactable || !group.blocksRaycasts))
            {
                return "is blocked by " + t.name;
            }
        }
        return null;
    }

    // An object's name (`NAME#N` for the Nth) or world `x,y`, as screen pixels.
    static Vector3? Target(string target)
    {
        // Loading builds no camera, so taps and drags there end here.
        if (Camera.main == null)
        {
            Error("no camera in " + Engine.sceneName);
            return null;
        }
        // Text that parses as x,y is always read as coordinates, never as a name.
        Vector3? point = Point(target);
        if (point != null)
        {
            return Camera.main.WorldToScreenPoint(point.Value);
        }
        GameObject go = Find(target);
        if (go == null)
        {
            Error("no active object " + target);
            return null;
        }
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    static bool Known(string target)
    {
        return Point(target) != null || Find(target) != null;
    }

    static Vector3? Point(string target)
    {
        // Exactly one comma is needed: "1.5,-2" gives (1.5, -2, 0), while "1,2,3" is not a point
        // and is then tried as a name.
        string[] xy = target.Split(',');
        float x, y;
        if (xy.Length == 2
            && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            return new Vector3(x, y, 0);
        }
        return null;
    }

    static GameObject Find(string target)
    {
        int n = 1;
        // Only a last # past index 0 followed by an integer counts. "Card#2" is the second visible
        // Card in hierarchy order, "#3" stays a name, and "Card#0" finds nothing. The else
        // restores 1 after a failed TryParse.
        int hash = target.LastIndexOf('#');
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out n))
        {
            target = target.Substring(0, hash);
        }
        else
        {
            n = 1;
        }
        foreach (var item in Scenes.Visible())
        {
            if (item.Value.name == target && --n == 0)
            {
                return item.Value;
            }
        }
        return null;
    }

    static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            Frame();
        }
    }

    static void Frame()
    {
        // Each frame is guarded on its own, so code that throws every frame prints one line per
        // frame, 15 for a 0.5 s wait.
        Guard(() => Engine.Frame(FrameTime));
    }

    // An error in the game's code is printed, and the player goes on.
    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            output.Append("error: " + e.GetType().Name + ": " + e.Message + " " + where + "\n");
        }
    }

    // Words split at spaces; "…" keeps spaces inside one word.
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            // A quote mark sets any, so "" yields an empty word. ab"c d"e gives "abc de", and an
            // unclosed quote runs to the end of the line.
            if (c == '"')
            {
                quoted = !quoted;
                any = true;
            }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any)
                {
                    words.Add(word.ToString());
                }
                word.Clear();
                any = false;
            }
            else
            {
                word.Append(c);
                any = true;
            }
        }
        if (any)
        {
            words.Add(word.ToString());
        }
        return words;
    }

    static void Error(string message)
    {
        output.Append("error: " + message + "\n");
    }

    static string Flush()
    {
        string text = output.ToString();
        output.Clear();
        return text;
    }
}

/// <summary>
/// Prints Start's text, then each command's result; end of input or "quit" stops the loop.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.Write(Player.Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string text = Player.Run(line);
            if (text == null)
            {
                break;
            }
            Console.Write(text);
        }
    }
}
