/*
 * Spawns and sequences the flying role effects for the current pull. AnimationInitial clears
 * earlier effects and instantiates one prefab per gacha-list role found in the data center,
 * choosing by rarity. Each one is parented under this object's parent. StartRoleFly and
 * NextRoleFly start one role at a time by index and flag the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TGachaEffectRole2 : MonoBehaviour
{
	public void AnimationInitial(Action iCallback)
	{
		this.Clear();
		for (int i = 0; i < TPlayer.Instance.PlayerData.m_GachaList.Count; i++)
		{
			TRoleDataCenter.TRoleData data = TRoleDataCenter.Instance.GetData(TPlayer.Instance.PlayerData.m_GachaList[i].m_ID);
			// Roles missing from the data center are skipped, so m_RoleList can be shorter than
			// the gacha list and its indexes can differ from it.
			if (data != null)
			{
				GameObject gameObject = null;
				// Rare 5 and above uses m_HightGachaRole; 4 and below uses m_FriendGachaRole.
				if (data.Rare > 4)
				{
					gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_HightGachaRole);
				}
				else
				{
					gameObject = UnityEngine.Object.Instantiate<GameObject>(this.m_FriendGachaRole);
				}
				TGachaEffectRoleInfo component = gameObject.GetComponent<TGachaEffectRoleInfo>();
				component.Initial(data.DataID);
				TCoreTools.AddChild(base.transform.parent, gameObject.transform);
				this.m_RoleList.Add(component);
			}
		}
		if (iCallback != null)
		{
			iCallback();
		}
	}

	public void StartRoleFly()
	{
		if (this.m_RoleList != null && this.m_RoleList.Count != 0)
		{
			if (this.m_RoleList.Count == 1)
			{
				// A single role is also the last one, so it arms the light at once.
				this.m_RoleList[0].Fly(true);
			}
			else
			{
				this.m_RoleList[0].Fly(false);
			}
		}
	}

	public bool NextRoleFly(int iIndex)
	{
		// With 3 roles, index 2 flies as the last one, and index 3 or more returns false without
		// flying.
		if (iIndex > this.m_RoleList.Count - 1)
		{
			return false;
		}
		if (iIndex == this.m_RoleList.Count - 1)
		{
			this.m_RoleList[iIndex].Fly(true);
		}
		else
		{
			this.m_RoleList[iIndex].Fly(false);
		}
		return true;
	}

	public void StopFly()
	{
		if (this.m_RoleList != null && this.m_RoleList.Count != 0)
		{
			for (int i = 0; i < this.m_RoleList.Count; i++)
			{
				this.m_RoleList[i].Stop();
			}
		}
	}

	public void Clear()
	{
		// The list is created on the first call, so AnimationInitial must run before NextRoleFly
		// reads m_RoleList.
		if (this.m_RoleList == null)
		{
			this.m_RoleList = new List<TGachaEffectRoleInfo>();
		}
		else
		{
			if (this.m_RoleList.Count != 0)
			{
				for (int i = 0; i < this.m_RoleList.Count; i++)
				{
					UnityEngine.Object.Destroy(this.m_RoleList[i].gameObject);
				}
			}
			this.m_RoleList.Clear();
		}
	}

	public GameObject m_HightGachaRole;

	public GameObject m_FriendGachaRole;

	protected List<TGachaEffectRoleInfo> m_RoleList;
}
