// Stand-in for the Unity engine: the base Object (lifetime, null checks, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        /// <summary>
        /// Gives the short type name, as "Cube (GameObject)"; Unity gives the full one, as "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // A copy of a non-scene object (material, texture, ...); GameObjects are copied by Instantiate.
        internal virtual Object CloneObject() { var c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }

        public static void Destroy(Object obj) { if (obj is not null) Engine.QueueDestroy(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) { if (obj is not null) Engine.DestroyNow(obj); }

        public static Object Instantiate(Object original) => Engine.Instantiate(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // Components (and GameObjects) of active scene objects, in creation order.
        static IEnumerable<Object> FindAll(Type type) =>
            Engine.SceneObjects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g))
                .Where(o => type.IsInstanceOfType(o));
        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }
}
