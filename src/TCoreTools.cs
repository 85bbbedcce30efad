// The maker's core tools: tween helpers that hand on to HOTween, transform tree helpers, conversions and enum-flag helpers.
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Extension and static helpers. The tween helpers all build one TweenParms and start it through
/// HOTween, and the other regions are independent one-call utilities.
/// </summary>
public static class TCoreTools
{
    #region Tween

    // Every helper below hands its arguments on to HOTween: time, ease, delay, loops, auto kill,
    // complete and start callbacks, relative; iIsFrom tweens from the given value back to the current one.
    private static Tweener TweenTo(object iTarget, string iProperty, object iValue, float iTime, EaseType iEase, float iDelay,
        int iLoops, LoopType iLoopType, bool iIsAutoKill, TweenDelegate.TweenCallback iCallback,
        TweenDelegate.TweenCallback iStartCallback, bool iIsRelative, bool iIsFrom)
    {
        TweenParms _Parms = CreateParms(iProperty, iValue, iEase, iDelay, iLoops, iLoopType, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative);
        // From starts the property at the given value and tweens back to the value it holds now.
        // To goes from the current value to the given one.
        return iIsFrom ? HOTween.From(iTarget, iTime, _Parms) : HOTween.To(iTarget, iTime, _Parms);
    }

    private static TweenParms CreateParms(string iProperty, object iValue, EaseType iEase, float iDelay,
        int iLoops, LoopType iLoopType, bool iIsAutoKill, TweenDelegate.TweenCallback iCallback,
        TweenDelegate.TweenCallback iStartCallback, bool iIsRelative)
    {
        TweenParms _Parms = new TweenParms();
        _Parms.Prop(iProperty, iValue, iIsRelative);
        _Parms.Ease(iEase);
        _Parms.Delay(iDelay);
        _Parms.Loops(iLoops, iLoopType);
        _Parms.AutoKill(iIsAutoKill);
        // Callbacks are set only when given, so a null leaves HOTween's default of no callback.
        if (iCallback != null)
        {
            _Parms.OnComplete(iCallback);
        }
        if (iStartCallback != null)
        {
            _Parms.OnStart(iStartCallback);
        }
        return _Parms;
    }

