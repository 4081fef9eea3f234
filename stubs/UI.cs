// Plain stand-in for Unity's API, not Unity and no renderer: UI components as plain holders, IMGUI
// calls that keep the text they draw for the host to read, and Gizmos that draw nothing.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public static class GUI
    {
        internal static string clicked;

        public static GUISkin skin { get; } = new GUISkin();

        public static void Box(Rect position, string text) => Engine.GuiText.Add(text);

        public static void Label(Rect position, string text, GUIStyle style) => Engine.GuiText.Add(text);

        /// <summary>
        /// True once, in the frame after the host clicked this label.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Engine.GuiText.Add($"[{text}]");
            if (clicked != text)
            {
                return false;
            }
            clicked = null;
            return true;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            normal.textColor = other.normal.textColor;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
        public float fillAmount = 1f;
    }

    public class Button : Component
    {
        public readonly UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// The host's click: a button that is not active in the hierarchy takes none.
        /// </summary>
        public void Click()
        {
            if (gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
    }
}
