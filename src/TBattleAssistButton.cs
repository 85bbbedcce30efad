/*
 * Drives the in-battle assist button through a poll-based round trip with the server. Initial and
 * AssistRequest send a request and raise s_IsWaite. Each frame, Update watches
 * TSSend_AssistCheck.s_IsReceive. Once a reply arrives, it takes the last entry of
 * PlayerData.m_AssistData as the current assist and copies attack or defense points into the
 * static fields that TBattleAssistBuff reads. It then chooses the button type and shows the
 * matching point widget. While idle, Update runs a 20-minute countdown for the current assist and
 * reverts the button to its main state when the assist expires or is consumed. OnClick either
 * opens the assist menu or spends a damage or recovery assist. The static flags outlive the object
 * and are reset in OnDestroy.
 */
using UnityEngine;
using System;

using Fenvelin.Network.T2048;

using Holoville.HOTween;

/// <summary>
/// Single instance; its static fields are read by other classes and by TBattleAssistBuff.
/// </summary>
public class TBattleAssistButton : MonoBehaviour {

    /// <summary>按下的按鈕類型</summary>
    public enum BUTTON_TYPE {
        BUTTON_MAIN = 0,

        BUTTON_POWERUP = 1,

        BUTTON_DEFUP = 2,

        BUTTON_DAMAGE = 3,

        BUTTON_RECOVERY = 4,

        BUTTON_CLOSE = 5,

        MAX = 6,
    }

    /// <summary>實體</summary>
    protected static TBattleAssistButton s_Instance;

    /// <summary>攻撃力点数</summary>
    public static int s_AtkUpPoint;

    /// <summary>防御力点数</summary>
    public static int s_DefUpPoint;

    /// <summary>是否第一次使用協助</summary>
    public static bool s_IsFirstAssist = true;

    /// <summary>是否等待資料回應中</summary>
    public static bool s_IsWaite = false;

    /// <summary>是否已初始化過資料</summary>
    public static bool s_IsInitial = false;

    /// <summary>按鈕類型</summary>
    public BUTTON_TYPE e_ButtonType;

    /// <summary>協助條</summary>
    public UISlider m_AssistBar;

    /// <summary>辅助主要按钮</summary>
    public UIWidget m_AssistRoot;

    /// <summary>協助時間</summary>
    public UILabel m_AssistTime;

    /// <summary>攻撃力UP完成Sprite</summary>
    public GameObject m_PowerUpFinal;

    /// <summary>防御力UP完成Sprite</summary>
    public GameObject m_DefUpFinal;

    /// <summary>攻撃力UP完成參數</summary>
    public UILabel m_PowerUpFinalLabel;

    /// <summary>防御力UP完成參數</summary>
    public UILabel m_DefUpFinalLabel;

    /// <summary>協助Show的管理物件</summary>
    public TBattleAssistShow m_AssistShow;

    /// <summary>協助的點數集合</summary>
    public TBattleAssistPoint[] m_AssistPoint;

    /// <summary>協助種類指示Sprite</summary>
    public UISprite m_AssistTypeSprite;

    /// <summary>最後紀錄的協助資料</summary>
    protected TPlayerData.TAssistData m_LastAssistData;

    /// <summary>當前的協助點數物件</summary>
    protected TBattleAssistPoint m_CurrentAssistPoint;

    /// <summary>取得實體</summary>
    public static TBattleAssistButton Instance {
        get { return s_Instance; }
    }


