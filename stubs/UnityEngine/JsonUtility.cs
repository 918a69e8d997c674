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
            catch (JsonException Error)
            {
                throw new ArgumentException("JSON parse error: " + Error.Message);
            }
            if (Document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return Read(Document.RootElement, Type);
        }

        static object Read(JsonElement Node, Type Type)
        {
            switch (Node.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.String: return Type == typeof(string) ? Node.GetString() : Type.IsEnum ? Enum.Parse(Type, Node.GetString()) : null;
                case JsonValueKind.True:
                case JsonValueKind.False: return Type == typeof(bool) ? (object)Node.GetBoolean() : null;
                case JsonValueKind.Number:
                    return Type.IsEnum ? Enum.ToObject(Type, Node.GetInt64()) : System.Convert.ChangeType(Node.GetDouble(), Type);
                case JsonValueKind.Array:
                    var Element = Type.IsArray ? Type.GetElementType() : Type.GetGenericArguments()[0];
                    return Serialization.Collection(Type, Node.EnumerateArray().Select(Item => Read(Item, Element)));
            }
            var Result = Type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(Type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(Type);
            foreach (var Field in Serialization.Fields(Type))
            {
                JsonElement Value;
                if (Node.TryGetProperty(Field.Name, out Value)) Field.SetValue(Result, Read(Value, Field.FieldType));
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

        static void Write(Utf8JsonWriter Writer, object Value)
        {
            // This stub writes a null value as JSON null, whereas Unity's serializer keeps no
            // nulls and writes a null string field as an empty string.
            if (Value == null) { Writer.WriteNullValue(); return; }
            var Type = Value.GetType();
            if (Value is string) Writer.WriteStringValue((string)Value);
            else if (Value is bool) Writer.WriteBooleanValue((bool)Value);
            else if (Type.IsEnum) Writer.WriteNumberValue(System.Convert.ToInt64(Value));
            else if (Type.IsPrimitive) Writer.WriteNumberValue(System.Convert.ToDouble(Value));
            else if (Value is IList)
            {
                Writer.WriteStartArray();
                foreach (var Item in (IList)Value) Write(Writer, Item);
                Writer.WriteEndArray();
            }
            else
            {
                var Receiver = Value as ISerializationCallbackReceiver;
                if (Receiver != null) Receiver.OnBeforeSerialize();
                Writer.WriteStartObject();
                // Fields that hold a UnityEngine.Object are left out entirely in this stub,
                // whereas Unity's JsonUtility writes such a reference as an object carrying its
                // instance ID.
                foreach (var Field in Serialization.Fields(Type).Where(Field => !typeof(Object).IsAssignableFrom(Field.FieldType)))
                {
                    Writer.WritePropertyName(Field.Name);
                    Write(Writer, Field.GetValue(Value));
                }
                Writer.WriteEndObject();
            }
        }
    }
}
