// Stand-in for the NGUI widget kit: tweens (UITweener, TweenPosition, TweenScale, TweenColor). A tween runs in
// Update, moving its value from `from` to `to` over `duration` seconds of real time (the time scale does not
// touch it); Once stops at the end and calls eventReceiver.callWhenFinished, PingPong turns back.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    // Kept as set; the ease is linear, which steeper curves leave unchanged.
    public bool steeperCurves = false;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mFactor;
    // 1 forward, -1 on PingPong's way back.
    float mDirection = 1f;
    float mLastRealTime;
    bool mTimeStarted;

    void OnEnable()
    {
        mTimeStarted = false;
    }

    float RealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        float delta = mTimeStarted ? now - mLastRealTime : 0f;
        mTimeStarted = true;
        mLastRealTime = now;
        return Mathf.Max(0f, delta);
    }

    void Update()
    {
        mFactor += mDirection * (duration > 0f ? 1f / duration : 1000f) * RealTimeDelta();

        if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    // Sets the tweened value at factor 0..1.
    protected abstract void OnUpdate(float factor);

    // The object's tween of type T (added if missing), enabled and restarted as a forward Once tween.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    // A zero duration jumps to the end at once.
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            OnUpdate(1f);
            enabled = false;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    // Moves the object's local position from where it is to pos.
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    // Scales the object from its local scale to scale.
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    // The widget on the object, else the first under it.
    UIWidget Widget()
    {
        UIWidget w = GetComponent<UIWidget>();
        return w != null ? w : GetComponentInChildren<UIWidget>();
    }

    public Color color
    {
        get { UIWidget w = Widget(); return w != null ? w.color : Color.white; }
        set { UIWidget w = Widget(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor)
    {
        color = Color.Lerp(from, to, factor);
    }

    // Fades the widget's colour from its current one to color.
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }
}
