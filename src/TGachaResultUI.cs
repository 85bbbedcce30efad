/*
 * Shows the roles from a gacha draw, one tile for each entry in the player's gacha list.
 * TGachaResultRoleInfo fills a single tile with a head sprite, an attribute frame and a level.
 * TGachaResultUI uses its template tile for the first entry and clones it for the rest, placing
 * each tile at the matching m_RoleGPS anchor. FadeIn consumes the gacha list by clearing it.
 * FadeOutFinish destroys the clones but keeps the template for the next draw.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGachaResultRoleInfo : MonoBehaviour
{
	public UISprite m_Frame;
	public UISprite m_Head;
    public UILabel m_Level;
	
	public void Initial(string iID, int iEXP)
	{
		TRoleDataCenter.TRoleData aData = TRoleDataCenter.Instance.GetData(iID);
		// An unknown ID leaves the tile showing whatever it held before, yet the caller still adds
		// it to the list.
		if(aData == null)		return;
		
        UIAtlas aRareAtlas = TGameInitial.GetHeadAtlas(aData.Rare);
        if(aRareAtlas != null)                m_Head.atlas = aRareAtlas;
        m_Head.spriteName = aData.DataID;
		m_Frame.spriteName = TTools.AttributeToFrameSpriteName(aData.Property1);
		
        // The level is looked up from the experience in the role's upgrade table. When no upgrade
        // data comes back, the label falls back to "LV 1".
        TUpgradeDataCenter.TUpgradeOutputData aUpgrade = TUpgradeDataCenter.Instance.ExpToLevel(aData.UpgradeID, iEXP);
        if (aUpgrade == null)
        {
            m_Level.text = "LV 1";
        }
        else
            m_Level.text = "LV " + aUpgrade.m_Level;
	}
}


public class TGachaResultUI : MonoBehaviour
{
    public UIPanel m_Panel ;
	public TGachaResultRoleInfo m_RoleInfo;
	
	public Transform[] m_RoleGPS;
	
	protected List<TGachaResultRoleInfo> m_RoleInfoList = new List<TGachaResultRoleInfo>();
	
	
	void OnDestroy()
	{
		m_RoleInfoList.Clear();
		m_RoleInfoList = null;
	}
	
	public void FadeIn()
	{
		this.gameObject.SetActive(true);
		
		TMaskUI.s_IsCanInput = false;
		
		m_Panel.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeInFinish);
		
		
		m_RoleInfoList.Clear();
		
		foreach (TPlayerData.TGachaData aGachaData in TPlayer.Instance.PlayerData.m_GachaList)
		{
			TGachaResultRoleInfo aRoleInfo = null;
			
			if(m_RoleInfoList.Count == 0){
				// The n-th tile uses m_RoleGPS[n], so the anchor array needs at least as many
				// entries as there are gacha results.
				m_RoleInfo.transform.localPosition = m_RoleGPS[m_RoleInfoList.Count].localPosition;
				aRoleInfo = m_RoleInfo;
			}
			else
			{
				GameObject anInfoObj = GameObject.Instantiate(m_RoleInfo.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
				if(anInfoObj != null){
					TCoreTools.AddChild(this.transform, anInfoObj.transform);
					
					aRoleInfo = anInfoObj.GetComponent<TGachaResultRoleInfo>();
					anInfoObj.transform.localPosition = m_RoleGPS[m_RoleInfoList.Count].localPosition;
				}
			}
				
			// The anchor index is the count of tiles added so far. If a clone fails, that entry is
			// skipped and the next tile takes the same anchor.
			if(aRoleInfo != null)
			{
				aRoleInfo.Initial(aGachaData.m_ID, aGachaData.m_EXP);
				m_RoleInfoList.Add(aRoleInfo);
			}
		}
		
		// Clearing the list here means reopening the panel without a new draw builds no tiles.
		TPlayer.Instance.PlayerData.m_GachaList.Clear();
	}
	protected void FadeInFinish()
	{
		TMaskUI.s_IsCanInput = true;
	}
	public void FadeOut()
	{
		TMaskUI.s_IsCanInput = false;
		Holoville.HOTween.HOTween.Kill(m_Panel);
		
		TCoreTools.BlendingToZero(m_Panel, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, FadeOutFinish);
	}
	
	protected void FadeOutFinish()
	{
        for (int i = 0; i < m_RoleInfoList.Count; i++)
		{
			// Index 0 is the template tile itself, which must survive so the next FadeIn can clone
			// it again.
			if(i == 0)		continue;
			
			Destroy(m_RoleInfoList[i].gameObject);
		}
		m_RoleInfoList.Clear();
		
		TMaskUI.s_IsCanInput = true;
		this.gameObject.SetActive(false);
		TMaskUI.Instance.DeleteMaskUI(TMaskUI.MASK_TYPE.GACHA_RESULT);
	}
	
	public void OnClick()
	{
		if(TMaskUI.s_IsCanInput == false)			return;
		
		
		TMaskUI.Instance.DisableMaskUI(TMaskUI.MASK_TYPE.GACHA_RESULT);
	}
}
