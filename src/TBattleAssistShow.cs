/*
 * Plays the helper popups one at a time from a queue. AddAssist appends an entry and starts
 * playback only when nothing is showing. FadeIn fills the portrait, name and message from the head
 * of the queue, removes that entry, and slides and fades the panel in. FadeInFinish is called back
 * when the slide-in ends and starts the slide-out and fade. FadeOutFinish then shows the next
 * entry or hides the panel.
 */
using UnityEngine;

using System.Collections.Generic;

using Holoville.HOTween;

public class TBattleAssistShow : MonoBehaviour {

    /// <summary>協助顯示物件的資料集</summary>
    public class TAssistShowInfo {
        public string m_AssistName;
        public string m_AssistRoleID;
        public string m_AssistMsg;
    }

    /// <summary>實體</summary>
    protected static TBattleAssistShow s_Instance;

    /// <summary>取得實體</summary>
    public static TBattleAssistShow Instance {
        get { return s_Instance; }
    }

    /// <summary>顯示的頭像外框</summary>
    public UISprite m_HeadFrame;

    /// <summary>顯示的頭像</summary>
    public UISprite m_HeadPic;

    /// <summary>顯示的角色名稱</summary>
    public UILabel m_NameLabel;

    /// <summary>顯示的想法</summary>
    public UILabel m_Msg;

    /// <summary>人物的主要節點</summary>
    public UIWidget m_Root;

    /// <summary>對話框</summary>
    public UISprite m_Dialog;

    /// <summary>
    /// Pending popups; the entry currently on screen has already been removed.
    /// </summary>
    protected List<TAssistShowInfo> m_AssistShowList = new List<TAssistShowInfo>();

    void Awake() {
        if (s_Instance == null) {
            s_Instance = this;

            m_Root.gameObject.SetActive(false);
        } else {
            Destroy(this);
        }
    }

    void OnDestroy() {
        if (s_Instance == this) {
            s_Instance = null;

            m_AssistShowList.Clear();
            m_AssistShowList = null;
        }
    }

    /// <summary>新增請求資料</summary>
    public void AddAssist(string iName, string iRoleID, string iMsg) {

        TAssistShowInfo data = new TAssistShowInfo();
        if (data != null) {
            data.m_AssistName = iName;
            data.m_AssistRoleID = iRoleID;
            data.m_AssistMsg = iMsg;

            m_AssistShowList.Add(data);

            // Only an entry queued while nothing is showing starts the animation; later entries are picked up by
            // FadeOutFinish.
            if (m_AssistShowList.Count == 1 && !m_Root.gameObject.activeSelf) {
                FadeIn();
            }
        }
    }

    /// <summary>漸顯</summary>
    public void FadeIn() {

        if (m_AssistShowList == null || m_AssistShowList.Count == 0) return;

        m_Root.gameObject.SetActive(true);
        m_Root.alpha = 0;
        // The panel starts off-screen at x -1100 and slides in to x -500, with FadeInFinish as the
        // callback.
        m_Root.transform.localPosition = new Vector3(-1100, -150, 0);

        TCoreTools.LocalPositionTo(m_Root.transform, new Vector3(-500, -150, 0), 0.5f, EaseType.EaseOutBack, 0.5f, 1, true, FadeInFinish);
        TCoreTools.BlendingToOne(m_Root, "alpha", 0.25f, EaseType.EaseOutSine, 0.5f);

        
        m_NameLabel.text = m_AssistShowList[0].m_AssistName;
        m_Msg.text = m_AssistShowList[0].m_AssistMsg;

        TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(m_AssistShowList[0].m_AssistRoleID);
        // An unknown role ID leaves the previous head picture and frame in place.
        if (data != null) {

            // The head atlas is chosen by the role's rarity, and the sprite name is the role's
            // DataID.
            UIAtlas headAtlas = TGameInitial.GetHeadAtlas(data.Rare);
            if (headAtlas != null) {
                m_HeadPic.atlas = headAtlas;
            }

            m_HeadPic.spriteName = data.DataID;
            m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(data.Property1);
        }

        // The dialog box is sized 20 wider than the message label.
        m_Dialog.width = m_Msg.width + 20;

        // The entry is removed only after its fields are read, and the count check in AddAssist
        // depends on this.
        m_AssistShowList.RemoveAt(0);

    }

    protected void FadeInFinish() {

        // The panel slides back to x -1100 and fades out, with FadeOutFinish as the callback.
        TCoreTools.LocalPositionTo(m_Root.transform, new Vector3(-1100, -150, 0), 0.5f, EaseType.EaseInBack, 3, 1, true, FadeOutFinish);
        TCoreTools.BlendingToZero(m_Root, "alpha", 1.0f, EaseType.EaseOutSine, 3);
    }

    protected void FadeOutFinish() {

        if (m_AssistShowList.Count > 0) {
            FadeIn();
        } else {
            m_Root.gameObject.SetActive(false);
        }
    }
}
