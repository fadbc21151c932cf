// Stand-in for DOTween (DG.Tweening), not its code: the shortcut tweens the scripts call. A tween
// moves its value in a straight line from where it is to the target over the duration, in game
// time; a zero duration sets the target at once, and the last step lands exactly on it. A tween
// stops when its target is destroyed. As in DOTween, a hidden object kept across scene loads runs
// the tweens each frame.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;

        /// <summary>Applies the value at progress elapsed / duration; true once it has landed.</summary>
        internal bool Step(float dt)
        {
            if (target == null)
                return true;
            elapsed += dt;
            float k = duration <= 0 || elapsed >= duration ? 1 : elapsed / duration;
            apply(k);
            return k >= 1;
        }
    }

    /// <summary>The hidden runner: advances every live tween once a frame.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Run(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            if (duration <= 0)
            {
                t.Step(0);
                return t;
            }
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            runner.tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToArray())
                if (t.Step(Time.deltaTime))
                    tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float k) => k >= 1 ? b : a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
        static Color Lerp(Color a, Color b, float k) => new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));
        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTweenRunner.Run(target, duration, k => target.position = Lerp(from, endValue, k));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return DOTweenRunner.Run(target, duration, k => target.localPosition = Lerp(from, endValue, k));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTweenRunner.Run(target, duration, k => target.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), k));
        }

        /// <summary>Moves the alpha of the colour that get and set reach.</summary>
        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            float from = get().a;
            return DOTweenRunner.Run(target, duration, k => set(WithAlpha(get(), Lerp(from, endValue, k))));
        }

        /// <summary>Image and TextMesh Pro text.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this Material target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOColor(this TextMeshProUGUI target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTweenRunner.Run(target, duration, k => target.color = Lerp(from, endValue, k));
        }
    }
}
