// Stand-in for NGUI's panels and scrolling: UIPanel, UIRoot, UICamera, UIScrollView, UIDragScrollView and SpringPanel; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping
    {
        None,
    }

    float mAlpha = 1f;
    int mDepth;
    Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    Vector2 mClipOffset = new Vector2(0f, 0f);

    public Clipping clipping = Clipping.None;
    public int startingRenderQueue = 3000;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Clip region in the panel's own space: centre x, y and size z (width), w (height).
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    // The clip region with the offset applied; without clipping it is the size of the screen.
    public Vector4 finalClipRegion
    {
        get
        {
            if (clipping == Clipping.None)
            {
                return new Vector4(0f, 0f, Screen.width, Screen.height);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    // True when the widget is shown and, if this panel clips, its rectangle overlaps the clip region.
    public bool IsVisible(UIWidget w)
    {
        if (w == null || !w.enabled || !w.gameObject.activeInHierarchy || w.alpha < 0.001f)
        {
            return false;
        }
        if (clipping == Clipping.None)
        {
            return true;
        }

        // The widget's pivot point and scale in this panel's space (rotation is not followed).
        float px = 0f, py = 0f, sx = 1f, sy = 1f;
        Transform t = w.cachedTransform;
        Transform panelTrans = cachedTransform;
        for (; t != null && t != panelTrans; t = t.parent)
        {
            Vector3 s = t.localScale;
            Vector3 p = t.localPosition;
            px = px * s.x + p.x;
            py = py * s.y + p.y;
            sx *= s.x;
            sy *= s.y;
        }
        if (t == null)
        {
            return true;
        }

        int pv = (int)w.pivot;
        float ox = (pv % 3) * 0.5f;        // 0 left, 0.5 centre, 1 right
        float oy = 1f - (pv / 3) * 0.5f;   // 1 top, 0.5 centre, 0 bottom
        float wMinX = px - ox * w.width * sx;
        float wMinY = py - oy * w.height * sy;
        float wMaxX = wMinX + w.width * sx;
        float wMaxY = wMinY + w.height * sy;

        Vector4 cr = finalClipRegion;
        float cMinX = cr.x - cr.z * 0.5f;
        float cMaxX = cr.x + cr.z * 0.5f;
        float cMinY = cr.y - cr.w * 0.5f;
        float cMaxY = cr.y + cr.w * 0.5f;

        return Mathf.Max(wMinX, wMaxX) >= cMinX && Mathf.Min(wMinX, wMaxX) <= cMaxX
            && Mathf.Max(wMinY, wMaxY) >= cMinY && Mathf.Min(wMinY, wMaxY) <= cMaxY;
    }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;
}

public class UIScrollView : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        MomentumAndSpring,
    }

    UIPanel mPanel;
    bool mHasStart;
    Vector3 mStartPos;
    Vector2 mStartOffset;

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                CaptureStart();
            }
            return mPanel;
        }
    }

    protected virtual void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        CaptureStart();
    }

    void CaptureStart()
    {
        if (mPanel != null && !mHasStart)
        {
            mHasStart = true;
            mStartPos = mPanel.cachedTransform.localPosition;
            mStartOffset = mPanel.clipOffset;
        }
    }

    // Moves the content back to where it was when the scroll view started and stops any spring.
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null)
        {
            return;
        }
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
        p.cachedTransform.localPosition = mStartPos;
        p.clipOffset = mStartOffset;
    }

    // Moves the content by the given amount; the clip region moves the other way so it stays put on screen.
    public void MoveRelative(Vector3 relative)
    {
        UIPanel p = panel;
        if (p == null)
        {
            return;
        }
        Transform t = p.cachedTransform;
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(pos.x + relative.x, pos.y + relative.y, pos.z + relative.z);
        Vector2 co = p.clipOffset;
        p.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
    }
}

// Hands drags on its object to the scroll view (the one set, or the first one above it).
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    public void OnDrag(Vector2 delta)
    {
        if (!enabled)
        {
            return;
        }
        if (scrollView == null)
        {
            scrollView = UIRect.FindAbove<UIScrollView>(transform);
        }
        if (scrollView != null)
        {
            scrollView.MoveRelative(new Vector3(delta.x, delta.y, 0f));
        }
    }
}

// Springs a panel's local position to a target over the frame loop, then turns itself off.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    protected virtual void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        float k = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 after = new Vector3(
            before.x + (target.x - before.x) * k,
            before.y + (target.y - before.y) * k,
            before.z + (target.z - before.z) * k);
        float dx = target.x - after.x, dy = target.y - after.y, dz = target.z - after.z;
        bool done = dx * dx + dy * dy + dz * dz < 0.0001f;
        if (done)
        {
            after = target;
        }
        t.localPosition = after;

        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            p.clipOffset = new Vector2(co.x - (after.x - before.x), co.y - (after.y - before.y));
        }

        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
