// Small working replacement for DOTween (outside code): the tweens the game calls, advanced each frame on scaled time
// by an updater object that is made on first use and kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutSine }

    public enum LogBehaviour { ErrorsOnly }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Func<Action<float>> begin;
        Ease ease = Ease.OutQuad;
        Action<float> apply;
        TweenCallback onComplete;
        bool killed;

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        /// <summary>
        /// Kill ignores its complete argument, so Kill(true) never fires this, unlike DOTween,
        /// which completes the tween first.
        /// </summary>
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Stops the tween where it is, without its OnComplete.</summary>
        public void Kill(bool complete = false) { killed = true; }

        float Evaluate(float t)
        {
            if (ease == Ease.InOutSine) return (float)(1 - Math.Cos(Math.PI * t)) / 2;
            return t * (2 - t);
        }

        /// <summary>Advances the tween; false once it is done or dropped.</summary>
        internal bool Step(float deltaTime)
        {
            if (killed || !target) return false;
            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0) return true;
                deltaTime = -delay;
            }
            if (apply == null) apply = begin();
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(Evaluate(t));
            if (t < 1) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public static class DOTween
    {
        static List<Tweener> tweens = new List<Tweener>();
        static DOTweenComponent updater;

        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly) { }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (!updater)
            {
                var go = new GameObject("[DOTween]");
                updater = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            var tween = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
                if (!tween.Step(deltaTime)) tweens.Remove(tween);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random shake = new System.Random();

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.localPosition.x;
                return e => target.localPosition = new Vector3(from + (endValue - from) * e, target.localPosition.y, target.localPosition.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.localPosition.y;
                return e => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * e, target.localPosition.z);
            });
        }

        static Tweener To(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = getter();
                return e => setter(Vector3.LerpUnclamped(from, endValue, e));
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                float from = target.color.a;
                return e => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * e);
            });
        }

        /// <summary>Shakes around the start position, back on it at the end.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Transform transform = target.transform;
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = transform.localPosition;
                // vibrato and randomness are ignored and a new offset is drawn every frame, unlike
                // DOTween, where vibrato sets how many shakes there are.
                return e => transform.localPosition = from + new Vector3((float)shake.NextDouble() * 2 - 1, (float)shake.NextDouble() * 2 - 1, 0) * (e >= 1 ? 0 : strength * (fadeOut ? 1 - e : 1));
            });
        }
    }
}
