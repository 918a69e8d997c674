// Stand-in for Unity's prefabs and Instantiate. A prefab is JSON, one GameObject tree:
//   { "name": "X", "active": true, "pos": [x, y], "size": [w, h], "scale": [x, y], "rot": z,
//     "comps": [ { "type": "Image", "sprite": "s", "raycastTarget": false }, ... ], "children": [ ... ] }
// pos is the anchoredPosition (anchors and pivot at the centre), size the sizeDelta (default 100 x 100).
// Other keys of a component are its fields or properties, by the member's type: numbers, bools,
// strings, enums (number or name), Vector2/3 and Color as arrays, arrays and lists as arrays;
// Sprite, AudioClip, TextAsset by asset name; GameObject by path inside the prefab ("" the root,
// "A/B" a child's child) or "#Name" for another prefab; any Component type by path (the component
// of that type on the object); any other class as an object of its fields. A Button's "onClick" is
// a list of [targetPath, method] or [targetPath, method, argument].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.UI;

namespace UnityEngine
{
    static class Prefabs
    {
        static Dictionary<string, Type> m_Types;

        internal static GameObject Load(string Json)
        {
            var Root = JsonDocument.Parse(Json).RootElement.Clone();
            var Fields = new List<Action<Func<string, GameObject>>>();
            var Go = Build(Root, null, Fields);
            Go.m_IsAsset = true;
            Func<string, GameObject> Resolve = Path =>
            {
                if (Path == "") return Go;
                var Found = Go.transform.Find(Path);
                if (Found == null) throw new ArgumentException("prefab " + Go.name + ": no object at " + Path);
                return Found.gameObject;
            };
            foreach (var Set in Fields) Set(Resolve);
            return Go;
        }

        static float[] Floats(JsonElement E, string Key)
        {
            JsonElement V;
            return E.TryGetProperty(Key, out V) ? V.EnumerateArray().Select(X => X.GetSingle()).ToArray() : null;
        }

        static GameObject Build(JsonElement E, Transform Parent, List<Action<Func<string, GameObject>>> Fields)
        {
            JsonElement V;
            var Go = new GameObject(E.GetProperty("name").GetString(), true);
            var T = (RectTransform)Go.transform;
            if (Parent != null) { T.m_Parent = Parent; Parent.m_Children.Add(T); }
            if (E.TryGetProperty("active", out V)) Go.SetActive(V.GetBoolean());
            var F = Floats(E, "pos");
            if (F != null) T.m_LocalPosition = new Vector3(F[0], F[1], 0);
            F = Floats(E, "size");
            if (F != null) T.m_SizeDelta = new Vector2(F[0], F[1]);
            F = Floats(E, "scale");
            if (F != null) T.m_LocalScale = new Vector3(F[0], F[1], F.Length > 2 ? F[2] : 1);
            if (E.TryGetProperty("rot", out V)) T.m_LocalRotation = Quaternion.Euler(0, 0, V.GetSingle());
            if (E.TryGetProperty("comps", out V))
            {
                foreach (var C in V.EnumerateArray())
                {
                    var Component = Go.AddComponent(TypeNamed(C.GetProperty("type").GetString()));
                    foreach (var P in C.EnumerateObject().Where(P => P.Name != "type").ToArray())
                    {
                        var Prop = P;
                        Fields.Add(Resolve => Set(Component, Prop.Name, Prop.Value, Resolve));
                    }
                }
            }
            if (E.TryGetProperty("children", out V))
            {
                foreach (var C in V.EnumerateArray()) Build(C, T, Fields);
            }
            return Go;
        }

        static Type TypeNamed(string Name)
        {
            if (m_Types == null)
            {
                m_Types = new Dictionary<string, Type>();
                foreach (var Assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] Types;
                    try { Types = Assembly.GetTypes(); } catch (ReflectionTypeLoadException Ex) { Types = Ex.Types.Where(X => X != null).ToArray(); }
                    foreach (var Type in Types.Where(X => typeof(Component).IsAssignableFrom(X))) m_Types[Type.Name] = Type;
                }
            }
            Type Found;
            if (!m_Types.TryGetValue(Name, out Found)) throw new ArgumentException("no component type " + Name);
            return Found;
        }

