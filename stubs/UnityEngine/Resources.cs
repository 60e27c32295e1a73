// Stands in for UnityEngine.Resources (text tables, view files built into objects, blank placeholders
// for art that is not in the repository) and UnityEngine.AudioSource.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object o)) return (T)o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            // Only .txt becomes a TextAsset, though Unity also reads .json, .bytes and others. A
            // path with no file still yields a blank GameObject or a default T, with null only
            // when T is TextAsset, where Unity's Resources.Load returns null.
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt")) o = new TextAsset(File.ReadAllText(file + ".txt"));
            else if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) o = BuildView(file + ".prefab", name);
            else if (type == typeof(GameObject)) o = new GameObject(name, true);
            else if (type != typeof(TextAsset)) o = (Object)Activator.CreateInstance(type, true);
            if (o != null) o.name = name;
            return (T)(cache[key] = o);
        }

        // One object a line, parents before children: `path [Component ...] [inactive] [= label text]`.
        static GameObject BuildView(string file, string name)
        {
            var root = new GameObject(name, true);
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line[0] == '#') continue;
                string text = null;
                int eq = line.IndexOf('=');
                if (eq >= 0)
                {
                    text = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
                    line = line.Substring(0, eq);
                }
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Transform t = root.transform;
                foreach (var part in words[0].Split('/'))
                {
                    Transform child = t.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part, true).transform;
                        child.Attach(t, false);
                    }
                    t = child;
                }
                for (int i = 1; i < words.Length; i++)
                {
                    if (words[i] == "inactive") t.gameObject.active = false;
                    else t.gameObject.Add((Component)Activator.CreateInstance(ComponentType(words[i], file, n + 1), true));
                }
                if (text != null)
                {
                    UILabel label = t.gameObject.GetComponent<UILabel>();
                    if (label == null) t.gameObject.Add(label = new UILabel());
                    label.text = text;
                }
            }
            return root;
        }

        static Type ComponentType(string name, string file, int line)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = a.GetType(name) ?? a.GetType("UnityEngine." + name)) != null) break;
                types[name] = type;
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type))
                throw new FormatException($"{file}:{line}: no component type {name}");
            return type;
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        /// <summary>
        /// isPlaying stays true from Play to Stop even for a clip that does not loop, unlike Unity,
        /// where it turns false when such a clip ends.
        /// </summary>
        public bool isPlaying => playing && clip != null;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }
}