    void Awake() {
        if (s_Instance == null) {
            s_Instance = this;

            // The button starts hidden unless the player has at least a tenth of max energy, using
            // integer division: with max 95, 9 energy is enough.
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint < TPlayer.Instance.PlayerData.m_MaxEnergyPoint / 10) {
                m_AssistRoot.gameObject.SetActive(false);
            }
            m_AssistTime.text = string.Empty;

            foreach (TBattleAssistPoint each in m_AssistPoint) {
                each.gameObject.SetActive(false);
            }
            m_CurrentAssistPoint = null;

            // Points start at zero each battle, so the buff multipliers start at the base value
            // until the server reply sets them.
            s_AtkUpPoint = 0;
            s_DefUpPoint = 0;

            m_PowerUpFinal.SetActive(false);
            m_DefUpFinal.SetActive(false);
        } else {
            Destroy(this);
        }
    }

    void OnDestroy() {
        if (s_Instance == this) {
            s_Instance = null;

            // The static state is reset here because it outlives this component; the next battle's
            // Initial would otherwise return early, or its Update would keep waiting.
            s_IsInitial = false;
            s_IsFirstAssist = true;
            s_AtkUpPoint = 0;
            s_DefUpPoint = 0;
            s_IsWaite = false;

            m_AssistPoint = null;
        }
    }

    /// <summary>初始化</summary>
    public void Initial() {

        // 已完成初始化的動作
        if (s_IsInitial) return;

        s_IsInitial = false;

        // s_IsReceive is cleared before sending, so Update only reacts to the reply to this
        // request.
        s_IsWaite = true;
        TSSend_AssistCheck.s_IsReceive = false;
        TConnectServer.Instance.SendAction(new TCSend_AssistCheck());
    }

    /// <summary>要求協助</summary>
    public void AssistRequest(TGlobalEnum.ASSIST_TYPE iType, string iStageName) {

        // Requests are refused before the first check reply has been handled or while another
        // reply is pending.
        if (!s_IsInitial) return;

        if (s_IsWaite) return;
        TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.ASSIST_FUNCTION);

        s_IsWaite = true;
        TSSend_AssistCheck.s_IsReceive = false;
        // s_IsFirstAssist is sent with the request; it is recomputed by CheckIsFirstAssist after
        // each reply and after each use.
        TConnectServer.Instance.SendAction(new TCSend_AssistRequest(iType, iStageName, s_IsFirstAssist));
    }

    void Update() {

        // 等待請求中
        if (s_IsWaite) {

            // 已回應
            if (TSSend_AssistCheck.s_IsReceive) {

                // The reply flag is consumed so that this block runs once per reply.
                TSSend_AssistCheck.s_IsReceive = false;

                if (TPlayer.Instance.PlayerData.m_AssistData.Count == 0) {
                    m_LastAssistData = null;
                } else {
                    // 紀錄資料
                    m_LastAssistData = TPlayer.Instance.PlayerData.m_AssistData[TPlayer.Instance.PlayerData.m_AssistData.Count - 1];
                }

                // 檢查Buff狀態
                foreach (TPlayerData.TAssistData each in TPlayer.Instance.PlayerData.m_AssistData) {

                    if (each == null) continue;

                    // 攻撃力UP
                    if (each.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP) {
                        // When several entries share a type, the later one overwrites the static
                        // point count.
                        s_AtkUpPoint = each.m_AssistPoint;

                        TBattleAssistBuff.Instance.AssistAttackUp();

                        // An attack-up that has already expired with points still shows its final
                        // percentage, for example 4 points gives "10%".
                        if (IsTimeOver(each.m_AssistTime) && each.m_AssistPoint > 0) {

                            m_PowerUpFinal.SetActive(true);
                            m_PowerUpFinalLabel.text = (each.m_AssistPoint * 2.5f).ToString() + "%";
                        }
                    }
                    // 防御力UP
                    else if (each.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {
                        s_DefUpPoint = each.m_AssistPoint;

                        TBattleAssistBuff.Instance.AssistDefenseUp();

                        if (IsTimeOver(each.m_AssistTime) && each.m_AssistPoint > 0) {

                            m_DefUpFinal.SetActive(true);
                            m_DefUpFinalLabel.text = (each.m_AssistPoint * 2.5f).ToString() + "%";
                        }
                    }
                }

                // 關閉等待協助請求狀態
                s_IsWaite = false;

                // Initialization is only marked done after the first reply, which is what unblocks
                // AssistRequest.
                if (!s_IsInitial) {
                    s_IsInitial = true;
                }

                // 沒有資料
                if (m_LastAssistData == null) {
                    RestoreToMain();
                }
                // 攻擊力UP 和 防護力UP
                else if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP || m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {

                    // 是否已過時間
                    if (IsTimeOver(m_LastAssistData.m_AssistTime)) {
                        RestoreToMain();
                    }
                    // 設定使用狀態
                    else {

                        // 設定按鈕的種類
                        e_ButtonType = (BUTTON_TYPE)(m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP ? BUTTON_TYPE.BUTTON_POWERUP : BUTTON_TYPE.BUTTON_DEFUP);

                        // 打開當前的按鈕資訊
                        m_CurrentAssistPoint = m_AssistPoint[(int)m_LastAssistData.m_AssistType - 1];
                        m_CurrentAssistPoint.gameObject.SetActive(true);
                        m_CurrentAssistPoint.Initial();

                        // 改變圖片資訊
                        ChangeAssistTypeSprite(e_ButtonType);
                    }
                }
                // 全體攻擊
                // 回復
                else {

                    // 已被使用
                    if (m_LastAssistData.m_IsUsed) {
                        RestoreToMain();
                    }
                    else {

                        // 設定按鈕的種類
                        e_ButtonType = (BUTTON_TYPE)(m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DAMAGE ? BUTTON_TYPE.BUTTON_DAMAGE : BUTTON_TYPE.BUTTON_RECOVERY);

                        // 打開當前的按鈕資訊
                        m_CurrentAssistPoint = m_AssistPoint[(int)m_LastAssistData.m_AssistType - 1];
                        m_CurrentAssistPoint.gameObject.SetActive(true);
                        m_CurrentAssistPoint.Initial();

                        // 改變圖片資訊
                        ChangeAssistTypeSprite(e_ButtonType);
                    }
                }

                // 檢查是否為第一次使用協助
                CheckIsFirstAssist();
            }
        }
        // 非等待中
        else {

            // 註冊鈕顯示
            if (TPlayer.Instance.PlayerData.m_AssistData.Count == 0 && !m_AssistRoot.gameObject.activeSelf && TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint / 10) {
                m_AssistRoot.gameObject.SetActive(true);

                m_AssistRoot.alpha = 0;
                TCoreTools.BlendingToOne(m_AssistRoot, "alpha", 0.5f);
            }

            // 已經設定過種類
            if (m_LastAssistData != null && e_ButtonType != BUTTON_TYPE.BUTTON_MAIN) {

                // 設定指示圖片
                if (m_CurrentAssistPoint != null) {
                    // Points are re-applied every frame, so a point change made by ReceiveAssist
                    // shows up on the next frame.
                    m_CurrentAssistPoint.SetPoint(m_LastAssistData.m_AssistPoint);
                }

                if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP) {
                    s_AtkUpPoint = m_LastAssistData.m_AssistPoint;
                } else if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {
                    s_DefUpPoint = m_LastAssistData.m_AssistPoint;
                }

                // 時間完成
                TimeSpan limitTimeSpan = new TimeSpan(0, 20, 0);
                TimeSpan hadTimeSpan = new TimeSpan(TTools.GetNowTimeTick() - m_LastAssistData.m_AssistTime);
                // Elapsed time exactly equal to 20 minutes still counts down, which matches the
                // strict comparison in IsTimeOver.
                if (hadTimeSpan.Ticks <= limitTimeSpan.Ticks) {
                    TimeSpan leftTimeSpan = new TimeSpan(limitTimeSpan.Ticks - hadTimeSpan.Ticks);
                    // Minutes and seconds are not padded; 5 minutes 7 seconds left shows as "5:7".
                    m_AssistTime.text = leftTimeSpan.Minutes.ToString() + ":" + leftTimeSpan.Seconds.ToString();
                } else {

                    // 攻撃UP
                    // 防衛UP
                    if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP || m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {

                        CheckIsFirstAssist();

                        // 沒有點數
                        if (m_LastAssistData.m_AssistPoint == 0) {
                            RestoreToMain();

                            m_LastAssistData.m_IsUsed = true;
                            TConnectServer.Instance.SendAction(new TCSend_AssistUse());
                            CheckIsFirstAssist();
                        }
                        // 有點數
                        else {

                            // 攻撃UP
                            if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP) {
                                // With points, the final label and the plus value are set before
                                // RestoreToMain, because RestoreToMain nulls m_CurrentAssistPoint.
                                m_PowerUpFinal.SetActive(true);
                                m_PowerUpFinalLabel.text = (m_LastAssistData.m_AssistPoint * 2.5f).ToString() + "%";
                                m_CurrentAssistPoint.SetPlus(m_LastAssistData.m_AssistPoint * 2.5f);
                            }
                            // 防衛UP
                            else if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {
                                m_DefUpFinal.SetActive(true);
                                m_DefUpFinalLabel.text = (m_LastAssistData.m_AssistPoint * 2.5f).ToString() + "%";
                                m_CurrentAssistPoint.SetPlus(m_LastAssistData.m_AssistPoint * 2.5f);
                            }

                            RestoreToMain();
                        }
                    }
                    // 全體攻擊/回復
                    else {
                        // 沒有點數
                        if (m_LastAssistData.m_AssistPoint == 0) {
                            RestoreToMain();

                            m_LastAssistData.m_IsUsed = true;
                            TConnectServer.Instance.SendAction(new TCSend_AssistUse());
                            CheckIsFirstAssist();
                        }
                    }

                    m_AssistTime.text = string.Empty;
                }
            }
        }
    }

    /// <summary>按下按鈕</summary>
    public void OnClick() {

        if (s_IsWaite) return;
        // 滑動狀態中不可使用
        if (TBattle.Instance.BattleController.GetCurrentState().StateID.Equals(TBattle.BATTLE_STATE.SLIDER.ToString())) return;


        // 開啟協助
        if (e_ButtonType == BUTTON_TYPE.BUTTON_MAIN) {

            if (IsCanAssist()) {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ASSIST_FUNCTION);
            }
        }
        // 全體攻擊
        else if (e_ButtonType == BUTTON_TYPE.BUTTON_DAMAGE) {

            // 協助點數>0 才有效果
            if (m_LastAssistData.m_AssistPoint > 0) {

                // The button is reset, the entry is marked used, and the server is told before the
                // effect is applied.
                RestoreToMain();

                m_LastAssistData.m_IsUsed = true;
                TConnectServer.Instance.SendAction(new TCSend_AssistUse());
                CheckIsFirstAssist();

                m_AssistTime.text = string.Empty;

                TBattleAssistBuff.Instance.AssistAttackAll(m_LastAssistData.m_AssistPoint);
            }
        }
        // 回復
        else if (e_ButtonType == BUTTON_TYPE.BUTTON_RECOVERY) {

            if (m_LastAssistData.m_AssistPoint > 0) {

                RestoreToMain();

                m_LastAssistData.m_IsUsed = true;
                TConnectServer.Instance.SendAction(new TCSend_AssistUse());
                CheckIsFirstAssist();

                m_AssistTime.text = string.Empty;

                TBattleAssistBuff.Instance.AssistRecover(m_LastAssistData.m_AssistPoint);
            }
        }
    }

    /// <summary>是否可以開啟協助視窗</summary>
    protected bool IsCanAssist() {

        // With no assist data, energy alone decides, using the same tenth-of-max test as Awake.
        if (TPlayer.Instance.PlayerData.m_AssistData.Count == 0) {
            if (TPlayer.Instance.PlayerData.m_CurrentEnergyPoint >= TPlayer.Instance.PlayerData.m_MaxEnergyPoint / 10) {
                return true;
            } else {
                return false;
            }
        } else {

            TPlayerData.TAssistData data = TPlayer.Instance.PlayerData.m_AssistData[TPlayer.Instance.PlayerData.m_AssistData.Count - 1];
            // Otherwise the newest entry must be finished: attack or defense past its time limit,
            // or damage or recovery already used. A null entry blocks the menu.
            if (data != null) {

                // 攻撃力UP 和 防護力UP
                if (data.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP || data.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {

                    // 使用時間已過
                    if (IsTimeOver(data.m_AssistTime)) {
                        return true;
                    }
                }
                // 全體攻擊/回復
                else {

                    // 已使用過了
                    if (data.m_IsUsed) {
                        return true;
                    }
                }
            }

        }

        return false;
    }

    /// <summary>判定是否已超過時限</summary>
    protected bool IsTimeOver(long iTime) {

        TimeSpan limitTimeSpan = new TimeSpan(0, 20, 0);
        TimeSpan hadTimeSpan = new TimeSpan(TTools.GetNowTimeTick() - iTime);
        // True only when strictly more than 20 minutes have passed since iTime.
        if (hadTimeSpan.Ticks > limitTimeSpan.Ticks) {
            return true;
        }

        return false;
    }

    /// <summary>收到請求完成的回應</summary>
    public void ReceiveAssist(int iPoint, string iAssistName, string iAssistRoleID, string iMsg) {

        // Arriving assist points are ignored until a reply has set m_LastAssistData.
        if (m_LastAssistData == null) return;

        // The points are written into the stored entry itself, so Update and IsCanAssist see the
        // new value.
        m_LastAssistData.m_AssistPoint = iPoint;
        if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_ATKUP) {

            s_AtkUpPoint = m_LastAssistData.m_AssistPoint;

            TBattleAssistBuff.Instance.AssistAttackUp();

            m_PowerUpFinalLabel.text = (m_LastAssistData.m_AssistPoint * 2.5f).ToString() + "%";
        } else if (m_LastAssistData.m_AssistType == TGlobalEnum.ASSIST_TYPE.ASSIST_DEFUP) {

            s_DefUpPoint = m_LastAssistData.m_AssistPoint;

            TBattleAssistBuff.Instance.AssistDefenseUp();
            m_DefUpFinalLabel.text = (m_LastAssistData.m_AssistPoint * 2.5).ToString() + "%";
        }

        // The helper's name, role and message are queued for the portrait popup.
        if (m_AssistShow != null) {
            m_AssistShow.AddAssist(iAssistName, iAssistRoleID, iMsg);
        }
    }

    /// <summary>檢查是否為第一次使用協助</summary>
    protected void CheckIsFirstAssist() {

        // The flag is true unless some non-null entry has more than zero points.
        s_IsFirstAssist = true;

        if (TPlayer.Instance.PlayerData.m_AssistData.Count == 0) {
            s_IsFirstAssist = true;
        } else {
            foreach (TPlayerData.TAssistData each in TPlayer.Instance.PlayerData.m_AssistData) {

                if (each == null) continue;

                if (each.m_AssistPoint > 0) {
                    s_IsFirstAssist = false;
                    break;
                }
            }
        }
    }

    /// <summary>改變協助指示的圖片</summary>
    protected void ChangeAssistTypeSprite(BUTTON_TYPE iType) {

        if (iType == BUTTON_TYPE.BUTTON_MAIN) {
            m_AssistTypeSprite.spriteName = "icon_oen";
        } else if (iType == BUTTON_TYPE.BUTTON_POWERUP) {
            m_AssistTypeSprite.spriteName = "icon_attackUP";
        } else if (iType == BUTTON_TYPE.BUTTON_DEFUP) {
            m_AssistTypeSprite.spriteName = "icon_defenceUP";
        } else if (iType == BUTTON_TYPE.BUTTON_DAMAGE) {
            m_AssistTypeSprite.spriteName = "icon_powerUP";
        } else if (iType == BUTTON_TYPE.BUTTON_RECOVERY) {
            m_AssistTypeSprite.spriteName = "icon_recoveryUP";
        }

        // Resizes the sprite to the new image's natural size; an unmatched type keeps the previous
        // image.
        m_AssistTypeSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Returns the button to its main state: main icon, every point widget hidden, and the
    /// countdown text cleared.
    /// </summary>
    protected void RestoreToMain() {
        e_ButtonType = BUTTON_TYPE.BUTTON_MAIN;
        ChangeAssistTypeSprite(e_ButtonType);

        m_CurrentAssistPoint = null;
        foreach (TBattleAssistPoint each in m_AssistPoint) {
            each.gameObject.SetActive(false);
        }

        m_AssistTime.text = string.Empty;
    }
}
