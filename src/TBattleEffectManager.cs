/*
 * Spawns and positions the battle's visual effects (elemental attack trails and bursts, symbol
 * flights, status and skill effects) and runs an automatic demo cycle through every effect type.
 * Awake sets up a single static instance and sizes the attack pools, and Initial then fills each
 * party member's block of pooled trail and burst objects from that member's role data.
 * PlayAttackEffect2 takes a free trail from those pools, while most other methods instantiate a
 * prefab at a camera viewport position and destroy it after a delay or hand its lifetime to
 * another component. The test path chains PlayAllEffectForTest and EffectControl through tween
 * completion callbacks that animate the DummyF property.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Holoville.HOTween;

public class TBattleEffectManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy only when it still points at that object, so
	/// any later duplicate never replaces it.
	/// </summary>
	protected static TBattleEffectManager s_Instance;

	/// <summary>
	/// Current step of the demo cycle; the default 0 is BOSS_SMOKE, and EffectControl advances it
	/// in enum declaration order.
	/// </summary>
	public EFFECT_TYPE m_EffectType = 0;

	/// <summary>
	/// Animated by name through DummyF; the tweens act only as timers whose completion callbacks
	/// drive the demo, and the value is read back only right after being set in the supreme-symbol
	/// branch.
	/// </summary>
	protected float m_DummyFloat = 0f;//I don't know how to tween by custom lambda
	
	/// <summary>
	/// Every viewport position passed to this class is turned into a world point with this camera,
	/// so it must be assigned before Awake.
	/// </summary>
	public Camera m_Camera;
	public GameObject m_SymbolEffect;
	/// <summary>
	/// Trail and burst prefabs for each element; Initial and Test clone them in pairs, the burst
	/// clone becoming the trail's m_SubEffect.
	/// </summary>
	public GameObject m_AttackFireTrail;
	public GameObject m_AttackFireBurst;
	public GameObject m_AttackWoodTrail;
	public GameObject m_AttackWoodBurst;
	public GameObject m_AttackWaterTrail;
	public GameObject m_AttackWaterBurst;
	public GameObject m_AttackLightTrail;
	public GameObject m_AttackLightBurst;
	public GameObject m_AttackDarkTrail;
	public GameObject m_AttackDarkBurst;
	public GameObject m_BossSmoke;
	public GameObject m_VictoryEffect;
	public GameObject m_EnemyHitEffect;
	public GameObject m_SupremeSymbolEffect;
	public GameObject m_SupremeSymbolPoint;
	public GameObject m_RecoverEffect;
	public GameObject m_PowerUpEffect;
	public GameObject m_SkillFire;
	public GameObject m_SkillWater;
	public GameObject m_SkillWood;
	public GameObject m_SkillLight;
	public GameObject m_SkillDark;
	public GameObject m_HealEffect;
	public GameObject m_PoisonStart;
	public GameObject m_PoisonEffect;
	public GameObject m_PoisonTrigger;
	public GameObject m_MiWuEffect;
	public GameObject m_FreezeStart;
	public GameObject m_HotMeltStart;
	public GameObject m_CriticalEffect;
	public GameObject m_HitFlySmoke;
	public GameObject m_IceBreak;
	public GameObject m_BombEffect;
	public GameObject m_BoostEffect;
	public GameObject m_WoodBoxSmoke;
	
	//test
	protected GameObject m_TestFire;
	/// <summary>
	/// Used only by the ATTACK_* branches of PlayAllEffectForTest; nothing in this class assigns
	/// them.
	/// </summary>
	protected GameObject m_TestWater;
	protected GameObject m_TestWood;
	protected GameObject m_TestLight;
	protected GameObject m_TestDark;
	
	/// <summary>
	/// Pool of trail clones of length 4 * s_MaxMonstersPerStage, split into one block of
	/// s_MaxMonstersPerStage slots per member index; a clone is free while it is inactive.
	/// </summary>
	protected GameObject[] m_AttackEffect;
	protected GameObject[] m_AttackEffect2; // subsequence For trail
	/// <summary>
	/// Parallel to m_AttackEffect by index; slot ii holds the route handed to trail ii.
	/// </summary>
	protected TIEffectRoute[] m_EffectRoutes; // route to bazier moving of trail's effect.
	
	/// <summary>
	/// Holds the supreme symbol and its point effects from SupremeSymbolEffect until
	/// ClearSupremeEffect destroys and empties it.
	/// </summary>
	protected List<GameObject> m_SupreEffectTempList;

	/// <summary>
	/// EffectControl steps through these by incrementing the integer value, so adding or reordering
	/// entries changes the demo sequence; it wraps at SKILL_DARK and never reaches MAX.
	/// </summary>
	public enum EFFECT_TYPE
	{
		BOSS_SMOKE,
		VICTORY,
		ENEMY_HIT,
		SUPREME_SYMBOL,
		RECOVER,
		POWER_UP,
		HEAL,
		POISON,//7
		POISON_TRIGGER,
		MIWU,
		FREEZE,
		HOTMELT,
		CRITICAL,
		HITFLY,
		ICEBREAK,
		BOOM,
		BOOST,
		WOODBOX,
		
		ATTACK_FIRE,
		ATTACK_WOOD,
		ATTACK_WATER,
		ATTACK_LIGHT,
		ATTACK_DARK,
		
		SKILL_FIRE,
		SKILL_WOOD,
		SKILL_WATER,
		SKILL_LIGHT,
		SKILL_DARK,
		MAX
	}

	/// <summary>
	/// Exists so TCoreTools.BlendingToOne can address m_DummyFloat by the property name "DummyF".
	/// </summary>
	public float DummyF
	{
		get{ return m_DummyFloat; }
		set{ m_DummyFloat = value; }
	}
	
	public static TBattleEffectManager Instance
	{
		get{ return s_Instance; }
	}
	
	// Use this for initialization
	void Awake () 
	{
		// A second manager destroys only its own component and keeps its fields unallocated,
		// leaving the first instance in charge.
		if ( s_Instance == null )
		{
			s_Instance = this;
			// Matches the camera's aspect ratio to the configured target resolution, for example
			// 1280 by 720 gives about 1.78.
			m_Camera.aspect = TSystem.Instance.m_TargetResolution.x / TSystem.Instance.m_TargetResolution.y;
			
			// Four member blocks of s_MaxMonstersPerStage slots each; with 5 monsters per stage
			// that is 20 slots, and a member's e_Member value must be 0 to 3 to index inside it.
			int vLength = 4 * TGlobal.s_MaxMonstersPerStage;
			m_AttackEffect = new GameObject[vLength];
			m_AttackEffect2 = new GameObject[vLength];
			m_EffectRoutes = new TIEffectRoute[vLength];
			m_SupreEffectTempList = new List<GameObject>();
		}
		else
		{
			Destroy( this );
		}
	}
	
	void OnDestroy()
	{
		// Guards against clearing the static reference when this object is not the one registered.
		if ( s_Instance == this )
		{
			s_Instance = null;
		}
		
		m_SymbolEffect = null;

		// The pooled clones are children of this object, and are destroyed along with the arrays
		// being dropped; empty slots hold null.
		foreach ( GameObject vAttackEffect in m_AttackEffect )
		{
			Destroy( vAttackEffect );
		}

		foreach ( GameObject vAttackEffect in m_AttackEffect2 )
		{
			Destroy( vAttackEffect );
		}

		m_AttackEffect = null;
		m_AttackEffect2 = null;
		m_Camera = null;
		
		m_SupremeSymbolEffect = null;
		m_RecoverEffect = null;
		m_PowerUpEffect = null;
		
		for ( int ii = 0; ii < m_EffectRoutes.Length; ++ii )
		{
			m_EffectRoutes[ii] = null;
		}

		m_SupreEffectTempList.Clear();
		m_SupreEffectTempList = null;
	}
	
	/// <summary>
	/// Must run after Awake has allocated the pools and after TBattle has built its member list; a
	/// member whose role data is missing or whose Property1 matches no element gets no trails, so
	/// its block stays empty.
	/// </summary>
	public void Initial()
	{
		// Construct Effect Member                
		foreach(TBattleMember vMember in TBattle.Instance.m_BattleMember)
		{
			// The member's enum value doubles as its block number in the pool arrays.
			int vAttrIndex = (int)vMember.e_Member;
			int vMemberIndex = 0;
			TRoleDataCenter.TRoleData vRoleData = null;
			
			// With a snapshot the role data comes from the member itself; otherwise it is looked
			// up by data index from the friend selection or the selected team slot.
			if(TGlobal.s_IsSnapshotExists)
			{
				vRoleData = vMember.RoleData;
			}
			else
			{
				if(vMember.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
				{
					vMemberIndex = TPlayer.Instance.SelectFriend.m_DataIndex;		
				}
				else
				{
					vMemberIndex = TPlayer.Instance.SelectedTeam.m_TeamMember[(int)vMember.e_Member].m_DataIndex;
				}
				
				vRoleData = TRoleDataCenter.Instance.GetData( vMemberIndex );
			}
			
			
			if(vRoleData != null)
			{
				GameObject vEffect = null;
				GameObject vEffect2 = null;
				
				// Block start and exclusive end for this member; member 2 with 5 monsters per
				// stage uses slots 10 to 14.
				int vEffectOffset = vAttrIndex * TGlobal.s_MaxMonstersPerStage;
				int vBurstOffset = vEffectOffset + TGlobal.s_MaxMonstersPerStage;
				
				// Property1 picks the element: 1 fire, 2 water, 3 wood, 4 light, 5 dark; each slot
				// in the block gets its own new route object.
				if ( vRoleData.Property1 == 1 )
				{
					vEffect = m_AttackFireTrail;
					vEffect2 = m_AttackFireBurst;
					
					for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
					{ 
						m_EffectRoutes[ii] = new TFireEffectRoute();
					}
				}
				else if ( vRoleData.Property1 == 3 )
				{
					vEffect = m_AttackWoodTrail;
					vEffect2 = m_AttackWoodBurst;
					
					for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
					{ 
						m_EffectRoutes[ii] = new TWoodEffectRoute();
					}
				}
				else if ( vRoleData.Property1 == 2 )
				{
					vEffect = m_AttackWaterTrail;
					vEffect2 = m_AttackWaterBurst;
					
					for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
					{ 
						m_EffectRoutes[ii] = new TWaterEffectRoute();
					}
				}
				else if ( vRoleData.Property1 == 4 )
				{
					vEffect = m_AttackLightTrail;
					vEffect2 = m_AttackLightBurst;
					
					for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
					{ 
						m_EffectRoutes[ii] = new TLightEffectRoute();
					}
				}
				else if ( vRoleData.Property1 == 5 )
				{
					vEffect = m_AttackDarkTrail;
					vEffect2 = m_AttackDarkBurst;
					
					for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
					{ 
						m_EffectRoutes[ii] = new TDarkEffectRoute();
					}
				}
				
				// Each slot gets a fresh trail clone, plus a burst clone when a burst prefab
				// exists, both parented here, given the prefab's local rotation and left inactive
				// so they count as free.
				if(vEffect != null)
				{
					Quaternion vOriginalQuaternion = vEffect.transform.localRotation;
					
					for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
					{
						m_AttackEffect[ii] = GameObject.Instantiate( vEffect, Vector3.zero, Quaternion.identity ) as GameObject;
						TCoreTools.AddChild( transform, m_AttackEffect[ii].transform );
						
						m_AttackEffect[ii].transform.localRotation = vEffect.transform.localRotation;
						m_AttackEffect[ii].SetActive( false );
						
						if( vEffect2 != null )
						{
							vOriginalQuaternion = vEffect2.transform.localRotation;
							
							m_AttackEffect2[ii] = GameObject.Instantiate( vEffect2, Vector3.zero, Quaternion.identity ) as GameObject;
							TCoreTools.AddChild( transform, m_AttackEffect2[ii].transform );
							
							m_AttackEffect2[ii].transform.localRotation = vOriginalQuaternion;
							m_AttackEffect2[ii].SetActive( false );
						}
						
						// Links the slot's route and burst to the trail, so slot ii's trail, burst
						// and route always belong together.
						TAttackEffect vAttackEffect = m_AttackEffect[ii].GetComponent<TAttackEffect>();
						if ( vAttackEffect != null )
						{
							vAttackEffect.SetEffectRoute( m_EffectRoutes[ii] );
							vAttackEffect.m_SubEffect = m_AttackEffect2[ii];
						}
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Advances the demo one step and plays it; on SKILL_DARK it only resets to BOSS_SMOKE without
	/// playing, so the chain of callbacks ends there.
	/// </summary>
	public void EffectControl()
	{
		// Any other type is incremented, for example ATTACK_DARK becomes SKILL_FIRE.
		if( m_EffectType == EFFECT_TYPE.SKILL_DARK )
		{
			m_EffectType = EFFECT_TYPE.BOSS_SMOKE;
		}
		else
		{
			int vCount = (int)m_EffectType;
			vCount++;
			m_EffectType = (EFFECT_TYPE)vCount;
			
			PlayAllEffectForTest(EFFECT_TYPE.BOSS_SMOKE);
		}
	}
	
	// test current skill and effect
	public void PlayAllEffectForTest(EFFECT_TYPE iType = 0)
	{
		// Passing BOSS_SMOKE, which is 0, is treated like passing nothing, so EffectControl's call
		// keeps the type it has just set.
		if(iType != 0)
		{
			m_EffectType = iType;
		}
		
		// Seconds until the next EffectControl; branches with longer effects raise it.
		float vDelaytime = 1f;

		// Viewport coordinates: x and y from 0 to 1 across the screen, z the distance from the
		// camera.
		Vector3 vEffectCenter = new Vector3(0.5f, 0.5f, 0);
		Vector3 vEffectCenterNZ = new Vector3(0.5f, 0.6f, 5);
		
		if(m_EffectType == EFFECT_TYPE.BOSS_SMOKE)
		{
			BossSmoke(vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.VICTORY)
		{
			// Toggles the victory object on now and passes Victory as the tween callback, so it
			// toggles back when that tween completes.
			Victory();
			vDelaytime = 2;
			
			m_DummyFloat = 0;
			TCoreTools.BlendingToOne(this, "DummyF", vDelaytime, EaseType.EaseOutSine, 0f, 1, true, Victory, null);
		}
		else if(m_EffectType == EFFECT_TYPE.ENEMY_HIT)
		{
			EnemyHit(new Vector3(0.5f, 0.6f, 500));
		}
		else if( m_EffectType == EFFECT_TYPE.SUPREME_SYMBOL )
		{
			SupremeSymbolEffect(vEffectCenter);
			
			m_DummyFloat = 0;
			// SupremePointToPowerUp works on the list that ClearSupremeEffect destroys and
			// empties, so the points reach their power-up step only if that callback fires first.
			TCoreTools.BlendingToOne(this, "DummyF", 0.1f, EaseType.EaseOutSine, 1.25f, 1, true, SupremePointToPowerUp, null);
			
			// Duration becomes 1.35 + 0.25 = 1.6 seconds, and the next demo step waits the same
			// 1.6 seconds.
			m_DummyFloat = 1.35f;
			TCoreTools.BlendingToOne(this, "DummyF", m_DummyFloat + 0.25f, EaseType.EaseOutSine, m_DummyFloat, 1, true, ClearSupremeEffect, null);
			vDelaytime = m_DummyFloat + 0.25f;
		}
		else if(m_EffectType == EFFECT_TYPE.RECOVER)
		{
			RecoverEffect(vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.POWER_UP)
		{
			PowerUpEffect(vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.HEAL)
		{
			ParticleEffect(m_HealEffect, vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.POISON)
		{
			// Only the lasting poison object is returned and destroyed here after 1 second; the
			// start effect spawned with it is not.
			GameObject vPoison = SymbolStatusPoison(vEffectCenter);
			Destroy( vPoison, 1);
		}
		else if(m_EffectType == EFFECT_TYPE.POISON_TRIGGER)
		{
			ParticleEffect(m_PoisonTrigger, vEffectCenter, 1);
		}
		else if(m_EffectType == EFFECT_TYPE.MIWU)
		{
			GameObject vMiWu = MiWuEffect(vEffectCenter);
			Destroy(vMiWu, 1);
		}
		else if(m_EffectType == EFFECT_TYPE.FREEZE)
		{
			StatusEffect(m_FreezeStart, vEffectCenter);

		}
		else if(m_EffectType == EFFECT_TYPE.HOTMELT)
		{
			StatusEffect(m_HotMeltStart, vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.CRITICAL)
		{
			ParticleEffect(m_CriticalEffect, vEffectCenter, 1);
		}
		else if(m_EffectType == EFFECT_TYPE.HITFLY)
		{
			ParticleEffect(m_HitFlySmoke, vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.ICEBREAK)
		{
			StatusEffect(m_IceBreak, vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.BOOM)
		{
			StatusEffect(m_BombEffect, vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.BOOST)
		{
			StatusEffect(m_BoostEffect, vEffectCenter);
		}
		else if(m_EffectType == EFFECT_TYPE.WOODBOX)
		{
			ParticleEffect(m_WoodBoxSmoke, vEffectCenter, 1);
		}
		else if(m_EffectType == EFFECT_TYPE.ATTACK_FIRE)
		{
			m_TestFire.SetActive(true);
			TAttackEffect vAttackEffect = m_TestFire.GetComponent<TAttackEffect>();
			if ( vAttackEffect != null )
			{
				// The test trail is activated before playing, the same order PlayAttackEffect2
				// uses for pooled trails.
				vAttackEffect.PlayEffectTest( m_Camera , vEffectCenterNZ , 0.06805559f  );
			}
		}
		else if(m_EffectType == EFFECT_TYPE.ATTACK_WOOD)
		{
			m_TestWood.SetActive(true);
			TAttackEffect vAttackEffect = m_TestWood.GetComponent<TAttackEffect>();
			if ( vAttackEffect != null )
			{
				vAttackEffect.PlayEffectTest( m_Camera , vEffectCenterNZ , 0.06805559f  );
			}
		}
			else if(m_EffectType == EFFECT_TYPE.ATTACK_WATER)
		{
			m_TestWater.SetActive(true);
			TAttackEffect vAttackEffect = m_TestWater.GetComponent<TAttackEffect>();
			if ( vAttackEffect != null )
			{
				vAttackEffect.PlayEffectTest( m_Camera , vEffectCenterNZ , 0.06805559f  );
			}
		}
			else if(m_EffectType == EFFECT_TYPE.ATTACK_LIGHT)
		{
			m_TestLight.SetActive(true);
			TAttackEffect vAttackEffect = m_TestLight.GetComponent<TAttackEffect>();
			if ( vAttackEffect != null )
			{
				vAttackEffect.PlayEffectTest( m_Camera , vEffectCenterNZ , 0.06805559f  );
			}
		}
			else if(m_EffectType == EFFECT_TYPE.ATTACK_DARK)
		{
			m_TestDark.SetActive(true);
			TAttackEffect vAttackEffect = m_TestDark.GetComponent<TAttackEffect>();
			if ( vAttackEffect != null )
			{
				vAttackEffect.PlayEffectTest( m_Camera , vEffectCenterNZ , 0.06805559f );
			}
		}
		else if(m_EffectType == EFFECT_TYPE.SKILL_FIRE)
		{
			// TBattleParameter.EffectFinish is passed as the completion callback, which also makes
			// PlayAttackSkillEffect call TBattleParameter.StartEffect.
			PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.FIRE, TBattleParameter.EffectFinish);
			vDelaytime = 3;
		}
		else if(m_EffectType == EFFECT_TYPE.SKILL_WOOD)
		{
			PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.WOOD, TBattleParameter.EffectFinish);
			vDelaytime = 3;
		}
		else if(m_EffectType == EFFECT_TYPE.SKILL_WATER)
		{
			PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.WATER, TBattleParameter.EffectFinish);
			vDelaytime = 3;
		}
		else if(m_EffectType == EFFECT_TYPE.SKILL_LIGHT)
		{
			PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.LIGHT, TBattleParameter.EffectFinish);
			vDelaytime = 3;
		}
		else if(m_EffectType == EFFECT_TYPE.SKILL_DARK)
		{
			PlayAttackSkillEffect(TGlobalEnum.ATTRIBUTE_TYPE.DARK, TBattleParameter.EffectFinish);
			vDelaytime = 3;
		}

		//auto 
		m_DummyFloat = 0;
		// Every branch ends by scheduling EffectControl after vDelaytime seconds, which is what
		// chains the demo from one type to the next.
		TCoreTools.BlendingToOne(this, "DummyF", vDelaytime, EaseType.EaseOutSine, 0.5f, 1, true, EffectControl, null);
	}
	
	/// <summary>
	/// Builds one trail and burst pair for an element outside the pools and returns the inactive
	/// trail, or null for an attribute with no matching branch.
	/// </summary>
	protected GameObject Test(TGlobalEnum.ATTRIBUTE_TYPE iAttribute)
	{
		GameObject vEffect = null;
		GameObject vEffect2 = null;
		TIEffectRoute vEffectRoute = null;
		GameObject vTrail = null;
		GameObject vBurst = null;
		
		if(iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.FIRE)
		{
			vEffect = m_AttackFireTrail;
			vEffect2 = m_AttackFireBurst;
			
			vEffectRoute = new TFireEffectRoute();
		}
		else if(iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WOOD)
		{
			vEffect = m_AttackWoodTrail;
			vEffect2 = m_AttackWoodBurst;
			
			vEffectRoute = new TWoodEffectRoute();
		}
		else if(iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WATER)
		{
			vEffect = m_AttackWaterTrail;
			vEffect2 = m_AttackWaterBurst;
			
			vEffectRoute = new TWaterEffectRoute();
		}
		else if(iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)
		{
			vEffect = m_AttackLightTrail;
			vEffect2 = m_AttackLightBurst;
			
			vEffectRoute = new TLightEffectRoute();
		}
		else if(iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.DARK)
		{
			vEffect = m_AttackDarkTrail;
			vEffect2 = m_AttackDarkBurst;
			
			vEffectRoute = new TDarkEffectRoute();
		}
		
		
		if(vEffect != null)
		{
			Quaternion vOriginalQuaternion = vEffect.transform.localRotation;
			vTrail = GameObject.Instantiate( vEffect, Vector3.zero, Quaternion.identity ) as GameObject;
			TCoreTools.AddChild( transform, vTrail.transform );
			
			vTrail.transform.localRotation = vOriginalQuaternion;
			vTrail.SetActive( false );
			
			if( vEffect2 != null )
			{
				vOriginalQuaternion = vEffect2.transform.localRotation;
				
				vBurst = GameObject.Instantiate( vEffect2, Vector3.zero, Quaternion.identity ) as GameObject;
				TCoreTools.AddChild( transform, vBurst.transform );
				
				vBurst.transform.localRotation = vOriginalQuaternion;
				vBurst.SetActive( false );
			}
			
			TAttackEffect vAttackEffect = vTrail.GetComponent<TAttackEffect>();
			if ( vAttackEffect != null )
			{
				vAttackEffect.SetEffectRoute( vEffectRoute );
				vAttackEffect.m_SubEffect = vBurst;
			}
		}
		
		
		
		return vTrail;
	}
	
	
	/// <summary>
	/// Clones the symbol prefab under the same parent as the prefab and flies it between two
	/// viewport points, passing the member type through to TSymbolEffect.PlayEffect.
	/// </summary>
	public void PlaySymboEffect(Vector3 iFrom, Vector3 iTo, TGlobalEnum.MEMBER_TYPE iMamberType)
	{
		if ( m_SymbolEffect == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_SymbolEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null == vNewEffect )
		{	
			return;
		}
		vNewEffect.SetActive ( true );
		
		// The clone is parented beside the template rather than under this manager, so it shares
		// the template's layout.
		TCoreTools.AddChild( m_SymbolEffect.transform.parent, vNewEffect.transform );
		TSymbolEffect vSymbolEffect = vNewEffect.GetComponent<TSymbolEffect>();
		if ( vSymbolEffect != null )
		{
			// Both endpoints are converted with the same camera, so their z values set the depth
			// of each end.
			Vector3 vRealFrom = m_Camera.ViewportToWorldPoint( iFrom );
			Vector3 vRealTo = m_Camera.ViewportToWorldPoint( iTo );
			vSymbolEffect.PlayEffect( vRealFrom, vRealTo, iMamberType );
		}
		else
		{
			Destroy( vSymbolEffect );
		}
	}
	
	
	/// <summary>
	/// Same setup as PlaySymboEffect, but the symbol moves with PlayEffectStraight and takes no
	/// member type.
	/// </summary>
	public void PlaySymbolEffect(Vector3 iFrom, Vector3 iTo)
	{
		if ( m_SymbolEffect == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_SymbolEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null == vNewEffect )
		{	
			return;
		}
		vNewEffect.SetActive ( true );
		
		TCoreTools.AddChild( m_SymbolEffect.transform.parent, vNewEffect.transform );
		TSymbolEffect vSymbolEffect = vNewEffect.GetComponent<TSymbolEffect>();
		if ( vSymbolEffect != null )
		{
			Vector3 vRealFrom = m_Camera.ViewportToWorldPoint( iFrom );
			Vector3 vRealTo = m_Camera.ViewportToWorldPoint( iTo );
			vSymbolEffect.PlayEffectStraight( vRealFrom, vRealTo );
		}
		else
		{
			Destroy( vSymbolEffect );
		}
	}
	
	/// <summary>
	/// Plays one pooled trail from iCenterVP toward iEnemy; the member's block is searched by the
	/// same offsets Initial used to fill it.
	/// </summary>
	public void PlayAttackEffect2( Vector3 iCenterVP, float iGridSize, TBattleMember iMember, TEnemyMonster iEnemy, float iDelay )
	{
		// Construct Effect Member 
		int vEffectOffset = (int)iMember.e_Member * TGlobal.s_MaxMonstersPerStage;
		int vBurstOffset = vEffectOffset + TGlobal.s_MaxMonstersPerStage;
		
		GameObject vEffect = null;
		// Takes the first slot that exists and is inactive; null slots, left by members with no
		// element, are skipped.
		for ( int ii = vEffectOffset; ii < vBurstOffset; ++ ii )
		{
			if ( m_AttackEffect[ii] != null && !m_AttackEffect[ii].activeSelf )
			{
				vEffect = m_AttackEffect[ii];
				break;
			}
		}
		
		if ( vEffect == null )
		{
			// No free trail: the hit is dealt at once, as the trail would on arrival.
			TBattle.Instance.EnemyDamage( iMember.e_Member, iEnemy );
			return;
		}
		
		// Activating marks the slot busy, so later calls skip it until it is deactivated again.
		vEffect.SetActive( true );
		TAttackEffect vAttackEffect = vEffect.GetComponent<TAttackEffect>();
		if ( vAttackEffect != null )
		{
			vAttackEffect.PlayEffect2( m_Camera , iCenterVP, iGridSize, iEnemy, iMember, iDelay );
		}
	}
	
	/// <summary>
	/// The smoke lasts one second and is not pooled.
	/// </summary>
	public void BossSmoke(Vector3 iPos)
	{
		if ( m_BossSmoke == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_BossSmoke, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			
			vNewEffect.transform.localRotation = m_BossSmoke.transform.localRotation;
			// The viewport point becomes a world point and is written as this object's local
			// position.
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos );
			// Unity's delayed Destroy removes the clone after 1 second.
			Destroy( vNewEffect, 1 );
		}
	}
	
	/// <summary>
	/// Flips the single victory object between shown and hidden rather than spawning a new one, so
	/// two calls restore its first state.
	/// </summary>
	public void Victory()
	{
		if ( m_VictoryEffect == null )
		{
			return;
		}
		
		m_VictoryEffect.SetActive(!m_VictoryEffect.activeSelf);
	}
	
	/// <summary>
	/// Spawns a hit effect at a viewport point; this method sets no timed destroy for it.
	/// </summary>
	public void EnemyHit(Vector3 iPos)
	{
		if ( m_EnemyHitEffect == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_EnemyHitEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
		}
	}
	
	/// <summary>
	/// Spawns the large symbol and ten point effects that fly toward it, keeping all of them in
	/// m_SupreEffectTempList for the later power-up and clear steps.
	/// </summary>
	public void SupremeSymbolEffect(Vector3 iPos)
	{
		if ( m_SupremeSymbolEffect == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_SupremeSymbolEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos );
			vNewEffect.transform.localScale = m_SupremeSymbolEffect.transform.localScale;
			m_SupreEffectTempList.Add( vNewEffect );
		}
		
		// Each point gets its index ii from 0 to 9 and counts once in
		// TBattleParameter.s_SupremePointCount.
		for ( int ii = 0; ii < 10; ++ii )
		{
			GameObject vNewEffect2 = GameObject.Instantiate( m_SupremeSymbolPoint, Vector3.zero, Quaternion.identity ) as GameObject;
			if ( null != vNewEffect2 )
			{	
				// Integer overloads of Random.Range exclude the maximum, so x lies in -115 to 114
				// and y in -300 to -81.
				float vRandomX = UnityEngine.Random.Range( -115, 115 );
				float vRandomY = UnityEngine.Random.Range( -300, -80 );
				
				vNewEffect2.SetActive( true );
				TCoreTools.AddChild( transform, vNewEffect2.transform );
				
				TSupremePointEffect vAttackEffect = vNewEffect2.GetComponent<TSupremePointEffect>();
				if ( vAttackEffect != null )
				{
					// The target is the symbol's local position, so all ten points converge on it.
					vAttackEffect.Play( new Vector3(vRandomX, vRandomY, 0), vNewEffect.transform.localPosition, ii );
					m_SupreEffectTempList.Add( vNewEffect2 );
					++TBattleParameter.s_SupremePointCount;
				}
				else
				{
					Destroy( vAttackEffect );
				}
			}
		}
	}
	
	/// <summary>
	/// Calls ToPowerUp on every kept object that has TSupremePointEffect; the symbol itself has
	/// none and is passed over.
	/// </summary>
	public void SupremePointToPowerUp()
	{
		foreach ( GameObject vEffect in m_SupreEffectTempList ) 
		{
			TSupremePointEffect vSupremePoint = vEffect.GetComponent<TSupremePointEffect>();
			if ( vSupremePoint != null )
			{
				vSupremePoint.ToPowerUp();
			}
		}
	}
	
	/// <summary>
	/// Destroys the symbol and all points and empties the list, so a later SupremeSymbolEffect
	/// starts with a fresh list.
	/// </summary>
	public void ClearSupremeEffect()
	{
		foreach ( GameObject vEffect in m_SupreEffectTempList ) 
		{
			Destroy( vEffect );
		}
		m_SupreEffectTempList.Clear();
	}
	
	/// <summary>
	/// Copies rotation and scale from the prefab as well as placing it at the viewport point.
	/// </summary>
	public void RecoverEffect(Vector3 iPos)
	{
		if ( m_RecoverEffect == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_RecoverEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
			vNewEffect.transform.localRotation = m_RecoverEffect.transform.localRotation ; 
			vNewEffect.transform.localScale = m_RecoverEffect.transform.localScale ; 
			// Removal is left to TAutoDestructEffect instead of a timed Destroy.
			vNewEffect.AddComponent<TAutoDestructEffect>();
		}
	}
	
	/// <summary>
	/// Like RecoverEffect in placement and scale, but removed after a fixed second.
	/// </summary>
	public void PowerUpEffect(Vector3 iPos)
	{
		if ( m_PowerUpEffect == null )
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_PowerUpEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos );            
			vNewEffect.transform.localScale = m_PowerUpEffect.transform.localScale;
			Destroy( vNewEffect, 1 );
		}
	}
	
	/// <summary>
	/// Plays one full-screen skill effect for an element at the screen centre and, when a callback
	/// is given, links it to the effect's end.
	/// </summary>
	public void PlayAttackSkillEffect( TGlobalEnum.ATTRIBUTE_TYPE iAttribute, System.Action iCallback )
	{
		Vector3 vEffectCenter = m_Camera.ViewportToWorldPoint( new Vector3(0.5f, 0.5f, 0) );
		GameObject vEffect = null;
		
		if( iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.FIRE )
		{
			vEffect = m_SkillFire;
		}
		else if( iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WATER )
		{
			vEffect = m_SkillWater;
		}
		else if( iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WOOD )
		{
			vEffect = m_SkillWood;
		}
		else if( iAttribute == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT )
		{
			vEffect = m_SkillLight;
		}
		else
		{
			// DARK and any attribute not matched above both use the dark skill effect.
			vEffect = m_SkillDark;
		}
		
		// Spawned directly at the world point of the screen centre with its viewport z of 0.
		GameObject vNewEffect = GameObject.Instantiate( vEffect, vEffectCenter, Quaternion.identity ) as GameObject;
		// Setting parent keeps the world position just given, unlike the AddChild and
		// localPosition pattern used elsewhere.
		vNewEffect.transform.parent = transform ;
		vNewEffect.transform.localRotation = vEffect.transform.localRotation;
		
		//attach AutoDestruct and link call back function.
		TAutoDestructEffect vAutoDestrucEffect = vNewEffect.AddComponent<TAutoDestructEffect>();
		// StartEffect is called only when a callback will be linked, pairing each start with a
		// callback that can end it.
		if(vAutoDestrucEffect != null && iCallback != null)
		{
			TBattleParameter.StartEffect();
			vAutoDestrucEffect.SetCallback(iCallback);
		}
		
		// Activated last, so the callback is already attached when the effect starts running.
		vNewEffect.SetActive(true);
	}

	// Status Effect
	public GameObject SymbolStatusPoison(Vector3 iPos)
	{
		// Without a start prefab nothing spawns and null is returned, so callers must handle null.
		if(m_PoisonStart == null)
		{
			return null;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_PoisonStart, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos );
			vNewEffect.transform.localScale = m_PoisonStart.transform.localScale ; 
		}
		
		GameObject vNewEffect2 = GameObject.Instantiate( m_PoisonEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect2 )
		{	
			vNewEffect2.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect2.transform );
			vNewEffect2.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
			vNewEffect2.transform.localScale = m_PoisonEffect.transform.localScale ; 
		}
		
		// Only the lasting effect is handed back; SymbolStatusPoisonMove can reposition it and the
		// caller decides when it goes.
		return vNewEffect2;
	}
	
	/// <summary>
	/// Moves an object returned by SymbolStatusPoison to a new viewport point through the same
	/// camera conversion.
	/// </summary>
	public void SymbolStatusPoisonMove(GameObject iPoison, Vector3 iPos)
	{
		iPoison.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
	}
	
	/// <summary>
	/// Returns the spawned object or null without destroying it, leaving its lifetime to the
	/// caller, as the demo's one-second Destroy shows.
	/// </summary>
	public GameObject MiWuEffect(Vector3 iPos)
	{
		if(m_MiWuEffect == null)
		{
			return null;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( m_MiWuEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
			vNewEffect.transform.localScale = m_MiWuEffect.transform.localScale ; 
		}
		
		return vNewEffect;
	}
	
	/// <summary>
	/// Generic one-shot for a status prefab: placed at a viewport point, scaled like the prefab and
	/// always removed after 1 second.
	/// </summary>
	public void StatusEffect(GameObject iEffect, Vector3 iPos)
	{
		if(iEffect == null)
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( iEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
			vNewEffect.transform.localScale = iEffect.transform.localScale ; 
			Destroy( vNewEffect, 1 );
		}
	}
	
	/// <summary>
	/// Like StatusEffect, but the lifetime is chosen by the caller.
	/// </summary>
	public void ParticleEffect(GameObject iEffect, Vector3 iPos, float iDestroyTime = 0)
	{
		if(iEffect == null)
		{
			return;
		}
		
		GameObject vNewEffect = GameObject.Instantiate( iEffect, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( null != vNewEffect )
		{	
			vNewEffect.SetActive( true );
			TCoreTools.AddChild( transform, vNewEffect.transform );
			vNewEffect.transform.localPosition = m_Camera.ViewportToWorldPoint( iPos ); 
			vNewEffect.transform.localScale = iEffect.transform.localScale ; 
			
			// The default 0 means no timed destroy, so the clone stays until something else
			// removes it; 1 removes it after a second.
			if(iDestroyTime != 0)
			{
				Destroy( vNewEffect, iDestroyTime );
			}
		}
	}
	
	
}
