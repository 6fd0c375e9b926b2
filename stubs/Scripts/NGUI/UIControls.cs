// Stand-in for the NGUI widget kit: the controls (UIButton, UIButtonMessage, UICheckbox, UISlider, UIScrollBar,
// UIInput, UIEventListener). The host delivers a tap as the messages OnPress(true), OnPress(false), OnClick
// and a drag as OnPress(true), OnDrag(delta), OnPress(false); the controls answer those messages.
using UnityEngine;

public class UIButton : MonoBehaviour { }

// Relays a click to target.functionName (the own object when no target is set) while enabled.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public UISprite checkSprite;
    public bool startsChecked = true;
    // Checkboxes under the same root form a radio group: checking one unchecks the others.
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    bool mChecked;
    bool mStarted;

    // Before Start the state is startsChecked. A radio button that must keep one option checked cannot be
    // unchecked once started.
    public bool isChecked
    {
        get { return mStarted ? mChecked : startsChecked; }
        set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
    }

    // The starting state is applied here and reported like any change.
    void Start()
    {
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled) isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;

        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;

        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        if (onStateChange != null) onStateChange(mChecked);
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public Transform foreground;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public OnValueChange onValueChange;
    [SerializeField] float rawValue = 1f;

    public float sliderValue { get { return rawValue; } set { Set(value, false); } }

    void Start()
    {
        Set(rawValue, true);
    }

    void Set(float value, bool force)
    {
        value = Mathf.Clamp01(value);
        if (!force && value == rawValue) return;
        rawValue = value;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        if (onValueChange != null) onValueChange(value);
    }
}

public class UIScrollBar : MonoBehaviour
{
    [SerializeField] float mScroll;

    public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}

// The typed text, shown on its label. The host's "type" sets text as typing would.
public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            if (label != null) label.text = mText;
        }
    }
}

// Raises delegates from the messages the object receives.
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    // The object's listener, added on first use.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
