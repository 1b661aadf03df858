using System.Collections.Generic;
using CaltaTix.Legion.LegionConsole;
using UnityEngine;
using UnityEngine.UI;
using Console = CaltaTix.Legion.LegionConsole.Console;

/// <summary>
/// The host's part for the developer console: builds its objects as its scene holds them, opens it
/// with a two-finger swipe, then hands each line read from standard input to the input field's
/// submit handler and prints each row that appears.
/// </summary>
public static class ConsoleExample
{
    #region Fields

    public const float FrameSeconds = 1 / 60f;

    #endregion

    #region Functionality

    public static void Main()
    {
        var console = Build();
        console.gameObject.SetActive(true);
        TwoFingers(TouchPhase.Began, 0.1f);
        TwoFingers(TouchPhase.Moved, 0.8f);
        TwoFingers(TouchPhase.Ended, 0.8f);

        var input = console.transform.FindChild("ConsolePanel/InputField").GetComponent<InputField>();
        var content = console.transform.FindChild("ConsolePanel/ScrollView/Content");
        var printed = new HashSet<Transform>();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            input.text = line;
            console.ExecuteCommand(input);
            // One row appears per frame: frames run until one adds none.
            var hasNewRow = true;
            while (hasNewRow)
            {
                Host.Frame(FrameSeconds);
                hasNewRow = false;
                for (var i = 0; i < content.childCount; ++i)
                {
                    if (printed.Add(content.GetChild(i)))
                    {
                        System.Console.WriteLine(content.GetChild(i).GetComponentInChildren<Text>().text);
                        hasNewRow = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The console's objects, inactive, as Console.ValidateReferences expects them, with the
    /// serialized fields that have no fallback set.
    /// </summary>
    public static Console Build()
    {
        Screen.height = 1920;
        var root = new GameObject("Console", typeof(RectTransform));
        root.SetActive(false);
        var console = root.AddComponent<Console>();
        var controls = root.AddComponent<ConsoleControls>();

        var panel = Ui("ConsolePanel", root.transform);
        var scrollView = Ui("ScrollView", panel);
        scrollView.sizeDelta = new Vector2(600, 300);
        scrollView.gameObject.AddComponent<ScrollRect>().content = Ui("Content", scrollView);

        var row = Ui("Row", panel);
        row.sizeDelta = new Vector2(600, 30);
        var element = row.gameObject.AddComponent<ConsoleElement>();
        row.gameObject.AddComponent<Toggle>();
        row.gameObject.AddComponent<ScrollElementOptimization>();
        row.gameObject.AddComponent<LayoutElement>().enabled = false;
        Host.SetField(element, "_logText", Ui("Text", row).gameObject.AddComponent<Text>());
        var copyButton = Ui("CopyButton", row).gameObject;
        copyButton.SetActive(false);
        Host.SetField(element, "_copyButton", copyButton.AddComponent<Button>());

        var input = Ui("InputField", panel).gameObject.AddComponent<InputField>();
        Ui("ErrorText", Ui("ShortConsole", root.transform)).gameObject.AddComponent<Text>();
        var hint = Ui("Hint", root.transform).gameObject.AddComponent<CanvasGroup>();
        hint.alpha = 0;
        Host.SetField(controls, "_inputField", input);
        Host.SetField(controls, "_canvasGroup", hint);
        return console;
    }

    /// <summary>
    /// Two fingers at the same height, as a fraction of the screen's, for one frame.
    /// </summary>
    public static void TwoFingers(TouchPhase phase, float height)
    {
        var position = new Vector2(500, Screen.height * height);
        Input.touches = new[]
        {
            new Touch { fingerId = 0, phase = phase, position = position },
            new Touch { fingerId = 1, phase = phase, position = position }
        };
        Host.Frame(FrameSeconds);
        Input.touches = new Touch[0];
    }

    private static RectTransform Ui(string name, Transform parent)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.SetParent(parent);
        return (RectTransform)gameObject.transform;
    }

    #endregion
}
