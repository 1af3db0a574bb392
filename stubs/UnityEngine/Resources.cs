// Stand-in for the Unity engine: Resources, read from the Resources folder beside the program.
// A prefab is a JSON layout: {"name": "...", "components": {"Type": {"field": value}}, "children": [...]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// GameObject from path.json, Sprite from path.png, AudioClip from path.wav, SpriteAtlas from
        /// the folder path; null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(folder, path);
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject) && File.Exists(file + ".json"))
            {
                return (T)(Object)new GameObject(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement, name);
            }
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                // Only the width and height are read from the PNG header's big-endian fields; the
                // pixels stay blank and transparent, unlike Unity, whose loaded sprite shows the
                // image.
                Texture2D texture = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return (T)(Object)sprite;
            }
            if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
            {
                byte[] wav = File.ReadAllBytes(file + ".wav");
                AudioClip clip = new AudioClip { name = name };
                // Only the length is set, as the data chunk's byte count over the byte rate of a
                // canonical 44-byte WAV header, so 88200 data bytes at 44100 bytes a second give 2
                // seconds; no samples are loaded, unlike Unity.
                clip.length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28);
                return (T)(Object)clip;
            }
            if (typeof(T) == typeof(SpriteAtlas) && Directory.Exists(file))
            {
                return (T)(Object)new SpriteAtlas(path) { name = name };
            }
            return null;
        }

        private static int BigEndian(byte[] bytes, int index)
        {
            return bytes[index] << 24 | bytes[index + 1] << 16 | bytes[index + 2] << 8 | bytes[index + 3];
        }
    }

    /// <summary>
    /// Builds a live copy of a prefab layout. A string given to an enum field is its member's name; to
    /// a GameObject or Component field, a path below the prefab's root.
    /// </summary>
    internal static class Prefab
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(GameObject prefab, Transform parent)
        {
            List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
            Player.building++;
            GameObject root = Create(prefab.prefab, parent, fields);
            foreach (KeyValuePair<Component, JsonElement> pair in fields)
            {
                foreach (JsonProperty property in pair.Value.EnumerateObject())
                {
                    FieldInfo field = pair.Key.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    field.SetValue(pair.Key, Value(property.Value, field.FieldType, root.transform));
                }
            }
            Player.building--;
            root.SetActive(true);
            return root;
        }

        private static GameObject Create(JsonElement node, Transform parent, List<KeyValuePair<Component, JsonElement>> fields)
        {
            GameObject go = new GameObject(node.GetProperty("name").GetString());
            go.transform.SetParent(parent);
            JsonElement part;
            if (node.TryGetProperty("components", out part))
            {
                foreach (JsonProperty component in part.EnumerateObject())
                {
                    fields.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(FindType(component.Name)), component.Value));
                }
            }
            if (node.TryGetProperty("children", out part))
            {
                foreach (JsonElement child in part.EnumerateArray())
                {
                    Create(child, go.transform, fields);
                }
            }
            return go;
        }

        private static object Value(JsonElement value, Type type, Transform root)
        {
            if (value.ValueKind == JsonValueKind.Array)
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(Value(item, element, root));
                }
                return list;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.GetString());
            }
            if (type == typeof(GameObject))
            {
                return root.Find(value.GetString()).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return root.Find(value.GetString()).gameObject.GetComponent(type);
            }
            return value.Deserialize(type);
        }

        private static Type FindType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    .SelectMany(a => a.GetTypes())
                    .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                types[name] = type;
            }
            return type;
        }
    }
}
