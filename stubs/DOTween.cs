// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced by the engine stand-in's frames (Host.Frame).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public delegate void DOSetter<T>(T pNewValue);

    public enum Ease { InQuad, OutQuad, Flash }

    public abstract class Tween {
        internal bool dead;
        internal object id;
        internal Ease ease = Ease.OutQuad;

        // advances by dt; returns the time left over once complete, else -1
        internal abstract float Step(float dt);
    }

    public class Tweener : Tween {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> set;
        bool begun;
        float t;

        // begin runs when the tween is reached: it reads the start value and gives the setter of progress 0-1
        internal Tweener(float duration, Func<Action<float>> begin) {
            this.duration = duration;
            this.begin = begin;
        }

        internal override float Step(float dt) {
            if (!begun) {
                begun = true;
                set = begin?.Invoke();
            }
            t += dt;
            float k = t >= duration - 1e-4f ? 1 : t / duration;
            // Flash falls through to linear progress here, while DOTween's Flash ease blinks the
            // value using the amplitude and period that SetEase in this stub ignores.
            set?.Invoke(ease == Ease.InQuad ? k * k : ease == Ease.OutQuad ? k * (2 - k) : k);
            return k < 1 ? -1 : Math.Max(0, t - duration);
        }
    }

    public sealed class Sequence : Tween {
        readonly List<Tween> steps = new List<Tween>();
        int i;

        public Sequence Append(Tween t) {
            DOTween.tweens.Remove(t);
            steps.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) { return Append(new Tweener(interval, null)); }

        public Sequence AppendCallback(TweenCallback callback) {
            return Append(new Tweener(0, () => {
                callback();
                return null;
            }));
        }

        internal override float Step(float dt) {
            for (; i < steps.Count; i++) {
                if ((dt = steps[i].Step(dt)) < 0) return -1;
            }
            return dt;
        }
    }

    public static class DOTween {
        internal static List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween {
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) {
            return Add(new Tweener(duration, () => k => setter(startValue + (endValue - startValue) * k)));
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static void Kill(object id) {
            tweens.ForEach(t => t.dead |= Equals(t.id, id));
        }

        public static void KillAll() {
            tweens.ForEach(t => t.dead = true);
            tweens.Clear();
        }

        // safe mode: an exception inside a tween kills that tween
        internal static void Update(float dt) {
            foreach (var t in tweens.ToArray()) {
                if (t.dead) continue;
                try {
                    if (t.Step(dt) >= 0) t.dead = true;
                } catch (Exception e) {
                    t.dead = true;
                    Debug.LogWarning("DOTween: tween killed: " + e);
                }
            }
            tweens.RemoveAll(t => t.dead);
        }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease, float amplitude = 0, float period = 0) where T : Tween {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween {
            t.id = id;
            return t;
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) {
            return DOTween.Add(new Tweener(duration, () => {
                var x = t.localPosition.x;
                return k => t.localPosition.x = x + (endValue - x) * k;
            }));
        }

        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration) {
            return DOTween.Add(new Tweener(duration, () => {
                var p = t.localPosition;
                return k => {
                    float f = k * numJumps % 1;
                    t.localPosition = p + (endValue - p) * k + new Vector3(0, jumpPower * 4 * f * (1 - f));
                };
            }));
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) {
            return DOTween.Add(new Tweener(duration, () => {
                var c = r.color;
                return k => r.color = Color.Lerp(c, endValue, k);
            }));
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) {
            return DOTween.Add(new Tweener(duration, () => {
                var a = g.alpha;
                return k => g.alpha = a + (endValue - a) * k;
            }));
        }

        public static Tweener DOFade(this Image i, float endValue, float duration) {
            return DOTween.Add(new Tweener(duration, () => {
                var a = i.color.a;
                return k => i.color.a = a + (endValue - a) * k;
            }));
        }

        // the whole text is set when the tween ends
        public static Tweener DOText(this Text t, string endValue, float duration) {
            // DOTween reveals the characters gradually over the duration, unlike this stub.
            return DOTween.Add(new Tweener(duration, () => k => {
                if (k >= 1) t.text = endValue;
            }));
        }
    }
}
