// Stand-in for Unity's data services: PlayerPrefs (a JSON file under persistentDataPath),
// JsonUtility (public and [SerializeField] fields), Resources.Load (files in any Resources folder
// under Application.dataPath) and WWW (an HTTP GET, done before the constructor returns).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JsonObject prefs;
        static readonly System.Text.Json.JsonSerializerOptions indented = new System.Text.Json.JsonSerializerOptions { WriteIndented = true };

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static JsonObject Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();
                return prefs;
            }
        }

        static void Set(string key, JsonNode value)
        {
            Prefs[key] = value;
            // Each set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save is called or the application quits.
            File.WriteAllText(FilePath, Prefs.ToJsonString(indented));
        }

        static JsonValue Get(string key, string kind)
        {
            JsonObject entry = Prefs[key] as JsonObject;
            return entry != null ? entry[kind] as JsonValue : null;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, new JsonObject { ["int"] = value }); }
        public static void SetString(string key, string value) { Set(key, new JsonObject { ["string"] = value }); }

        public static int GetInt(string key)
        {
            JsonValue v = Get(key, "int");
            return v != null ? v.GetValue<int>() : 0;
        }

        public static string GetString(string key)
        {
            JsonValue v = Get(key, "string");
            return v != null ? v.GetValue<string>() : "";
        }

        public static void DeleteAll()
        {
            prefs = new JsonObject();
            File.Delete(FilePath);
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Write(obj, obj.GetType()).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)Read(JsonNode.Parse(json), typeof(T), null);
        }

        // Fields as Unity serializes them: public or [SerializeField], not static, const, readonly or [NonSerialized].
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains("<"))
                        yield return f;
        }

        static bool Nested(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
        }

        static JsonNode Write(object value, Type type)
        {
            // In this stub a Unity object is written as null, unlike Unity's JsonUtility, which
            // writes an object reference as its instance ID.
            if (value == null || value is Object) return null;
            if (type.IsEnum) return (int)Convert.ToInt64(value);
            if (value is string || type.IsPrimitive) return JsonValue.Create(value);
            if (value is IList list)
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray array = new JsonArray();
                foreach (object o in list) array.Add(Write(o, item));
                return array;
            }
            JsonObject json = new JsonObject();
            foreach (FieldInfo f in Fields(type))
                if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || typeof(IList).IsAssignableFrom(f.FieldType) || Nested(f.FieldType))
                    json[f.Name] = Write(f.GetValue(value), f.FieldType);
            return json;
        }

        internal static object Read(JsonNode node, Type type, object target)
        {
            if (node == null) return null;
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // This stub reads the string as a Resources path and loads that asset, which
                // Unity's JsonUtility does not do. An asset of a type that does not fit the field
                // gives null.
                Object loaded = Resources.Load(node.GetValue<string>());
                return type.IsInstanceOfType(loaded) ? loaded : null;
            }
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = node.AsArray().Select(n => Read(n, item, null)).ToList();
                IList list = type.IsArray ? Array.CreateInstance(item, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            object obj = target ?? Activator.CreateInstance(type, true);
            JsonObject json = node.AsObject();
            foreach (FieldInfo f in Fields(type))
                if (json.ContainsKey(f.Name))
                    f.SetValue(obj, Read(json[f.Name], f.FieldType, null));
            return obj;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static List<string> folders;

        // path.* in any Resources folder under Application.dataPath.
        public static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found)) return found;
            if (folders == null)
                folders = Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal).ToList();
            foreach (string folder in folders)
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                string file = Path.GetFileName(path);
                if (!Directory.Exists(dir)) continue;
                string match = Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
                if (match != null) return loaded[path] = LoadFile(match, file);
            }
            return null;
        }

        static Object LoadFile(string file, string name)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object result;
            if (ext == ".asset")
            {
                // The .asset file is read as JSON whose m_Script holds a class name. Unity's own
                // .asset files are YAML and name their script by GUID.
                JsonObject json = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
                string script = json["m_Script"].GetValue<string>();
                Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == script && typeof(ScriptableObject).IsAssignableFrom(t));
                result = (Object)JsonUtility.Read(json, type, Activator.CreateInstance(type));
            }
            else if (ext == ".png" || ext == ".jpg")
            {
                Texture2D texture = new Texture2D(1, 1);
                texture.LoadImage(File.ReadAllBytes(file));
                result = texture;
            }
            else if (ext == ".wav")
            {
                byte[] wav = File.ReadAllBytes(file);
                int byteRate = BitConverter.ToInt32(wav, 28);
                // Only a name and a length are set. The length is the bytes after an assumed
                // 44-byte header divided by the byte rate read at offset 28: 176444 bytes at
                // 176400 bytes per second give 1 second. No samples are passed to the clip.
                result = new AudioClip(name, (wav.Length - 44) / (float)byteRate);
            }
            else
                result = new TextAsset(name, File.ReadAllText(file));
            result.name = name;
            return result;
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly byte[] data;

        public string error { get; private set; }

        // HttpClient follows the http_proxy setting, which can point the game's hosts at this machine.
        public WWW(string url)
        {
            try
            {
                // The constructor blocks until the response arrives or the 10-second timeout ends,
                // unlike Unity's WWW, which downloads in the background and is polled or yielded
                // on.
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                data = new byte[0];
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(1, 1);
                t.LoadImage(data);
                return t;
            }
        }

        public void Dispose()
        {
        }
    }
}
