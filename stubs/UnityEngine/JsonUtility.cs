// Stand-in for Unity's JsonUtility: public and [SerializeField] fields, arrays and lists, ISerializationCallbackReceiver, objects made without running a constructor; empty text gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string Json) { return (T)FromJson(Json, typeof(T)); }

        public static object FromJson(string Json, Type Type)
        {
            if (string.IsNullOrWhiteSpace(Json)) return null;
            JsonDocument Document;
            try
            {
                Document = JsonDocument.Parse(Json);
            }
            catch (JsonException E)
            {
                throw new ArgumentException("JSON parse error: " + E.Message);
            }
            if (Document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return Read(Document.RootElement, Type);
        }

        static object Read(JsonElement E, Type Type)
        {
            switch (E.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return Type == typeof(string) ? E.GetString() : Type.IsEnum ? Enum.Parse(Type, E.GetString()) : null;
                case JsonValueKind.True:
                case JsonValueKind.False: return Type == typeof(bool) ? (object)E.GetBoolean() : null;
                case JsonValueKind.Number:
                    return Type.IsEnum ? Enum.ToObject(Type, E.GetInt64()) : System.Convert.ChangeType(E.GetDouble(), Type);
                case JsonValueKind.Array:
                    var Element = Type.IsArray ? Type.GetElementType() : Type.GetGenericArguments()[0];
                    return Serialization.Collection(Type, E.EnumerateArray().Select(X => Read(X, Element)));
            }
            var Result = Type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(Type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(Type);
            foreach (var F in Serialization.Fields(Type))
            {
                JsonElement V;
                if (E.TryGetProperty(F.Name, out V)) F.SetValue(Result, Read(V, F.FieldType));
            }
            Serialization.FillDefaults(Result);
            var Receiver = Result as ISerializationCallbackReceiver;
            if (Receiver != null) Receiver.OnAfterDeserialize();
            return Result;
        }

        public static string ToJson(object Value, bool PrettyPrint = false)
        {
            if (Value == null) return "";
            var Stream = new MemoryStream();
            using (var Writer = new Utf8JsonWriter(Stream, new JsonWriterOptions { Indented = PrettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Write(Writer, Value);
            }
            return Encoding.UTF8.GetString(Stream.ToArray());
        }

        static void Write(Utf8JsonWriter W, object Value)
        {
            if (Value == null) { W.WriteNullValue(); return; }
            var Type = Value.GetType();
            if (Value is string) W.WriteStringValue((string)Value);
            else if (Value is bool) W.WriteBooleanValue((bool)Value);
            else if (Type.IsEnum) W.WriteNumberValue(System.Convert.ToInt64(Value));
            else if (Type.IsPrimitive) W.WriteNumberValue(System.Convert.ToDouble(Value));
            else if (Value is IList)
            {
                W.WriteStartArray();
                foreach (var Item in (IList)Value) Write(W, Item);
                W.WriteEndArray();
            }
            else
            {
                var Receiver = Value as ISerializationCallbackReceiver;
                if (Receiver != null) Receiver.OnBeforeSerialize();
                W.WriteStartObject();
                foreach (var F in Serialization.Fields(Type).Where(F => !typeof(Object).IsAssignableFrom(F.FieldType)))
                {
                    W.WritePropertyName(F.Name);
                    Write(W, F.GetValue(Value));
                }
                W.WriteEndObject();
            }
        }
    }
}
