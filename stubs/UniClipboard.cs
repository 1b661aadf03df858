// Stand-in for the UniClipboard plug-in: hands the text on to the system clipboard through the
// TextCopy package.
public static class UniClipboard
{
    public static void SetText(string text)
    {
        TextCopy.ClipboardService.SetText(text);
    }
}
