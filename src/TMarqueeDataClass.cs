/*
 * Holds the raw records behind marquee messages and turns each into one display string. The
 * records cover draw results, cleared stages, upcoming activities, server-supplied text and plain
 * messages. The strings use NGUI colour tags, where [RRGGBB] starts a colour and [-] ends it.
 * TMarqueeData keeps one list per record kind. TMarqueeManage clears that staging data, fills it
 * and reads it, calling each record's GetString to build the text for display.
 */
using UnityEngine;
using System.Collections.Generic;


public class TMarqueeGacha {

    /// <summary>
    /// <para>抽卡文字</para>
    /// 恭喜[0189FF]玩家名稱[-]取得：[EEEE00]卡片名稱[-]
    /// </summary>

    public string m_PlayerName; //玩家名稱

    public List<string> m_RoleNameList;

    public TMarqueeGacha() {
        m_RoleNameList = new List<string>();
    }

    ~TMarqueeGacha() {
        m_RoleNameList.Clear();
        m_RoleNameList = null;
    }

    /// <summary>
    /// Builds the localized prefix, the player name in blue and the localized draw phrase, then
    /// each role name in yellow joined by "、", and ends with a full-width period. For example,
    /// roles A and B give ...[EEEE00]A[-]、[EEEE00]B[-]．, while an empty list still gives the
    /// sentence with no names.
    /// </summary>
    public string GetString() {
        string _String = TLocalizationSystem.Instance.GetText("MARQUEE_MSG") + "[0189FF]" + m_PlayerName + "[-]" + TLocalizationSystem.Instance.GetText("MARQUEE_GACHA_MSG");
        for(int i = 0; i < m_RoleNameList.Count; i++) {
            if(i != 0) {
                _String += "、";
            }
            string _RoleName = "[EEEE00]" + m_RoleNameList[i] + "[-]";
            _String += _RoleName;
        }
        _String += "．";
        return _String;
    }

}

public class TMarqueeStage {
    /// <summary>
    /// <para>關卡文字</para>
    /// 恭喜[0189FF]玩家名稱[-]通過[0189FF]關卡名稱。[-]取得：[EEEE00]卡片名稱[-]
    /// m_DropRoleNameList == null 狀態為：過關沒抓到角色
    /// </summary>

    public string m_PlayerName; //玩家名稱

    public string m_StageName;

    public List<string> m_DropRoleNameList;

    public TMarqueeStage() {
        m_DropRoleNameList = new List<string>();
    }

    ~TMarqueeStage() {
        Clear();
    }

    /// <summary>
    /// Nulls the list as well as the names, so a cleared record renders with empty player and stage
    /// names and no reward part.
    /// </summary>
    public void Clear() {
        m_PlayerName = null;

        m_StageName = null;

        if(m_DropRoleNameList != null) {
            m_DropRoleNameList.Clear();
        }
        m_DropRoleNameList = null;
    }

    public string GetString() {
        string _String = TLocalizationSystem.Instance.GetText("MARQUEE_MSG") + "[0189FF]" + m_PlayerName + "[-]" + TLocalizationSystem.Instance.GetText("MARQUEE_STAGE_MSG") + "[0189FF]" + m_StageName + "[-]";
        // The reward phrase and the yellow name list are appended only when there is at least one
        // drop, so a clear with no drops ends right after the stage name.
        if(m_DropRoleNameList != null && m_DropRoleNameList.Count != 0) {
            _String += TLocalizationSystem.Instance.GetText("MARQUEE_STAGEREWARD_MSG");
            for(int i = 0; i < m_DropRoleNameList.Count; i++) {
                if(i != 0) {
                    _String += "、";
                }
                string _RoleName = "[EEEE00]" + m_DropRoleNameList[i] + "[-]";
                _String += _RoleName;
            }
        }
        _String += "．";
        return _String;
    }
}

public class TMarqueeActivity {
    /// <summary>
    /// <para>Activity的資料</para>
    /// 天界の塔訓練　即將開始。
    /// </summary>
    public string m_ID; // BO title

    public long m_StartTime;
    public long m_EndTimes;

    public TMarqueeActivity()
    {
    }
    public string GetString() {
        // Only the title and one localized phrase go into the text; TMarqueeManage uses the two
        // tick fields to decide when the message is due.
        string _String = "[0189FF]" + m_ID + "[-]" + TLocalizationSystem.Instance.GetText("MARQUEE_ACTIVITY") + "．";
        return _String;
    }
}

public class TMarqueeBO {

    public string m_Conten;

    public TMarqueeBO() {
    }

    public string GetString() {
        return m_Conten;
    }

}

public class TMarqueeData {
    
    public List<TMarqueeActivity> m_MarqueeActivityList;
    public List<TMarqueeGacha> m_MarqueeGachaList;
    public List<TMarqueeStage> m_MarqueeStageList;
    public List<TMarqueeBO> m_MarqueeBOList;
    public List<string> m_MsgList;

    public TMarqueeData() {
        m_MarqueeGachaList = new List<TMarqueeGacha>();
        m_MarqueeStageList = new List<TMarqueeStage>();
        m_MarqueeActivityList = new List<TMarqueeActivity>();
        m_MarqueeBOList = new List<TMarqueeBO>();
        m_MsgList = new List<string>();
    }
    ~TMarqueeData() {
        Clear();
        m_MarqueeGachaList = null;
        m_MarqueeStageList = null;
        m_MarqueeActivityList = null;
        m_MarqueeBOList = null;
        m_MsgList = null;
    }

    public void Clear() {
        m_MarqueeGachaList.Clear();
        m_MarqueeActivityList.Clear();
        m_MarqueeBOList.Clear();
        // Each stage record is cleared before the list is emptied; the records of the other kinds
        // are only removed from their lists.
        for(int i = 0; i < m_MarqueeStageList.Count; i++) {
            m_MarqueeStageList[i].Clear();
        }
        m_MarqueeStageList.Clear();
        m_MsgList.Clear();
    }
}
