/*
 * Fills the boss panel for the stage about to be fought: a level badge, the localized stage name
 * and the boss head picture. Initial reads the stage from TGlobal.s_SelectStage for NORMAL, HARD
 * and ROLE battles, and from TGlobal.s_SelectSpecialStage otherwise. It hides the whole panel when
 * that stage is null.
 */
using UnityEngine;
using Holoville.HOTween;

public class TBattleCheckBossInfo : MonoBehaviour {
    /// <summary>
    /// Padding added to a label's or sprite's width when sizing its background.
    /// </summary>
    protected const int INTERVAL = 20;

    public UISprite m_StageLevel;
    public UISprite m_BossPic   ;
    public UISprite m_HeadFrame ;

    public UISprite m_StageNameBG;
    public UILabel  m_StageName  ;
    public UISprite m_LevelType  ;

    public UILabel m_StageLevelLabel;

    public void Initial(){
        this.gameObject.SetActive(true);
        // Reactivated on each call because an earlier call may have hidden the badge.
        m_StageLevel.cachedGameObject.SetActive(true);

        string tBossID = string.Empty;
        string tStageName = string.Empty;
        if(TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE){
            if(TGlobal.s_SelectStage == null){
                this.gameObject.SetActive(false);
                return;
            }

            // StageType 1 shows a text badge, 3 a level sprite, and 2 no badge. Any other type
            // leaves the badge as it was last set.
            if(TGlobal.s_SelectStage.StageType == 1){
                TGlobalEnum.ISLAND_TYPE tType = TCoreTools.StringToEnum<TGlobalEnum.ISLAND_TYPE>(TGlobal.s_SelectStage.IslandID);
                m_LevelType.cachedGameObject.SetActive(false);
                m_StageLevelLabel.cachedGameObject.SetActive(true);
                if(tType == TGlobalEnum.ISLAND_TYPE.PALACE && (TGlobal.s_SelectStage.StageNumber == 1 || TGlobal.s_SelectStage.StageNumber == 2)){
                    m_StageLevel.cachedGameObject.SetActive(false);
                } else {
                    // The island enum value plus one, a dash, then StageLvID. An island value of 2
                    // with StageLvID 5 gives "3-5".
                    m_StageLevelLabel.text = (((int)tType) + 1).ToString() + "-" + TGlobal.s_SelectStage.StageLvID.ToString();
                    m_StageLevel.width = m_StageLevelLabel.width + INTERVAL;
                }
            } else if(TGlobal.s_SelectStage.StageType == 3){
                m_StageLevelLabel.cachedGameObject.SetActive(false);
                m_LevelType.cachedGameObject.SetActive(true);
                m_LevelType.spriteName = "text_Level" + TGlobal.s_SelectStage.StageLvID.ToString();
                m_StageLevel.width = m_LevelType.width + INTERVAL;
            } else if(TGlobal.s_SelectStage.StageType == 2){
                m_StageLevel.cachedGameObject.SetActive(false);
            }

            tBossID = TGlobal.s_SelectStage.BossId;

            tStageName = TGlobal.s_SelectStage.StageStrID;
        } else {
            if(TGlobal.s_SelectSpecialStage == null){
                this.gameObject.SetActive(false);
                return;
            }
            // A special stage with StageLvID 0 has no badge.
            if(TGlobal.s_SelectSpecialStage.StageLvID == 0){
                m_StageLevel.cachedGameObject.SetActive(false);
            } else {
                m_StageLevelLabel.cachedGameObject.SetActive(false);
                m_LevelType.cachedGameObject.SetActive(true);
                m_LevelType.spriteName = "text_Level" + TGlobal.s_SelectSpecialStage.StageLvID.ToString();
                m_StageLevel.width = m_LevelType.width + INTERVAL;
            }

            tBossID = TGlobal.s_SelectSpecialStage.BossId;

            tStageName = TGlobal.s_SelectSpecialStage.StageStrID;
        }

        // The name label is filled first so the background can be sized 20 units wider than it.
        m_StageName.text = TLocalizationSystem.Instance.GetText(tStageName);
        m_StageNameBG.width = m_StageName.width + INTERVAL;

        // If the boss has no role data, the frame and atlas keep their previous values, but the
        // picture still takes the boss ID as its sprite name.
        TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(tBossID);
        if(tData != null){
            m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(tData.Property1);

            UIAtlas tAtlas = TGameInitial.GetHeadAtlas(tData.Rare);
            if(tAtlas != null){
                m_BossPic.atlas = tAtlas;
            }
        }
        m_BossPic.spriteName   = tBossID;

        m_BossPic.width  = TGlobal.s_HeadPicWidth;
        m_BossPic.height = TGlobal.s_HeadPicHeight;
    }
}
