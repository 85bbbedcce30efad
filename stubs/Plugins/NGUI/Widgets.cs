// Stand-in for NGUI's widgets: UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas and UISpriteAnimation; they hold their values and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    GameObject mGo;
    Transform mTrans;

    public GameObject cachedGameObject
    {
        get
        {
            if (mGo == null)
            {
                mGo = gameObject;
            }
            return mGo;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    // The nearest UIRect above this one in the transform tree.
    public UIRect parent
    {
        get { return FindAbove<UIRect>(cachedTransform.parent); }
    }

    public abstract float alpha { get; set; }

    internal static T FindAbove<T>(Transform start) where T : Component
    {
        for (Transform t = start; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    protected Color mColor = Color.white;
    protected int mDepth;
    protected int mWidth = 100;
    protected int mHeight = 100;

    public Pivot pivot = Pivot.Center;
    public bool hideIfOffScreen;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            // Only the stored colour changes, while NGUI's widget also invalidates itself and its
            // children so that they redraw with the new alpha.
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(0, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(0, value); }
    }

    // The panel that holds this widget: on this object or the nearest one above it.
    public UIPanel panel
    {
        get { return FindAbove<UIPanel>(cachedTransform); }
    }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }

    // Sets the size to the natural size of what the widget shows, where that is known.
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
    }

    string mText = "";

    public int fontSize = 16;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISpriteData
{
    public string name = "";
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = 0; i < spriteList.Count; ++i)
        {
            if (spriteList[i] != null && spriteList[i].name == name)
            {
                return spriteList[i];
            }
        }
        return null;
    }
}

public class UISprite : UIWidget
{
    float mFillAmount = 1f;

    public UIAtlas atlas;
    public string spriteName = "";

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public override void MakePixelPerfect()
    {
        UISpriteData sp = (atlas != null) ? atlas.GetSprite(spriteName) : null;
        if (sp != null)
        {
            width = sp.width;
            height = sp.height;
        }
    }
}

public class UITexture : UIWidget
{
    Texture mTexture;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        if (mTexture != null)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
    }
}

// Steps the sprite on the same object through the atlas's sprites whose names start with namePrefix.
public class UISpriteAnimation : MonoBehaviour
{
    string mPrefix = "";
    UISprite mSprite;
    readonly List<string> mFrames = new List<string>();
    bool mDirty = true;
    float mDelta;
    int mIndex;
    bool mActive = true;

    public int framesPerSecond = 30;
    public bool loop = true;

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value ?? "";
                mDirty = true;
                mIndex = 0;
                mActive = true;
            }
        }
    }

    protected virtual void Update()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
            mDirty = true;
        }
        if (mSprite == null)
        {
            return;
        }
        if (mDirty)
        {
            Rebuild();
        }
        if (!mActive || mFrames.Count < 2 || framesPerSecond <= 0)
        {
            return;
        }
        // The frames advance on scaled Time.deltaTime, so they slow with Time.timeScale, while
        // NGUI's sprite animation uses unscaled real time.
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mDelta >= rate && mActive)
        {
            mDelta -= rate;
            if (mIndex + 1 >= mFrames.Count)
            {
                if (loop)
                {
                    mIndex = 0;
                }
                else
                {
                    mActive = false;
                }
            }
            else
            {
                ++mIndex;
            }
            // Only the sprite name changes, while NGUI's animation, with snap on by default, also
            // calls MakePixelPerfect on each new frame, so here width and height keep their old
            // values.
            mSprite.spriteName = mFrames[mIndex];
        }
    }

    void Rebuild()
    {
        mDirty = false;
        mFrames.Clear();
        UIAtlas atlas = mSprite.atlas;
        if (atlas == null)
        {
            return;
        }
        for (int i = 0; i < atlas.spriteList.Count; ++i)
        {
            UISpriteData sp = atlas.spriteList[i];
            if (sp != null && (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix, System.StringComparison.Ordinal)))
            {
                mFrames.Add(sp.name);
            }
        }
        mFrames.Sort(System.StringComparer.Ordinal);
        mIndex = System.Math.Max(0, mFrames.IndexOf(mSprite.spriteName));
    }
}
