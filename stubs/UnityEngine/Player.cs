// Stand-in for the Unity player itself: the scene's root objects, the lifecycle calls, the frame loop, coroutines, input delivery and what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        static List<GameObject> m_Roots = new List<GameObject>();
        static List<Object> m_ToDestroy = new List<Object>();
        static Queue<Action> m_Commands = new Queue<Action>();

        /// <summary>Where printed lines go (the example's output); tests may point it elsewhere.</summary>
        public static Action<string> m_Output = Console.WriteLine;

        /// <summary>Things on screen that are not GameObjects (the IMGUI console, ad banners): lines for `show`.</summary>
        public static List<Func<IEnumerable<string>>> m_Overlays = new List<Func<IEnumerable<string>>>();

        public static void Print(string Line) { m_Output(Line); }

        internal static void AddRoot(GameObject Go) { if (!m_Roots.Contains(Go)) m_Roots.Add(Go); Go.m_Registered = !Go.m_IsAsset; }
        internal static void RemoveRoot(GameObject Go) { m_Roots.Remove(Go); }
        internal static void MoveRoot(GameObject Go, int Index)
        {
            m_Roots.Remove(Go);
            m_Roots.Insert(Mathf.Clamp(Index, 0, m_Roots.Count), Go);
        }

        internal static IEnumerable<GameObject> Tree(GameObject Go)
        {
            yield return Go;
            foreach (var Child in Go.transform.m_Children.ToArray())
                foreach (var Sub in Tree(Child.gameObject)) yield return Sub;
        }

        /// <summary>Every scene object in drawing order.</summary>
        public static List<GameObject> AllObjects() { return m_Roots.Where(Go => !Go.m_IsAsset).SelectMany(Tree).ToList(); }

        internal static void ChangeHierarchy(GameObject Go, Action Change)
        {
            var Objects = Tree(Go).ToList();
            var Before = Objects.Select(Go => Go.activeInHierarchy).ToList();
            Change();
            for (int i = 0; i < Objects.Count; i++)
            {
                bool After = Objects[i].activeInHierarchy;
                if (Before[i] == After) continue;
                foreach (var Component in Objects[i].m_Components.ToArray())
                {
                    if (After) Activate(Component); else Deactivate(Component);
                }
            }
        }

        internal static void Activate(Component Component)
        {
            var Behaviour = Component as Behaviour;
            if (Behaviour == null || Behaviour.m_Destroyed) return;
            if (!Behaviour.m_Awoken)
            {
                Behaviour.m_Awoken = true;
                Invoke(Behaviour, "Awake");
            }
            if (Behaviour.enabled && !Behaviour.m_OnEnableCalled && Behaviour.gameObject.activeInHierarchy)
            {
                Behaviour.m_OnEnableCalled = true;
                Invoke(Behaviour, "OnEnable");
            }
        }

        internal static void Deactivate(Component Component)
        {
            var Behaviour = Component as Behaviour;
            if (Behaviour == null) return;
            if (Component is MonoBehaviour && !Component.gameObject.activeInHierarchy) Coroutines.StopAll((MonoBehaviour)Component);
            if (Behaviour.m_OnEnableCalled)
            {
                Behaviour.m_OnEnableCalled = false;
                Invoke(Behaviour, "OnDisable");
            }
        }

        /// <summary>Calls the target's method of that name, if it has one (true then).</summary>
        internal static bool Invoke(object Target, string Method, params object[] Args)
        {
            var Info = Lifecycle.Find(Target.GetType(), Method);
            if (Info != null) Call(() => Info.Invoke(Target, Info.GetParameters().Length == 0 ? null : Args));
            return Info != null;
        }

        /// <summary>Runs game code; an exception is logged as LogType.Exception and the frame goes on.</summary>
        public static void Call(Action Action)
        {
            try
            {
                Action();
            }
            catch (Exception Error)
            {
                while (Error is TargetInvocationException && Error.InnerException != null) Error = Error.InnerException;
                Debug.LogException(Error);
            }
        }

        internal static void Destroy(Object Target) { if (Target != null && !m_ToDestroy.Contains(Target)) m_ToDestroy.Add(Target); }

        internal static void DestroyNow(Object Target)
        {
            if (Target == null) return;
            var Component = Target as Component;
            // A single destroyed component is only disabled and removed, and OnDestroy is not
            // sent, unlike Unity, which calls OnDestroy on a destroyed MonoBehaviour that was
            // awoken.
            if (Component != null && !(Component is Transform))
            {
                Deactivate(Component);
                Component.m_Destroyed = true;
                Component.gameObject.m_Components.Remove(Component);
                return;
            }
            // Destroying a Transform destroys its whole GameObject here, unlike Unity, which
            // refuses with the error "Destroying the transform component is not permitted".
            var Go = Component != null ? Component.gameObject : Target as GameObject;
            if (Go == null) { Target.m_Destroyed = true; return; }
            var Objects = Tree(Go).ToList();
            foreach (var Item in Objects)
                if (Item.activeInHierarchy) foreach (var Part in Item.m_Components) Deactivate(Part);
            foreach (var Item in Objects)
                foreach (var Part in Item.m_Components)
                {
                    if (Part is Behaviour && ((Behaviour)Part).m_Awoken) Invoke(Part, "OnDestroy");
                    if (Part is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)Part);
                    Part.m_Destroyed = true;
                }
            foreach (var Item in Objects) Item.m_Destroyed = true;
            var Parent = Go.transform.m_Parent;
            if (Parent != null) Parent.m_Children.Remove(Go.transform); else m_Roots.Remove(Go);
        }

        static List<Behaviour> ActiveBehaviours()
        {
            return AllObjects().Where(Go => Go.activeInHierarchy).SelectMany(Go => Go.m_Components).OfType<Behaviour>()
                .Where(Behaviour => Behaviour.enabled && !Behaviour.m_Destroyed).ToList();
        }

        /// <summary>Queues an action (a command's effect, a release) for the start of the next frame.</summary>
        public static void Queue(Action Action) { m_Commands.Enqueue(Action); }

        /// <summary>Runs one frame: input, Start, Update, coroutines, tweens, LateUpdate, OnGUI, destroys.</summary>
        public static void Frame()
        {
            // No FixedUpdate is ever called in this loop, unlike Unity, which runs FixedUpdate on
            // its fixed timestep between frames.
            Time.Advance();
            for (int Count = m_Commands.Count; Count > 0; Count--) Call(m_Commands.Dequeue());
            var Behaviours = ActiveBehaviours();
            foreach (var Behaviour in Behaviours)
            {
                if (!Behaviour.m_Started && Behaviour.isActiveAndEnabled && !Behaviour.m_Destroyed)
                {
                    Behaviour.m_Started = true;
                    Invoke(Behaviour, "Start");
                }
            }
            foreach (var Behaviour in Behaviours) if (Behaviour.isActiveAndEnabled && !Behaviour.m_Destroyed) Invoke(Behaviour, "Update");
            Coroutines.StepAll();
            Call(() => DG.Tweening.DOTween.PlayerUpdate(Time.deltaTime, Time.unscaledDeltaTime));
            foreach (var Behaviour in ActiveBehaviours()) Invoke(Behaviour, "LateUpdate");
            IMGUIPlayer.BeginFrame();
            // OnGUI runs once per frame here, unlike Unity, which calls it several times per
            // frame: for layout, for repaint and for each input event.
            foreach (var Behaviour in ActiveBehaviours()) Invoke(Behaviour, "OnGUI");
            while (m_ToDestroy.Count > 0)
            {
                var Target = m_ToDestroy[0];
                m_ToDestroy.RemoveAt(0);
                DestroyNow(Target);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of simulated time.</summary>
        public static void Wait(float Seconds)
        {
            int Frames = Mathf.RoundToInt(Seconds * Time.FrameRate);
            for (int i = 0; i < Frames; i++) Frame();
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool Paused)
        {
            foreach (var Behaviour in ActiveBehaviours()) Invoke(Behaviour, "OnApplicationPause", Paused);
        }

        /// <summary>Destroys the whole scene and resets the clock, the log callback and the tweens.</summary>
        public static void Reset()
        {
            foreach (var Root in m_Roots.ToArray()) if (!Root.m_IsAsset) DestroyNow(Root);
            m_Roots.Clear();
            m_ToDestroy.Clear();
            m_Commands.Clear();
            Coroutines.m_Running.Clear();
            DG.Tweening.DOTween.KillAll();
            Time.Reset();
            Input.EndFrame();
            Application.ResetLog();
            AssetBundle.UnloadAll();
            GoogleMobileAds.Api.BannerView.Reset();
        }

        /// <summary>Finds the active object whose path (from its root) is NAME or ends with /NAME.</summary>
        public static GameObject Find(string Name)
        {
            var Found = AllObjects().Where(Go => Go.activeInHierarchy && (PathOf(Go) == Name || PathOf(Go).EndsWith("/" + Name))).ToList();
            if (Found.Count != 1) throw new ArgumentException(Found.Count == 0 ? "no active object " + Name : "several objects " + Name + ": " + string.Join(", ", Found.Select(PathOf)));
            return Found[0];
        }

        public static string PathOf(GameObject Go)
        {
            var Parent = Go.transform.m_Parent;
            return Parent == null ? Go.name : PathOf(Parent.gameObject) + "/" + Go.name;
        }

        public static Vector2 CentreOf(GameObject Go)
        {
            var Rect = ((RectTransform)Go.transform).ScreenRect;
            return new Vector2(Rect.x + Rect.width / 2, Rect.y + Rect.height / 2);
        }

        /// <summary>The Graphics that take a raycast at a screen point, topmost first, among Under's tree (or the whole scene).</summary>
        internal static List<Graphic> HitTest(Vector2 Point, GameObject Under = null)
        {
            var Objects = Under == null ? AllObjects() : Tree(Under).ToList();
            var Hits = Objects.Where(Go => Go.activeInHierarchy).SelectMany(Go => Go.GetComponents<Graphic>())
                .Where(Graphic => Graphic.enabled && Graphic.raycastTarget && ((RectTransform)Graphic.transform).ScreenRect.Contains(Point)).ToList();
            Hits.Reverse();
            return Hits;
        }

        static T[] Handlers<T>(GameObject Hit, out GameObject Target)
        {
            for (var Current = Hit.transform; Current != null; Current = Current.m_Parent)
            {
                var Found = Current.gameObject.GetComponents<T>();
                if (Found.Length > 0) { Target = Current.gameObject; return Found; }
            }
            Target = null;
            return new T[0];
        }

        /// <summary>Presses at a screen point in this frame; in the next, Release gets the topmost object hit at the press, if it still stands.</summary>
        static void Press(Vector2 Point, Action<GameObject, PointerEventData> Release)
        {
            Input.Press(Point);
            var Hits = HitTest(Point);
            if (Hits.Count == 0) return;
            var Hit = Hits[0].gameObject;
            var Data = new PointerEventData(EventSystem.current) { position = Point };
            Queue(() =>
            {
                if (Hit != null) Release(Hit, Data);
            });
        }

        /// <summary>A click at a screen point: pressed in this frame; released in the next, when the click goes to the object hit at the press or its nearest ancestor with a handler.</summary>
        public static void Click(Vector2 Point)
        {
            // Only OnPointerClick is sent, unlike Unity's event system, which also sends
            // OnPointerDown and OnPointerUp to the pressed object.
            Press(Point, (Hit, Data) =>
            {
                GameObject Target;
                foreach (var Handler in Handlers<IPointerClickHandler>(Hit, out Target))
                {
                    var Receiver = Handler;
                    Call(() => Receiver.OnPointerClick(Data));
                }
            });
        }

        /// <summary>Presses at From in this frame; in the next, drags in steps to To and releases there.</summary>
        public static void Drag(Vector2 From, Vector2 To)
        {
            // Drags start at once, with no drag threshold, and the release sends no OnPointerUp or
            // OnDrop, unlike Unity, which delivers OnDrop to the object under the pointer.
            Press(From, (Hit, Data) =>
            {
                GameObject Target;
                var DragHandlers = Handlers<IDragHandler>(Hit, out Target);
                if (Target == null) return;
                foreach (var Handler in Target.GetComponents<IBeginDragHandler>()) Call(() => Handler.OnBeginDrag(Data));
                for (int Step = 1; Step <= 5; Step++)
                {
                    Data.position = Vector2.Lerp(From, To, Step / 5f);
                    Input.m_MousePosition = Data.position;
                    foreach (var Handler in DragHandlers) Call(() => Handler.OnDrag(Data));
                }
                foreach (var Handler in Target.GetComponents<IEndDragHandler>()) Call(() => Handler.OnEndDrag(Data));
            });
        }

        /// <summary>What the screen shows, in drawing order, then the overlays.</summary>
        public static List<string> Show()
        {
            var Lines = new List<string>();
            foreach (var Go in AllObjects().Where(Go => Go.activeInHierarchy))
            {
                foreach (var Graphic in Go.GetComponents<Graphic>())
                {
                    string What = Graphic.enabled && Graphic.color.a > 0 ? Graphic.Describe() : null;
                    if (What == null) continue;
                    var Rect = ((RectTransform)Go.transform).ScreenRect;
                    if (Rect.width <= 0 || (Rect.height <= 0 && !(Graphic is Text))) continue;
                    if (Rect.x >= Screen.width || Rect.y >= Screen.height || Rect.xMax <= 0 || Rect.yMax <= 0) continue;
                    Lines.Add(string.Format("{0} [{1:0},{2:0} {3:0}x{4:0}] {5}", PathOf(Go), Rect.x, Rect.y, Rect.width, Rect.height, What));
                }
            }
            foreach (var Overlay in m_Overlays.ToArray()) Lines.AddRange(Overlay());
            Lines.AddRange(IMGUIPlayer.Describe());
            return Lines;
        }
    }

    static class Lifecycle
    {
        static Dictionary<(Type, string), MethodInfo> m_Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type Type, string Name)
        {
            MethodInfo Found;
            if (m_Cache.TryGetValue((Type, Name), out Found)) return Found;
            for (var Current = Type; Current != null && Found == null; Current = Current.BaseType)
            {
                Found = Current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(Method => Method.Name == Name && Method.GetParameters().Length <= 1);
            }
            return m_Cache[(Type, Name)] = Found;
        }
    }

    static class Coroutines
    {
        internal static List<Coroutine> m_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour Owner, IEnumerator Routine)
        {
            if (Routine == null) throw new ArgumentNullException("routine");
            var Co = new Coroutine { m_Owner = Owner };
            Co.m_Stack.Push(Routine);
            m_Running.Add(Co);
            Step(Co);
            return Co;
        }

        internal static void Stop(Coroutine Co)
        {
            if (Co == null) return;
            Co.m_Done = true;
            m_Running.Remove(Co);
        }

        internal static void StopAll(MonoBehaviour Owner)
        {
            foreach (var Co in m_Running.Where(Routine => Routine.m_Owner == (object)Owner).ToArray()) Stop(Co);
        }

        static void Step(Coroutine Co)
        {
            while (!Co.m_Done)
            {
                if (Co.m_Stack.Count == 0) { Stop(Co); return; }
                var Top = Co.m_Stack.Peek();
                bool Moved = false;
                try
                {
                    Moved = Top.MoveNext();
                }
                catch (Exception Error)
                {
                    Debug.LogException(Error);
                    Stop(Co);
                    return;
                }
                if (!Moved) { Co.m_Stack.Pop(); continue; }
                var Yielded = Top.Current;
                if (Yielded is IEnumerator) { Co.m_Stack.Push((IEnumerator)Yielded); continue; }
                Co.m_Wait = WaitFor(Yielded);
                return;
            }
        }

        static Func<bool> WaitFor(object Yielded)
        {
            if (Yielded is WaitForSeconds)
            {
                float Until = Time.time + ((WaitForSeconds)Yielded).m_Seconds;
                return () => Time.time >= Until - 1e-4f;
            }
            if (Yielded is WaitForSecondsRealtime)
            {
                float Until = Time.unscaledTime + ((WaitForSecondsRealtime)Yielded).m_Seconds;
                return () => Time.unscaledTime >= Until - 1e-4f;
            }
            if (Yielded is Coroutine) return () => ((Coroutine)Yielded).m_Done;
            if (Yielded is AsyncOperation) return () => ((AsyncOperation)Yielded).isDone;
            int Frame = Time.frameCount;
            return () => Time.frameCount > Frame;
        }

        internal static void StepAll()
        {
            foreach (var Co in m_Running.ToArray())
            {
                if (Co.m_Done) continue;
                if (Co.m_Owner == null || !Co.m_Owner.gameObject.activeInHierarchy) { Stop(Co); continue; }
                bool Ready = false;
                Player.Call(() => Ready = Co.m_Wait());
                if (Ready) Step(Co);
            }
        }
    }
}
