// Stand-in for Unity's Transform and RectTransform: every transform is a RectTransform with anchors and pivot at the centre.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int Index) { return m_Children[Index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        /// <summary>
        /// This multiplies local scales up the parent chain axis by axis and leaves rotation out.
        /// Unity's lossyScale takes parent rotations into account, so the two differ when a rotated
        /// child sits under a parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 Local) { return position + rotation * Vector3.Scale(Local, lossyScale); }

        public Vector3 InverseTransformPoint(Vector3 World)
        {
            Vector3 Scale = lossyScale, Local = Quaternion.Inverse(rotation) * (World - position);
            return new Vector3(Div(Local.x, Scale.x), Div(Local.y, Scale.y), Div(Local.z, Scale.z));
        }

        static float Div(float Value, float Divisor) { return Divisor == 0 ? 0 : Value / Divisor; }

        public void SetParent(Transform Parent) { SetParent(Parent, true); }

        public void SetParent(Transform Parent, bool WorldPositionStays)
        {
            Vector3 Position = position, Scale = lossyScale;
            Quaternion Rotation = rotation;
            Player.ChangeHierarchy(gameObject, () =>
            {
                if (m_Parent != null) m_Parent.m_Children.Remove(this); else Player.RemoveRoot(gameObject);
                m_Parent = Parent;
                if (Parent != null) Parent.m_Children.Add(this); else Player.AddRoot(gameObject);
            });
            if (WorldPositionStays)
            {
                position = Position;
                rotation = Rotation;
                Vector3 ParentScale = Parent == null ? Vector3.one : Parent.lossyScale;
                m_LocalScale = new Vector3(Div(Scale.x, ParentScale.x), Div(Scale.y, ParentScale.y), Div(Scale.z, ParentScale.z));
            }
        }

        public void SetSiblingIndex(int Index)
        {
            if (m_Parent == null) { Player.MoveRoot(gameObject, Index); return; }
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Mathf.Clamp(Index, 0, m_Parent.m_Children.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public Transform Find(string Path)
        {
            Transform Current = this;
            foreach (var Name in Path.Split('/'))
            {
                Current = Current.m_Children.Find(Child => Child.name == Name);
                if (Current == null) return null;
            }
            return Current;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        /// <summary>The on-screen rect (axis-aligned, rotation left out).</summary>
        internal Rect ScreenRect
        {
            get
            {
                Vector3 Centre = position, Scale = lossyScale;
                float Width = Mathf.Abs(m_SizeDelta.x * Scale.x), Height = Mathf.Abs(m_SizeDelta.y * Scale.y);
                return new Rect(Centre.x - Width / 2, Centre.y - Height / 2, Width, Height);
            }
        }
    }
}
