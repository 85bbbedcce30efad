/*
 * Shows and removes the on-tile visuals of one symbol's status effect: hot melt, freeze, vine,
 * crystallize, corrosion, bomb and boost. OpenSymbolStatus records the type and hands off to a
 * per-type opener, and CloseSymbolStatus hands off to a per-type closer. Openers and closers read
 * the public count m_RemoveStatusNum to pick a sprite stage, a vine layer, a bar width or a pulse
 * speed. This class never lowers that count; it only resets it to zero. Most closers start a fade
 * whose completion callback restores sprite defaults and calls ReSetSymbolStatus. While m_IsShake
 * is set, Update jitters the vine layer being removed.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

public class TSymbolStatus : MonoBehaviour 
{
    /// <summary>
    /// Crystallize stage sprites. The suffix rises as m_RemoveStatusNum falls: a count of 5 shows
    /// Crystallize1 and a count of 1 shows Crystallize5.
    /// </summary>
    private const string m_Crystallize1 = "SymbolStatusCrystallize1";
    private const string m_Crystallize2 = "SymbolStatusCrystallize2";
    private const string m_Crystallize3 = "SymbolStatusCrystallize3";
    private const string m_Crystallize4 = "SymbolStatusCrystallize4";
    private const string m_Crystallize5 = "SymbolStatusCrystallize5";
    /// <summary>
    /// Freeze stage sprites. A count of 3 shows Freeze1 and a count of 1 shows Freeze3.
    /// </summary>
    private const string m_Freeze1 = "SymbolStatusFreeze1";
    private const string m_Freeze2 = "SymbolStatusFreeze2";
    private const string m_Freeze3 = "SymbolStatusFreeze3";

    /// <summary>
    /// The symbol's local position. ViewPortPosition adds the T2048 instance's local position to it
    /// before placing battle effects.
    /// </summary>
    public Vector3 m_Position;
    /// <summary>
    /// Remaining count that every opener and closer switches on. In this class it is written only
    /// by ReSetSymbolStatus, which sets it to 0.
    /// </summary>
    public int m_RemoveStatusNum;
    protected int m_StartRemoveStatusNum;

    public UISprite m_HotMeltObj;
    public UISprite m_HotMelt;

    public GameObject m_VineObj;
    public UISprite m_Vine1;
    public UISprite m_Vine2;
    public UISprite m_Vine3;
    public UISprite m_Corrosion;
    public UISprite m_Crystallize;
    public UISprite m_CrystallizeClone;
    public UISprite m_Freeze;
    public UISprite m_PowerDownObj;
    public UISprite m_PowerDown;
    public UISprite m_PowerDownLight;
    public UISprite m_PowerUPObj;
    public UISprite m_PowerUP;
    public UISprite m_PowerUpLight;

    /// <summary>
    /// Set together with m_VineIsShake in CloseVineStatus and cleared in CloseVineStatusFinish.
    /// While it is true, Update moves m_VineIsShake every frame.
    /// </summary>
    protected bool m_IsShake;
    protected UISprite m_VineIsShake;
    /// <summary>
    /// Effect object returned by SymbolStatusPoison. A non-null value means the effect already
    /// exists, so OpenCorrosionStatus will not spawn a second one.
    /// </summary>
    protected GameObject m_Poison;
    
    /// <summary>
    /// Type last passed to OpenSymbolStatus. ReSetSymbolStatus sets it back to NONE.
    /// </summary>
    public TGlobalEnum.SYMBOL_STATUS_TYPE m_SymbolStatusType;

    /// <summary>
    /// Each frame places the shaking vine at a fresh random offset in [-5, 5] on X and Y, measured
    /// from zero rather than from its last position. The vine therefore jitters around its origin
    /// instead of drifting away, and Z stays at 0.
    /// </summary>
    void Update()
    {
        if( m_IsShake )
        {
            float X = UnityEngine.Random.Range(-5f, 5f);
            float Y = UnityEngine.Random.Range(-5f, 5f);
            m_VineIsShake.transform.localPosition = Vector3.zero + new Vector3(X, Y, 0);
        }

    }

    /// <summary>
    /// Stores the type before dispatching, so passing NONE records NONE and then resets. A type
    /// with no case here is stored but opens nothing.
    /// </summary>
    public void OpenSymbolStatus(TGlobalEnum.SYMBOL_STATUS_TYPE iSymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE)
    {
        m_SymbolStatusType = iSymbolStatusType;
        switch (iSymbolStatusType)
        {
            case TGlobalEnum.SYMBOL_STATUS_TYPE.NONE:
                {
                    ReSetSymbolStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT:
                {
                    OpenHotMeltStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE:
                {
                    OpenFreezeStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.VINE:
                {
                    OpenVineStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE:
                {
                    OpenCrystallizeStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION:
                {
                    OpenCorrosionStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB:
                {
                    OpenBombStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST:
                {
                    OpenBoostStatus();
                    break;
                }
        }
    }

    /// <summary>
    /// Does not change m_SymbolStatusType itself. It is cleared only when a finisher reaches
    /// ReSetSymbolStatus. NONE resets the data at once without touching any sprite.
    /// </summary>
    public void CloseSymbolStatus(TGlobalEnum.SYMBOL_STATUS_TYPE iSymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE)
    {
        switch (iSymbolStatusType)
        {
            case TGlobalEnum.SYMBOL_STATUS_TYPE.NONE:
                {
                    ReSetSymbolStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT:
                {
                    CloseHotMeltStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE:
                {
                    CloseFreezeStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.VINE:
                {
                    CloseVineStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE:
                {
                    ColseCrystallizeStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION:
                {
                    CloseCorrosionStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB:
                {
                    CloseBombStatus();
                    break;
                }
            case TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST:
                {
                    CloseBoostStatus();
                    break;
                }
        }
    }

    /// <summary>
    /// Clears data only: no sprite is hidden and m_Poison is dropped without being destroyed.
    /// CloseCorrosionStatusFinish therefore destroys the poison effect before it calls this.
    /// </summary>
    public void ReSetSymbolStatus()
    {
        m_SymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE;
        m_RemoveStatusNum = 0;
        m_StartRemoveStatusNum = 0;
        m_Poison = null;
    }

    /// <summary>
    /// Turns the symbol position into a 0..1-style viewport point. The board offset is added, each
    /// axis is divided by half the target resolution, and the result goes through
    /// TCoreTools.PlusMinusOneToZeroOne. Example: a target width of 640 with a summed x of 160
    /// gives 160 / 320 = 0.5 before the mapping. Z is forced to 0.
    /// </summary>
    private Vector3 ViewPortPosition()
    {
        Vector3 lPosition = m_Position + T2048.Instance.transform.localPosition;
        lPosition = new Vector3(lPosition.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), lPosition.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0);
        lPosition.x = TCoreTools.PlusMinusOneToZeroOne(lPosition.x);
        lPosition.y = TCoreTools.PlusMinusOneToZeroOne(lPosition.y);
        return lPosition;
    }

    /// <summary>
    /// Plays the start effect, then resets both sprites to white before activating them. It then
    /// tweens the inner sprite's alpha toward 0.75 over 2 s with a loop argument of -1. That tween
    /// is stopped explicitly by HOTween.Kill in CloseHotMeltStatus.
    /// </summary>
    protected void OpenHotMeltStatus()
    {
        TBattleEffectManager.Instance.StatusEffect(TBattleEffectManager.Instance.m_HotMeltStart, ViewPortPosition());
        m_HotMeltObj.color = Color.white;
        m_HotMelt.color = Color.white;
        m_HotMeltObj.gameObject.SetActive(true);
        TCoreTools.BlendingTo(m_HotMelt, "alpha", 0.75f, 2f, EaseType.EaseOutSine, 0, -1);

    }

    /// <summary>
    /// Kills the inner pulse first so it stops writing alpha while the outer sprite fades to zero.
    /// CloseHotMeltStatusFinish runs when the fade completes.
    /// </summary>
    public void CloseHotMeltStatus()
    {
        HOTween.Kill(m_HotMelt);
        TCoreTools.BlendingToZero(m_HotMeltObj, "alpha", TGlobal.s_MOVEBLENDINGTIME, EaseType.EaseOutSine, 0.0f, 1, true, CloseHotMeltStatusFinish);
    }

    /// <summary>
    /// Puts the sprites back into the state OpenHotMeltStatus starts from: the outer sprite hidden
    /// at alpha 1 and the inner sprite at alpha 0. It then clears the status data.
    /// </summary>
    private void CloseHotMeltStatusFinish()
    {
        m_HotMeltObj.gameObject.SetActive(false);
        HOTween.Kill(m_HotMeltObj);
        m_HotMeltObj.color = Color.white;
        m_HotMelt.color = Color.white;
        m_HotMeltObj.alpha = 1f;
        m_HotMelt.alpha = 0f;
        ReSetSymbolStatus();
    }

    /// <summary>
    /// Picks the freeze stage from the count: 3 shows Freeze1, 2 shows Freeze2 and 1 shows Freeze3.
    /// Any other value keeps the current sprite name. The sprite starts at alpha 0 and fades to 1
    /// over 1 s.
    /// </summary>
    protected void OpenFreezeStatus()
    {
        TBattleEffectManager.Instance.StatusEffect(TBattleEffectManager.Instance.m_FreezeStart, ViewPortPosition());
        m_Freeze.gameObject.SetActive(true);
        m_Freeze.alpha = 0f;
        if (m_RemoveStatusNum >= 0)
        {
            switch( m_RemoveStatusNum)
            {
                case 3:
                    {
                        m_Freeze.spriteName = m_Freeze1;
                        break;
                    }
                case 2:
                    {
                        m_Freeze.spriteName = m_Freeze2;
                        break;
                    }
                case 1:
                    {

                        m_Freeze.spriteName = m_Freeze3;
                        break;
                    }
            }
        }
        TCoreTools.BlendingToOne(m_Freeze, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
    }

    /// <summary>
    /// Every call with a count of 0 or more plays the break effect and sound and steps the sprite:
    /// 2 shows Freeze2 and any other value shows Freeze3. Example: open at 3 (Freeze1), close at 2
    /// (Freeze2), close at 1 (Freeze3), close at 0 (hidden and reset). A negative count does
    /// nothing.
    /// </summary>
    public void CloseFreezeStatus()
    {
        if (m_RemoveStatusNum >= 0)
        {
            TBattleEffectManager.Instance.StatusEffect(TBattleEffectManager.Instance.m_IceBreak, ViewPortPosition());
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02051.ToString());
            if (m_RemoveStatusNum == 2)
            {
                m_Freeze.spriteName = m_Freeze2;
            }
            else
            {
                m_Freeze.spriteName = m_Freeze3;
            }
            CloseFreezeStatusFinish();
        }
    }

    /// <summary>
    /// Called directly rather than from a tween. It hides the freeze only when the count has
    /// reached 0, and sets the sprite back to Freeze1 so the next open starts at the first stage.
    /// </summary>
    private void CloseFreezeStatusFinish()
    {
        if (m_RemoveStatusNum == 0)
        {
            m_Freeze.gameObject.SetActive(false);
            m_Freeze.spriteName = m_Freeze1;
            m_Freeze.color = Color.white;
            ReSetSymbolStatus();
        }
    }

    /// <summary>
    /// Activates all three layers, then the switch turns off the layers above the count. Count 3
    /// fades in all three, 2 fades in two layers and 1 fades in only the first. A count of 0 or
    /// above 3 leaves all three active with no fade.
    /// </summary>
    protected void OpenVineStatus()
    {
        m_VineObj.SetActive(true);
        m_Vine1.gameObject.SetActive(true);
        m_Vine2.gameObject.SetActive(true);
        m_Vine3.gameObject.SetActive(true);
        if (m_RemoveStatusNum >= 0)
        {
            switch (m_RemoveStatusNum)
            {
                case 3:
                    {
                        TCoreTools.BlendingToOne(m_Vine1, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
                        TCoreTools.BlendingToOne(m_Vine2, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
                        TCoreTools.BlendingToOne(m_Vine3, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 2:
                    {
                        TCoreTools.BlendingToOne(m_Vine1, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
                        TCoreTools.BlendingToOne(m_Vine2, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
                        m_Vine3.gameObject.SetActive(false);
                        break;
                    }
                case 1:
                    {
                        TCoreTools.BlendingToOne(m_Vine1, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
                        m_Vine2.gameObject.SetActive(false);
                        m_Vine3.gameObject.SetActive(false);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// The count after removal picks the layer to drop: 2 removes the third vine, 1 the second and
    /// 0 the first. That layer shakes while it fades out over 1 s. The sound plays for any count of
    /// 0 or more, even one that matches no case, such as 3.
    /// </summary>
    public void CloseVineStatus()
    {
        if (m_RemoveStatusNum >= 0)
        {
            switch (m_RemoveStatusNum)
            {
                case 2:
                    {
                        m_VineIsShake = m_Vine3;
                        m_IsShake = true;
                        TCoreTools.BlendingToZero(m_Vine3, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true, CloseVineStatusFinish);
                        break;
                    }
                case 1:
                    {
                        m_VineIsShake = m_Vine2;
                        m_IsShake = true;
                        TCoreTools.BlendingToZero(m_Vine2, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true, CloseVineStatusFinish);
                        break;
                    }
                case 0:
                    {
                        m_VineIsShake = m_Vine1;
                        m_IsShake = true;
                        TCoreTools.BlendingToZero(m_Vine1, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true, CloseVineStatusFinish);
                        break;
                    }
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02048.ToString());
        }
    }

    /// <summary>
    /// Stops the shake and recenters the layer. The count is read when the fade completes, so
    /// changing it during the 1 s fade changes which branch runs. Counts 2 and 1 hide one layer
    /// each. Any other count tears down the whole vine: tweens are killed, colors set to white and
    /// alphas to 0 so the next open fades in from nothing, and the status data is cleared.
    /// </summary>
    protected void CloseVineStatusFinish()
    {
        m_IsShake = false;
        m_VineIsShake.transform.localPosition = Vector3.zero;
        if (m_RemoveStatusNum == 2)
        {
            m_Vine3.gameObject.SetActive(false);
        }
        else if (m_RemoveStatusNum == 1)
        {
            m_Vine2.gameObject.SetActive(false);
        }
        else
        {
            m_Vine1.gameObject.SetActive(false);
            HOTween.Kill(m_Vine1);
            HOTween.Kill(m_Vine2);
            HOTween.Kill(m_Vine3);
            m_VineObj.SetActive(false);

            m_Vine1.color = Color.white;
            m_Vine2.color = Color.white;
            m_Vine3.color = Color.white;

            m_Vine1.alpha = 0;
            m_Vine2.alpha = 0;
            m_Vine3.alpha = 0;
            ReSetSymbolStatus();
        }
    }

    /// <summary>
    /// Maps the count to a stage, from 5 (Crystallize1) down to 1 (Crystallize5). The sprite starts
    /// at alpha 0 and fades to 1 over 1 s.
    /// </summary>
    protected void OpenCrystallizeStatus()
    {
        m_Crystallize.gameObject.SetActive(true);
        m_Crystallize.alpha = 0f;
        if (m_RemoveStatusNum >= 0)
        {
            switch (m_RemoveStatusNum)
            {
                case 5:
                    {
                        m_Crystallize.spriteName = m_Crystallize1;
                        break;
                    }
                case 4:
                    {
                        m_Crystallize.spriteName = m_Crystallize2;
                        break;
                    }
                case 3:
                    {
                        m_Crystallize.spriteName = m_Crystallize3;
                        break;
                    }
                case 2:
                    {
                        m_Crystallize.spriteName = m_Crystallize4;
                        break;
                    }
                case 1:
                    {

                        m_Crystallize.spriteName = m_Crystallize5;
                        break;
                    }
            }
        }

        TCoreTools.BlendingToOne(m_Crystallize, "alpha", 1f, EaseType.EaseOutSine, 0.0f, 1, true);
    }

    /// <summary>
    /// Cross-fades between stages. The clone shows the previous stage at full alpha over the main
    /// sprite, which has already switched to the new stage, and then the clone fades out. Example:
    /// at a count of 3 the clone shows Crystallize2 and the main sprite shows Crystallize3. At 0
    /// both show Crystallize5. A count above 4 shows the clone with whatever sprite it last had.
    /// </summary>
    public void ColseCrystallizeStatus()
    {
        if (m_RemoveStatusNum >= 0)
        {
            m_CrystallizeClone.gameObject.SetActive(true);
            m_CrystallizeClone.color = Color.white;
            m_CrystallizeClone.alpha = 1f;

            switch (m_RemoveStatusNum)
            {
                case 4:
                    {
                        m_CrystallizeClone.spriteName = m_Crystallize1;
                        m_Crystallize.spriteName = m_Crystallize2;
                        break;
                    }
                case 3:
                    {
                        m_CrystallizeClone.spriteName = m_Crystallize2;
                        m_Crystallize.spriteName = m_Crystallize3;
                        break;
                    }
                case 2:
                    {
                        m_CrystallizeClone.spriteName = m_Crystallize3;
                        m_Crystallize.spriteName = m_Crystallize4;
                        break;
                    }
                case 1:
                    {
                        m_CrystallizeClone.spriteName = m_Crystallize4;
                        m_Crystallize.spriteName = m_Crystallize5;
                        break;
                    }
                case 0:
                    {
                        m_CrystallizeClone.spriteName = m_Crystallize5;
                        m_Crystallize.spriteName = m_Crystallize5;
                        break;
                    }
            }
            // Fades the clone out over 0.75 s. Both CloseCrystallizeClone and
            // ColseCrystallizeStatusFinish are handed to the tween as callbacks.
            TCoreTools.BlendingToZero(m_CrystallizeClone, "alpha", 0.75f, EaseType.EaseOutSine, 0.0f, 1, true, CloseCrystallizeClone, ColseCrystallizeStatusFinish);
        }
    }

    protected void CloseCrystallizeClone()
    {
        m_CrystallizeClone.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the crystallize and resets both sprites to the first stage only when the count is 0.
    /// It sets s_IsSymbolStatusUseFinish on every close step, not only the last one.
    /// </summary>
    protected void ColseCrystallizeStatusFinish()
    {
        if (m_RemoveStatusNum == 0)
        {
            m_Crystallize.gameObject.SetActive(false);
            m_Crystallize.spriteName = m_Crystallize1;
            m_CrystallizeClone.spriteName = m_Crystallize1;
            ReSetSymbolStatus();
        }
        TBattleParameter.s_IsSymbolStatusUseFinish = true;
    }

    /// <summary>
    /// Spawns a single poison effect at the symbol's viewport point. The null guard keeps repeated
    /// opens from creating more than one.
    /// </summary>
    protected void OpenCorrosionStatus()
    {
        if (m_Poison == null)
        {
            m_Poison = TBattleEffectManager.Instance.SymbolStatusPoison(ViewPortPosition());
        }
    }

    /// <summary>
    /// Moves the existing poison effect to the current viewport point, so call it after m_Position
    /// changes. It does nothing when there is no effect.
    /// </summary>
    public void MoveCorrosionStatus()
    {
        if (m_Poison != null)
        {
            TBattleEffectManager.Instance.SymbolStatusPoisonMove(m_Poison, ViewPortPosition());
        }
    }

    public void CloseCorrosionStatus()
    {
        CloseCorrosionStatusFinish();
    }

    /// <summary>
    /// Destroys the effect before ReSetSymbolStatus runs, because the reset drops the only
    /// reference to it.
    /// </summary>
    protected void CloseCorrosionStatusFinish()
    {
        if (m_Poison != null)
        {
            Destroy(m_Poison);
        }
        ReSetSymbolStatus();
    }

    /// <summary>
    /// Fades the bomb cover in over 0.5 s, then PowerDownGridUP sets the bar and the light pulse.
    /// </summary>
    protected void OpenBombStatus()
    {
        m_PowerDownObj.gameObject.SetActive(true);
        TCoreTools.BlendingToOne(m_PowerDownObj, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, PowerDownGridUP);
    }

    /// <summary>
    /// The count sets the bar's start width and the light pulse duration. Each case grows the bar
    /// by 6 over 0.75 s: 4 goes from 2 to 8 with a 2 s pulse, 3 from 8 to 14 with 1 s, 2 from 14 to
    /// 20 with 0.5 s, 1 from 20 to 26 with 0.25 s, and 0 from 26 to 32 with 0.1 s. Any other
    /// non-negative count leaves the width alone with a 3 s pulse. A negative count plays no sound
    /// and passes 0.
    /// </summary>
    public void PowerDownGridUP()
    {
        float lTime = 0f;
        if (m_RemoveStatusNum >= 0)
        {
            switch (m_RemoveStatusNum)
            {
                case 4:
                    {
                        lTime = 2f;
                        m_PowerDown.width = 2;
                        TCoreTools.BlendingTo(m_PowerDown, "width", m_PowerDown.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 3:
                    {
                        lTime = 1f;
                        m_PowerDown.width = 8;
                        TCoreTools.BlendingTo(m_PowerDown, "width", m_PowerDown.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 2:
                    {
                        lTime = 0.5f;
                        m_PowerDown.width = 14;
                        TCoreTools.BlendingTo(m_PowerDown, "width", m_PowerDown.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 1:
                    {
                        lTime = 0.25f;
                        m_PowerDown.width = 20;
                        TCoreTools.BlendingTo(m_PowerDown, "width", m_PowerDown.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 0:
                    {
                        lTime = 0.1f;
                        m_PowerDown.width = 26;
                        TCoreTools.BlendingTo(m_PowerDown, "width", m_PowerDown.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                default:
                    {
                        lTime = 3f;
                        break;
                    }
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02050.ToString());
        }
        PowerDownLight(lTime);
    }

    /// <summary>
    /// Kills the previous pulse so pulses do not stack. It snaps alpha back to 1, then tweens
    /// toward 0.5 over iTime with a loop argument of -1.
    /// </summary>
    protected void PowerDownLight(float iTime)
    {
        HOTween.Kill(m_PowerDownLight);
        m_PowerDownLight.alpha = 1;
        TCoreTools.BlendingTo(m_PowerDownLight, "alpha", 0.5f, iTime, EaseType.EaseOutSine, 0, -1);
    }

    /// <summary>
    /// Only plays the bomb effect at the symbol's viewport point; no sprite changes here.
    /// </summary>
    public void OpenAroundBombStatus()
    {
        TBattleEffectManager.Instance.StatusEffect(TBattleEffectManager.Instance.m_BombEffect, ViewPortPosition());
    }

    /// <summary>
    /// With a count above 0, fades the cover out and CloseBombStatusFinish runs when the fade ends.
    /// At 0 or below it calls T2048.GetAroundSymbolElement instead, which leaves the cover showing
    /// and does not reset anything here.
    /// </summary>
    public void CloseBombStatus()
    {
        if (m_RemoveStatusNum > 0)
        {
            TCoreTools.BlendingToZero(m_PowerDownObj, "alpha", TGlobal.s_MOVEBLENDINGTIME, EaseType.EaseOutSine, 0.0f, 1, true, CloseBombStatusFinish);
        }
        else
        {
            T2048.Instance.GetAroundSymbolElement();
        }
    }

    /// <summary>
    /// Sets s_IsSymbolStatusUseFinish and restores the defaults: cover hidden at alpha 0 and unit
    /// scale, bar at alpha 1 and width 2, the width the count-4 case starts from.
    /// </summary>
    public void CloseBombStatusFinish()
    {
        m_PowerDownObj.gameObject.SetActive(false);
        TBattleParameter.s_IsSymbolStatusUseFinish = true;
        HOTween.Kill(m_PowerDownObj);
        m_PowerDownObj.transform.localScale = Vector3.one;
        m_PowerDownObj.color = Color.white;
        m_PowerDown.color = Color.white;
        m_PowerDownObj.alpha = 0;
        m_PowerDown.alpha = 1;
        m_PowerDown.width = 2;
        ReSetSymbolStatus();
    }

    /// <summary>
    /// Same flow as OpenBombStatus, using the boost sprites and PowerUpGridUP.
    /// </summary>
    protected void OpenBoostStatus()
    {
        m_PowerUPObj.gameObject.SetActive(true);
        TCoreTools.BlendingToOne(m_PowerUPObj, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, PowerUpGridUP);
    }

    /// <summary>
    /// Uses the same count-to-width and count-to-pulse table as PowerDownGridUP on the boost bar,
    /// for example 2 grows from 14 to 20 with a 0.5 s pulse. It plays the boost sound instead of
    /// the bomb sound.
    /// </summary>
    public void PowerUpGridUP()
    {
        float lTime = 0f;
        if (m_RemoveStatusNum >= 0)
        {
            switch (m_RemoveStatusNum)
            {
                case 4:
                    {
                        lTime = 2f;
                        m_PowerUP.width = 2;
                        TCoreTools.BlendingTo(m_PowerUP, "width", m_PowerUP.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 3:
                    {
                        lTime = 1f;
                        m_PowerUP.width = 8;
                        TCoreTools.BlendingTo(m_PowerUP, "width", m_PowerUP.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 2:
                    {
                        lTime = 0.5f;
                        m_PowerUP.width = 14;
                        TCoreTools.BlendingTo(m_PowerUP, "width", m_PowerUP.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 1:
                    {
                        lTime = 0.25f;
                        m_PowerUP.width = 20;
                        TCoreTools.BlendingTo(m_PowerUP, "width", m_PowerUP.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                case 0:
                    {
                        lTime = 0.1f;
                        m_PowerUP.width = 26;
                        TCoreTools.BlendingTo(m_PowerUP, "width", m_PowerUP.width + 6, 0.75f, EaseType.EaseOutSine, 0.0f, 1, true);
                        break;
                    }
                default:
                    {
                        lTime = 3f;
                        break;
                    }
            }
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02049.ToString());
        }
        PowerUpLight(lTime);
    }

    /// <summary>
    /// Kills the previous boost pulse and snaps alpha to 1, so a new pulse always starts from full
    /// brightness.
    /// </summary>
    protected void PowerUpLight(float iTime)
    {
        HOTween.Kill(m_PowerUpLight);
        m_PowerUpLight.alpha = 1;
        TCoreTools.BlendingTo(m_PowerUpLight, "alpha", 0.5f, iTime, EaseType.EaseOutSine, 0, -1);
    }

    /// <summary>
    /// Only plays the boost effect at the symbol's viewport point.
    /// </summary>
    public void OpenAroundBoostStatus()
    {
        TBattleEffectManager.Instance.StatusEffect(TBattleEffectManager.Instance.m_BoostEffect, ViewPortPosition());
    }

    /// <summary>
    /// With a count above 0, fades the boost cover out and CloseBoostStatusFinish runs when the
    /// fade ends. Otherwise it calls T2048.GetAroundSymbolElement and leaves the cover in place.
    /// </summary>
    public void CloseBoostStatus()
    {
        if (m_RemoveStatusNum > 0)
        {
            TCoreTools.BlendingToZero(m_PowerUPObj, "alpha", TGlobal.s_MOVEBLENDINGTIME, EaseType.EaseOutSine, 0.0f, 1, true, CloseBoostStatusFinish);
        }
        else
        {
            T2048.Instance.GetAroundSymbolElement();
        }
    }

    /// <summary>
    /// Sets s_IsSymbolStatusUseFinish and restores the boost cover and bar to the same defaults
    /// CloseBombStatusFinish uses for the bomb sprites, then clears the status data.
    /// </summary>
    public void CloseBoostStatusFinish()
    {
        m_PowerUPObj.gameObject.SetActive(false);
        TBattleParameter.s_IsSymbolStatusUseFinish = true;
        HOTween.Kill(m_PowerUPObj);
        m_PowerUPObj.transform.localScale = Vector3.one;
        m_PowerUPObj.color = Color.white;
        m_PowerUP.color = Color.white;
        m_PowerUPObj.alpha = 0;
        m_PowerUP.alpha = 1;
        m_PowerUP.width = 2;
        ReSetSymbolStatus();
    }

}
