// Stand-in for NGUI's input side: UIEventListener, UIButton, UIButtonMessage, UIButtonScale, UIInput and UISlider (its thumb turns a drag into a value); events arrive as NGUI's messages (SendMessage "OnClick", "OnPress", "OnDrag").
using UnityEngine;

// Per-object listener whose delegates are called when the object gets NGUI's OnClick / OnPress / OnDrag.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }
}

// A button: isEnabled also turns its collider on or off.
public class UIButton : MonoBehaviour
{
    bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
        }
    }
}

// Sends functionName to target (its own object when target is null) when its trigger arrives, with the
// button's object as the argument, as an inspector-wired NGUI button does.
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease))
        {
            Send();
        }
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

// Scales its target on press and hover in NGUI; with nothing drawn here it only has to be there and be switched on or off.
public class UIButtonScale : MonoBehaviour
{
}

// A text field: value is shown on its label, cut to characterLimit (0 means no limit).
public class UIInput : MonoBehaviour
{
    static UIInput mSelection;
    string mValue = "";

    public UILabel label;
    public int characterLimit;

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            if (label == null)
            {
                label = GetComponentInChildren<UILabel>();
            }
            if (label != null)
            {
                label.text = v;
            }
            mValue = v;
        }
    }

    public bool isSelected
    {
        get { return mSelection == this; }
        set
        {
            if (value)
            {
                mSelection = this;
            }
            else if (mSelection == this)
            {
                mSelection = null;
            }
        }
    }
}

// A slider from 0 to 1. As NGUI's slider does, its thumb turns the finger's drag into a value (the drag over the slider's
// length, fullSize.x) and sends functionName(value) to eventReceiver when the value changes.
public class UISlider : MonoBehaviour
{
    float mValue = 1f;

    public Transform thumb;
    public Vector2 fullSize = new Vector2(200f, 20f);
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    void Start()
    {
        if (thumb != null)
        {
            UIEventListener.Get(thumb.gameObject).onDrag += OnDragThumb;
        }
    }

    void OnDragThumb(GameObject go, Vector2 delta)
    {
        float before = mValue;
        value = mValue + delta.x / fullSize.x;
        if (mValue != before && eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
        }
    }

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
        }
    }
}
