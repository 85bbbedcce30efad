/*
 * One cell of the login reward board. It shows a reward icon and a "Day N" label, and when the
 * cell's day matches the current login count it plays a stamp animation. Initial hides the frame
 * and stamp, chooses the icon through GetSpriteName, then calls SetGetPic to set the stamp. The
 * stamp's scale tween calls OpenButton when it finishes, and OpenButton clears
 * TLoginRewardUI.s_IsLock, the static flag the board checks before it accepts a confirm.
 */
using UnityEngine;

using Holoville.HOTween;

public class TLoginRewardInfo : MonoBehaviour
{
    public UISprite m_Pic;
    public UILabel m_DayLabel;
    public GameObject m_Frame;
    public UISprite m_GetPic;

    public UIAtlas m_CommonAtlas;
    public UIAtlas m_Common2Atlas;

    /// <summary>
    /// Edge length applied to width and height of every icon that is not drawn at its native size.
    /// </summary>
    protected const int SIZE = 110;

    #region member property
    /// <summary>
    /// Atlas picked by the last GetSpriteName call; an unrecognised item type leaves the previous
    /// choice in place.
    /// </summary>
    protected UIAtlas m_UesAtlas;
    #endregion

    #region public method
    /// <summary>
    /// In repeat mode, iRepeatIndex replaces iDay as the position compared with iIndex. The day
    /// label still shows iDay.
    /// </summary>
    public void Initial(TItemPack iItemPack, int iDay, int iIndex, bool iIsRepeat, int iRepeatIndex)
    {
        m_Frame.SetActive(false);
        m_GetPic.cachedGameObject.SetActive(false);
        m_DayLabel.text = "Day " + iDay.ToString();

        this.GetSpriteName(iItemPack.item_id, iItemPack.item_note);

        if (iIsRepeat == false)
        {
            this.SetGetPic(iDay, iIndex);
        }
        else
        {
            this.SetGetPic(iRepeatIndex, iIndex);
        }
    }
    #endregion

    #region protected method
    /// <summary>
    /// Days before iIndex show a static stamp, the day equal to iIndex animates, and later days
    /// show none. Example: with iIndex 3, days 1 and 2 are stamped, day 3 animates and day 4 stays
    /// blank.
    /// </summary>
    protected void SetGetPic(int iGetDay, int iIndex)
    {
        if (iIndex == iGetDay)
        {
            this.m_Frame.SetActive(true);
            m_GetPic.cachedGameObject.SetActive(true);
            // The stamp starts transparent at triple scale, then fades in and shrinks back to
            // scale 1 with a bounce. OpenButton runs only when the scale tween completes, so the
            // board stays locked while it plays.
            m_GetPic.alpha = 0;
            m_GetPic.transform.localScale = new Vector3(3, 3, 3);

            TCoreTools.BlendingToOne(m_GetPic, "alpha"
                    , 0.5f, EaseType.Linear, 0.5f);
            TCoreTools.LocalScaleTo(m_GetPic.transform, Vector3.one
                    , 0.5f, EaseType.EaseOutBounce, 0.5f
                    , 1, true, OpenButton);
        }
        else if (iGetDay < iIndex)
        {
            m_GetPic.cachedGameObject.SetActive(true);
        }
    }
    protected void OpenButton()
    {
        // Releasing the shared lock here lets TLoginRewardUI.OnCheck act on the next confirm.
        TAudioManager.Instance.PlaySound("SE03009");
        TLoginRewardUI.s_IsLock = false;
    }
    protected void GetSpriteName(string iItemID, string iRoltID)
    {
        // Convert.ToInt32 throws FormatException when the item id is not numeric. Types 1 to 3 are
        // currency icons from the second common atlas. Type 4 chooses card art from the rarity of
        // the role named by item_note. Types 5 to 7 are fixed icons from the common atlas.
        int lType = System.Convert.ToInt32(iItemID);
        string lSpriteName = string.Empty;
        bool lIsCommon = false;

        switch (lType)
        {
            case 1:
                lSpriteName = "img_rewardStone";
                m_UesAtlas = m_Common2Atlas;
                lIsCommon = true;
                break;
            case 3:
                lSpriteName = "img_rewardCoin";
                m_UesAtlas = m_Common2Atlas;
                lIsCommon = true;
                break;
            case 2:
                lSpriteName = "img_rewardCoin";
                m_UesAtlas = m_Common2Atlas;
                lIsCommon = true;
                break;
            case 4:
                TRoleDataCenter.TRoleData lData = TRoleDataCenter.Instance.GetData(iRoltID);
                m_UesAtlas = m_CommonAtlas;
                // Rarity below 4 gets the normal card frame; rarity 4 and above gets the gold one.
                if(lData.Rare < 4)
                    lSpriteName = "Common_NormalCard";
                else
                    lSpriteName = "Common_GoldCard";
                break;
            case 5:
                lSpriteName = "Icon_Compansion";
                m_UesAtlas = m_CommonAtlas;
                break;
            case 6:
                lSpriteName = "Icon_AddFriends";
                m_UesAtlas = m_CommonAtlas;
                break;
            case 7:
                lSpriteName = "Icon_StaminaRecover";
                m_UesAtlas = m_CommonAtlas;
                break;
            // An unknown type leaves the sprite name empty and lIsCommon false, so the cell is
            // forced to SIZE.
            default:
                break;
        }

        m_Pic.atlas = this.m_UesAtlas;
        m_Pic.spriteName = lSpriteName;

        // Currency sprites keep their atlas size; every other icon is stretched to SIZE by SIZE.
        if(lIsCommon == true)
        {
            m_Pic.MakePixelPerfect();
        }
        else
        {
            m_Pic.width = SIZE;
            m_Pic.height = SIZE;
        }
    }
    #endregion
}
