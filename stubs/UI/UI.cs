// Stand-in for Unity UI (UnityEngine.UI): Graphic, Image, Text, Button, Canvas, CanvasScaler, GraphicRaycaster, HorizontalLayoutGroup; nothing is rendered, `show` describes each Graphic.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// These types keep UI state and layout without rendering, and each Graphic subclass's Describe
    /// supplies what `show` prints. A Button click calls every serialized call by reflection, using
    /// the first component on the target that has a public method of that name and parsing a
    /// numeric argument with the invariant culture. The raycaster gets its hits from
    /// Player.HitTest.
    /// </summary>
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }

        /// <summary>What `show` prints for it, or null when it draws nothing.</summary>
        internal virtual string Describe() { return null; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        [SerializeField] int m_FillOrigin;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }

        public override void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }

        internal override string Describe()
        {
            if (m_FillAmount <= 0) return null;
            string What = m_Sprite != null ? "sprite " + m_Sprite.name : "image";
            if (color != Color.white) What += " " + color;
            if (m_FillAmount < 1) What += string.Format(" fill {0:0.##}", m_FillAmount);
            return What;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        /// <summary>
        /// The width is an estimate rather than a font measurement as in Unity: 0.55 of the font
        /// size per character below U+2E80 and a full font size from there up, so "ab" at size 14
        /// gives 15.4.
        /// </summary>
        static float Width(string Line) { return Line.Sum(Character => Character >= 0x2E80 ? 1f : 0.55f); }
        public float preferredWidth { get { return m_Text.Split('\n').Max(Line => Width(Line)) * m_FontSize; } }
        public float preferredHeight { get { return m_Text.Split('\n').Length * m_FontSize * 1.15f; } }

        internal override string Describe()
        {
            if (m_Text.Length == 0) return null;
            return "text \"" + m_Text.Replace("\n", "\\n") + "\"" + (color.a < 1 ? string.Format(" alpha {0:0.##}", color.a) : "");
        }
    }

    /// <summary>Its click calls come from the prefab: target object, method name, optional int, float or string argument.</summary>
    public class Button : Behaviour, IPointerClickHandler
    {
        [Serializable]
        public class PersistentCall
        {
            [SerializeField] internal GameObject m_Target;
            [SerializeField] internal string m_Method;
            [SerializeField] internal string m_Argument;
            [SerializeField] internal bool m_ArgumentIsNumber;
        }

        [SerializeField] internal PersistentCall[] m_Calls = new PersistentCall[0];

        public void OnPointerClick(PointerEventData EventData)
        {
            if (!isActiveAndEnabled) return;
            foreach (var Call in m_Calls)
            {
                var Found = Call.m_Target.m_Components.Select(Candidate => new { Target = Candidate, Method = Candidate.GetType().GetMethods().FirstOrDefault(Info => Info.Name == Call.m_Method) }).FirstOrDefault(Pair => Pair.Method != null);
                if (Found == null) throw new MissingMethodException(Call.m_Target.name, Call.m_Method);
                Component Target = Found.Target;
                var Method = Found.Method;
                object[] Args = null;
                if (Method.GetParameters().Length == 1)
                {
                    var Type = Method.GetParameters()[0].ParameterType;
                    Args = new[] { Call.m_ArgumentIsNumber ? Convert.ChangeType(double.Parse(Call.m_Argument, System.Globalization.CultureInfo.InvariantCulture), Type) : Call.m_Argument };
                }
                Method.Invoke(Target, Args);
            }
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>A root canvas is centred on the screen and scaled as its CanvasScaler says.</summary>
        void Awake()
        {
            if (transform.parent != null) return;
            transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            var Scaler = GetComponent<CanvasScaler>();
            if (Scaler == null) return;
            float Match = Scaler.matchWidthOrHeight;
            float Scale = Mathf.Pow(Screen.width / Scaler.referenceResolution.x, 1 - Match) * Mathf.Pow(Screen.height / Scaler.referenceResolution.y, Match);
            transform.localScale = new Vector3(Scale, Scale, 1);
            ((RectTransform)transform).sizeDelta = new Vector2(Screen.width / Scale, Screen.height / Scale);
        }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>The Graphics under this object at the point, topmost first.</summary>
        public void Raycast(PointerEventData EventData, List<RaycastResult> Results)
        {
            foreach (var Hit in Player.HitTest(EventData.position, gameObject))
            {
                // Each result is left empty here, unlike Unity's, which carries the hit object,
                // distance and depth, so only the number of hits tells a caller anything.
                Results.Add(new RaycastResult());
            }
        }
    }

    /// <summary>Lines up its active children left to right from its left edge, centred vertically.</summary>
    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;

        void LateUpdate()
        {
            float Left = -((RectTransform)transform).sizeDelta.x / 2;
            foreach (RectTransform Child in transform)
            {
                if (!Child.gameObject.activeSelf) continue;
                Child.anchoredPosition = new Vector2(Left + Child.sizeDelta.x / 2, 0);
                Left += Child.sizeDelta.x + spacing;
            }
        }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform Rect, Vector2 ScreenPoint, Camera Cam, out Vector2 LocalPoint)
        {
            LocalPoint = Rect.InverseTransformPoint(ScreenPoint);
            return true;
        }
    }
}
