// Stand-in for DOTween: the tweens the game's scripts start. A tween moves its value from where it
// is to the target over its duration in scaled time, ends exactly on the target and then calls
// OnComplete. Eases are accepted, and every tween runs linearly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutBack, Flash, OutBounce, InBounce }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        /// <summary>Advances the tween; false once it has ended or its target is gone.</summary>
        internal bool Tick(float dt)
        {
            if (target == null) return false;
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(t);
            if (t < 1) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    /// <summary>The hidden object that ticks every running tween once a frame.</summary>
    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new();

        internal static Tween Add(Component target, float duration, Action<float> apply)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }

        /// <summary>Stops the target's tweens where they are; their OnComplete is not called.</summary>
        internal static void Kill(Component target)
        {
            foreach (var tween in instance?.tweens ?? new List<Tween>())
                if (tween.target == target) tween.target = null;
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.Tick(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 to, float duration)
        {
            var rect = (RectTransform)t;
            var from = rect.localScale;
            return DOTweenComponent.Add(t, duration, k => rect.localScale = from + (to - from) * k);
        }

        public static Tween DOAnchorPos(this RectTransform t, Vector2 to, float duration)
        {
            var from = t.anchoredPosition;
            return DOTweenComponent.Add(t, duration, k => t.anchoredPosition = from + (to - from) * k);
        }

        public static Tween DOAnchorPosX(this RectTransform t, float to, float duration)
        {
            var from = t.anchoredPosition.x;
            return DOTweenComponent.Add(t, duration, k => t.anchoredPosition = t.anchoredPosition with { x = from + (to - from) * k });
        }

        public static Tween DOAnchorPosY(this RectTransform t, float to, float duration)
        {
            var from = t.anchoredPosition.y;
            return DOTweenComponent.Add(t, duration, k => t.anchoredPosition = t.anchoredPosition with { y = from + (to - from) * k });
        }

        /// <summary>Types the string over the duration.</summary>
        public static Tween DOText(this Text t, string to, float duration) =>
            DOTweenComponent.Add(t, duration, k => t.text = to.Substring(0, (int)(to.Length * k)));

        public static void DOKill(this Component t) => DOTweenComponent.Kill(t);

        public static Tween SetEase(this Tween t, Ease ease) => t;
        public static Tween OnComplete(this Tween t, TweenCallback action) { t.onComplete = action; return t; }
    }
}
