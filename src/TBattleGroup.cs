/*
 * Shows one team in a three-slot carousel: its members, leader skill and total HP, with e_PosType
 * saying whether it sits left, center or right. Start parks side panels off-screen, using the
 * larger of Screen.width and the target resolution's x. Slider tweens the center panel off to a
 * side, or jumps the panel leaving one side over to the other edge and loads the team that will
 * come in next. Warp tweens a panel to the center and lowers the input mask when done.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class TBattleGroup : MonoBehaviour {
    public GameObject    m_TeamRoot   ;
    public TBattleMemberInfo[] m_BattleMember = new TBattleMemberInfo[4];
    public TSkillInfo    m_LeaderSkill;
    public TSkillInfo    m_FriendSkill;
    public UILabel       m_TotalHP    ;

    public UILabel       m_Atk1       ;
    public UILabel       m_Atk2       ;
    public UILabel       m_Atk3       ;
    public UILabel       m_Atk4       ;

    protected int       m_TeamIndex;
    public int      TeamIndex{
        get{
            return m_TeamIndex;
        }
        // The value is always stored, but m_Team is refreshed only for 0..4, so an out-of-range
        // index keeps the previous team.
        set{
            m_TeamIndex = value;
            if(m_TeamIndex < 0 || m_TeamIndex > 4){
                return;
            }

            m_Team  = TPlayer.Instance.PlayerData.m_TeamArray[m_TeamIndex];
        }
    }
    public POSITION_TYPE e_PosType;
    public enum POSITION_TYPE{
        LEFT = 0    ,
        CENTER      ,
        RIGHT       ,
        MAX         ,
    };

    protected Vector3          m_TeamSourcePos;
    protected TPlayerData.TTeam m_Team;

    protected event Action m_SliderCallBack;

    void Start(){
        m_TeamSourcePos = m_TeamRoot.transform.localPosition;

        // Y is kept and z is set to 0; the center panel stays where it was placed.
        if(e_PosType == POSITION_TYPE.LEFT){
            m_TeamRoot.transform.localPosition = new Vector3(  -Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) , m_TeamRoot.transform.localPosition.y, 0);
        } else if(e_PosType == POSITION_TYPE.RIGHT){
            m_TeamRoot.transform.localPosition = new Vector3( Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) , m_TeamRoot.transform.localPosition.y, 0);
        }
    }

    void OnDestroy(){
        for(int i = 0;i < m_BattleMember.Length;i++){
            m_BattleMember[i] = null;
        }
        m_BattleMember = null;
        m_LeaderSkill = null;
        m_FriendSkill = null;
    }

    public void Initial(){
        m_Team = TPlayer.Instance.PlayerData.m_TeamArray[m_TeamIndex];
        if(m_Team == null){
            return;
        }

        // Fills four member slots from the same team. The leader skill comes from member 0, and
        // the friend skill is cleared.
        for(int i = 0;i < 4;i++){
            m_BattleMember[i].Initial(m_Team);
        }
        m_FriendSkill.SetSkillInfo(null);
        m_LeaderSkill.SetSkillInfo(m_Team.m_TeamMember[0]);

        UpdateInfo();
    }

    protected void UpdateInfo(){
        if(m_Team == null){
            return;
        }
        // Total HP is members 0 to 2 plus the selected friend's HP. The friend's share is floored
        // from TFormula.LinearInterpolation between HP and MaxHp over levels 1 to MaxLV, at the
        // friend's offered level.
        int tHp = m_Team.m_TeamMember[0].m_HP + m_Team.m_TeamMember[1].m_HP + m_Team.m_TeamMember[2].m_HP;
        if(TGlobal.s_SelectBattleFriend != null){
            TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(TGlobal.s_SelectBattleFriend.m_OfferRoleID);
            if(tData != null){
                tHp += Mathf.FloorToInt(TFormula.LinearInterpolation(tData.HP, tData.MaxHp, 1f, tData.MaxLV, TGlobal.s_SelectBattleFriend.m_OfferRoleLV));
            }
        }
        m_TotalHP.text = tHp.ToString();
    }

    public void Slider(bool iIsToRight){
        if(m_TeamRoot == null){
            return;
        }

        // To the right, the center panel slides off right over 0.35 s, and the right panel jumps
        // to the left edge with the team before the selection. A left panel is untouched, since
        // Pre warps it instead.
        if(iIsToRight){
            if(e_PosType == POSITION_TYPE.CENTER){
                e_PosType = POSITION_TYPE.RIGHT;
                TCoreTools.LocalPositionTo(m_TeamRoot.transform, new Vector3(Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) , m_TeamRoot.transform.localPosition.y, 0)
                    , 0.35f
                    , EaseType.EaseOutSine
                    , 0
                    , 1
                    , true, null, null, false, false);
            } else if(e_PosType == POSITION_TYPE.RIGHT){
                e_PosType = POSITION_TYPE.LEFT;
                // Writes the field directly rather than through the TeamIndex setter; Initial
                // reloads m_Team from it. Wraps below 0 to 4, so a selection of 0 gives 4.
                m_TeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex-1;
                if(m_TeamIndex < 0 ){
                    m_TeamIndex = 4;
                }
                Initial();
                // The jump is instant, from one off-screen edge to the other, so it is not seen.
                m_TeamRoot.transform.localPosition = new Vector3(-Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) , m_TeamRoot.transform.localPosition.y, 0);
            }
        } else {
            if(e_PosType == POSITION_TYPE.CENTER){
                e_PosType = POSITION_TYPE.LEFT;
                TCoreTools.LocalPositionTo(m_TeamRoot.transform, new Vector3(-Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) , m_TeamRoot.transform.localPosition.y, 0)
                    , 0.35f
                    , EaseType.EaseOutSine
                    , 0
                    , 1
                    , true, null, null, false, false);
            } else if(e_PosType == POSITION_TYPE.LEFT){
                e_PosType = POSITION_TYPE.RIGHT;
                // Wraps 5 to 0, so a selection of 4 gives 0.
                m_TeamIndex = TPlayer.Instance.PlayerData.SelectTeamIndex+1;
                if(m_TeamIndex >= 5 ){
                    m_TeamIndex = 0;
                }
                Initial();
                m_TeamRoot.transform.localPosition = new Vector3(Mathf.Max(Screen.width, TSystem.Instance.m_TargetResolution.x) , m_TeamRoot.transform.localPosition.y, 0);
            }
        }
    }

    protected void SliderFinish(){
        if(m_SliderCallBack != null){
            m_SliderCallBack();
            m_SliderCallBack = null;
        }
    }

    /// <summary>
    /// Tweens to x 0, not to m_TeamSourcePos, over 0.35 s. Each call raises the mask, and
    /// WarpFinish lowers it.
    /// </summary>
    public void Warp(){
        e_PosType = POSITION_TYPE.CENTER;
        TMainMenuUI.Instance.EnableMask(null);

        TCoreTools.LocalPositionTo(m_TeamRoot.transform, new Vector3(0, m_TeamRoot.transform.localPosition.y, 0)
            , 0.35f
            , EaseType.EaseOutSine
            , 0
            , 1
            , true, WarpFinish, null, false, false);
    }

    protected void WarpFinish(){
        TMainMenuUI.Instance.DisableMask();
    }

    public class TAtkInfoData{
        public TGlobalEnum.ATTRIBUTE_TYPE m_Attribute;
        public int                        m_AtkValue;
    }
}
