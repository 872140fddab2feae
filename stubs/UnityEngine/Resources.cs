// Stand-in for the Unity engine's Resources.Load: reads Resources/<path>.* from the program's
// folder. A .txt file gives a TextAsset; a .prefab (one component type name a line) gives a
// GameObject asset with those components; a blank placeholder gives the asset type its extension
// names (.mat Material, .png Texture2D, .wav AudioClip, .ttf Font); an absent path gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset) && !Object.IsNull(asset))
                return asset;
            string full = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (files.Length == 0)
                return null;
            Array.Sort(files, StringComparer.Ordinal);
            asset = Read(files[0]);
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(files[0]);
                loaded[path] = asset;
            }
            return asset;
        }

        static Object Read(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                    return new TextAsset { text = File.ReadAllText(file) };
                case ".prefab":
                    return ReadPrefab(file);
                case ".mat":
                    // The material has no shader here. Unity's loaded material carries the shader
                    // and properties saved in the asset.
                    return new Material((Shader)null);
                case ".png":
                case ".jpg":
                    // The texture is 0 by 0 whatever the file holds. Unity's has the image's size
                    // and pixels.
                    return new Texture2D(0, 0);
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return new AudioClip();
                case ".ttf":
                    return new Font();
                default:
                    return null;
            }
        }

        static GameObject ReadPrefab(string file)
        {
            var go = new GameObject(Path.GetFileNameWithoutExtension(file), false, true);
            go.isAsset = true;
            Engine.Unregister(go);
            foreach (string line in File.ReadAllLines(file))
            {
                string typeName = line.Trim();
                if (typeName.Length == 0)
                    continue;
                Type t = FindType(typeName);
                if (t == null)
                    Debug.LogError("Prefab " + file + ": no component type " + typeName);
                else
                    go.AddComponent(t);
            }
            return go;
        }

        internal static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null)
                    return t;
            }
            return null;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }
    }
}
