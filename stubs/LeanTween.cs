// Stand-in for the LeanTween tween library: eases a scale or a text colour over game time, advanced each frame by the engine.
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tween
{
    internal Action onComplete;
    public Tween setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    public static Tween scale(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.localScale;
        return Run(gameObject, time, t => gameObject.transform.localScale = Vector3.Lerp(from, to, t));
    }

    public static Tween colorText(RectTransform rectTransform, Color to, float time)
    {
        var text = rectTransform.GetComponent<Text>();
        var from = text.color;
        return Run(text.gameObject, time, t => text.color = Color.Lerp(from, to, t));
    }

    static Tween Run(GameObject target, float time, Action<float> apply)
    {
        var tween = new Tween();
        float elapsed = 0f;
        void Advance()
        {
            elapsed += Time.deltaTime;
            if (target) apply(elapsed / time);
            if (target && elapsed < time) return;
            Engine.tweens -= Advance;
            if (target) tween.onComplete?.Invoke();
        }
        Engine.tweens += Advance;
        return tween;
    }
}
