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

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { go = this });
            Engine.AddObject(this);
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// tag manager.
        /// </summary>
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

        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.children.ToArray())
                foreach (GameObject g in c.go.Tree(includeInactive)) yield return g;
        }
        public Component GetComponentInChildren(Type type) => Tree(false).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components).OfType<T>().ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
