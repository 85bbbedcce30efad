/*
 * Shows one hero dropped in battle as a head slot on the result screen. Initial fills the slot and
 * plays a TResultDropShineEffect. Update waits for that effect to finish and then calls Finish
 * once, which either opens a role card for a new hero or tells TResultUI to move on through
 * DropRoleGet. ForceInitial fills the same visuals with no effect, sound or follow-up.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 戰鬥結算掉落的英雄攔位
/// </summary>
public class TResultDropRole : MonoBehaviour
{
    //----------------------------------------------
    // Public Member
    //----------------------------------------------   
    public UISprite             m_HeadFrame;        // 屬性邊框
    public UISprite             m_HeadPic;          // 頭像圖片本人
    public UILabel              m_Level;            // 等級
    public TResultUI            m_ResultUI;         // 指標本人
    public TResultDropShineEffect m_Effect;         // 特效

    //----------------------------------------------
    // Protected Member
    //---------------------------------------------- 
    protected bool              m_IsNew;
    protected TRoleDataCenter.TRoleData m_RoleData;

    //----------------------------------------------
    void Awake()
    {
        // Slots start hidden; an unknown role id or experience value leaves them hidden, since
        // Initial returns before activating.
        gameObject.SetActive(false);
    }

    //----------------------------------------------
    void Update()
    {
        // Polls the effect instead of taking a callback; disabling the component makes Finish run
        // only once.
        if (m_Effect.m_IsFinish)
        {
            Finish();
            enabled = false;
        }
    }

    //----------------------------------------------
    public void Initial(string iID, int iExp, bool iIsNew)
    {
        TRoleDataCenter.TRoleData aTempData = TRoleDataCenter.Instance.GetData(iID);
        if(aTempData == null)
        {
            return;
        }
        m_RoleData = aTempData;

        // A dropped hero carries experience, not a level, so the level shown is derived from it
        // through the hero's upgrade table.
        TUpgradeDataCenter.TUpgradeOutputData aTemp = TUpgradeDataCenter.Instance.ExpToLevel(aTempData.UpgradeID, iExp);
        if(aTemp == null)
        {
            return;
        }

        m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(aTempData.Property1);

        // 更新頭像圖集
        UIAtlas atlas = TGameInitial.GetHeadAtlas(aTempData.Rare);

        // The head atlas depends on rarity; when none is found, the sprite keeps its current atlas
        // while its name still changes.
        if (atlas != null)
        {
            m_HeadPic.atlas = atlas;
        }

        m_HeadPic.spriteName = aTempData.DataID;
        m_Level.text = TTools.LevelLabel(aTemp.m_Level, aTempData);
        m_IsNew = iIsNew;

        gameObject.SetActive(true);

        // The effect is placed at the parent's local position before it plays.
        m_Effect.transform.localPosition = transform.parent.localPosition;
        m_Effect.Play();

        m_HeadFrame.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_HeadFrame, "alpha", 0.25f, EaseType.EaseOutSine);

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01012.ToString(), 1);
    }

    //----------------------------------------------
    public void ForceInitial(string iID, int iExp)
    {
        // Unlike Initial, this does not store m_RoleData or m_IsNew.
        TRoleDataCenter.TRoleData aTempData = TRoleDataCenter.Instance.GetData(iID);
        if (aTempData == null)
        {
            return;
        }

        TUpgradeDataCenter.TUpgradeOutputData aTemp = TUpgradeDataCenter.Instance.ExpToLevel(aTempData.UpgradeID, iExp);
        if (aTemp == null)
        {
            return;
        }

        m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(aTempData.Property1);

        // 更新頭像圖集
        UIAtlas atlas = TGameInitial.GetHeadAtlas(aTempData.Rare);

        if (atlas != null)
        {
            m_HeadPic.atlas = atlas;
        }

        m_HeadPic.spriteName = aTempData.DataID;
        m_Level.text = TTools.LevelLabel(aTemp.m_Level, aTempData);

        gameObject.SetActive(true);        
    }

    //----------------------------------------------
    // Finish time to play
    //----------------------------------------------
    protected void Finish()
    {
        // Only a new hero opens a role card; otherwise the result UI is told directly that this
        // drop has been handled.
        if (m_IsNew)
        {            
            TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, 
                                                    LoadFinish, "Load Prefab", 
                                                    true);  
        }
        else
        {
            m_ResultUI.DropRoleGet();
        }
    }
    
    //----------------------------------------------
    protected void LoadFinish(GameObject iObj)
    {
		if (iObj == null)
        {
            return;
        }

        TRoleInfoUI Obj = iObj.GetComponent<TRoleInfoUI>();
        if (Obj != null)
        {
            // The card is placed at this slot's viewport position and marked BATTLE_RESULT;
            // DropRoleGet is not called on this path.
            TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObj.transform);
            Obj.e_BackType = TRoleInfoUI.BACK_TYPE.BATTLE_RESULT;
            Vector3 aTemp = TSystem.Instance.m_GameUICamera.WorldToViewportPoint(this.transform.position);
            Obj.Initial(m_RoleData, aTemp, 0, 1, true);
        }
        else
        {
            Destroy(iObj);
        }        
    }
}
