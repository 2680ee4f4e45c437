// Stand-in for HOTween v1: tweens of Vector3 properties run on the engine's frame loop and call OnComplete.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween.Plugins { }

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear, EaseOutQuad, EaseInBack, EaseOutBack, EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseOutExpo,
        EaseOutSine, EaseInCubic, EaseOutCubic, EaseInBounce, EaseOutElastic
    }

    public enum LoopType { Restart, Yoyo }

    public class TweenEvent
    {
        /// <summary>
        /// Only parms is set in this stub; HOTween v1's TweenEvent also gives the tween that raised
        /// the event.
        /// </summary>
        public object[] parms { get; internal set; }
    }

    public class TweenParms
    {
        internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;
        internal string id = "";

        public TweenParms Prop(string p_propName, object p_endVal) { return Prop(p_propName, p_endVal, false); }
        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative) { props.Add((p_propName, p_endVal, p_isRelative)); return this; }
        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
        public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
        public TweenParms Id(string p_id) { id = p_id; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onCompleteWParms = p_function; onCompleteParms = p_funcParms; return this;
        }
    }

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal TweenParms p;
        internal bool started, killed, paused;
        internal PropertyInfo[] infos;
        internal Vector3[] from, to;

        public string id { get { return p.id; } }
        public bool isComplete { get; internal set; }

        // Returns true when done (complete, or its target was destroyed).
        internal bool Step(float dt)
        {
            if (target is UnityEngine.Object o && o == null) return true;
            elapsed += dt;
            if (elapsed < p.delay) return false;
            if (!started) Begin();
            bool endless = p.loops < 0 || p.loops == int.MaxValue;
            float t = duration <= 0f ? p.loops : (elapsed - p.delay) / duration;
            bool done = !endless && t >= p.loops;
            if (done) t = p.loops;
            int loop = (int)Math.Floor(t);
            float f = t - loop;
            if (done && f == 0f && loop > 0) { loop--; f = 1f; }
            if (p.loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
            Apply(Ease(p.ease, f));
            return done;
        }

        // Puts the target back to the tween's start values and pauses the tween.
        internal void Rewind()
        {
            if (started) Apply(0f);
            elapsed = 0f;
            paused = true;
        }

        void Begin()
        {
            started = true;
            int n = p.props.Count;
            infos = new PropertyInfo[n]; from = new Vector3[n]; to = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                // Only a property is looked up here, so a field name gives null and the next line
                // throws; HOTween v1 also tweens public fields.
                infos[i] = target.GetType().GetProperty(p.props[i].name);
                object cur = infos[i].GetValue(target);
                // Only Vector3 and Quaternion values are handled, and any other type throws on the
                // cast; HOTween v1 tweens floats, colours and other types through its plugins.
                // Update logs a throw from Step and then treats the tween as done, so its
                // OnComplete callbacks still run while the target is alive.
                from[i] = cur is Quaternion q ? q.eulerAngles : (Vector3)cur;
                Vector3 v = (Vector3)p.props[i].value;
                to[i] = p.props[i].relative ? from[i] + v : v;
            }
        }

        void Apply(float e)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                Vector3 v = from[i] + (to[i] - from[i]) * e;
                if (infos[i].PropertyType == typeof(Quaternion)) infos[i].SetValue(target, Quaternion.Euler(v));
                else infos[i].SetValue(target, v);
            }
        }

        static float Ease(EaseType type, float t)
        {
            const float s = 1.70158f;
            switch (type)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseOutQuad: return -t * (t - 2f);
                case EaseType.EaseInBack: return t * t * ((s + 1f) * t - s);
                case EaseType.EaseOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case EaseType.EaseInCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case EaseType.EaseOutCirc: t -= 1f; return Mathf.Sqrt(1f - t * t);
                case EaseType.EaseInOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
                    t -= 2f; return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
                case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case EaseType.EaseOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case EaseType.EaseInCubic: return t * t * t;
                case EaseType.EaseOutCubic: t -= 1f; return t * t * t + 1f;
                case EaseType.EaseInBounce: return 1f - OutBounce(1f - t);
                case EaseType.EaseOutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
            }
            return t;
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            var tw = new Tweener { target = p_target, duration = p_duration, p = p_parms };
            tweens.Add(tw);
            // EngineLoop.Reset clears tickers, so the ticker is put back on every new tween.
            EngineLoop.RemoveTicker(Update);
            EngineLoop.AddTicker(Update);
            return tw;
        }

        public static int Rewind(object p_target)
        {
            int n = 0;
            foreach (Tweener tw in tweens)
                if (ReferenceEquals(tw.target, p_target)) { tw.Rewind(); n++; }
            return n;
        }

        public static int Kill(object p_target) { return Kill(tw => ReferenceEquals(tw.target, p_target)); }

        public static int Kill(string p_id) { return Kill(tw => tw.p.id == p_id); }

        static int Kill(Predicate<Tweener> match)
        {
            int n = 0;
            foreach (Tweener tw in tweens.ToArray())
                if (match(tw)) { tw.killed = true; tweens.Remove(tw); n++; }
            return n;
        }

        static void Update()
        {
            foreach (Tweener tw in tweens.ToArray())
            {
                if (tw.killed || tw.paused) continue;
                bool done;
                try { done = tw.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (!done) continue;
                tweens.Remove(tw);
                tw.killed = true;
                if (tw.target is UnityEngine.Object o && o == null) continue;
                tw.isComplete = true;
                try
                {
                    tw.p.onComplete?.Invoke();
                    tw.p.onCompleteWParms?.Invoke(new TweenEvent { parms = tw.p.onCompleteParms });
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
