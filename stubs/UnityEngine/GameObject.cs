// Stand-in for the Unity engine: GameObject (components, activity, lookup, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { go = this });
            Engine.AddObject(this);
            foreach (Type t in components) AddComponent(t);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get { Transform p = transform.parentT; return selfActive && (p == null || p.go.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (value != selfActive) Engine.ChangeActivity(this, () => selfActive = value);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject g in Engine.SceneObjects)
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && parts[i] != ""; i--)
                {
                    t = t.parentT;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 || (parts[i] == "" && (!rooted || t.parentT == null))) return g;
            }
            return null;
        }

        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToArray())
                foreach (GameObject g in c.go.Tree(includeInactive)) yield return g;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        public Component GetComponentInParent(Type type)
        {
            if (!activeInHierarchy) return null;
            for (Transform t = transform; t != null; t = t.parentT)
            {
                Component c = t.go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    }
}