    public static Tweener BlendingToZero(this object iTarget, string iOptionName, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        // The property is named by a string, so a misspelt name is only noticed when HOTween runs.
        // Every helper here uses LoopType.Restart, and only CircleBounce lets the caller choose.
        return TweenTo(iTarget, iOptionName, 0.0f, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener BlendingToOne(this object iTarget, string iOptionName, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        return TweenTo(iTarget, iOptionName, 1.0f, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener BlendingTo(this object iTarget, string iOptionName, float iValue, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        return TweenTo(iTarget, iOptionName, iValue, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener BlendingTo(this object iTarget, string iOptionName, Color iValue, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        return TweenTo(iTarget, iOptionName, iValue, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener BlendingToIntValue(this object iTarget, string iOptionName, int iValue, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        // The value goes on boxed as an int, unlike the float overloads above.
        return TweenTo(iTarget, iOptionName, iValue, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener LocalPositionTo(this Transform iTarget, Vector3 iTo, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        // With iIsRelative set, iTo is added to the current position instead of replacing it.
        return TweenTo(iTarget, "localPosition", iTo, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener LocalScaleTo(this Transform iTarget, Vector3 iTo, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        return TweenTo(iTarget, "localScale", iTo, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    /// <summary>
    /// Tweens the euler angles, so a target past 360 degrees keeps turning instead of taking the short way.
    /// </summary>
    public static Tweener LocalRotateTo(this Transform iTarget, Vector3 iTo, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        return TweenTo(iTarget, "localEulerAngles", iTo, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    public static Tweener ColorTo(this object iTarget, Color iTo, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        return TweenTo(iTarget, "color", iTo, iTime, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, iIsFrom);
    }

    /// <summary>
    /// Tweens a label's text colour and its effect (outline/shadow) colour together.
    /// </summary>
    public static Tweener FontColorTo(this UILabel iLabel, Color iColor, Color iEffectColor, float iTime, EaseType iEase = EaseType.Linear,
        float iDelay = 0.0f, int iLoopTimes = 1, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false, bool iIsFrom = false)
    {
        TweenParms _Parms = CreateParms("color", iColor, iEase, iDelay, iLoopTimes, LoopType.Restart, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative);
        // Both properties go into one TweenParms, so they share one time, ease, delay and set of
        // callbacks, and the complete callback fires once.
        _Parms.Prop("effectColor", iEffectColor, iIsRelative);
        return iIsFrom ? HOTween.From(iLabel, iTime, _Parms) : HOTween.To(iLabel, iTime, _Parms);
    }

    /// <summary>
    /// Scales to iTo and back by the loop type, e.g. two Yoyo loops bounce once and end at the start scale.
    /// </summary>
    public static Tweener CircleBounce(this Transform iTarget, Vector3 iTo, float iTime, EaseType iEase, float iDelay,
        int iLoopTimes, LoopType iLoopType, bool iIsAutoKill = true, TweenDelegate.TweenCallback iCallback = null,
        TweenDelegate.TweenCallback iStartCallback = null, bool iIsRelative = false)
    {
        // Always a To tween, because the last argument is fixed to false.
        return TweenTo(iTarget, "localScale", iTo, iTime, iEase, iDelay, iLoopTimes, iLoopType, iIsAutoKill,
            iCallback, iStartCallback, iIsRelative, false);
    }

    #endregion

    #region Transform tree

    /// <summary>
    /// Puts iChild under iParent with an identity local transform.
    /// </summary>
    public static void AddChild(this Transform iParent, Transform iChild)
    {
        // Setting parent keeps the child's world placement, so the local values are reset
        // afterwards to place it exactly at the parent. Doing it in the other order would leave
        // offsets behind.
        iChild.parent = iParent;
        iChild.localPosition = Vector3.zero;
        iChild.localRotation = Quaternion.identity;
        iChild.localScale = Vector3.one;
    }

    /// <summary>
    /// First descendant (depth first) whose name is iName, or null.
    /// </summary>
    public static Transform GetChildByEquals(Transform iRoot, string iName)
    {
        // Pre-order: each child is tested before its own subtree, and iRoot itself is never
        // tested. Example: when a child A is followed by a sibling B, a match deep inside A's
        // subtree is returned before B is looked at.
        for (int i = 0; i < iRoot.childCount; ++i)
        {
            Transform _Child = iRoot.GetChild(i);
            if (_Child.name.Equals(iName))
            {
                return _Child;
            }
            Transform _Found = GetChildByEquals(_Child, iName);
            if (_Found != null)
            {
                return _Found;
            }
        }
        return null;
    }

    /// <summary>
    /// First descendant (depth first) whose name contains iName, or null.
    /// </summary>
    public static Transform GetChildByContains(Transform iRoot, string iName)
    {
        for (int i = 0; i < iRoot.childCount; ++i)
        {
            Transform _Child = iRoot.GetChild(i);
            // String.Contains is case-sensitive, so "Btn" finds "BtnStart" but not "btnStart".
            if (_Child.name.Contains(iName))
            {
                return _Child;
            }
            Transform _Found = GetChildByContains(_Child, iName);
            if (_Found != null)
            {
                return _Found;
            }
        }
        return null;
    }

    public static void RecursiveDownSetLayer(this Transform iRoot, int iLayer)
    {
        // The root and every descendant are changed, inactive ones included.
        iRoot.gameObject.layer = iLayer;
        for (int i = 0; i < iRoot.childCount; ++i)
        {
            RecursiveDownSetLayer(iRoot.GetChild(i), iLayer);
        }
    }

    public static void RecursiveDownSetRenderQueue(this Transform iRoot, int iRenderQueue)
    {
        // Renderer.material gives this renderer its own material instance, so other objects that
        // share the original material keep their queue.
        Renderer _Renderer = iRoot.GetComponent<Renderer>();
        if (_Renderer != null && _Renderer.material != null)
        {
            _Renderer.material.renderQueue = iRenderQueue;
        }
        for (int i = 0; i < iRoot.childCount; ++i)
        {
            RecursiveDownSetRenderQueue(iRoot.GetChild(i), iRenderQueue);
        }
    }

    #endregion

    #region Conversion

    public static T StringToEnum<T>(string iValue)
    {
        // Enum.Parse is case-sensitive here and throws on a name the enum lacks. A numeric string
        // is accepted as a value.
        return (T)Enum.Parse(typeof(T), iValue);
    }

    /// <summary>
    /// A PHP (Unix) time in seconds, shifted by the time zone in hours.
    /// </summary>
    public static DateTime PHPTimeToCSharpTime(long iPHPTime, int iTimeZone)
    {
        DateTime _Epoch = new DateTime(1970, 1, 1, 0, 0, 0);
        // The hour shift is added on top of the epoch time. Example: 3600 with zone 2 gives the
        // epoch plus three hours.
        return _Epoch.AddSeconds(iPHPTime).AddHours(iTimeZone);
    }

    /// <summary>
    /// Splits the text into groups of iCount characters joined by iDot, e.g. "123456789" -> "123. 456. 789".
    /// </summary>
    public static string StringToDotString(string iText, int iCount, string iDot)
    {
        // Null, empty text or a non-positive group size comes back unchanged.
        if (string.IsNullOrEmpty(iText) || iCount <= 0)
        {
            return iText;
        }
        StringBuilder _Builder = new StringBuilder();
        for (int i = 0; i < iText.Length; i += iCount)
        {
            if (i > 0)
            {
                _Builder.Append(iDot);
            }
            // Math.Min shortens the last group. Example: "12345", 2, "." gives "12.34.5".
            _Builder.Append(iText.Substring(i, Math.Min(iCount, iText.Length - i)));
        }
        return _Builder.ToString();
    }

    /// <summary>
    /// Maps -1..1 to 0..1.
    /// </summary>
    public static float PlusMinusOneToZeroOne(float iValue)
    {
        // Nothing is clamped, so 3 maps to 2.
        return (iValue + 1.0f) * 0.5f;
    }

    /// <summary>
    /// Cubic Bezier point at iT (0..1).
    /// </summary>
    public static Vector3 BezierCurve(Vector3 iFrom, Vector3 iControl1, Vector3 iControl2, Vector3 iTo, float iT)
    {
        float _U = 1.0f - iT;
        // The four weights sum to 1, so iT = 0 gives iFrom and iT = 1 gives iTo. Example: at 0.5
        // the weights are 0.125, 0.375, 0.375 and 0.125.
        return iFrom * (_U * _U * _U) + iControl1 * (3.0f * _U * _U * iT) + iControl2 * (3.0f * _U * iT * iT) + iTo * (iT * iT * iT);
    }

    public static bool IsCantainChinese(string iText)
    {
        // Tests only the basic CJK Unified Ideographs block. Null or empty text gives false.
        return !string.IsNullOrEmpty(iText) && Regex.IsMatch(iText, @"[\u4e00-\u9fff]");
    }

    public static string GetTextWithoutBOM(string iText)
    {
        // Only one leading U+FEFF is removed, the mark a byte-order-marked file leaves at the
        // start of its text.
        if (!string.IsNullOrEmpty(iText) && iText[0] == '\uFEFF')
        {
            return iText.Substring(1);
        }
        return iText;
    }

    /// <summary>
    /// Resources.Load of iFolder/iName, or of iName alone when it is already the full path.
    /// </summary>
    public static T LoadResource<T>(string iName, string iFolder, bool iIsFullPath) where T : UnityEngine.Object
    {
        // Resources.Load takes a path under a Resources folder. An empty folder also loads iName
        // alone.
        string _Path = (iIsFullPath || string.IsNullOrEmpty(iFolder)) ? iName : iFolder + "/" + iName;
        return Resources.Load<T>(_Path);
    }

    #endregion

    #region Enum flags

    public static bool Has<T>(this T iType, T iValue) where T : struct, Enum
    {
        long _Value = Convert.ToInt64(iValue);
        // True only when every bit of iValue is set in iType, so a zero value is always contained.
        // Example: with A = 1 and B = 2, (A|B).Has(B) is true and A.Has(A|B) is false.
        return (Convert.ToInt64(iType) & _Value) == _Value;
    }

    public static T Add<T>(this T iType, T iValue) where T : struct, Enum
    {
        // OR adds the bits of iValue, and Enum.ToObject turns the combined number back into T even
        // when it has no named member.
        return (T)Enum.ToObject(typeof(T), Convert.ToInt64(iType) | Convert.ToInt64(iValue));
    }

    public static T Remove<T>(this T iType, T iValue) where T : struct, Enum
    {
        // AND NOT clears only the bits of iValue. Bits that were not set stay unset.
        return (T)Enum.ToObject(typeof(T), Convert.ToInt64(iType) & ~Convert.ToInt64(iValue));
    }

    #endregion
}
