// The game's start: builds the scene (or, with --demo, the analytics demo scene), runs the engine
// loop on the stand-in in stubs/ and plays from typed commands (click NAME, tap X Y,
// drag X1 Y1 X2 Y2, wait S), printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>The game's scene; null in the analytics demo scene.</summary>
    public readonly SceneBuilder scene;

    GameHost(bool isEditMode, bool isDemo)
    {
        if (!isDemo) scene = SceneBuilder.Build(isEditMode);
        else
        {
            // The analytics demo scene: one object holding its menu and its analytics start.
            var demo = new GameObject("Demo");
            demo.AddComponent<Entry>();
            demo.AddComponent<UmengGameExample>();
        }
    }

    /// <summary>Builds the scene (Awake runs as it activates) and runs the first frame.</summary>
    public static GameHost Start(bool isEditMode, bool isDemo = false)
    {
        var host = new GameHost(isEditMode, isDemo);
        EngineHost.RunFrame();
        return host;
    }

    public static void Main(string[] args)
    {
        var host = Start(args.Contains("--edit"), args.Contains("--demo"));
        Console.WriteLine(host.ScreenText());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(host.Run(line));
        }
    }

    /// <summary>Carries out one command, runs one frame and returns the screen.</summary>
    public string Run(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        string error = null;
        switch (words[0])
        {
            case "click":
                var button = scene == null ? null : FindButton(string.Join(" ", words.Skip(1)));
                if (button != null) button.onClick.Invoke();
                else error = "no such button";
                break;
            case "tap" when numbers.Length == 2:
                Tap(new Vector2(numbers[0], numbers[1]));
                break;
            case "drag" when numbers.Length == 4:
                Drag(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
                break;
            case "wait" when numbers.Length == 1:
                for (int i = 0; i < Math.Round(numbers[0] / 0.02f); i++) EngineHost.RunFrame();
                break;
            default:
                error = "commands: click NAME, tap X Y, drag X1 Y1 X2 Y2, wait S";
                break;
        }
        EngineHost.RunFrame();
        return (error == null ? "" : error + "\n") + ScreenText();
    }

    bool IsEditing => scene != null && scene.gameManager.isEditMode;

    IEnumerable<T> Active<T>(Transform t) where T : Component
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        foreach (var component in t.GetComponents<T>()) yield return component;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (var component in Active<T>(t.GetChild(i))) yield return component;
        }
    }

    /// <summary>The active button whose object name, or else whose label, is the name.</summary>
    public Button FindButton(string name)
    {
        var buttons = Active<Button>(scene.canvas).ToList();
        return buttons.FirstOrDefault(b => b.name == name)
            ?? buttons.FirstOrDefault(b => Active<Text>(b.transform).Any(t => t.text == name));
    }

    /// <summary>The editor's overlay button under a screen point, the topmost one.</summary>
    PreZuJianUiButtonItem OverlayAt(Vector2 point)
    {
        if (!IsEditing) return null;
        return Active<PreZuJianUiButtonItem>(scene.editManager.zuJianButtonsPanel.zuJianUiButtonRoot).LastOrDefault(item =>
        {
            Vector3 centre = item.transform.position;
            Vector2 half = ((RectTransform)item.transform).sizeDelta * 0.5f;
            return Math.Abs(point.x - centre.x) <= Math.Abs(half.x) && Math.Abs(point.y - centre.y) <= Math.Abs(half.y);
        });
    }

    void Tap(Vector2 point)
    {
        EngineHost.SetPointer(point, true);
        var overlay = OverlayAt(point);
        if (overlay != null) overlay.GetComponent<Button>().onClick.Invoke();
        else if (IsEditing && scene.editManager.zuJianButtonsPanel.nullImageGo.activeInHierarchy)
        {
            scene.editManager.zuJianButtonsPanel.nullImageGo.GetComponent<Button>().onClick.Invoke();
        }
        EngineHost.RunFrame();
        EngineHost.SetPointer(point, false);
    }

    /// <summary>Pointer down, moved in a line over 10 frames, then up; begun on an overlay button in
    /// the editor, it drags that piece.</summary>
    void Drag(Vector2 from, Vector2 to)
    {
        EngineHost.SetPointer(from, true);
        var overlay = OverlayAt(from);
        overlay?.OnBeginDrag();
        EngineHost.RunFrame();
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.SetPointer(from + (to - from) * (i / 10f), true);
            overlay?.OnDraging();
            EngineHost.RunFrame();
        }
        EngineHost.SetPointer(to, false);
    }

    /// <summary>Each active panel with the texts it shows, the prompt, and the level's pieces; in the
    /// demo scene, the scene last asked for.</summary>
    public string ScreenText()
    {
        if (scene == null)
        {
            return Application.loadedLevelName == null ? "No scene asked for yet" : "Scene asked for: " + Application.loadedLevelName;
        }
        var text = new StringBuilder();
        for (int i = 0; i < scene.canvas.childCount; i++)
        {
            var panel = scene.canvas.GetChild(i);
            if (!panel.gameObject.activeInHierarchy) continue;
            if (panel == scene.gameManager.promptText.transform)
            {
                text.AppendLine("Prompt (" + (scene.gameManager.promptText.color.Equals(Color.red) ? "red" : "green") + "): " + scene.gameManager.promptText.text);
                continue;
            }
            var texts = Active<Text>(panel).Where(t => t.text != "").Select(t =>
            {
                var level = t.transform.parent.GetComponent<PreLevelItem>();
                return level != null && level.levelBkImage.color.Equals(Color.green) ? t.text + " (cleared)" : t.text;
            });
            text.AppendLine("[" + panel.name + "] " + string.Join(" | ", texts));
        }
        if (scene.gameManager.gamePanel.gameObject.activeInHierarchy)
        {
            foreach (var piece in scene.gameManager.gamePanel.zuJianItemList)
            {
                Vector3 p = piece.transform.position;
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} {1} {2:F1}, {3:F1}", piece.zuJianId, piece.zuJianType, p.x, p.y));
            }
        }
        return text.ToString().TrimEnd();
    }
}
