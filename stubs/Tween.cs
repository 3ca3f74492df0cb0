// Stand-in for DOTween (DG.Tweening): value tweens advanced by EngineLoop.RunFrame, with ease, unscaled time and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening;

/// <summary>
/// Only three eases exist here, unlike DOTween, which offers many more.
/// </summary>
public enum Ease
{
    Linear,
    OutBack,
    InBack
}

public delegate void TweenCallback();

/// <summary>One running animation of a value from its start to an end over a duration.</summary>
public class Tween
{
    internal static List<Tween> all = new List<Tween>();
    Component target;
    float duration, elapsed;
    Action<float> apply;
    bool dead, unscaled;
    /// <summary>
    /// Stays Linear when SetEase is never called, unlike DOTween, whose default ease is OutQuad.
    /// </summary>
    Ease ease;
    TweenCallback onComplete;

    public Tween SetEase(Ease ease)
    {
        this.ease = ease;
        return this;
    }

    public Tween SetUpdate(bool isIndependentUpdate)
    {
        unscaled = isIndependentUpdate;
        return this;
    }

    public Tween OnComplete(TweenCallback action)
    {
        onComplete = action;
        return this;
    }

    internal static Tween Add(Component target, float duration, Action<float> apply)
    {
        Tween t = new Tween { target = target, duration = duration, apply = apply };
        all.Add(t);
        return t;
    }

    internal static int Kill(Component target) => all.RemoveAll(t => ReferenceEquals(t.target, target) && (t.dead = true));

    internal static void Advance()
    {
        foreach (Tween t in all.ToArray())
        {
            // A tween whose target has been destroyed is dropped here without a final apply or
            // OnComplete.
            if (t.dead || (t.dead = t.target == null))
            {
                continue;
            }
            t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            bool end = t.elapsed + EngineLoop.Eps >= t.duration;
            t.apply(end ? 1 : Curve(t.ease, t.elapsed / t.duration));
            if (end)
            {
                t.dead = true;
                t.onComplete?.Invoke();
            }
        }
        all.RemoveAll(t => t.dead);
    }

    static float Curve(Ease e, float k)
    {
        const float s = 1.70158f;
        if (e == Ease.OutBack)
        {
            k -= 1;
            return k * k * ((s + 1) * k + s) + 1;
        }
        return e == Ease.InBack ? k * k * ((s + 1) * k - s) : k;
    }
}

/// <summary>DOTween shortcut methods on components.</summary>
public static class ShortcutExtensions
{
    static float L(float a, float b, float k) => a * (1 - k) + b * k;

    static Tween Run(Component c, float d, float s, float e, Action<float> set) => Tween.Add(c, d, k => set(L(s, e, k)));

    static Tween Run(Component c, float d, Color s, Color e, Action<Color> set) => Tween.Add(c, d, k => set(new Color(L(s.r, e.r, k), L(s.g, e.g, k), L(s.b, e.b, k), L(s.a, e.a, k))));

    public static Tween DOFade(this Graphic g, float endAlpha, float duration) => Run(g, duration, g.color.a, endAlpha, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v));

    public static Tween DOFade(this CanvasGroup cg, float endValue, float duration) => Run(cg, duration, cg.alpha, endValue, v => cg.alpha = v);

    public static Tween DOScale(this Transform t, Vector3 end, float duration)
    {
        Vector3 s = t.localScale;
        return Tween.Add(t, duration, k => t.localScale = s * (1 - k) + end * k);
    }

    public static Tween DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

    public static Tween DOColor(this Light l, Color end, float duration) => Run(l, duration, l.color, end, v => l.color = v);

    public static Tween DOColor(this Camera c, Color end, float duration) => Run(c, duration, c.backgroundColor, end, v => c.backgroundColor = v);

    public static Tween DOFillAmount(this Image img, float end, float duration) => Run(img, duration, img.fillAmount, end, v => img.fillAmount = v);

    public static int DOKill(this Component target) => Tween.Kill(target);
}
