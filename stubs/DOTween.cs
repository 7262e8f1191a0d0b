// Stand-in for the DOTween package (DG.Tweening), not DOTween: tweens run over their duration on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutSine }
    public enum RotateMode { LocalAxisAdd }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        float duration, elapsed;
        Action<float> apply;
        internal Ease ease;

        internal static Tween Start(float duration, Action<float> apply)
        {
            var tween = new Tween { duration = duration, apply = apply };
            running.Add(tween);
            return tween;
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                tween.elapsed += deltaTime;
                float t = Mathf.Clamp01(tween.elapsed / tween.duration);
                // Unlike DOTween, whose default ease is OutQuad, a tween here runs linearly unless
                // SetEase picks OutSine.
                try { tween.apply(tween.ease == Ease.OutSine ? MathF.Sin(t * MathF.PI / 2) : t); }
                catch (Exception e) { Debug.LogException(e); t = 1; }
                if (t >= 1) running.Remove(tween);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween Float(float from, float to, float duration, Action<float> onVirtualUpdate) =>
            Tween.Start(duration, t => onVirtualUpdate(Mathf.Lerp(from, to, t)));
    }

    public static class ShortcutExtensions
    {
        // Turns by endValue about the local axes, as RotateMode.LocalAxisAdd does (the mode the scripts use).
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = target.localRotation;
            return Tween.Start(duration, t => target.localRotation = start * Quaternion.Euler(endValue * t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }
    }
}
