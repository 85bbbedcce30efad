// Stand-in for NGUI's input side: EventDelegate, UIEventListener, UIButton, UIButtonScale, UIInput and UISlider; events arrive as NGUI's messages (SendMessage "OnClick", "OnPress", "OnDrag").
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    // Runs every delegate of the list; a copy is walked so a callback may change the list.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }
}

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

// A button: runs onClick when its object gets OnClick while it is enabled; isEnabled also turns its collider on or off.
public class UIButton : MonoBehaviour
{
    bool mIsEnabled = true;

    public List<EventDelegate> onClick = new List<EventDelegate>();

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

    public void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// Scales its target on press and hover in NGUI; with nothing drawn here it only has to be there and be switched on or off.
public class UIButtonScale : MonoBehaviour
{
}

// A text field: value is shown on its label, cut to characterLimit (0 means no limit); Submit runs onSubmit.
public class UIInput : MonoBehaviour
{
    static UIInput mSelection;
    string mValue = "";

    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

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
            if (v != mValue)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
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

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v != mValue)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }
}
