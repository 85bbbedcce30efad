/*
 * Fills one member slot of a team panel: level, rune symbol, action round, frame, head picture and
 * attack. Friend slots read the selected battle friend from TGlobal. Other slots use e_MemberType,
 * cast to int, as the index into the team's members. The slot hides itself when there is no
 * friend, no role ID or no role data.
 */
using UnityEngine;
using Holoville.HOTween;

public class TBattleMemberInfo : MonoBehaviour {
    protected const float PRESS_TIME = 1.0f;

    public UISprite m_HeadFrame    ;
    public UISprite m_RolePic      ;
    public UISprite m_Symbol1      ;
    public UILabel  m_CD           ;
    public UILabel  m_Level        ;
    public UILabel  m_AttackValue  ;

    public TGlobalEnum.MEMBER_TYPE e_MemberType;

	protected bool   m_IsPress          ;
    protected float  m_Timer            ;

    protected TPlayerData.TMember     m_Member;
    protected TPlayerData.TFriendData m_Friend;
    

    public void Initial(TPlayerData.TTeam iTeam){
        if(e_MemberType == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND){
            if(TGlobal.s_SelectBattleFriend == null){
                this.gameObject.SetActive(false);
                return;
            }
            TPressHeadShowRole tPressHeadShowRole = this.gameObject.GetComponent<TPressHeadShowRole>();
            if(tPressHeadShowRole != null){
                // Set up before the role-data lookup, so it runs even when the slot later hides
                // for lack of data.
                tPressHeadShowRole.OnlineFriendInitial(TGlobal.s_SelectBattleFriend);
            }
            this.gameObject.SetActive(true);
            TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(TGlobal.s_SelectBattleFriend.m_OfferRoleID);
            if(tData != null){
                m_Level.text = TTools.LevelLabel(TGlobal.s_SelectBattleFriend.m_OfferRoleLV, tData, null);
                m_Symbol1.spriteName = TTools.NumberToSymbolBoard(tData.Rune1);
                m_CD.text = tData.ActionRound.ToString();
                m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(tData.Property1);

                UIAtlas tAtlas = TGameInitial.GetHeadAtlas(tData.Rare);
                if(tAtlas != null){
                    m_RolePic.atlas = tAtlas;
                }
                m_RolePic.spriteName   = tData.DataID;
                m_RolePic.width  = TGlobal.s_RolePicSize;
                m_RolePic.height = TGlobal.s_RolePicSize;
                // A friend's attack is floored from TFormula.LinearInterpolation between BasicATK
                // and BasicMaxATK over levels 1 to MaxLV, at the offered level.
                m_AttackValue.text = Mathf.FloorToInt(TFormula.LinearInterpolation(tData.BasicATK, tData.BasicMaxATK, 1f, tData.MaxLV, TGlobal.s_SelectBattleFriend.m_OfferRoleLV)).ToString();
            } else {
                this.gameObject.SetActive(false);
            }
        } else {
            TPlayerData.TTeam tTeam = iTeam;
            // A null team or member returns early, keeping the slot's active state and contents
            // from the last call.
            if(tTeam == null){
                return;
            }
            // Non-friend MEMBER_TYPE values must map to valid indices of m_TeamMember.
            m_Member = tTeam.m_TeamMember[(int)e_MemberType];
            if(m_Member == null){
                return;
            }

            TPressHeadShowRole tPressHeadShowRole = this.gameObject.GetComponent<TPressHeadShowRole>();
            if(tPressHeadShowRole != null){
                tPressHeadShowRole.PlayerMemberInitial(m_Member, TPressHeadShowRole.STATUS_TYPE.PLAYER_MEMBER);
            }

            // An empty role ID marks an empty slot and hides it.
            if(string.IsNullOrEmpty(m_Member.m_RoleID)){
                this.gameObject.SetActive(false);
            } else {
                this.gameObject.SetActive(true);
                // The player's own members are looked up by m_DataIndex, while friends are looked
                // up by role ID.
                TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(m_Member.m_DataIndex);
                if(tData != null){
                    m_Level.text = TTools.LevelLabel(m_Member.m_Level, tData, null);
                    m_Symbol1.spriteName = TTools.NumberToSymbolBoard(tData.Rune1);
                    m_CD.text = tData.ActionRound.ToString();
                    m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(tData.Property1);

                    UIAtlas tAtlas = TGameInitial.GetHeadAtlas(tData.Rare);
                    if(tAtlas != null){
                        m_RolePic.atlas = tAtlas;
                    }
                    m_RolePic.spriteName   = tData.DataID;
                    m_RolePic.width  = TGlobal.s_RolePicSize;
                    m_RolePic.height = TGlobal.s_RolePicSize;
                    // Own members show their stored m_BaseAtk, not a level-based value.
                    m_AttackValue.text = iTeam.m_TeamMember[(int)e_MemberType].m_BaseAtk.ToString();
                } else {
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
