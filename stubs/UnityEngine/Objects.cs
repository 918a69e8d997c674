// Stand-in for Unity's object model: Object (with the destroyed-equals-null rule), GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        /// <summary>
        /// The runtime identity hash is not guaranteed unique, so two live objects can share an id
        /// here, unlike Unity's instance IDs.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        static bool IsNull(Object Target) { return ReferenceEquals(Target, null) || Target.m_Destroyed; }
        public static bool operator ==(Object Left, Object Right)
        {
            if (IsNull(Left) || IsNull(Right)) return IsNull(Left) && IsNull(Right);
            return ReferenceEquals(Left, Right);
        }
        public static bool operator !=(Object Left, Object Right) { return !(Left == Right); }
        public static implicit operator bool(Object Target) { return !IsNull(Target); }
        public override bool Equals(object Other) { return ReferenceEquals(this, Other) || (Other == null && m_Destroyed); }
        public override int GetHashCode() { return GetInstanceID(); }
        /// <summary>
        /// Gives only the name, unlike Unity, which appends the type, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>
        /// Delay is ignored, so the object always goes at the end of the current frame, unlike
        /// Unity, which waits that many seconds.
        /// </summary>
        public static void Destroy(Object Target, float Delay = 0) { Player.Destroy(Target); }
        public static T Instantiate<T>(T Original) where T : Object { return (T)Instantiate((Object)Original); }
        public static Object Instantiate(Object Original) { return Prefabs.Instantiate(Original); }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Player.AllObjects().Where(Go => Go.activeInHierarchy).SelectMany(Go => Go.m_Components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        [SerializeField] bool m_Active = true;
        internal bool m_IsAsset;
        internal bool m_Registered;
        /// <summary>
        /// Any string is accepted, unlike Unity, whose tag setter throws for a tag that is not
        /// defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string Name, params Type[] Components) : this(Name, false)
        {
            Player.AddRoot(this);
            foreach (var Type in Components) AddComponent(Type);
        }

        internal GameObject(string Name, bool Detached)
        {
            name = Name;
            // Every GameObject starts with a RectTransform here, unlike Unity, where a plain
            // GameObject gets a Transform.
            m_Components.Add(new RectTransform { m_GameObject = this });
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_Active || m_Destroyed) return false;
                var Parent = transform.parent;
                return Parent == null ? !m_IsAsset && m_Registered : Parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool Value)
        {
            if (m_Active == Value) return;
            Player.ChangeHierarchy(this, () => m_Active = Value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type Type)
        {
            var Component = (Component)Activator.CreateInstance(Type, true);
            Component.m_GameObject = this;
            Serialization.FillDefaults(Component);
            m_Components.Add(Component);
            if (activeInHierarchy) Player.Activate(Component);
            return Component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type Type) { return m_Components.FirstOrDefault(Component => Type.IsInstanceOfType(Component) && !Component.m_Destroyed); }
        public T[] GetComponents<T>() { return m_Components.Where(Component => !Component.m_Destroyed).OfType<T>().ToArray(); }

        public void SendMessage(string MethodName, SendMessageOptions Options = SendMessageOptions.RequireReceiver) { SendMessage(MethodName, null, Options); }

        public void SendMessage(string MethodName, object Value, SendMessageOptions Options = SendMessageOptions.RequireReceiver)
        {
            bool Received = false;
            if (activeInHierarchy)
            {
                foreach (var Component in m_Components.ToArray()) Received |= Player.Invoke(Component, MethodName, Value);
            }
            if (!Received && Options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + MethodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type Type) { return m_GameObject.GetComponent(Type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void SendMessage(string MethodName, SendMessageOptions Options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(MethodName, Options); }
        public void SendMessage(string MethodName, object Value, SendMessageOptions Options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(MethodName, Value, Options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool m_Awoken, m_Started, m_OnEnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy)
                {
                    if (value) Player.Activate(this); else Player.Deactivate(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator Routine) { return Coroutines.Start(this, Routine); }
        public void StopCoroutine(Coroutine Routine) { Coroutines.Stop(Routine); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Func<bool> m_Wait;
        internal bool m_Done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float Seconds) { m_Seconds = Seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float Seconds) { m_Seconds = Seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The type passed in is dropped, and AddComponent here adds nothing for it, unlike Unity,
    /// which adds the required components alongside.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type Type) { } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
