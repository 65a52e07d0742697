// Stand-in for DOTween (DG.Tweening): a small working replacement for the tweens that the game's
// scripts make. Each frame of EngineLoop advances them: they move or scale a Transform over time,
// ease, loop back and forth, and call OnComplete once. Not DOTween itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutSine,
        OutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(() => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), duration);
        }
    }

    /// <summary>
    /// Takes its start value when its delay ends and lands exactly on its end value; with loops
    /// below zero it goes back and forth for ever.
    /// </summary>
    public class Tween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly float duration;
        private Vector3 startValue;
        private float delay;
        private float elapsed;
        private bool isStarted;
        private Ease ease;
        private int loops = 1;
        private TweenCallback onComplete;

        internal Tween(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            active.Add(this);
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// A tween plays from the moment it is made, so this only ends the callers' chains.
        /// </summary>
        public Tween Play()
        {
            return this;
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Tween tween in active.ToList())
            {
                tween.Step(deltaTime);
            }
        }

        private void Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            if (!isStarted)
            {
                isStarted = true;
                startValue = getter();
            }

            float t = (elapsed - delay) / duration;
            if (loops < 0)
            {
                int cycle = (int)t;
                t -= cycle;
                if (cycle % 2 == 1)
                {
                    t = 1 - t;
                }
            }
            else if (t >= 1)
            {
                setter(endValue);
                active.Remove(this);
                onComplete?.Invoke();
                return;
            }
            setter(startValue + (endValue - startValue) * Evaluate(t));
        }

        private float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.OutBack:
                    const float overshoot = 1.70158f;
                    float u = t - 1;
                    return 1 + (overshoot + 1) * u * u * u + overshoot * u * u;
                default:
                    return t;
            }
        }
    }
}
