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

        static float[] Floats(JsonElement Node, string Key)
        {
            JsonElement Value;
            return Node.TryGetProperty(Key, out Value) ? Value.EnumerateArray().Select(Item => Item.GetSingle()).ToArray() : null;
        }

        static GameObject Build(JsonElement Node, Transform Parent, List<Action<Func<string, GameObject>>> Fields)
        {
            JsonElement Value;
            var Go = new GameObject(Node.GetProperty("name").GetString(), true);
            var Trans = (RectTransform)Go.transform;
            if (Parent != null) { Trans.m_Parent = Parent; Parent.m_Children.Add(Trans); }
            if (Node.TryGetProperty("active", out Value)) Go.SetActive(Value.GetBoolean());
            var Numbers = Floats(Node, "pos");
            if (Numbers != null) Trans.m_LocalPosition = new Vector3(Numbers[0], Numbers[1], 0);
            Numbers = Floats(Node, "size");
            if (Numbers != null) Trans.m_SizeDelta = new Vector2(Numbers[0], Numbers[1]);
            Numbers = Floats(Node, "scale");
            if (Numbers != null) Trans.m_LocalScale = new Vector3(Numbers[0], Numbers[1], Numbers.Length > 2 ? Numbers[2] : 1);
            if (Node.TryGetProperty("rot", out Value)) Trans.m_LocalRotation = Quaternion.Euler(0, 0, Value.GetSingle());
            if (Node.TryGetProperty("comps", out Value))
            {
                foreach (var Entry in Value.EnumerateArray())
                {
                    var Component = Go.AddComponent(TypeNamed(Entry.GetProperty("type").GetString()));
                    foreach (var Member in Entry.EnumerateObject().Where(Member => Member.Name != "type").ToArray())
                    {
                        var Prop = Member;
                        Fields.Add(Resolve => Set(Component, Prop.Name, Prop.Value, Resolve));
                    }
                }
            }
            if (Node.TryGetProperty("children", out Value))
            {
                foreach (var Child in Value.EnumerateArray()) Build(Child, Trans, Fields);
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
                    try { Types = Assembly.GetTypes(); } catch (ReflectionTypeLoadException Error) { Types = Error.Types.Where(Loaded => Loaded != null).ToArray(); }
                    foreach (var Type in Types.Where(Candidate => typeof(Component).IsAssignableFrom(Candidate))) m_Types[Type.Name] = Type;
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

        static object Convert(JsonElement Value, Type Type, Func<string, GameObject> Resolve)
        {
            if (Value.ValueKind == JsonValueKind.Null) return null;
            if (Type == typeof(string)) return Value.GetString();
            if (Type == typeof(bool)) return Value.GetBoolean();
            if (Type == typeof(int)) return Value.GetInt32();
            if (Type == typeof(float)) return Value.GetSingle();
            if (Type.IsEnum) return Value.ValueKind == JsonValueKind.Number ? Enum.ToObject(Type, Value.GetInt32()) : Enum.Parse(Type, Value.GetString());
            if (Type == typeof(Vector2) || Type == typeof(Vector3) || Type == typeof(Color))
            {
                var Numbers = Value.EnumerateArray().Select(Item => Item.GetSingle()).ToArray();
                if (Type == typeof(Vector2)) return new Vector2(Numbers[0], Numbers[1]);
                if (Type == typeof(Vector3)) return new Vector3(Numbers[0], Numbers[1], Numbers.Length > 2 ? Numbers[2] : 0);
                return new Color(Numbers[0], Numbers[1], Numbers[2], Numbers.Length > 3 ? Numbers[3] : 1);
            }
            if (Type.IsArray || (Type.IsGenericType && Type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var Element = Type.IsArray ? Type.GetElementType() : Type.GetGenericArguments()[0];
                return Serialization.Collection(Type, Value.EnumerateArray().Select(Item => Convert(Item, Element, Resolve)));
            }
            if (Type == typeof(Sprite)) return Asset<Sprite>("textures", Value.GetString());
            if (Type == typeof(AudioClip)) return Asset<AudioClip>("sounds", Value.GetString());
            if (Type == typeof(TextAsset)) return Asset<TextAsset>("gamedatas", Value.GetString());
            if (Type == typeof(GameObject))
            {
                string Path = Value.GetString();
                return Path.StartsWith("#") ? Asset<GameObject>("prefabs", Path.Substring(1)) : Resolve(Path);
            }
            if (typeof(Component).IsAssignableFrom(Type))
            {
                var Go = Resolve(Value.GetString());
                var Found = Go.GetComponent(Type);
                if (Found == null) throw new ArgumentException(Go.name + " has no " + Type.Name);
                return Found;
            }
            var Instance = Activator.CreateInstance(Type, true);
            foreach (var Member in Value.EnumerateObject())
            {
                if (Member.Name == "name" && Instance is Object) { ((Object)Instance).name = Member.Value.GetString(); continue; }
                var Field = Type.GetField(Member.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (Field == null) throw new ArgumentException(Type.Name + " has no field " + Member.Name);
                Field.SetValue(Instance, Convert(Member.Value, Field.FieldType, Resolve));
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
            // This stub clones only a GameObject or a Component: any other Object fails this cast
            // with an InvalidCastException, whereas Unity's Instantiate also clones other Objects,
            // such as a ScriptableObject.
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
            foreach (var Original in Source.m_Components.Skip(1))
            {
                var Copy = (Component)Activator.CreateInstance(Original.GetType(), true);
                Copy.m_GameObject = Go;
                Go.m_Components.Add(Copy);
                Map[Original] = Copy;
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
            for (var Current = Type; Current != null && Current != typeof(object); Current = Current.BaseType)
            {
                foreach (var Field in Current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Field.IsInitOnly || Field.IsNotSerialized || !(Field.IsPublic || Field.IsDefined(typeof(SerializeField))) || !Serializable(Field.FieldType)) continue;
                    yield return Field;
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
            // The element check recurses, so a nested collection such as an array of arrays or a
            // List of Lists counts as serializable here. Unity's serializer does not serialize a
            // list or array whose element is itself a list or array.
            if (Type.IsArray) return Type.GetArrayRank() == 1 && Serializable(Type.GetElementType());
            if (Type.IsGenericType) return Type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(Type.GetGenericArguments()[0]);
            return Type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(Type) && !Type.IsAbstract;
        }

        /// <summary>As Unity does: serialized arrays, lists, strings and plain classes are never null.</summary>
        internal static void FillDefaults(object Target)
        {
            foreach (var Field in Fields(Target.GetType()))
            {
                if (Field.GetValue(Target) != null || typeof(Object).IsAssignableFrom(Field.FieldType)) continue;
                if (Field.FieldType == typeof(string)) Field.SetValue(Target, "");
                else if (Field.FieldType.IsArray) Field.SetValue(Target, Array.CreateInstance(Field.FieldType.GetElementType(), 0));
                else if (Field.FieldType.IsClass && Field.FieldType.GetConstructor(Type.EmptyTypes) != null && Field.FieldType != Target.GetType()) Field.SetValue(Target, Activator.CreateInstance(Field.FieldType));
            }
        }

        internal static void CopyFields(object From, object To, Dictionary<Object, Object> Map)
        {
            foreach (var Field in Fields(From.GetType())) Field.SetValue(To, Copy(Field.GetValue(From), Map));
        }

        static object Copy(object Value, Dictionary<Object, Object> Map)
        {
            if (Value == null || Value is string || Value.GetType().IsValueType) return Value;
            var Reference = Value as Object;
            if (Reference != null) { Object Mapped; return Map.TryGetValue(Reference, out Mapped) ? Mapped : Reference; }
            if (Value is IList) return Collection(Value.GetType(), ((IList)Value).Cast<object>().Select(Item => Copy(Item, Map)).ToList());
            var Clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(Value.GetType());
            CopyFields(Value, Clone, Map);
            return Clone;
        }
    }
}
