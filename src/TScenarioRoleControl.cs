/*
 * Controls one character portrait in a dialogue scene. It loads the role's texture by ID, then
 * fades and slides the portrait and its shadow between three stage slots and the off-screen edges.
 * It also tints the portrait for focus, pops an emotion icon above it, shakes it and places
 * effects at its screen spot. BuildRole starts an asynchronous load that ends in LoadRoleFinish,
 * which sizes the sprite, computes the off-screen offset and raises IsReady. FadeIn and FadeOut
 * check e_FadeType before starting tweens, and the tween finish handlers run and then clear the
 * queued m_Callback.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class TScenarioRoleControl : MonoBehaviour
{
    public enum MOTION_TYPE
    {
        IMMEDIATELY = 0, // 瞬間進場
        ONPOSITION,      // 定位進場
        LEFTTORIGHT,     // 左入右出
        RIGHTTOLEFT,     // 右入左出
        TOPOSITION,      // 轉定位置
        MAX,
    }

    public enum POSITION_TYPE
    {
        LEFT = 0,   // 左側
        CENTER,     // 中間
        RIGHT,      // 右側
        OUTSIDE,    // 場外
        MAX,
    }

    public enum SPEED_TYPE
    {
        SLOW = 0,   // 慢
        MIDDLE,     // 中
        FAST,       // 快
        MAX,
    }

    public enum FADE_TYPE
    {
        NONE = 0,   // 什麼都沒做
        FADE_IN,    // 淡入中
        FADE_OUT,   // 淡出中
        MAX,
    }

    public enum EMOTION_TYPE
    {
        SMILE = 0,      // 開心
        LAUGH,          // 大笑
        FRUSTRATED,     // 挫折
        CRY,            // 哭哭
        ANGRY,          // 生氣
        SHY,            // 不好意思
        SURPRISE,       // 驚訝
        ORZ,
        MAX,
    }

    public const float POSITION_OFFSET = 200.0f;
    /// <summary>
    /// Horizontal distance of the LEFT and RIGHT slots from centre, so LEFT targets x = -200 and
    /// RIGHT targets x = 200.
    /// </summary>
    protected static Vector3 s_PositionOffset = new Vector3(POSITION_OFFSET, 0.0f, 0.0f);

    public const float ROLE_Y_OFFSET = -150.0f;
    /// <summary>
    /// Added to every stage target so the role stands 150 units below the parent's origin; the
    /// CENTER slot is (0, -150, 0).
    /// </summary>
    protected static Vector3 s_DefaultHeightPos = new Vector3(0.0f, ROLE_Y_OFFSET, 0.0f);

    public const float EMOTION_Y_OFFSET = 20.0f;
    /// <summary>
    /// Pulls the emotion icon down from the top of the role texture; EmotionOn adds it to the
    /// sprite height.
    /// </summary>
    public const float CHAR_TEX_Y_OFFSET = -96.0f;

    /// <summary>
    /// Focused sprites draw at depth 5 (icon 6), unfocused ones at 2 (icon 3), so a speaking role
    /// covers the others.
    /// </summary>
    public const int FOCUS_DEPTH = 5;
    public const int NONE_FOCUS_DEPTH = 2;

    public const int DEFAULT_SHADOW_HEIGHT = 60;

    public UITexture m_RoleSprite; // 角色圖
    public UISprite m_EmotionSprite; // 感情圖示
    public UISprite m_ShadowSprite; // 陰影

    protected TShake m_Shake;
    protected string m_ID;
    protected string m_RoleName;

    /// <summary>
    /// Off-screen X distance, filled in by LoadRoleFinish; it stays zero until the role has loaded,
    /// so off-screen motions start or end at centre before then.
    /// </summary>
    protected Vector3 m_OutPositionOffset = Vector3.zero;
    protected Vector3 m_EmotionOffset = Vector3.zero;

    /// <summary>
    /// NONE means off stage or idle. FADE_IN is kept after the fade-in finishes, so it also means
    /// "on stage". FADE_OUT lasts until FadeOutFinish.
    /// </summary>
    protected FADE_TYPE e_FadeType; // 狀態
    protected bool m_IsReady;

    /// <summary>
    /// Callbacks queued by FadeIn and FadeOut; overlapping calls chain into this one delegate, and
    /// the next finish handler runs them all once.
    /// </summary>
    protected event System.Action m_Callback;

    public string ID { get { return m_ID; } }
    public string RoleName { get { return m_RoleName; } }
    public FADE_TYPE FadeType { get { return e_FadeType; } }
    public bool IsReady { get { return m_IsReady; } }

    private void Awake()
    {
        m_Shake = GetComponent<TShake>();

        // A zero scale hides the emotion icon until EmotionOn grows it.
        m_EmotionSprite.transform.localScale = Vector3.zero;
        m_RoleSprite.alpha = 0.0f;

        OffFocus();
    }

    private void Start()
    {
        // Starts the role at the off-screen offset; LoadRoleFinish later replaces this with the
        // offset plus the height offset.
        transform.localPosition = m_OutPositionOffset;
    }

    private void OnDestroy()
    {
        m_RoleSprite = null;
        m_EmotionSprite = null;
        m_ShadowSprite = null;
    }

    public void BuildRole(string iID)
    {
        // When the ID has no role data, no load starts and IsReady stays false.
        m_ID = iID;

        TScenarioRoleDataCenter.TScenarioRoleData rData = TScenarioRoleDataCenter.Instance.GetData(iID);

        if (rData != null)
        {
            TPrefabLoader.LoadPrefab(rData.DataID, "Monster", LoadRoleFinish, "load role", false);
            m_RoleName = rData.Name;
        }

        m_IsReady = false;
    }

    protected void LoadRoleFinish(GameObject iObj)
    {
        // A failed load still raises IsReady, so code waiting on it is not blocked, but the sprite
        // keeps no texture.
        if (iObj == null)
        {
            Resources.UnloadUnusedAssets();
            m_IsReady = true;
            return;
        }

        // Only a child named exactly "RoleSprite" carrying a tk2dSpriteFromTexture supplies the
        // texture; otherwise the role is marked ready without one.
        Transform rSprite = TCoreTools.GetChildByEquals(iObj.transform, "RoleSprite");

        if (rSprite != null)
        {
            tk2dSpriteFromTexture rTKSprite = rSprite.GetComponent<tk2dSpriteFromTexture>();

            if (rTKSprite != null)
            {
                m_RoleSprite.mainTexture = rTKSprite.texture;
                m_RoleSprite.MakePixelPerfect();

                // Half of the wider of the screen and the target width, plus half the sprite
                // width, puts the sprite just past the edge: screen 1280, target 960, sprite 400
                // gives x = (1280 + 400) * 0.5 = 840.
                m_OutPositionOffset = new Vector3((Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) + m_RoleSprite.width) * 0.5f, 0.0f, 0.0f);

                // Resets to off stage so the next FadeIn passes its state check.
                e_FadeType = FADE_TYPE.NONE;

                transform.localPosition = m_OutPositionOffset + s_DefaultHeightPos;
                m_RoleSprite.color = Color.white;
                m_RoleSprite.alpha = 0.0f;

                m_EmotionOffset = new Vector3(0.0f, EMOTION_Y_OFFSET, 0.0f);
                m_EmotionSprite.transform.localPosition = m_EmotionOffset;

                // The shadow matches the portrait's width at a fixed height of 60.
                m_ShadowSprite.width = m_RoleSprite.width;
                m_ShadowSprite.height = DEFAULT_SHADOW_HEIGHT;
            }
        }

        Resources.UnloadUnusedAssets();

        m_IsReady = true;
    }

    public void OnFocus()
    {
        // Both sprites are nulled in OnDestroy, so this guard covers late calls on a destroyed
        // role.
        if (m_RoleSprite == null || m_EmotionSprite == null)
            return;

        TCoreTools.ColorTo(m_RoleSprite, Color.white, 0.25f, EaseType.EaseOutSine, 0, 1, true);
        m_RoleSprite.depth = FOCUS_DEPTH;

        TCoreTools.ColorTo(m_EmotionSprite, Color.white, 0.25f, EaseType.EaseOutSine, 0, 1, true);
        m_EmotionSprite.depth = FOCUS_DEPTH + 1;
    }

    public void OffFocus() // 比較遠的地方，顏色灰一點
    {
        if (m_RoleSprite == null || m_EmotionSprite == null)
            return;

        // The grey target colour has alpha 1, so tinting a role whose alpha is 0 could make it
        // visible; this check keeps a hidden role untouched.
        if (m_RoleSprite.alpha == 0)
            return;

        TCoreTools.ColorTo(m_RoleSprite, Color.gray, 0.25f, EaseType.EaseOutSine, 0, 1, true);
        m_RoleSprite.depth = NONE_FOCUS_DEPTH;

        TCoreTools.ColorTo(m_EmotionSprite, Color.gray, 0.25f, EaseType.EaseOutSine, 0, 1, true);
        m_EmotionSprite.depth = NONE_FOCUS_DEPTH + 1;
    }

    public void FadeIn(MOTION_TYPE iMotion, SPEED_TYPE iSpeed, POSITION_TYPE iPosition, Color iSrc, Color iTar, System.Action iCallback)
    {
        // A role already on stage or fading may only be moved with TOPOSITION; any other FadeIn
        // runs its callback at once and changes nothing.
        if (e_FadeType != FADE_TYPE.NONE && iMotion != MOTION_TYPE.TOPOSITION)
        {
            if (iCallback != null)
                iCallback();

            return;
        }

        e_FadeType = FADE_TYPE.FADE_IN;

        // SLOW, MIDDLE and FAST give 2, 1 and 0.5 seconds. IMMEDIATELY uses a fixed 0.15 s, and
        // every OUTSIDE target uses 0.1 s.
        float rTime = GetTime(iSpeed);

        switch (iMotion)
        {
        case MOTION_TYPE.IMMEDIATELY:
            {
                switch (iPosition)
                {
                case POSITION_TYPE.LEFT:
                    ShowMove(-s_PositionOffset + s_DefaultHeightPos, 0.15f, -s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.CENTER:
                    ShowMove(s_DefaultHeightPos, 0.15f, s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.RIGHT:
                    ShowMove(s_PositionOffset + s_DefaultHeightPos, 0.15f, s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                // Fading in "to outside" jumps the role off screen and sets the state back to NONE
                // right away, so it counts as off stage while its tween runs.
                case POSITION_TYPE.OUTSIDE:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, 0.1f, m_OutPositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    e_FadeType = FADE_TYPE.NONE;
                    break;
                }
            }
            break;

        case MOTION_TYPE.ONPOSITION:
            {

                switch (iPosition)
                {
                case POSITION_TYPE.LEFT:
                    ShowMove(-s_PositionOffset + s_DefaultHeightPos, rTime, -s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.CENTER:
                    ShowMove(s_DefaultHeightPos, rTime, s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.RIGHT:
                    ShowMove(s_PositionOffset + s_DefaultHeightPos, rTime, s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.OUTSIDE:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, 0.1f, m_OutPositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    e_FadeType = FADE_TYPE.NONE;
                    break;
                }
            }
            break;

        case MOTION_TYPE.LEFTTORIGHT:
            {
                switch (iPosition)
                {
                case POSITION_TYPE.LEFT:
                    // Left-to-right entries start mirrored off the left edge, e.g. x = -840, and
                    // slide to the slot; right-to-left entries below start at +840.
                    ShowMove(-m_OutPositionOffset + s_DefaultHeightPos, rTime, -s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.CENTER:
                    ShowMove(-m_OutPositionOffset + s_DefaultHeightPos, rTime, s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.RIGHT:
                    ShowMove(-m_OutPositionOffset + s_DefaultHeightPos, rTime, s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.OUTSIDE:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, 0.1f, m_OutPositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    e_FadeType = FADE_TYPE.NONE;
                    break;
                }
            }
            break;

        case MOTION_TYPE.RIGHTTOLEFT:
            {
                switch (iPosition)
                {
                case POSITION_TYPE.LEFT:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, rTime, -s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.CENTER:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, rTime, s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.RIGHT:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, rTime, s_PositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    break;

                case POSITION_TYPE.OUTSIDE:
                    ShowMove(m_OutPositionOffset + s_DefaultHeightPos, 0.1f, m_OutPositionOffset + s_DefaultHeightPos, iSrc, iTar);
                    e_FadeType = FADE_TYPE.NONE;
                    break;
                }
            }
            break;

        case MOTION_TYPE.TOPOSITION:
            {
                // Forcing the start alpha to 1 keeps an on-stage role from blinking transparent
                // while it moves to a new slot.
                Color rSrc = iSrc;
                rSrc.a = 1;

                switch (iPosition)
                {
                case POSITION_TYPE.LEFT:
                    // The current position already holds the Y offset, so the start point is
                    // where the role stands.
                    ShowMove(transform.localPosition, rTime, -s_PositionOffset + s_DefaultHeightPos, rSrc, iTar);
                    break;

                case POSITION_TYPE.CENTER:
                    ShowMove(transform.localPosition, rTime, s_DefaultHeightPos, rSrc, iTar);
                    break;

                case POSITION_TYPE.RIGHT:
                    ShowMove(transform.localPosition, rTime, s_PositionOffset + s_DefaultHeightPos, rSrc, iTar);
                    break;

                case POSITION_TYPE.OUTSIDE:
                    ShowMove(transform.localPosition, 0.1f, m_OutPositionOffset + s_DefaultHeightPos, rSrc, iTar);
                    e_FadeType = FADE_TYPE.NONE;
                    break;
                }
            }
            break;
        }

        // Added after the tweens start; FadeInFinish runs it when the colour tween finishes,
        // including the OUTSIDE case whose state is already NONE.
        if (iCallback != null)
            m_Callback += iCallback;
    }

    protected float GetTime(SPEED_TYPE iSpeed)
    {
        switch (iSpeed)
        {
        case SPEED_TYPE.SLOW:
            return 2.0f;

        case SPEED_TYPE.MIDDLE:
            return 1.0f;

        case SPEED_TYPE.FAST:
            return 0.5f;
        }

        // Any other value, such as MAX, gives 0 seconds.
        return 0.0f;
    }

    protected void ShowMove(Vector3 iStart, float iTime, Vector3 iEnd, Color iSrc, Color iTar)
    {
        // The start position and colour are set at once so the tweens always run from a known
        // state.
        transform.localPosition = iStart;

        m_RoleSprite.color = iSrc;

        // FadeInFinish is given only to the colour tween, so the queued callbacks follow the
        // colour fade, not the move or shadow tween.
        TCoreTools.ColorTo(m_RoleSprite, iTar, iTime, EaseType.EaseOutSine, 0, 1, true, FadeInFinish);

        // The shadow fades to the target colour's alpha over the same time, so it appears and
        // disappears with the portrait.
        TCoreTools.BlendingTo(m_ShadowSprite, "alpha", iTar.a, iTime, EaseType.EaseOutSine, 0, 1, true, null);

        // No move tween is started when start and end match, so IMMEDIATELY and ONPOSITION only
        // fade in place.
        if ((iEnd - iStart).magnitude > 0)
        {
            TCoreTools.LocalPositionTo(transform, iEnd, iTime, EaseType.EaseOutSine, 0, 1, true, null);
        }
    }

    protected void ShowOff(float iTime, Vector3 iEnd)
    {
        TCoreTools.BlendingToZero(m_RoleSprite, "alpha", iTime, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);

        TCoreTools.BlendingToZero(m_ShadowSprite, "alpha", iTime, EaseType.EaseOutSine, 0, 1, true, null);

        // A zero end vector means "stay put", so a destination exactly at the origin would not be
        // moved to.
        if (iEnd.magnitude > 0)
        {
            TCoreTools.LocalPositionTo(transform, iEnd, iTime, EaseType.EaseOutSine, 0, 1, true, null);
        }
    }

    protected void FadeInFinish()
    {
        // need to callback to manager.
        if (m_Callback != null)
        {
            // Cleared after running so each queued callback fires once.
            m_Callback();
            m_Callback = null;
        }
    }

    public void FadeOut(MOTION_TYPE iMotion, SPEED_TYPE iSpeed, POSITION_TYPE iPosition, System.Action iCallback)
    {
        // Only a role that is fading in or fully in can fade out. A second FadeOut while one is
        // running is ignored, but its callback still runs at once.
        if (e_FadeType != FADE_TYPE.FADE_IN)
        {
            if (iCallback != null)
                iCallback();

            return;
        }

        // The state is set before the tweens so repeated calls during this fade take the
        // early-return path.
        e_FadeType = FADE_TYPE.FADE_OUT;

        float rTime = GetTime(iSpeed);

        // TOPOSITION fades out in place, the same as ONPOSITION.
        switch (iMotion)
        {
        case MOTION_TYPE.IMMEDIATELY:
            {
                ShowOff(0.15f, Vector3.zero);
            }
            break;

        case MOTION_TYPE.TOPOSITION:
        case MOTION_TYPE.ONPOSITION:
            {
                ShowOff(rTime, Vector3.zero);
            }
            break;

        case MOTION_TYPE.LEFTTORIGHT:
            {
                // A left-to-right exit leaves past the right edge, and a right-to-left exit below
                // leaves past the left edge.
                ShowOff(rTime, m_OutPositionOffset + s_DefaultHeightPos);
            }
            break;

        case MOTION_TYPE.RIGHTTOLEFT:
            {
                ShowOff(rTime, -m_OutPositionOffset + s_DefaultHeightPos);
            }
            break;
        }

        if (iCallback != null)
            m_Callback += iCallback;
    }

    protected void FadeOutFinish()
    {
        // need to callback to manager.
        if (m_Callback != null)
        {
            // Callbacks run while the state is still FADE_OUT; a callback that calls FadeIn at
            // once would take its early-return path.
            m_Callback();
            m_Callback = null;
        }

        // Back to NONE, so the next FadeIn may start.
        e_FadeType = FADE_TYPE.NONE;
    }

    public void EmotionOn(EMOTION_TYPE iEmotion)
    {
        UISpriteAnimation rSA = m_EmotionSprite.GetComponent<UISpriteAnimation>();
        rSA.enabled = true;
        rSA.loop = true;

        // An unlisted value such as MAX leaves the sprite name empty and keeps the previous
        // prefix.
        string rName = string.Empty;

        switch (iEmotion)
        {
        case EMOTION_TYPE.SMILE:
        // LAUGH shares the SMILE frames.
        case EMOTION_TYPE.LAUGH:
            rName = "SMILE01";
            rSA.namePrefix = "SMILE";
            break;

        case EMOTION_TYPE.FRUSTRATED:
            rName = "FRUSTRATED01";
            rSA.namePrefix = "FRUSTRATED";
            break;

        case EMOTION_TYPE.CRY:
            rName = "CRY01";
            rSA.namePrefix = "CRY";
            break;

        case EMOTION_TYPE.ANGRY:
            rName = "ANGRY01";
            rSA.namePrefix = "ANGRY";
            break;

        case EMOTION_TYPE.SHY:
            rName = "SHY01";
            rSA.namePrefix = "SHY";
            break;

        case EMOTION_TYPE.SURPRISE:
            rName = "SURPRISE01";
            rSA.namePrefix = "SURPRISE";
            break;

        case EMOTION_TYPE.ORZ:
            rName = "ORZ01";
            rSA.namePrefix = "ORZ";
            break;
        }

        m_EmotionSprite.spriteName = rName;
        m_EmotionSprite.MakePixelPerfect();

        // The icon sits at the top of the portrait: sprite height 400 gives y = 20 + 400 - 96 =
        // 324.
        m_EmotionSprite.transform.localPosition = m_EmotionOffset + new Vector3(0.0f, m_RoleSprite.height + CHAR_TEX_Y_OFFSET, 0.0f);

        // Killing earlier tweens stops a running shrink from EmotionOff from fighting this pop-in,
        // and the scale is reset to zero so it always grows from nothing.
        HOTween.Kill(m_EmotionSprite.transform);
        m_EmotionSprite.transform.localScale = Vector3.zero;

        TCoreTools.LocalScaleTo(m_EmotionSprite.transform, Vector3.one, 0.25f, EaseType.EaseInOutBounce, 0, 1, true);
    }

    public void EmotionOff()
    {
        UISpriteAnimation rSA = m_EmotionSprite.GetComponent<UISpriteAnimation>();
        // Stops the frame cycling before the icon shrinks away.
        rSA.enabled = false;

        HOTween.Kill(m_EmotionSprite.transform);

        TCoreTools.LocalScaleTo(m_EmotionSprite.transform, Vector3.zero, 0.25f, EaseType.EaseOutSine, 0, 1, true);
    }

    public void Shake(TShake.SHAKE_TYPE iShakeType, TShake.SHAKETIME_TYPE iTimeType, TShake.SHAKERANGE_TYPE iRangeType)
    {
        // Shaking needs a TShake component on this object; without one, Shake and ShakeStop do
        // nothing.
        if (m_Shake == null)
            return;

        m_Shake.Shake(iShakeType, iTimeType, iRangeType);
    }

    public void ShakeStop()
    {
        if (m_Shake == null)
            return;

        m_Shake.Stop();
    }

    public void PlayFX(int iIndex, int iMode)
    {
        Vector2 rPos = Vector2.zero;
        // Converts local position to 0..1 screen fractions with the centre at 0.5: x = -200 and
        // target width 960 give -200 / 960 + 0.5 ≈ 0.29.
        rPos.x = transform.localPosition.x / TSystem.Instance.m_TargetResolution.x + 0.5f;
        // Y is taken a quarter of the sprite height below the role's origin: y = -150, height 400,
        // target height 640 give (-150 - 100) / 640 + 0.5 ≈ 0.11.
        rPos.y = (transform.localPosition.y - m_RoleSprite.height * 0.25f) / TSystem.Instance.m_TargetResolution.y + 0.5f;
        TScenarioEffect.Instance.PlayFX(iIndex, rPos, m_ID, iMode);
    }
}
