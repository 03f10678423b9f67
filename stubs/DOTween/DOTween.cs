// Stand-in for the DOTween plug-in (DG.Tweening): a tween sets its end value at once and then runs its OnComplete.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public Tween OnComplete(TweenCallback action) { action(); return this; }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveX(this Transform t, float endValue, float duration)
        {
            Vector3 p = t.position; p.x = endValue; t.position = p; return new Tween();
        }
        public static Tween DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            Vector3 p = t.localPosition; p.x = endValue; t.localPosition = p; return new Tween();
        }
        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            t.localScale = endValue; return new Tween();
        }
    }
}
