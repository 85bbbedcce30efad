/*
 * Keeps a single battle camera component that holds the party's camera and TPlayerMonster slots.
 * Each public method casts a MEMBER_TYPE to an index into m_PlayerMonsters and forwards the call
 * to that slot, for loading a model, fetching its rendered texture, or playing active-skill
 * effects. Clear forwards to every slot.
 */
using UnityEngine;


public class TBattleCamera : MonoBehaviour {

    protected static TBattleCamera s_Instance;

    public static TBattleCamera Instance {
        get { return s_Instance; }
    }

    /// <summary>
    /// Four slots by default; every MEMBER_TYPE value passed to the methods below must be a valid
    /// index into m_PlayerMonsters.
    /// </summary>
    public Camera[] m_BattleCameras = new Camera[4];
    public TPlayerMonster[] m_PlayerMonsters = new TPlayerMonster[4];

    public float m_RenderTargetWidth = 190;
    public float m_RenderTargetHeight = 380;

    void Awake() {
        if (s_Instance == null) {

            foreach (Camera each in m_BattleCameras) {
                if (each.targetTexture != null) {
                }
            }

            s_Instance = this;
        } else {
            Destroy(this);
        }
    }

    void OnDestroy() {
        if (s_Instance == this) {
            s_Instance = null;
        }

        // The arrays are dropped even when this copy is not the instance.
        m_BattleCameras = null;
        m_PlayerMonsters = null;
    }

    /// <summary>載入怪物</summary>
    public void LoadMonster(TGlobalEnum.MEMBER_TYPE iMamberType, string iFileName) {
        m_PlayerMonsters[(int)iMamberType].LoadMonster(iFileName, iMamberType);
    }

    /// <summary>取得相機拍到的物件材質</summary>
    public Texture GetMonsterSprite(TGlobalEnum.MEMBER_TYPE iMamberType) {
        return m_PlayerMonsters[(int)iMamberType].GetSprite();
    }

    /// <summary>清除</summary>
    public void Clear() {

        // Every slot must be assigned, because each one is called without a null check.
        foreach (TPlayerMonster each in m_PlayerMonsters) {
            each.Clear();
        }
    }

    /// <summary>發動主動技能</summary>
    public void ActivelySkillTrigger(TGlobalEnum.MEMBER_TYPE iMemberType) {
        m_PlayerMonsters[(int)iMemberType].PlayActivelySkillEffect();
    }

    /// <summary>使用主動技能</summary>
    public void ActivelySkillUse(TGlobalEnum.MEMBER_TYPE iMemberType) {
        m_PlayerMonsters[(int)iMemberType].PlayActivelySkillEffectUse();
    }
}
