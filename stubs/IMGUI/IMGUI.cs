// Stand-in for Unity's IMGUI (GUI, GUILayout, GUISkin, GUIStyle, GUIContent): nothing is drawn; each frame's controls are recorded for `show`, and presses come from IMGUIPlayer.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// These classes record each OnGUI pass as text lines instead of drawing anything. Windows,
    /// labels and controls are appended to IMGUIPlayer's drawn list, and controls placed between
    /// BeginHorizontal and EndHorizontal are joined into one line. Button and Toggle count as
    /// pressed only when IMGUIPlayer.Press queued their label before the frame's BeginFrame. The
    /// first matching control uses up each press, and any press still unused is reported at the
    /// next BeginFrame.
    /// </summary>
    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth;
        public float fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle(), horizontalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;

        /// <summary>
        /// The tooltip is dropped here, unlike Unity's GUIContent, which keeps it in tooltip.
        /// </summary>
        public GUIContent(string Text, string Tooltip)
        {
            text = Text;
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int Id);

        public static GUISkin skin { get; } = new GUISkin();
    }

    public static class GUILayout
    {
        public static Rect Window(int Id, Rect ScreenRect, GUI.WindowFunction Func, string Text)
        {
            IMGUIPlayer.Add("IMGUI window \"" + Text + "\" [" + IMGUIPlayer.F(ScreenRect.x) + "," + IMGUIPlayer.F(ScreenRect.y) + " "
                + IMGUIPlayer.F(ScreenRect.width) + "x" + IMGUIPlayer.F(ScreenRect.height) + " from top-left]");
            Func(Id);
            return ScreenRect;
        }

        public static Vector2 BeginScrollView(Vector2 ScrollPosition)
        {
            return ScrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void Label(string Text)
        {
            string Prefix = "  " + IMGUIPlayer.ColorName(GUI.skin.label.normal.textColor) + ": ";
            foreach (string Line in (Text ?? "").TrimEnd('\n').Split('\n'))
            {
                IMGUIPlayer.Add(Prefix + Line);
                Prefix = new string(' ', Prefix.Length);
            }
        }

        public static bool Button(GUIContent Content)
        {
            IMGUIPlayer.AddControl("[" + Content.text + "]");
            return IMGUIPlayer.Take(Content.text);
        }

        public static bool Toggle(bool Value, GUIContent Content)
        {
            if (IMGUIPlayer.Take(Content.text))
            {
                Value = !Value;
            }
            IMGUIPlayer.AddControl((Value ? "[x] " : "[ ] ") + Content.text);
            return Value;
        }

        public static void BeginHorizontal()
        {
            IMGUIPlayer.m_Row = new List<string>();
        }

        public static void EndHorizontal()
        {
            List<string> Row = IMGUIPlayer.m_Row;
            IMGUIPlayer.m_Row = null;
            IMGUIPlayer.Add("  " + string.Join(" ", Row));
        }
    }

    // The player's side of IMGUI: the example's `gui LABEL` presses, and what the last frame drew.
    public static class IMGUIPlayer
    {
        private static List<string> m_Queued = new List<string>(), m_Pressed = new List<string>();
        private static List<string> m_Drawn = new List<string>();
        internal static List<string> m_Row;

        // Presses the button or toggle labelled Label in the next frame's OnGUI pass.
        public static void Press(string Label)
        {
            m_Queued.Add(Label);
        }

        // Starts the frame's OnGUI pass; Describe gives the latest pass, complete whenever `show` asks.
        internal static void BeginFrame()
        {
            foreach (string Label in m_Pressed)
            {
                Player.Print("gui: no button or toggle \"" + Label + "\" on screen");
            }
            m_Pressed = m_Queued;
            m_Queued = new List<string>();
            m_Drawn = new List<string>();
            m_Row = null;
        }

        internal static IEnumerable<string> Describe()
        {
            return m_Drawn;
        }

        internal static void Add(string Line)
        {
            m_Drawn.Add(Line);
        }

        internal static void AddControl(string Text)
        {
            if (m_Row != null)
            {
                m_Row.Add(Text);
            }
            else
            {
                Add("  " + Text);
            }
        }

        internal static bool Take(string Label)
        {
            return m_Pressed.Remove(Label);
        }

        internal static string F(float Value)
        {
            return Value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        internal static string ColorName(Color Value)
        {
            string[] Names = { "white", "red", "yellow" };
            Color[] Known = { Color.white, Color.red, Color.yellow };
            for (int i = 0; i < Names.Length; i++)
            {
                if (Value.r == Known[i].r && Value.g == Known[i].g && Value.b == Known[i].b && Value.a == Known[i].a)
                {
                    return Names[i];
                }
            }
            return "rgba(" + F(Value.r) + "," + F(Value.g) + "," + F(Value.b) + "," + F(Value.a) + ")";
        }
    }
}
