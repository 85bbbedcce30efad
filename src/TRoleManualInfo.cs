/*
 * Sets up one cell of the role catalogue grid: an owned role shows its head, number label and
 * attribute frame, while an unowned or missing role shows the empty sprite. RoleInitial decides
 * ownership from the player's role records when iIsConnect is true, and treats the role as owned
 * otherwise. SwitchVisible later toggles whichever of the two sprites that ownership selected.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
public class TRoleManualInfo : MonoBehaviour 
{
    public enum ROLE_TYPE
    {
        NONE,
        HAVE,
        MAX
    }

    /// <summary>
    /// Stays MAX until RoleInitial gets a non-null role, so SwitchVisible then toggles the empty
    /// sprite.
    /// </summary>
    public ROLE_TYPE e_RoleType = ROLE_TYPE.MAX;

    public UIWidget m_RoleManual; //角色图鉴大界面

    public UILabel m_Label; //角色ID

    public UISprite m_Frame; //锁页
    public UISprite m_Head; //角色头像
    public UIAtlas m_CommonAtlas;
    public UIAtlas m_RoleAtlas;


    public UISprite m_Empty;//空图片

    protected float m_Timer;
    protected bool m_IsPress = false;

    protected TRoleDataCenter.TRoleData m_RoleData;
    protected int STRING_ONE = 1;
    protected int STRING_TWO = 2;
    public void RoleInitial(TRoleDataCenter.TRoleData iRoleData, bool iIsConnect)
    {
        // Null data shows the empty sprite and leaves e_RoleType and the role data unset.
        if (iRoleData == null)
        {
            m_Frame.gameObject.SetActive(false);
            m_Empty.gameObject.SetActive(true);
            return;
        }
        m_RoleData = iRoleData;

        if (iIsConnect)
        {
            m_Frame.gameObject.SetActive(false);
            m_Empty.gameObject.SetActive(true);
            e_RoleType = ROLE_TYPE.NONE;
            // The role counts as owned only if a record exists for its DataID and is marked as
            // got; otherwise the NONE set above stands.
            if (TPlayer.Instance.PlayerData.m_RoleRecordDir.IsContainsKey(iRoleData.DataID) == true)
            {
                //===連線判斷角色是否有獲取(s)
                if (TPlayer.Instance.PlayerData.m_RoleRecordDir[iRoleData.DataID].m_IsGet == true)
                {
                    e_RoleType = ROLE_TYPE.HAVE;
                    m_Frame.gameObject.SetActive(true);
                    m_Empty.gameObject.SetActive(false);
                }
                else
                {
                    e_RoleType = ROLE_TYPE.NONE;
                }
            }
        }
        else
        {
            //===單機判斷角色是否有獲取(s)
            e_RoleType = ROLE_TYPE.HAVE;
            m_Empty.gameObject.SetActive(false);
            m_Frame.gameObject.SetActive(true);
        }

        if (e_RoleType == ROLE_TYPE.HAVE)
        {
            UIAtlas atlas = TGameInitial.GetHeadAtlas(iRoleData.Rare);
            if (atlas != null)
            {
                m_Head.atlas = atlas;
            }
            m_Head.spriteName = iRoleData.DataID;


            // Each owned setup adds another press handler component to this object.
            TPressHeadShowRole chageShow = this.gameObject.AddComponent<TPressHeadShowRole>();

            if (chageShow != null)
            {
                TSkillDataCenter.TSkillData skill = TSkillDataCenter.Instance.GetData(iRoleData.ActiveSkillID);
                // Without an active skill, the handler gets a skill max level of 1.
                if (skill == null)
                {
                    chageShow.RoleInitial(iRoleData, TPressHeadShowRole.STATUS_TYPE.ROLE, 1, iRoleData.MaxLV, true, true);
                }
                else
                {
                    chageShow.RoleInitial(iRoleData, TPressHeadShowRole.STATUS_TYPE.ROLE, skill.MaxLV, iRoleData.MaxLV, true, true);
                }
            }

            TDebug.Log(m_RoleData.DataID);

            if (m_Label != null)
            {
                string tmpNumber = iRoleData.Number.ToString();
                // Pads the number to three digits: 7 becomes "No. 007", 42 becomes "No. 042", and
                // 123 or more is shown as is.
                if (tmpNumber.Length == STRING_ONE)
                {
                    m_Label.text = "No. 00" + iRoleData.Number.ToString();
                }
                else if (tmpNumber.Length == STRING_TWO)
                {
                    m_Label.text = "No. 0" + iRoleData.Number.ToString();
                }
                else
                {
                    m_Label.text = "No. " + iRoleData.Number.ToString();
                }
            }
            if (m_Frame != null)
            {
                m_Frame.spriteName = TTools.AttributeToFrameSpriteName(iRoleData.Property1);
                m_Frame.MakePixelPerfect();
            }
        }

    }

    /// <summary>
    /// The panel calls this each FixedUpdate with the cell's clip visibility.
    /// </summary>
    public void SwitchVisible(bool iIsVisible)
    {
        if (e_RoleType == ROLE_TYPE.HAVE)
        {
            m_Frame.gameObject.SetActive(iIsVisible);
        }
        else
        {
            m_Empty.gameObject.SetActive(iIsVisible);
        }
    }

}
