/*
 * Drives one filter slot, showing a sprite for a FILTER_TYPE with its name taken from
 * TGlobal.s_FilterAry. The cooldown types also switch atlas and show a number label. ChangePic
 * stores the type and sets the default atlas, then calls GetName, which both returns the sprite
 * name and, for cooldown types, changes atlas and label, so the atlas must be set before GetName
 * runs. ClosePic resets the type to MAX, which GetName maps to null.
 */
using UnityEngine;
using static TGlobalEnum;

public class TFilterListInfo : MonoBehaviour
{
    public UIAtlas m_CommonAtlas = null;
    public UIAtlas m_Common2Atlas = null;
    public UISprite m_Pic = null;
    public UILabel m_Label = null;

    /// <summary>
    /// MAX marks an empty slot; ClosePic restores it.
    /// </summary>
    public FILTER_TYPE e_Type = FILTER_TYPE.MAX;

    public void ClosePic()
    {
        e_Type = FILTER_TYPE.MAX;
        // Only the picture object is hidden; the label keeps its current active state.
        m_Pic.cachedGameObject.SetActive(false);
    }

    public void ChangePic(FILTER_TYPE ieType)
    {
        e_Type = ieType;
        m_Pic.cachedGameObject.SetActive(true);
        // Hidden first so a number left from an earlier cooldown type does not show over a plain
        // icon; GetName shows it again for cooldown types.
        m_Label.cachedGameObject.SetActive(false);

        // Default atlas for every type; GetName overrides it for CD_3, CD_6 and CD_9, so this line
        // must stay before the GetName call.
        m_Pic.atlas = m_Common2Atlas;
        m_Pic.spriteName = GetName();
    }

    protected string GetName()
    {
        // FIRE through NUMBER_128 map in order to indexes 0 to 21 of s_FilterAry.
        if (e_Type == FILTER_TYPE.FIRE)
        {
            return TGlobal.s_FilterAry[0];
        }
        else if(e_Type == FILTER_TYPE.WATER)
        {
            return TGlobal.s_FilterAry[1];
        }
        else if(e_Type == FILTER_TYPE.WOOD)
        {
            return TGlobal.s_FilterAry[2];
        }
        else if(e_Type == FILTER_TYPE.LIGHT)
        {
            return TGlobal.s_FilterAry[3];
        }
        else if(e_Type == FILTER_TYPE.DARK)
        {
            return TGlobal.s_FilterAry[4];
        }
        else if(e_Type == FILTER_TYPE.HUMAN)
        {
            return TGlobal.s_FilterAry[5];
        }
        else if(e_Type == FILTER_TYPE.ELF)
        {
            return TGlobal.s_FilterAry[6];
        }
        else if(e_Type == FILTER_TYPE.BEAST)
        {
            return TGlobal.s_FilterAry[7];
        }
        else if(e_Type == FILTER_TYPE.GOD)
        {
            return TGlobal.s_FilterAry[8];
        }
        else if(e_Type == FILTER_TYPE.DEVIL)
        {
            return TGlobal.s_FilterAry[9];
        }
        else if(e_Type == FILTER_TYPE.DRAGON)
        {
            return TGlobal.s_FilterAry[10];
        }
        else if(e_Type == FILTER_TYPE.EXP)
        {
            return TGlobal.s_FilterAry[11];
        }
        else if(e_Type == FILTER_TYPE.MONEY)
        {
            return TGlobal.s_FilterAry[12];
        }
        else if(e_Type == FILTER_TYPE.SKILLUP)
        {
            return TGlobal.s_FilterAry[13];
        }
        else if(e_Type == FILTER_TYPE.EVOLUTION)
        {
            return TGlobal.s_FilterAry[14];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_2)
        {
            return TGlobal.s_FilterAry[15];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_4)
        {
            return TGlobal.s_FilterAry[16];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_8)
        {
            return TGlobal.s_FilterAry[17];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_16)
        {
            return TGlobal.s_FilterAry[18];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_32)
        {
            return TGlobal.s_FilterAry[19];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_64)
        {
            return TGlobal.s_FilterAry[20];
        }
        else if(e_Type == FILTER_TYPE.NUMBER_128)
        {
            return TGlobal.s_FilterAry[21];
        }
        else if(e_Type == FILTER_TYPE.CD_3)
        {
            // The three cooldown types share sprite index 22 from the common atlas and differ only
            // in the label text, 3, 6 or 9.
            m_Pic.atlas = m_CommonAtlas;
            m_Label.cachedGameObject.SetActive(true);
            m_Label.text = "3";
            return TGlobal.s_FilterAry[22];
        }
        else if(e_Type == FILTER_TYPE.CD_6)
        {
            m_Pic.atlas = m_CommonAtlas;
            m_Label.cachedGameObject.SetActive(true);
            m_Label.text = "6";
            return TGlobal.s_FilterAry[22];
        }
        else if(e_Type == FILTER_TYPE.CD_9)
        {
            m_Pic.atlas = m_CommonAtlas;
            m_Label.cachedGameObject.SetActive(true);
            m_Label.text = "9";
            return TGlobal.s_FilterAry[22];
        }

        // MAX and any type not listed above give a null sprite name.
        return null;
    }
}
