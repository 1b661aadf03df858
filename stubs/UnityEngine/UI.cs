// Stand-in for Unity's UI package (UnityEngine.UI): not the package. The state that the game's
// scripts read and set; events that a scene wires (a click, a value change, a submit) are the
// host's, which calls the script's handler.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour
    {
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
        public Graphic graphic;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// 0 is the bottom, 1 the top.
        /// </summary>
        public float verticalNormalizedPosition = 1;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight;
    }
}
