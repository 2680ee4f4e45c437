// Stand-in for UnityEngine.GameObject, Component and Behaviour: component list, active state, lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, dontDestroy, prefab;
        readonly Transform _transform;
        /// <summary>
        /// A plain field with no range check: Unity rejects layers outside 0 to 31 with an error,
        /// but here any int is kept.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag, unlike Unity, which throws for a tag not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = _transform; t != null; t = t.parent) { if (!t.go.activeSelfField) return false; if (t.parent == null) return !t.go.prefab; }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was == activeInHierarchy) return;
            if (value) Activate(); else Deactivate();
        }

        // Awake (first time) and OnEnable for every object of the subtree that is now active.
        internal void Activate()
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (!b.awoken) { b.awoken = true; EngineLoop.Call(b, "Awake"); }
                    if (b.enabledField && !b.destroyed && activeInHierarchy) EngineLoop.Call(b, "OnEnable");
                }
            foreach (Transform ch in _transform.children.ToArray()) if (ch.go.activeSelfField && activeInHierarchy) ch.go.Activate();
        }

        internal void Deactivate()
        {
            foreach (Transform ch in _transform.children.ToArray()) if (ch.go.activeSelfField) ch.go.Deactivate();
            foreach (var c in components.ToArray())
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabledField) EngineLoop.Call(b, "OnDisable");
                    if (b is MonoBehaviour m) m.StopAllCoroutines();
                }
        }

        internal Component AttachRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            return c;
        }
        public Component AddComponent(Type t)
        {
            var c = AttachRaw(t);
            if (c is Behaviour b && activeInHierarchy)
            {
                b.awoken = true;
                EngineLoop.Call(b, "Awake");
                if (b.enabledField && !b.destroyed && activeInHierarchy) EngineLoop.Call(b, "OnEnable");
            }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var r = GetComponent<T>();
            if (r != null) return r;
            foreach (Transform ch in _transform.children) { r = ch.go.GetComponentInChildren<T>(); if (r != null) return r; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool inactive)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in components) if (c is T t) list.Add(t);
            foreach (Transform ch in _transform.children) ch.go.Collect(list, inactive);
        }

        // tk2dUIItem-style message: calls methodName on every component that has it.
        public void SendMessage(string methodName)
        {
            foreach (var c in components.ToArray()) EngineLoop.Call(c, methodName);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split('/');
                foreach (var go in EngineLoop.objects)
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    {
                        var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in EngineLoop.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true, awoken, started;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (awoken && go.activeInHierarchy) EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && go.activeInHierarchy; } }
    }

}