        static void Set(Component Component, string Name, JsonElement Value, Func<string, GameObject> Resolve)
        {
            if (Name == "onClick" && Component is Button)
            {
                ((Button)Component).m_Calls = Value.EnumerateArray().Select(Call => new Button.PersistentCall
                {
                    m_Target = Resolve(Call[0].GetString()),
                    m_Method = Call[1].GetString(),
                    m_Argument = Call.GetArrayLength() > 2 ? Call[2].ToString() : null,
                    m_ArgumentIsNumber = Call.GetArrayLength() > 2 && Call[2].ValueKind == JsonValueKind.Number,
                }).ToArray();
                return;
            }
            for (var Type = Component.GetType(); Type != null; Type = Type.BaseType)
            {
                const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var Field = Type.GetField(Name, Flags);
                if (Field != null) { Field.SetValue(Component, Convert(Value, Field.FieldType, Resolve)); return; }
                var Property = Type.GetProperty(Name, Flags);
                if (Property != null && Property.CanWrite) { Property.SetValue(Component, Convert(Value, Property.PropertyType, Resolve)); return; }
            }
            throw new ArgumentException(Component.GetType().Name + " has no member " + Name);
        }

        static object Convert(JsonElement V, Type Type, Func<string, GameObject> Resolve)
        {
            if (V.ValueKind == JsonValueKind.Null) return null;
            if (Type == typeof(string)) return V.GetString();
            if (Type == typeof(bool)) return V.GetBoolean();
            if (Type == typeof(int)) return V.GetInt32();
            if (Type == typeof(float)) return V.GetSingle();
            if (Type.IsEnum) return V.ValueKind == JsonValueKind.Number ? Enum.ToObject(Type, V.GetInt32()) : Enum.Parse(Type, V.GetString());
            if (Type == typeof(Vector2) || Type == typeof(Vector3) || Type == typeof(Color))
            {
                var F = V.EnumerateArray().Select(X => X.GetSingle()).ToArray();
                if (Type == typeof(Vector2)) return new Vector2(F[0], F[1]);
                if (Type == typeof(Vector3)) return new Vector3(F[0], F[1], F.Length > 2 ? F[2] : 0);
                return new Color(F[0], F[1], F[2], F.Length > 3 ? F[3] : 1);
            }
            if (Type.IsArray || (Type.IsGenericType && Type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var Element = Type.IsArray ? Type.GetElementType() : Type.GetGenericArguments()[0];
                return Serialization.Collection(Type, V.EnumerateArray().Select(X => Convert(X, Element, Resolve)));
            }
            if (Type == typeof(Sprite)) return Asset<Sprite>("textures", V.GetString());
            if (Type == typeof(AudioClip)) return Asset<AudioClip>("sounds", V.GetString());
            if (Type == typeof(TextAsset)) return Asset<TextAsset>("gamedatas", V.GetString());
            if (Type == typeof(GameObject))
            {
                string Path = V.GetString();
                return Path.StartsWith("#") ? Asset<GameObject>("prefabs", Path.Substring(1)) : Resolve(Path);
            }
            if (typeof(Component).IsAssignableFrom(Type))
            {
                var Go = Resolve(V.GetString());
                var Found = Go.GetComponent(Type);
                if (Found == null) throw new ArgumentException(Go.name + " has no " + Type.Name);
                return Found;
            }
            var Instance = Activator.CreateInstance(Type, true);
            foreach (var P in V.EnumerateObject())
            {
                if (P.Name == "name" && Instance is Object) { ((Object)Instance).name = P.Value.GetString(); continue; }
                var Field = Type.GetField(P.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (Field == null) throw new ArgumentException(Type.Name + " has no field " + P.Name);
                Field.SetValue(Instance, Convert(P.Value, Field.FieldType, Resolve));
            }
            return Instance;
        }

        static T Asset<T>(string Bundle, string Name) where T : Object
        {
            var Loaded = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, "AssetBundles", "Android", Bundle + ".unity3d"));
            var Asset = Loaded == null ? null : Loaded.LoadAsset<T>(Name);
            if (Asset == null) throw new ArgumentException("no " + typeof(T).Name + " asset " + Name + " in " + Bundle);
            return Asset;
        }

