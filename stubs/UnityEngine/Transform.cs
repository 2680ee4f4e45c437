// Stand-in for UnityEngine.Transform: parent/children with sibling order, local/world translation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 pos = position, sc = lossyScale, eu = eulerAngles;
            bool was = go.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; lossyScale = sc; eulerAngles = eu; }
            bool now = go.activeInHierarchy;
            if (was != now) { if (now) go.Activate(); else go.Deactivate(); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
            private set { localScale = _parent == null ? value : Div(value, _parent.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale, localPosition); }
        }
        public Vector3 eulerAngles
        {
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
        public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }

        // Component-wise a / s; an axis with zero scale keeps its old local value.
        static Vector3 Div(Vector3 a, Vector3 s, Vector3 old)
        {
            return new Vector3(s.x != 0 ? a.x / s.x : old.x, s.y != 0 ? a.y / s.y : old.y, s.z != 0 ? a.z / s.z : old.z);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(_parent == null ? 0 : _parent.children.Count - 1); }
        void SetSiblingIndex(int i)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(System.Math.Min(i, _parent.children.Count), this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
