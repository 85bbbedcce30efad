/*
 * Drives a two-state Normal/Hard toggle built on a slider whose value 0 means Hard and 1 means
 * Normal. Update cross-fades the labels and sprites from the slider value every frame. Switch
 * tweens the slider toward the other end, and SwitchFinish then flips TGlobal.s_BattleType and
 * notifies the menus. OnPress decides on release whether to snap back or to call Switch. Show
 * syncs the slider to the current mode without animation.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class THardMode : MonoBehaviour
{
    public UISlider m_Slider;//value為0代表Hard Mode反之亦然
    public UILabel m_NormalLabel;
    public UILabel m_HardLabel;
    public UISprite m_Hard;
    public UISprite m_Normal;

    private void Start()
    {
    }

    private void Update()
    {
        // The Normal widgets follow the value and the Hard widgets its complement. For example, a
        // value of 0.3 gives Normal alpha 0.3 and Hard alpha 0.7.
        m_NormalLabel.alpha = m_Slider.value;
        m_HardLabel.alpha = 1 - m_Slider.value;
        m_Hard.alpha = 1 - m_Slider.value;
        m_Normal.alpha = m_Slider.value;
    }

    public void Switch()
    {
        // While an island is open, the toggle ignores switch requests.
        if (TAdventureIslandGroup.s_IsOpenIsland)
        {
            return;
        }
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            // In Hard mode the slider sits at 0, so switching tweens it to 1 (Normal). The mode
            // itself changes only in SwitchFinish.
            TCoreTools.BlendingToOne(m_Slider, "value", 0.25f, EaseType.EaseOutSine, 0, 1, true, new TweenDelegate.TweenCallback(SwitchFinish));
        }
        else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
        {
            TCoreTools.BlendingToZero(m_Slider, "value", 0.25f, EaseType.EaseOutSine, 0, 1, true, new TweenDelegate.TweenCallback(SwitchFinish));
        }
    }

    protected void SwitchFinish()
    {
        // This runs after the tween, so s_BattleType still holds the old mode here.
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            // Sound SE01017 is played on entering Hard and stopped on leaving it.
            TAudioManager.Instance.StopSound(TGlobalEnum.SE_TYPE.SE01017.ToString());
            TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.NORMAL;
            TMainMenuUI.Instance.ToHardMode(false);
        }
        else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
        {
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01017.ToString());
            TGlobal.s_BattleType = TGlobalEnum.BATTLE_TYPE.HARD;
            TMainMenuUI.Instance.ToHardMode(true);
        }
        TAdventureUI.Instance.ChangeStageMode();
    }

    public void Show()
    {
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
        {
            TMainMenuUI.Instance.ToHardMode(true);
            m_Slider.value = 0;
        }
        else if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
        {
            TMainMenuUI.Instance.ToHardMode(false);
            m_Slider.value = 1;
        }
    }

    private void OnPress(bool iIsPress)
    {
        if (!iIsPress)
        {
            // A value of 0.5 or more means the knob was released on the Normal half. If the mode
            // is already Normal, the slider snaps back to 1. Otherwise the release counts as a
            // switch.
            if (m_Slider.value >= 0.5f)
            {
                if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
                {
                    TCoreTools.BlendingToOne(m_Slider, "value", 0.25f, EaseType.EaseOutSine);
                }
                else
                {
                    Switch();
                }
            }
            else
            {
                // A value below 0.5 means the knob was released on the Hard half. The mirror rule
                // applies: snap back to 0 if already Hard, else switch.
                if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD)
                {
                    TCoreTools.BlendingToZero(m_Slider, "value", 0.25f, EaseType.EaseOutSine);
                }
                else
                {
                    Switch();
                }
            }
        }
    }
}
