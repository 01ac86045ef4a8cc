// Stand-in for DOTween (DG.Tweening): only the tweens that the project's scripts start. As DOTween does,
// it steps them each frame, in scaled time, from a hidden GameObject of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public sealed class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        // Moves the volume linearly to endValue over duration seconds, then calls onComplete.
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = target.volume;
            var tween = new Tweener { target = target, duration = duration, apply = p => target.volume = from + (endValue - from) * p };
            tweens.Add(tween);
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            return tween;
        }

        // Stops the target's tweens without calling onComplete.
        public static int DOKill(this Component target) => tweens.RemoveAll(t => t.target == target);

        internal static void StepAll(float delta)
        {
            foreach (var tween in tweens.ToList())
            {
                if (!tweens.Contains(tween)) continue;
                tween.elapsed += delta;
                float progress = tween.duration > 0 ? Math.Min(1f, tween.elapsed / tween.duration) : 1f;
                tween.apply(progress);
                if (progress < 1f) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    sealed class TweenRunner : MonoBehaviour
    {
        void Update() => ShortcutExtensions.StepAll(Time.deltaTime);
    }
}
