/*
 * Inspector-assigned UI parts of the console and its short error popup; any left empty are looked
 * up by Console.ValidateReferences in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CaltaTix.Legion.LegionConsole
{
    [System.Serializable]
    class References
    {
        [Header("Console:")]
        public RectTransform ConsoleRoot;
        public ConsoleElement ElementTemplate;
        public RectTransform Content;
        public ScrollRect ScrollRect;

        [Header("Short console:")]
        public RectTransform ShortConsoleRoot;
        public Text ErrorText;
    }
}
