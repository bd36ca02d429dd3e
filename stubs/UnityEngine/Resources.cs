// Stand-in for the Unity engine: Resources.Load (host-registered assets, else text files under Resources/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, TextAsset> cache = new Dictionary<string, TextAsset>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.assets.TryGetValue(path, out Object a) && a && systemTypeInstance.IsInstanceOfType(a)) return a;
            // Only text assets are read from disk; Unity's Load also finds textures and other
            // asset types stored under Resources.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            if (cache.TryGetValue(path, out TextAsset t)) return t;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)).OrderBy(f => f).FirstOrDefault() : null;
            if (file == null) return null;
            return cache[path] = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(full) };
        }
    }
}
