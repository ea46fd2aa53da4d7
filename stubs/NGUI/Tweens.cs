// Stand-in for NGUI: UITweener and the position/rotation/scale tweens, advanced in Update while enabled; a finished tween calls its receiver's method by name.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style = Style.Once;
    public float duration = 1f;
    public float tweenFactor;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float direction = 1f;

    protected void Update()
    {
        // Uses scaled Time.deltaTime, so the tween stops while Time.timeScale is 0; NGUI tweens
        // ignore time scale by default.
        tweenFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
        if (style == Style.Loop) { if (tweenFactor > 1f) tweenFactor -= Mathf.Floor(tweenFactor); }
        else if (style == Style.PingPong)
        {
            if (tweenFactor > 1f) { tweenFactor = 2f - tweenFactor; direction = -direction; }
            else if (tweenFactor < 0f) { tweenFactor = -tweenFactor; direction = -direction; }
        }
        else if (tweenFactor >= 1f || tweenFactor <= 0f)
        {
            tweenFactor = Mathf.Clamp01(tweenFactor);
            enabled = false;
        }
        // The factor goes straight through, with none of the animation curve or easing method that
        // NGUI applies when sampling.
        OnUpdate(tweenFactor);
        if (!enabled && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    protected abstract void OnUpdate(float factor);

    public void PlayForward() { direction = 1f; enabled = true; }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.style = Style.Once;
        comp.duration = duration;
        comp.tweenFactor = 0f;
        comp.direction = 1f;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}
