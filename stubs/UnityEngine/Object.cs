// Stand-in for UnityEngine.Object: fake null after Destroy, Destroy at end of frame, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object o) { if (!IsNull(o)) EngineLoop.toDestroy.Add(o); }
        public static void Destroy(Object o, float t) { if (!IsNull(o)) EngineLoop.delayed.Add((EngineLoop.now + t, o)); }
        /// <summary>
        /// Marks any object, whether nested or not, unlike Unity, which honours this only for root
        /// objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t)
        {
            foreach (var go in EngineLoop.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return (T)(Object)CloneTree(g, out _);
            if (original is Component c)
            {
                CloneTree(c.gameObject, out var map);
                return (T)map[c];
            }
            // Makes a shallow copy, so reference fields such as arrays stay shared with the
            // original, whereas Unity's Instantiate gives the copy its own serialized data.
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }
        public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

        static GameObject CloneTree(GameObject src, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            var root = CopyObjects(src, null, map, made);
            root.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)kv.Value, map);
            foreach (var go in made) if (go.activeInHierarchy) go.Activate();
            return root;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name);
            made.Add(go);
            go.activeSelfField = src.activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.localEulerAngles = src.transform.localEulerAngles;
            if (parent != null) t.SetParent(parent, false);
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AttachRaw(c.GetType());
            foreach (Transform ch in src.transform) CopyObjects(ch.gameObject, t, map, made);
            return go;
        }

        // Copies what Unity would serialize: public / [SerializeField] fields, plus plain values and auto-property state.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledField = sb.enabledField;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(ft)) continue;
                    bool serial = f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.Name.Contains("k__BackingField");
                    // Private value-type and string fields are copied too, so a private counter at
                    // 5 is 5 in the clone, where Unity would give it its initial value.
                    if (!serial && !(ft.IsValueType || ft == typeof(string))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(CloneValue(e, map));
                return nl;
            }
            // Other reference values, such as a [Serializable] class instance, end up shared by
            // the original and the clone, whereas Unity copies them by value.
            return v;
        }
    }
}