        /// <summary>Clones an object tree: serialized fields copied, references inside the tree pointed at the clones.</summary>
        internal static Object Instantiate(Object Original)
        {
            var Component = Original as Component;
            var Source = Component != null ? Component.gameObject : (GameObject)Original;
            var Map = new Dictionary<Object, Object>();
            var Copy = Clone(Source, null, Map);
            Copy.name = Source.name + "(Clone)";
            foreach (var Pair in Map.ToArray())
            {
                if (Pair.Key is Component) Serialization.CopyFields(Pair.Key, Pair.Value, Map);
            }
            Player.ChangeHierarchy(Copy, () => Player.AddRoot(Copy));
            return Component != null ? Map[Component] : Copy;
        }

        static GameObject Clone(GameObject Source, Transform Parent, Dictionary<Object, Object> Map)
        {
            var Go = new GameObject(Source.name, true);
            Go.SetActive(Source.activeSelf);
            Map[Source] = Go;
            Map[Source.transform] = Go.transform;
            if (Parent != null) { Go.transform.m_Parent = Parent; Parent.m_Children.Add(Go.transform); }
            foreach (var C in Source.m_Components.Skip(1))
            {
                var Copy = (Component)Activator.CreateInstance(C.GetType(), true);
                Copy.m_GameObject = Go;
                Go.m_Components.Add(Copy);
                Map[C] = Copy;
            }
            foreach (var Child in Source.transform.m_Children) Clone(Child.gameObject, Go.transform, Map);
            return Go;
        }
    }

    /// <summary>Unity's serialization rules: public or [SerializeField] instance fields of serializable types.</summary>
    static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type Type)
        {
            for (var T = Type; T != null && T != typeof(object); T = T.BaseType)
            {
                foreach (var F in T.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (F.IsInitOnly || F.IsNotSerialized || !(F.IsPublic || F.IsDefined(typeof(SerializeField))) || !Serializable(F.FieldType)) continue;
                    yield return F;
                }
            }
        }

        /// <summary>A serialized array or List of the given type holding the items.</summary>
        internal static object Collection(Type Type, IEnumerable<object> Items)
        {
            var Element = Type.IsArray ? Type.GetElementType() : Type.GetGenericArguments()[0];
            var List = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Element));
            foreach (var Item in Items) List.Add(Item);
            if (!Type.IsArray) return List;
            var Array = System.Array.CreateInstance(Element, List.Count);
            List.CopyTo(Array, 0);
            return Array;
        }

        internal static bool Serializable(Type Type)
        {
            if (Type.IsPrimitive || Type.IsEnum || Type == typeof(string) || typeof(Object).IsAssignableFrom(Type)) return true;
            if (Type.IsArray) return Type.GetArrayRank() == 1 && Serializable(Type.GetElementType());
            if (Type.IsGenericType) return Type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(Type.GetGenericArguments()[0]);
            return Type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(Type) && !Type.IsAbstract;
        }

        /// <summary>As Unity does: serialized arrays, lists, strings and plain classes are never null.</summary>
        internal static void FillDefaults(object Target)
        {
            foreach (var F in Fields(Target.GetType()))
            {
                if (F.GetValue(Target) != null || typeof(Object).IsAssignableFrom(F.FieldType)) continue;
                if (F.FieldType == typeof(string)) F.SetValue(Target, "");
                else if (F.FieldType.IsArray) F.SetValue(Target, Array.CreateInstance(F.FieldType.GetElementType(), 0));
                else if (F.FieldType.IsClass && F.FieldType.GetConstructor(Type.EmptyTypes) != null && F.FieldType != Target.GetType()) F.SetValue(Target, Activator.CreateInstance(F.FieldType));
            }
        }

        internal static void CopyFields(object From, object To, Dictionary<Object, Object> Map)
        {
            foreach (var F in Fields(From.GetType())) F.SetValue(To, Copy(F.GetValue(From), Map));
        }

        static object Copy(object Value, Dictionary<Object, Object> Map)
        {
            if (Value == null || Value is string || Value.GetType().IsValueType) return Value;
            var O = Value as Object;
            if (O != null) { Object Mapped; return Map.TryGetValue(O, out Mapped) ? Mapped : O; }
            if (Value is IList) return Collection(Value.GetType(), ((IList)Value).Cast<object>().Select(Item => Copy(Item, Map)).ToList());
            var Clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(Value.GetType());
            CopyFields(Value, Clone, Map);
            return Clone;
        }
    }
}
