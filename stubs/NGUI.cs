// Stands in for NGUI: widgets (UIWidget, UILabel, UITexture, UISprite), UIButton, UIGrid, UIEventListener
// and the tweens (UITweener, TweenScale, TweenRotation, TweenPosition, TweenAlpha, TweenColor).
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public float alpha
    {
        get => color.a;
        set => color = new Color(color.r, color.g, color.b, value);
    }
    public int width { get; set; } = 100;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled { get; set; } = true;
}

// Lays the active children out in a row, cellWidth apart, on the next frame after repositionNow is set.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform child = transform.GetChild(c);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(cellWidth * i++, 0, child.localPosition.z);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

// A tween waits (disabled, as one set up for scripts) until PlayForward; it then moves its value from
// `from` to `to` over `duration` seconds after `delay`, and disables itself at the end.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1, delay;
    [NonSerialized] float factor, startTime;
    [NonSerialized] bool running;

    protected UITweener() { enabled = false; }

    public void ResetToBeginning()
    {
        running = false;
        factor = 0;
        Sample(0);
    }

    public void PlayForward()
    {
        enabled = true;
        if (running) return;
        running = true;
        startTime = Time.time + delay - factor * duration;
    }

    void Update()
    {
        if (Time.time < startTime) return;
        factor = duration > 0 ? Math.Min(1, (Time.time - startTime) / duration) : 1;
        Sample(factor);
        if (factor < 1) return;
        running = false;
        enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = from + (to - from) * f;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
}
