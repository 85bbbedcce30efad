/*
 * Fades in a sprite chosen by the supreme level, and fades it out. Awake keeps the base sprite
 * name. Level 1 uses the base name, while higher levels append "0" and the level, capped at 5. For
 * example, level 3 gives base+"03" and level 9 gives base+"05".
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class TSupremeUILevelUp : MonoBehaviour 
{
    public UISprite		m_Sprite;

    protected string		m_Name;

    

	private void Awake()
    {
        m_Name = m_Sprite.spriteName;
    }


    public void FadeIn()
    {
        int tLevel = TBattleParameter.s_SupremeLevel;

        if (TBattleParameter.s_SupremeLevel >= 5)
        {
            tLevel = 5;
        }

        // Levels below 1 also take the suffixed branch; level 0 gives base+"00".
        if (tLevel == 1)
        {
            m_Sprite.spriteName = m_Name;
        }
        else
        {
            m_Sprite.spriteName = m_Name + "0" + tLevel.ToString();
        }

        m_Sprite.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Sprite, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null,null,false,false);
    }

    public void FadeOut()
    {
        TCoreTools.BlendingToZero(m_Sprite, "alpha", 0.5f, EaseType.EaseOutSine, 0.0f, 1, true, null,null,false,false);
    }
}
