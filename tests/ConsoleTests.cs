/*
 * Drives the log console end to end and checks the text of the rows under its scroll content. A
 * console is built fresh for each test, driven through public calls, logged messages, simulated
 * touches and simulated frames, and destroyed afterwards. Rows are added one per frame, so
 * assertions that read rows come after enough frames have run. The console's filters, the game GUI
 * flag, the command class's fields and the clipboard are static or global, which is why parallel
 * test runs are turned off for the assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using CaltaTix.Legion;
using CaltaTix.Legion.LegionConsole;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Console = CaltaTix.Legion.LegionConsole.Console;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConsoleTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so every test starts from its own
    /// console.
    /// </summary>
    private readonly Console _console = ConsoleExample.Build();
    private readonly Transform _content;

    public ConsoleTests()
    {
        // The rows are the direct children of this content object, oldest first; Row and Rows read
        // them by index.
        _content = _console.transform.FindChild("ConsolePanel/ScrollView/Content");
    }

    public void Dispose()
    {
        // Runs after each test. A second live console ends up destroyed, as the first test shows,
        // so a console left behind would make the next test's Build fail.
        UnityEngine.Object.Destroy(_console.gameObject);
    }

    private void Frames(int count)
    {
        for (var i = 0; i < count; ++i)
        {
            // Every step passes the same frame length, so a frame count stands for elapsed time;
            // the short console's timing depends on this.
            Host.Frame(ConsoleExample.FrameSeconds);
        }
    }

    private Transform Row(int index)
    {
        return _content.GetChild(index);
    }

    private string[] Rows()
    {
        // Takes each row's first Text beneath it, in child order.
        return Enumerable.Range(0, _content.childCount).Select(i => Row(i).GetComponentInChildren<Text>().text).ToArray();
    }

    private string[] Submit(string line)
    {
        var input = _console.transform.FindChild("ConsolePanel/InputField").GetComponent<InputField>();
        // The line ends with a carriage return and line feed as a typed submit would; the
        // assertion below expects the console to empty the field once it runs the command.
        input.text = line + "\r\n";
        _console.ExecuteCommand(input);
        Assert.Equal(string.Empty, input.text);
        // Five frames leave room for the echoed line plus an error row and a help row, since only
        // one row appears per frame.
        Frames(5);
        return Rows();
    }

    [Fact]
    public void LoggedMessagesReachTheOpenConsoleFilteredByType()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        Debug.Log("log");
        Debug.LogWarning("warning");
        Debug.LogError("error");
        Debug.LogException(new InvalidOperationException("boom"));
        Frames(5);
        // Warnings are absent, so they are filtered out by default, and an exception row reads as
        // its type name, a colon and its message.
        Assert.Equal(new[] { "log", "error", "InvalidOperationException: boom" }, Rows());

        _console.gameObject.SetActive(false);
        // A message logged while the console object is inactive is never shown: after re-enabling
        // and two frames there are still three rows.
        Debug.Log("while disabled");
        _console.gameObject.SetActive(true);
        Frames(2);
        Assert.Equal(3, Rows().Length);

        // Building a second console while one exists leaves the new one destroyed once it is
        // activated, and logging still reaches the first.
        var duplicate = ConsoleExample.Build();
        duplicate.gameObject.SetActive(true);
        Assert.True(duplicate == null);
        Debug.Log("after a second console");
        Frames(2);
        Assert.Equal("after a second console", Rows().Last());
    }

    [Fact]
    public void QueueAndRowsKeepTheNewestMaxLogCount()
    {
        // Sets the private row cap to 2. Tracing it: a, b and c leave b and c in the queue, and
        // logging d while open drops b, giving c and d.
        Host.SetField(_console, "_maxLogCount", 2);
        _console.gameObject.SetActive(true);
        _console.Log("a");
        _console.Log("b");
        _console.Log("c");
        _console.ShowConsole();
        Frames(3);
        Assert.Equal(new[] { "b", "c" }, Rows());

        _console.Log("d");
        Frames(1);
        Assert.Equal(new[] { "c", "d" }, Rows());
    }

    [Fact]
    public void RowsAppearOnePerFrameOnlyWhileOpen()
    {
        _console.gameObject.SetActive(true);
        _console.Log("a");
        _console.Log("b");
        Frames(3);
        // While the console is closed, frames build no rows. Once it is shown, a appears on the
        // first frame and b on the next.
        Assert.Empty(Rows());

        _console.ShowConsole();
        Frames(1);
        Assert.Equal(new[] { "a" }, Rows());
        Frames(1);
        Assert.Equal(new[] { "a", "b" }, Rows());
    }

    [Fact]
    public void ScrollsToTheBottomOnlyWhenTheViewWasNearIt()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        var scrollRect = _console.GetComponentInChildren<ScrollRect>();
        // With the content 1000 high, a view at 0.5 is far from the bottom (0), so a new row
        // leaves it in place; at 0.1 it is near the bottom, so a new row snaps it to 0.
        scrollRect.content.sizeDelta = new Vector2(600, 1000);
        scrollRect.verticalNormalizedPosition = 0.5f;
        _console.Log("reading older rows");
        Frames(1);
        Assert.Equal(0.5f, scrollRect.verticalNormalizedPosition);

        scrollRect.verticalNormalizedPosition = 0.1f;
        _console.Log("following");
        Frames(1);
        Assert.Equal(0, scrollRect.verticalNormalizedPosition);
    }

    [Fact]
    public void TypedCommandSetsItsFilter()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        // The echoed line comes back lower-cased, and the command turns on the static warning
        // filter, so the warning logged next is shown. An unknown command echoes the line and then
        // reports it in quotes.
        Assert.Equal(new[] { "warning true" }, Submit("Warning True"));
        Assert.True(Console.IsWarningEnabled);

        Debug.LogWarning("now shown");
        Assert.Equal(new[] { "warning true", "now shown", "\"nosuch 1\" is unknown command" }, Submit("nosuch 1"));
    }

    [Fact]
    public void WrongArgumentsGiveSyntaxErrorAndHelp()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        // Help lists the command name followed by its parameter names. Too few arguments, too
        // many, or a value that is not a bool each give a syntax error and help. The log filter
        // stays on, and Clear between the calls keeps each comparison to the new rows only.
        var help = "Command help:\r\nlog isEnabled ";
        Assert.Equal(new[] { "log", "Syntax error", help }, Submit("log"));
        _console.Clear();
        Assert.Equal(new[] { "log true false", "Syntax error", help }, Submit("log true false"));
        _console.Clear();
        Assert.Equal(new[] { "log maybe", "Syntax error", help }, Submit("log maybe"));
        Assert.True(Console.IsLogEnabled);
    }

    /// <summary>
    /// No game command takes a string or an int, so one is added to the console's own table.
    /// </summary>
    public class EchoCommands : Commands
    {
        /// <summary>
        /// Hold the last arguments the command received; they are static because the command method
        /// is static.
        /// </summary>
        public static string Text;
        public static int Count;

        [Command]
        public static void Echo(string text, int count)
        {
            Text = text;
            Count = count;
        }
    }

    [Fact]
    public void StringAndIntArgumentsAreConverted()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        // Reflection reaches the console's private command table and its non-public command type,
        // and registers Echo under the lower-case key that lower-cased input will look up.
        var commands = (System.Collections.IDictionary)typeof(Console).GetField("_commands", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_console);
        var commandType = typeof(Commands).Assembly.GetType("CaltaTix.Legion.LegionConsole.ConsoleCommand");
        commands.Add("echo", Activator.CreateInstance(commandType, typeof(EchoCommands).GetMethod("Echo"), new EchoCommands(), 0));

        // The whole line is lower-cased and the quotes are stripped, so Text is "hi" and Count is
        // 3. "x" cannot convert to an int, so a syntax error is shown and the method is not
        // called: Count keeps 3. Help shows the string parameter in quotes.
        Assert.Equal(new[] { "echo \"hi\" 3" }, Submit("Echo \"Hi\" 3"));
        Assert.Equal("hi", EchoCommands.Text);
        Assert.Equal(3, EchoCommands.Count);
        _console.Clear();
        Assert.Equal(new[] { "echo hi x", "Syntax error", "Command help:\r\necho \"text\" count " }, Submit("echo hi x"));
        Assert.Equal(3, EchoCommands.Count);
    }

    [Fact]
    public void OpeningTheConsoleHidesTheGameGuiAndClearRemovesRows()
    {
        _console.gameObject.SetActive(true);
        // Child 0 is the main panel. It stays inactive until ShowConsole, which also turns the
        // game GUI flag off; HideConsole reverses both.
        var panel = _console.transform.GetChild(0).gameObject;
        Assert.False(panel.activeSelf);
        Assert.True(Utilities.IsGuiEnabled);

        _console.ShowConsole();
        Assert.True(panel.activeSelf);
        Assert.False(Utilities.IsGuiEnabled);
        _console.Log("row");
        Frames(1);
        _console.Clear();
        Assert.Empty(Rows());

        _console.HideConsole();
        Assert.False(panel.activeSelf);
        Assert.True(Utilities.IsGuiEnabled);
    }

    [Fact]
    public void ShortConsoleShowsAnErrorUntilItsTimeUnlessTheConsoleIsOpen()
    {
        // With a hide time of one second, the short console is still up after 30 frames and gone
        // after 61 in all. An error logged while the full console is open does not show it.
        Host.SetField(_console, "_hideShortConsoleSeconds", 1);
        _console.gameObject.SetActive(true);
        var shortConsole = _console.transform.GetChild(1).gameObject;
        Debug.LogError("failed");
        Assert.True(shortConsole.activeSelf);
        var text = shortConsole.transform.GetComponentInChildren<Text>().text;
        Assert.StartsWith("failed\r\n", text);
        // After the message and a line break, the short console's text includes lines naming this
        // test method.
        Assert.Contains(nameof(ShortConsoleShowsAnErrorUntilItsTimeUnlessTheConsoleIsOpen), text);
        Frames(30);
        Assert.True(shortConsole.activeSelf);
        Frames(31);
        Assert.False(shortConsole.activeSelf);

        _console.ShowConsole();
        Debug.LogError("again");
        Assert.False(shortConsole.activeSelf);
    }

    [Fact]
    public void RowTrimsColoursExpandsAndCopies()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        // 150 characters are cut to 100 followed by "...". Colours follow the log type: red for an
        // error, white for a plain log, yellow for a warning.
        var message = new string('x', 150);
        Debug.LogError(message);
        _console.Log("note");
        _console.Log("careful", LogType.Warning);
        Frames(3);
        var texts = Enumerable.Range(0, 3).Select(i => Row(i).GetComponentInChildren<Text>()).ToArray();
        Assert.Equal(new string('x', 100) + "...", texts[0].text);
        Assert.Equal(new[] { Color.red, Color.white, Color.yellow }, texts.Select(t => t.color));

        var element = Row(0).GetComponent<ConsoleElement>();
        var copyButton = Row(0).FindChild("CopyButton").gameObject;
        // The toggle is set and the handler is called directly, standing for the host's
        // value-change event. Expanding shows the full message with its following lines and the
        // copy button; turning it off restores the trimmed text.
        Row(0).GetComponent<Toggle>().isOn = true;
        element.OnValueChanged();
        Assert.True(copyButton.activeSelf);
        Assert.StartsWith(message + "\r\n", texts[0].text);
        Assert.Contains(nameof(RowTrimsColoursExpandsAndCopies), texts[0].text);

        element.CopyText();
        // CopyText puts exactly the expanded text on the system clipboard.
        Assert.Equal(texts[0].text, TextCopy.ClipboardService.GetText());

        Row(0).GetComponent<Toggle>().isOn = false;
        element.OnValueChanged();
        Assert.False(copyButton.activeSelf);
        Assert.Equal(new string('x', 100) + "...", texts[0].text);
    }

    [Fact]
    public void TwoFingerSwipeFromTheBottomOpensTheConsole()
    {
        _console.gameObject.SetActive(true);
        var hint = _console.GetComponentInChildren<CanvasGroup>();
        // A swipe that starts at 0.3 neither opens the console nor shows the hint. One starting at
        // 0.1 raises the hint to 0.2 at 0.6 and to 0.5 at 0.75, where the console opens; ending
        // the touch resets the hint to 0.
        ConsoleExample.TwoFingers(TouchPhase.Began, 0.3f);
        ConsoleExample.TwoFingers(TouchPhase.Moved, 0.9f);
        Assert.False(_console.IsConsoleEnabled);
        Assert.Equal(0, hint.alpha);

        ConsoleExample.TwoFingers(TouchPhase.Began, 0.1f);
        ConsoleExample.TwoFingers(TouchPhase.Moved, 0.6f);
        Assert.Equal(0.2f, hint.alpha, 3);
        Assert.False(_console.IsConsoleEnabled);
        ConsoleExample.TwoFingers(TouchPhase.Moved, 0.75f);
        Assert.Equal(0.5f, hint.alpha, 3);
        Assert.True(_console.IsConsoleEnabled);
        ConsoleExample.TwoFingers(TouchPhase.Ended, 0.75f);
        Assert.Equal(0, hint.alpha);
    }

    [Fact]
    public void RowOutOfViewTurnsItsGraphicsOffAndKeepsItsHeight()
    {
        _console.gameObject.SetActive(true);
        _console.ShowConsole();
        _console.Log("row");
        Frames(2);
        var row = (RectTransform)Row(0);
        var text = row.GetComponentInChildren<Text>();
        var layoutElement = row.GetComponent<LayoutElement>();
        Assert.True(text.enabled);

        // At y -400 the row counts as out of view: its text is turned off while a layout element
        // holding a height of 30 keeps its space. Back at 0, the text returns and the layout
        // element is turned off.
        row.anchoredPosition = new Vector2(0, -400);
        Frames(1);
        Assert.False(text.enabled);
        Assert.True(layoutElement.enabled);
        Assert.Equal(30, layoutElement.preferredHeight);

        row.anchoredPosition = new Vector2(0, 0);
        Frames(1);
        Assert.True(text.enabled);
        Assert.False(layoutElement.enabled);
    }
}
