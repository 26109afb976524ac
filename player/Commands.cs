// The console player's commands (click, hold, release, key, tap, wait, show): the Unity player's input and
// screen. Each command but show runs one frame after it acts; Run returns what it has to say.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed text: Run splits a line on spaces, picks an action by the first word
/// and feeds input through Engine's static fields (pointerOverUI, keys, mousePosition, mouseUp),
/// then steps frames. Find resolves a button or event trigger by its place in the hierarchy. Show
/// lists texts, buttons, images with sprites and the main camera. Unknown commands and missing or
/// non-interactable targets come back as a text line.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Invariant culture makes "1.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Recurses up to the root: object B under A, where A has no parent, yields "A/B".
    /// </summary>
    public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    static T Find<T>(string name) where T : Component
    {
        // Takes the full path or any ending after a slash, so "Controls/Start" or "Start" finds
        // "HUD/Controls/Start", while the slash keeps "Start" from matching "Restart". The first
        // hit in search order wins, and null means no match.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => Path(c.transform) == name || Path(c.transform).EndsWith("/" + name));
    }

    public static string Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line does nothing and steps no frame.
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "click":
                var button = Find<Button>(w[1]);
                if (button == null || !button.interactable) return "can't click " + w[1] + "\n";
                // The flag is raised only around the handler call and lowered straight after it.
                Engine.pointerOverUI = true;
                button.onClick.Invoke();
                Engine.pointerOverUI = false;
                break;
            case "hold":
            case "release":
                var trigger = Find<EventTrigger>(w[1]);
                if (trigger == null) return "can't " + w[0] + " " + w[1] + "\n";
                Engine.pointerOverUI = true;
                if (w[0] == "hold") trigger.Fire(EventTriggerType.PointerEnter);
                else { trigger.Fire(EventTriggerType.PointerUp); trigger.Fire(EventTriggerType.PointerExit); }
                Engine.pointerOverUI = false;
                break;
            case "key":
                // Case is ignored, so "space" and "Space" name the same KeyCode.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                if (w[2] == "down") Engine.keys.Add(key); else Engine.keys.Remove(key);
                break;
            case "tap":
                // x and y are world coordinates on the z = 0 plane, turned into a screen position
                // by the main camera.
                Engine.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(w[1]), Number(w[2]), 0));
                Engine.mouseUp = true;
                break;
            case "wait":
                // wait hands its seconds to Engine.Run and skips the frame steps below.
                Engine.Run(Number(w[1]));
                return "";
            case "show":
                return Show();
            default:
                return "unknown command: " + w[0] + "\n";
        }
        // If that frame changed loadCount, a second frame runs, so a command that switches scene
        // returns with the new scene stepped once.
        int loads = Engine.loadCount;
        Engine.Frame();
        if (Engine.loadCount != loads) Engine.Frame();
        return "";
    }

    static string Show()
    {
        var s = new StringBuilder();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            s.AppendLine("text " + Path(t.transform) + ": " + t.text);
        foreach (var b in UnityEngine.Object.FindObjectsOfType<Button>())
            s.AppendLine("button " + Path(b.transform) + (b.interactable ? "" : " (not interactable)"));
        foreach (var i in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite != null))
            s.AppendLine("image " + Path(i.transform) + ": " + i.sprite.name);
        var cam = Camera.main;
        if (cam != null)
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera: ({0:F1}, {1:F1}) size {2:F1}", cam.transform.position.x, cam.transform.position.y, cam.orthographicSize));
        return s.ToString();
    }
}
