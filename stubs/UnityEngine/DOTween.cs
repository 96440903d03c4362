// Stand-in for DOTween (not the real thing): transform tweens run by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a duration, an ease curve and a completion callback are kept here, whereas DOTween's
    /// tweens also offer loops, delays, Kill, Pause and other controls.
    /// </summary>
    public abstract class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal bool started;
        internal AnimationCurve easeCurve;
        internal TweenCallback onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float k);
        internal abstract void Finish();

        // DOTween's default ease is OutQuad; a curve is stretched over the tween as DOTween does (its last key = the end).
        private float Ease(float t)
        {
            if (easeCurve == null) return -t * (t - 2f);
            Keyframe[] keys = easeCurve.keys;
            float len = 0f;
            foreach (var key in keys) len = Mathf.Max(len, key.time);
            return easeCurve.Evaluate(keys.Length > 0 ? t * len : t);
        }

        internal void Advance(float dt)
        {
            if (target == null) { DOTween.s_Tweens.Remove(this); return; } // its transform was destroyed
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            if (elapsed < duration) { Apply(Ease(elapsed / duration)); return; }
            Finish();
            DOTween.s_Tweens.Remove(this);
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween { }

    internal sealed class TransformTweener : Tweener
    {
        private readonly bool m_Rotate;
        private readonly Vector3 m_End;
        private Vector3 m_Start, m_Change;

        internal TransformTweener(Transform target, Vector3 end, float duration, bool rotate)
        {
            this.target = target; this.duration = duration; m_End = end; m_Rotate = rotate;
            DOTween.s_Tweens.Add(this);
        }

        // Rotations go the short way round on each euler axis (DOTween's RotateMode.Fast).
        private static float Wrap(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        internal override void Begin()
        {
            if (!m_Rotate) { m_Start = target.position; m_Change = m_End - m_Start; return; }
            m_Start = target.eulerAngles;
            Vector3 d = m_End - m_Start;
            m_Change = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
        }

        internal override void Apply(float k) => Set(m_Start + m_Change * k);
        internal override void Finish() => Set(m_End);

        private void Set(Vector3 v)
        {
            if (m_Rotate) target.eulerAngles = v;
            else target.position = v;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove also takes an optional snapping flag and its DORotate a RotateMode, but
        /// these shortcuts take neither.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => new TransformTweener(target, endValue, duration, false);
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => new TransformTweener(target, endValue, duration, true);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.easeCurve = animCurve; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        // Called by Engine.Step each frame; tweens made during this step start on the next one.
        internal static void Step(float dt)
        {
            foreach (var t in s_Tweens.ToArray())
                if (s_Tweens.Contains(t)) t.Advance(dt);
        }

        internal static void ResetAll() => s_Tweens.Clear();
    }
}
