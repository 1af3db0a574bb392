// Stand-in for the Unity engine: JsonUtility. Like Unity's, it writes the public fields of
// [Serializable] classes and structs and lists of them, and skips properties and DateTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToNode(obj, obj.GetType()).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromNode(JsonNode.Parse(json), typeof(T));
        }

        private static bool IsSerialized(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return IsSerialized(element);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
        }

        private static Type ElementType(Type type)
        {
            // Only List<T> counts as a list, so array fields are left out here, although Unity
            // writes arrays of serializable types.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => IsSerialized(f.FieldType));
        }

        private static JsonNode ToNode(object value, Type type)
        {
            if (value == null)
            {
                // A null field becomes JSON null here, whereas Unity writes a null field of a
                // [Serializable] class as an object of default values.
                return null;
            }
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt32(value));
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return JsonSerializer.SerializeToNode(value, type);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                return new JsonArray(((IEnumerable)value).Cast<object>().Select(item => ToNode(item, element)).ToArray());
            }
            JsonObject result = new JsonObject();
            foreach (FieldInfo field in Fields(type))
            {
                result[field.Name] = ToNode(field.GetValue(value), field.FieldType);
            }
            return result;
        }

        private static object FromNode(JsonNode node, Type type)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, node.GetValue<int>());
            }
            if (type.IsPrimitive || type == typeof(string))
            {
                return node.Deserialize(type);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in node.AsArray())
                {
                    list.Add(FromNode(item, element));
                }
                return list;
            }
            object result = Activator.CreateInstance(type, true);
            JsonObject fields = node.AsObject();
            foreach (FieldInfo field in Fields(type))
            {
                if (fields.ContainsKey(field.Name))
                {
                    field.SetValue(result, FromNode(fields[field.Name], field.FieldType));
                }
            }
            return result;
        }
    }
}
