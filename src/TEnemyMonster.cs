/*
 * Drives one enemy on the battlefield: it loads the enemy's visual prefab, places it through the
 * camera, tracks its HP, cooldown and chosen next attack, and runs the damage, attack, skill,
 * recover, fade and buff-icon sequences. Most sequences are chains of HOTween tweens whose
 * completion callbacks set or clear bits in m_FlagType; outside code polls those bits through the
 * Is* methods. The order of setup matters: OnlineWave and OnlineDataIndex must be set before
 * Initial, LoadEnemy must finish (LoadFinish) before Offset, FadeIn or anything that touches the
 * sprite, and FadeIn reveals what LoadFinish left hidden. Damage is split in two steps: PreDamage
 * adds a hit into BattleRoleData.m_BeDamage, and a Damage call later takes it off HP. When the
 * enemy dies, FadeOut and FadeOutFinish grant drops, recycle bound symbols and traps, and remove
 * the enemy from TEnemyManager.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inherits the role data, skill lists, camera and attacker fields it uses (m_BattleRoleData,
/// m_ActiveSkillList, m_Camera, m_WhoAttacker, e_AtkkMode) from TBattleRoleBase; m_EnemySprite is a
/// separate object parented under the camera, not under this component's transform.
/// </summary>
public class TEnemyMonster : TBattleRoleBase
{
	/// <summary>
	/// Each value is a distinct power of two, so several states can be held at once in m_FlagType
	/// and are combined and tested through TCoreTools.Add, Remove and Has.
	/// </summary>
	[Flags]
	public enum FLAG_TYPE
	{
		NONE = 0,
		DAMAGE = 1,
		SHAKE = 2,
		DAMAGE_FINISH = 4,
		ATTACK = 8,
		ATTACK_FINISH = 16,
		FADE_IN = 32,
		FADE_OUT = 64,
		LOADED = 128,
		RECOVER = 256,
		RECOVER_FINISH = 512,
		HIT_FLY = 1024,
	};
	
	public enum ATTACK_TYPE
	{
		NORMAL,
		SKILL_1,
		SKILL_2,
	};
	
	public enum FADE_TYPE
	{
		NONE,
		ALPHA,
		TOP_DOWN,
	};
	//---------------------------------------------------------------------------------
	protected const int Y_OFFSET = 40;
	/// <summary>
	/// Delay before AttackFinish fires after an attack resolves; AttackFinish resets it to 0.1, so
	/// a value set through AttackFinishTime only lasts for one attack.
	/// </summary>
	protected float m_AttackFinishTime = 0.1f;
	//---------------------------------------------------------------------------------
	public UISlider m_HPBar;
	public UILabel m_ColdDownLabel;
	public UISprite m_HPBarFrame;
	public UISprite m_HPBarSprite;
	public UILabel m_DamageLabel;
	public UISprite m_AttributeSprite;
	public GameObject m_BuffTemplate;
	public GameObject m_HitFlyTarget;
	//---------------------------------------------------------------------------------
	public UILabel m_SkillStartLabel;
	public UILabel m_SkillNameLabel;
	public Vector3 m_SkillStartLabelPos;
	public Vector3 m_SkillNameLabelPos;
	//---------------------------------------------------------------------------------
	protected Vector3 m_Position;
	/// <summary>
	/// World position worked out from the viewport in Offset; AttackScaleUpFinish tweens the sprite
	/// back here after it lunges.
	/// </summary>
	protected Vector3 m_EnemySpritePosition;
	protected Vector3 m_ViewPortPosition;
	protected GameObject m_EnemySprite;
	/// <summary>
	/// Exposed through ShakeIntensity so HOTween can tween it to zero by property name; Update
	/// scales the random jitter by it.
	/// </summary>
	protected float m_ShakeIntensity;
	protected FLAG_TYPE m_FlagType;
	protected TEnemyMonster.FADE_TYPE m_FadeType;
	protected tk2dSprite m_Sprite;
	protected tk2dSpriteFromTexture m_SpriteFromTexture;
	protected tk2dSprite m_ShadowSprite;
	protected UIWidget m_UIWidget;
	protected GameObject m_Effect;
	protected BoxCollider m_BoxCollider;
	protected Transform m_Focus;
	/// <summary>
	/// Point half a texture height above the sprite's origin; used as the anchor for hit effects
	/// and the crosshair.
	/// </summary>
	protected Vector3 m_BeAttackPoint;
	protected Vector3 m_BeAttackVPPos;
	/// <summary>
	/// Viewport distance from the sprite origin to m_BeAttackPoint, divided by 1.5; handed out
	/// through GetVPInfo.
	/// </summary>
	protected float m_GridVPSize;
	protected List<TBuffController> m_LeftBuffList = new List<TBuffController>();
	protected List<TBuffController> m_RightBuffList = new List<TBuffController>();
	/// <summary>
	/// Holds buffs read from a snapshot until RestoreBuff turns them into icons; left and right
	/// buffs are mixed together here.
	/// </summary>
	protected List<TBattleBuff> m_BuffList = new List<TBattleBuff>();
	protected List<UISprite> m_SymbolList = new List<UISprite>();
	protected List<TTrapElement> m_TrapList = new List<TTrapElement>();
	protected bool m_IsBoss;
	protected Vector3 m_CrosshairPos;
	protected int m_OnlineWave;
	protected int m_OnlineDataIndex;
	protected ATTACK_TYPE m_NextAttackType;
	/// <summary>
	/// Raw skill weights read from battle data; Restore divides them by 10 to get a share of the 1
	/// to 100 roll.
	/// </summary>
	protected int m_Skill1Rate;
	protected int m_Skill2Rate;
	protected TGlobalEnum.DROP_ITEM_TYPE m_DropType;
	protected float m_BuffLeftOffset;
	protected float m_BuffRightOffset;
	protected int m_EffectDamage;
	protected TGlobalEnum.ATTRIBUTE_TYPE m_DamageType;
	/// <summary>
	/// Has no meaning of its own; tweening it through DummyF from 0 to 1 serves as a timer whose
	/// completion callback runs after a set delay.
	/// </summary>
	protected float m_DummyFloat;
	//---------------------------------------------------------------------------------
	public int HP
	{
		get { return m_BattleRoleData.m_HP; }
	}
	
	public int CD
	{
		get { return m_BattleRoleData.m_ColdDownValue; }
	}
	
	public int SkillCD1
	{
		get { return m_BattleRoleData.m_SkillOneCDValue; }
	}
	
	public int SkillCD2
	{
		get { return m_BattleRoleData.m_SkillTwoCDValue; }
	}
	
	public int DEF
	{
		get { return m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF); }
	}
	
	public float ShakeIntensity
	{
		set { m_ShakeIntensity = value; }
		get { return m_ShakeIntensity; }
	}
	
	public Vector3 CrossHairPos
	{
		get { return m_CrosshairPos;}
	}
	
	public int OnlineWave
	{
		set { m_OnlineWave = value; }
	}
	
	public int OnlineDataIndex
	{
		set { m_OnlineDataIndex = value; }
	}
	
	public ATTACK_TYPE NextAttackType
	{
		get { return m_NextAttackType;}
	}
	
	public TGlobalEnum.DROP_ITEM_TYPE DropType
	{
		get { return m_DropType;}
	}
	
	public float DummyF
	{
		set { m_DummyFloat = value; }
		get { return m_DummyFloat; }
	}
	
	public float AttackFinishTime
	{
		set { m_AttackFinishTime = value; }
		get { return m_AttackFinishTime; }
	}
	//---------------------------------------------------------------------------------
	
	void Awake()
	{
		// The `as` cast gives null when the collider is not a BoxCollider, and Offset skips
		// resizing in that case.
		m_BoxCollider = GetComponent<Collider>() as BoxCollider;
	}
	
	void OnDestroy()
	{
		m_HPBar = null;
		m_Sprite = null;
		m_UIWidget = null;
		m_Effect = null;
		m_ColdDownLabel = null;
		m_HPBarFrame = null;
		m_HPBarSprite = null;
		m_Camera = null;
		
		// The sprite object is parented under the camera in LoadFinish, not under this object, so
		// it is destroyed here explicitly.
		Destroy(m_EnemySprite);
		
		m_BattleRoleData = null;
		
		m_BuffList.Clear();
		m_BuffList = null;
		
		m_SymbolList.Clear();
		m_SymbolList = null;
		
		m_TrapList.Clear();
		m_TrapList = null;
	}
	
	void Update()
	{
		// While shaking, each frame puts the sprite at a fresh random offset from m_Position. The
		// half range is 60 for a critical hit and 30 otherwise; with intensity 0.25 a normal hit
		// moves the sprite up to 7.5 pixels each way. Shaking is skipped while hit-flying, because
		// that motion is driven elsewhere.
		if (TCoreTools.Has(m_FlagType, FLAG_TYPE.SHAKE))
		{
			if (m_EnemySprite != null && !TCoreTools.Has(m_FlagType, FLAG_TYPE.HIT_FLY))
			{
				float ihalfdistance = 0;
				if (m_WhoAttacker != null)
				{
					if (TCoreTools.Has(m_WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL))
					{
						ihalfdistance = 60;
					}
					else
					{
						ihalfdistance = 30;
					}
				}
				else
				{
					ihalfdistance = 30;
				}			
				float ixOffset = UnityEngine.Random.Range(-ihalfdistance, ihalfdistance);
				float iyOffset = UnityEngine.Random.Range(-ihalfdistance, ihalfdistance);
				m_EnemySprite.transform.localPosition = m_Position + new Vector3(ixOffset*m_ShakeIntensity, iyOffset*m_ShakeIntensity, 0);
			}
		}
		
		// Copies the widget's alpha, which the fade tweens change, into the tk2d sprite's color
		// each frame, so the fade shows on the sprite.
		if (TCoreTools.Has(m_FlagType, FLAG_TYPE.FADE_IN) || TCoreTools.Has(m_FlagType, FLAG_TYPE.FADE_OUT))
		{
			if (m_Sprite != null)
			{
				m_Sprite.color = new Color(m_Sprite.color.r, m_Sprite.color.g, m_Sprite.color.b, m_UIWidget.alpha);	
			}
		}
		
		// While hit-flying, the shadow sprite follows the widget alpha that FadeOut tweens to
		// zero, so the shadow fades along with the enemy.
		if (TCoreTools.Has(m_FlagType, FLAG_TYPE.HIT_FLY))
		{
			if (m_ShadowSprite != null)
			{
				m_ShadowSprite.color = new Color(m_ShadowSprite.color.r, m_ShadowSprite.color.g, m_ShadowSprite.color.b, m_UIWidget.alpha);	
			}
		}	
	}
	//---------------------------------------------------------------------------------
	public void Initial(
		TBattleMonsterDataCenter.TBattleMonsterData _MonsterData,
		int iLV,
		bool iIsBoss)
	{
		// A null monster data returns at once and leaves every field unset, so later calls that
		// read m_BattleRoleData or m_EnemyData would fail.
		if (_MonsterData == null)
		{
			return;
		}
		
		m_EnemyData = _MonsterData;
		
		m_RoleData = TRoleDataCenter.Instance.GetData(m_EnemyData.DataID);
		
		m_BattleRoleData = TBattleRoleData.CreateByEnemy(this, m_EnemyData, iLV);
		// passive skill
		TPassiveBase iPassiveSkill =
			TFactory.CreatePassiveSkill(_MonsterData.PassiveSkillID, this);
		if (iPassiveSkill != null)
		{
			m_PassiveSkillList.Add(iPassiveSkill);
		}
		
		// active skill 1
		TSkillActive ActiveSkill1 =
			TFactory.CreateActiveSkill(m_EnemyData.Skill1ID, this);

		if (ActiveSkill1 == null)
		{
			// A missing skill gets a cooldown of -1 and a weight of 0, so Restore never rolls into
			// its branch.
			m_BattleRoleData.m_SkillOneCDValue = -1;
			m_Skill1Rate = 0;
		}
		else
		{
			m_ActiveSkillList.Add(ActiveSkill1);
			
			m_BattleRoleData.m_SkillOneCDValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_CD);
			m_Skill1Rate = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_1_RATE);
			
			TDebug.Log("skill_1 [ID]" + m_EnemyData.Skill1ID +
				",[CD]"  + m_BattleRoleData.m_SkillOneCDValue +
				",[Rate]" + m_Skill1Rate);
		}
		
		// active skill 2
		TSkillActive ActiveSkill2 =
			TFactory.CreateActiveSkill(m_EnemyData.Skill2ID, this);
		
		if (ActiveSkill2 == null)
		{
			m_BattleRoleData.m_SkillTwoCDValue = -1;
			m_Skill2Rate = 0;
		}
		else
		{
			m_ActiveSkillList.Add(ActiveSkill2);
			
			m_BattleRoleData.m_SkillTwoCDValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_2_CD);
			m_Skill2Rate = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SKILL_2_RATE);
			
			TDebug.Log("skill_2 [ID]" + m_EnemyData.Skill2ID +
				",[CD]"  + m_BattleRoleData.m_SkillTwoCDValue +
				",[Rate]" + m_Skill2Rate);
		}
		
		m_IsBoss = iIsBoss;
		
		// The role starts at full HP, and m_MaxHP is the divisor for every later HP bar fraction.
		m_BattleRoleData.m_MaxHP = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.HP);
		m_BattleRoleData.m_HP = m_BattleRoleData.m_MaxHP;
		
		// CDMode picks the opening cooldown and first attack. Modes 0, 2 and 4 use InitialCD as
		// is. Modes 1, 3 and 5 roll a whole number from InitialCD to RegularCD inclusive, since
		// the int overload of Random.Range excludes its upper bound and one is added; with 2 and 4
		// the roll gives 2, 3 or 4. Modes 2 and 3 prepare skill 1 and modes 4 and 5 prepare skill
		// 2 when it can be used. Any other mode leaves the cooldown as CreateByEnemy set it.
		if (m_EnemyData.CDMode == 0)
		{
			m_BattleRoleData.m_ColdDownValue = m_EnemyData.InitialCD;
			m_NextAttackType = ATTACK_TYPE.NORMAL;
		}
		else if (m_EnemyData.CDMode == 1)
		{
			m_BattleRoleData.m_ColdDownValue = UnityEngine.Random.Range(m_EnemyData.InitialCD, m_EnemyData.RegularCD+1);
			m_NextAttackType = ATTACK_TYPE.NORMAL;
		}
		else if (m_EnemyData.CDMode == 2)
		{
			// Indexes the active skill list directly, so modes 2–5 depend on the skills having
			// been created above. When skill 1 is absent, skill 2 sits at the list's last index.
			if (m_ActiveSkillList[0].IsCanUse())
			{
				m_NextAttackType = ATTACK_TYPE.SKILL_1;
				TDebug.Log(this.name + " can use skill1");
			}
			else //if falling back to normal attack ( NO CD)
			{
				m_NextAttackType = ATTACK_TYPE.NORMAL;
				TDebug.Log(this.name + " can not use skill1...fall back to normal attack");
			}
			m_BattleRoleData.m_ColdDownValue = m_EnemyData.InitialCD;
		}
		else if (m_EnemyData.CDMode == 3)
		{
			if (m_ActiveSkillList[0].IsCanUse())
			{
				m_NextAttackType = ATTACK_TYPE.SKILL_1;
				TDebug.Log(this.name + " can use skill1");
			}
			else //if falling back to normal attack (HAVE CD)
			{
				m_NextAttackType = ATTACK_TYPE.NORMAL;
				TDebug.Log(this.name + " can not use skill1...fall back to normal attack");
			}
			m_BattleRoleData.m_ColdDownValue = UnityEngine.Random.Range(m_EnemyData.InitialCD, m_EnemyData.RegularCD+1);
		}
		else if (m_EnemyData.CDMode == 4)
		{
			if (m_ActiveSkillList[m_ActiveSkillList.Count-1].IsCanUse())
			{
				m_NextAttackType = ATTACK_TYPE.SKILL_2;
				TDebug.Log(this.name + " can use skill2");
			}
			else //if falling back to normal attack ( NO CD)
			{
				m_NextAttackType = ATTACK_TYPE.NORMAL;
				TDebug.Log(this.name + " can not use skill2...fall back to normal attack");
			}
			m_BattleRoleData.m_ColdDownValue = m_EnemyData.InitialCD;
		}
		else if (m_EnemyData.CDMode == 5)
		{
			if (m_ActiveSkillList[m_ActiveSkillList.Count-1].IsCanUse())
			{
				m_NextAttackType = ATTACK_TYPE.SKILL_2;
				TDebug.Log(this.name + " can use skill2");
			}
			else //if falling back to normal attack (HAVE CD)
			{
				m_NextAttackType = ATTACK_TYPE.NORMAL;
				TDebug.Log(this.name + " can not use skill2...fall back to normal attack");
			}
			m_BattleRoleData.m_ColdDownValue = UnityEngine.Random.Range(m_EnemyData.InitialCD, m_EnemyData.RegularCD+1);
		}
		
		// Uses m_ColdDownLabel without a null check, so the label must be assigned before Initial
		// runs.
		m_ColdDownLabel.text = "CD " + m_BattleRoleData.m_ColdDownValue;
		
		if (m_AttributeSprite != null)
		{
			// Attribute values not listed here leave the sprite name as it was; the sprite is
			// still resized to its pixel size.
			switch((TGlobalEnum.ATTRIBUTE_TYPE)m_EnemyData.Property)
			{
				case TGlobalEnum.ATTRIBUTE_TYPE.FIRE:
				{
					m_AttributeSprite.spriteName = "Attribute_Fire";
					break;
				}
				case TGlobalEnum.ATTRIBUTE_TYPE.WOOD:
				{
					m_AttributeSprite.spriteName = "Attribute_Wood";
					break;
				}
				case TGlobalEnum.ATTRIBUTE_TYPE.WATER:
				{
					m_AttributeSprite.spriteName = "Attribute_Water";
					break;
				}
				case TGlobalEnum.ATTRIBUTE_TYPE.LIGHT:
				{
					m_AttributeSprite.spriteName = "Attribute_Light";
					break;
				}
				case TGlobalEnum.ATTRIBUTE_TYPE.DARK:
				{
					m_AttributeSprite.spriteName = "Attribute_Dark";
					break;
				}
			}
			m_AttributeSprite.MakePixelPerfect();
		}
		
		// OnlineWave counts from 1 and OnlineDataIndex from 0; both must be set through their
		// properties before Initial, or the lookup reads the wrong entry or goes out of range.
		List<TBattlePrepareAgent.TBattleMonster> iWave = TBattlePrepareAgent.Instance.m_BattleData
			.m_WaveMonster[m_OnlineWave-1];
		TBattlePrepareAgent.TBattleMonster iMonster = iWave[m_OnlineDataIndex];
		m_DropType = iMonster.e_DropItemType;
		TDebug.Log("online...wave " + m_OnlineWave + ",idx " + m_OnlineDataIndex + ",drop " + m_DropType);
	
		// register performance
		if (m_DropType != TGlobalEnum.DROP_ITEM_TYPE.NONE)
		{
			TEnemyManager.Instance.RegisterPerformance();
			TDebug.Log("register performance");
		}
	}
	
	/// <summary>
	/// Moves the enemy by iOffset and recomputes every position derived from it. When a snapshot
	/// exists, m_Position is not shifted and is only re-applied, because RestoreDataFromSnapshot
	/// has already loaded it. Needs LoadFinish to have run, since it uses m_EnemySprite,
	/// m_SpriteFromTexture and m_Camera.
	/// </summary>
	public void Offset(Vector3 iOffset)
	{
		if (!TGlobal.s_IsSnapshotExists)
		{
			m_Position += iOffset;
		}
		
		transform.localPosition = m_Position;
		
		// Dividing by half the target resolution turns a centre-origin pixel position into a value
		// from -1 to 1; for example x = 320 with a width of 640 gives 1. The helper then remaps
		// both axes before they are used as a viewport point.
		m_ViewPortPosition = new Vector3(
			m_Position.x / (TSystem.Instance.m_TargetResolution.x*0.5f),
			m_Position.y / (TSystem.Instance.m_TargetResolution.y*0.5f),
			0);
		
		m_ViewPortPosition.x = TCoreTools.PlusMinusOneToZeroOne(m_ViewPortPosition.x);
		m_ViewPortPosition.y = TCoreTools.PlusMinusOneToZeroOne(m_ViewPortPosition.y);
		
		m_EnemySpritePosition = m_Camera.ViewportToWorldPoint(m_ViewPortPosition);
		
		m_EnemySprite.transform.localPosition = m_EnemySpritePosition;
		// The camera conversion supplies only x and y; z is put back from m_Position so that draw
		// depth is kept.
		m_EnemySprite.transform.localPosition = new Vector3(
			m_EnemySprite.transform.localPosition.x,
			m_EnemySprite.transform.localPosition.y,
			m_Position.z);
		
		m_BeAttackPoint = m_EnemySprite.transform.position
			+ new Vector3(0,m_SpriteFromTexture.texture.height/2,0);
		
		if (m_Camera == null)
		{
			m_BeAttackVPPos = Vector3.zero;
			m_GridVPSize = 0;
		}
		else
		{
			// Maps the be-attack point back to the viewport and then to centre-origin pixels for
			// the crosshair; viewport x 0.75 with a width of 640 gives 160.
			m_BeAttackVPPos = m_Camera.WorldToViewportPoint(m_BeAttackPoint);
			
			Vector3 iSelfVP = m_Camera.WorldToViewportPoint(m_EnemySprite.transform.position);
			Vector3 iOffsetVP = m_BeAttackVPPos - iSelfVP;
			m_GridVPSize = iOffsetVP.magnitude/1.5f;
			
			m_CrosshairPos.x = (m_BeAttackVPPos.x-0.5f)*TSystem.Instance.m_TargetResolution.x;
			m_CrosshairPos.y = (m_BeAttackVPPos.y-0.5f)*TSystem.Instance.m_TargetResolution.y;
			
			Vector3 iRightGdSPosition = m_EnemySprite.transform.position
			+ new Vector3(m_SpriteFromTexture.texture.width/2,0,0);
			Vector3 iRightGdSPositionVP = m_Camera.WorldToViewportPoint(iRightGdSPosition);
			Vector3 iRightOffsetVP = iRightGdSPositionVP - iSelfVP;
			
			// The collider is sized from the sprite's half width and half height measured in
			// viewport units and scaled back up to pixels, doubled to cover the whole sprite, so
			// taps follow the sprite's size.
			if (m_BoxCollider != null)
			{
				m_BoxCollider.size = new Vector3(
					iRightOffsetVP.magnitude*TSystem.Instance.m_TargetResolution.x*2,
					iOffsetVP.magnitude*TSystem.Instance.m_TargetResolution.y*2, 0.1f);
			}
		}
	}
	
	/// <summary>
	/// Only stores the fade type, position and camera and starts an asynchronous load; the rest of
	/// the setup happens in LoadFinish when the prefab arrives.
	/// </summary>
	public void LoadEnemy(string iFileName, Vector3 iPosition, Camera iCamera,
		FADE_TYPE iFadeType = TEnemyMonster.FADE_TYPE.NONE)
	{
		m_FadeType = iFadeType;
		m_Position = iPosition;
		m_Camera = iCamera;
		
		TDebug.Log("load " + iFileName);
		
		TPrefabLoader.LoadPrefabWithInstance(
			iFileName, "Monster",
			LoadFinish,
			"load monster", false);
	}
	
	/// <summary>
	/// A null instance leaves LOADED unset, so IsLoaded stays false. Otherwise the prefab is
	/// parented under the camera at unit scale, put on layer 12 with all its children, placed with
	/// the same viewport mapping as Offset, and has its UI sized from its texture.
	/// </summary>
	protected void LoadFinish(GameObject iGO)
	{
		if (iGO == null)
		{
			return;
		}
		
		m_EnemySprite = iGO;
		m_EnemySprite.transform.parent = m_Camera.transform;
		m_EnemySprite.transform.localPosition = m_Position;
		m_EnemySprite.transform.localScale = Vector3.one;
		
		TCoreTools.RecursiveDownSetLayer(m_EnemySprite.transform, 12);
		
		transform.localPosition = m_Position;
		
		m_ViewPortPosition = new Vector3(
			m_Position.x / (TSystem.Instance.m_TargetResolution.x*0.5f),
			m_Position.y / (TSystem.Instance.m_TargetResolution.y*0.5f),
			0);
		
		m_ViewPortPosition.x = TCoreTools.PlusMinusOneToZeroOne(m_ViewPortPosition.x);
		m_ViewPortPosition.y = TCoreTools.PlusMinusOneToZeroOne(m_ViewPortPosition.y);
		
		m_EnemySprite.transform.localPosition = m_Camera.ViewportToWorldPoint(m_ViewPortPosition);
		m_EnemySprite.transform.localPosition = new Vector3(m_EnemySprite.transform.localPosition.x,
			m_EnemySprite.transform.localPosition.y,
			m_Position.z);
		
		m_Sprite = m_EnemySprite.GetComponentInChildren<tk2dSprite>();
		m_SpriteFromTexture = m_EnemySprite.GetComponentInChildren<tk2dSpriteFromTexture>();
		
		// The HP frame spans the texture's width and is shifted half a width to the left, so a 200
		// pixel texture gives a frame that starts at x = -100.
		if (m_HPBarFrame != null)
		{
			m_HPBarFrame.width = m_SpriteFromTexture.texture.width;
			m_HPBarFrame.transform.localPosition = new Vector3(m_SpriteFromTexture.texture.width * -0.5f, 0, 0);
		}
			
		if (m_HPBar != null)
		{
			m_HPBarSprite.width = m_SpriteFromTexture.texture.width - Y_OFFSET;
		}
		
		if (m_ColdDownLabel != null)
		{
			m_ColdDownLabel.transform.localPosition = new Vector3(m_SpriteFromTexture.texture.width * -0.5f,
				m_ColdDownLabel.transform.localPosition.y, 0);
		}
		
		// Skill labels are placed relative to the texture height, and those spots are stored
		// because SkillNameFadeIn and SkillNameFadeOut move the labels away and need the rest
		// positions back.
		if (m_SkillStartLabel != null)
		{
			m_SkillStartLabel.transform.localPosition = new Vector3(0,
				m_SpriteFromTexture.texture.height, 0);
			m_SkillStartLabelPos = m_SkillStartLabel.transform.localPosition;
		}
		
		if (m_SkillNameLabel != null)
		{
			m_SkillNameLabel.transform.localPosition = new Vector3(0,
				m_SpriteFromTexture.texture.height-50, 0);
			m_SkillNameLabelPos = m_SkillNameLabel.transform.localPosition;
		}
		
		m_UIWidget = this.GetComponent<UIWidget>();
		// Expects a child named "Effect"; Transform.Find returns null when it is missing, and
		// reading gameObject from that null throws before the check below.
		m_Effect = m_EnemySprite.transform.Find("Effect").gameObject;
		if (m_Effect != null)
		{
			m_Effect.SetActive(false);
		}
		
		tk2dSprite[] iSprites = m_EnemySprite.GetComponentsInChildren<tk2dSprite>();
		// Takes the second tk2dSprite in the hierarchy as the shadow, so the prefab must contain
		// at least two of them in that order.
		m_ShadowSprite = iSprites[1];
		
		TShadow iShadow = m_EnemySprite.GetComponentInChildren<TShadow>();
		if (iShadow != null)
		{
			iShadow.UpdateShadow();
		}
		
		m_Focus = TCoreTools.GetChildByEquals(m_EnemySprite.transform, "Focus");
		
		// The sprite is loaded but left hidden until FadeIn activates it.
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.LOADED);
		
		m_EnemySprite.SetActive(false);
	}
	
	/// <summary>
	/// Shows the loaded sprite with the stored fade style. NONE is instant and sets no flag, so
	/// FadeInFinish does not run; ALPHA tweens the widget from 0 to 1 over 0.75 seconds; TOP_DOWN
	/// drops the sprite in. Both animated styles set FADE_IN until FadeInFinish clears it.
	/// </summary>
	public void FadeIn()
	{
		m_EnemySprite.SetActive(true);
		
		switch (m_FadeType)
		{
			case TEnemyMonster.FADE_TYPE.NONE:
			{
				if (m_UIWidget != null)
				{
					m_UIWidget.alpha = 1;
				}
				break;
			}
			case TEnemyMonster.FADE_TYPE.ALPHA:
			{
				m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.FADE_IN);
				if (m_UIWidget != null)
				{
					m_UIWidget.alpha = 0;
					TCoreTools.BlendingToOne(m_UIWidget, "alpha", 0.75f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true,this.FadeInFinish);
				}
				break;
			}
			case TEnemyMonster.FADE_TYPE.TOP_DOWN:
			{
				m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.FADE_IN);
				if (m_UIWidget != null)
				{
					m_UIWidget.alpha = 1;
				}
				
				if (m_Sprite != null)
				{
					// The tween's target is the current resting spot, taken before the sprite is
					// raised 640 units just below, so the tween brings it back down onto that
					// spot.
					TCoreTools.LocalPositionTo(m_Sprite.transform, m_Sprite.transform.localPosition, 0.5f, Holoville.HOTween.EaseType.EaseInQuart, 0, 1, true, this.FadeInFinish);
					m_Sprite.transform.localPosition += new Vector3(0,640,0);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// For a TOP_DOWN entry it plays a landing sound and smoke. In every case it resets the fade
	/// type to NONE, which DamageFinish requires before it will start a death fade, and turns the
	/// attached effect on. A boss also plays its first voice line when the voice data has one.
	/// </summary>
	protected void FadeInFinish()
	{
		if (m_FadeType == TEnemyMonster.FADE_TYPE.TOP_DOWN)
		{
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02010.ToString());
			TBattleEffectManager.Instance.BossSmoke(m_ViewPortPosition);
		}
		
		m_FadeType = TEnemyMonster.FADE_TYPE.NONE;
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.FADE_IN);
		if (m_Effect != null)
		{
			m_Effect.SetActive(true);
		}
		
		if (m_IsBoss)
		{
			TRoleVoiceDataCenter.TRoleVoiceData iData =
				TRoleVoiceDataCenter.Instance.GetData(m_RoleData.DataID);
			
			if (iData != null)
			{
				TAudioManager.Instance.PlayVoiceGetTime(iData.FirstVoice);
			}
		}
	}
	
	/// <summary>
	/// Starts the death sequence. A critical hit on a non-boss makes the enemy fly off: the alpha
	/// fades over 0.5 seconds, smoke plays, a THitFly component is added, and TEnemyManager calls
	/// FadeOutFinish when done. Every other case fades over 0.75 seconds and calls FadeOutFinish
	/// itself. FadeOutFinish picks which flag to clear with the same test, so m_WhoAttacker must
	/// not change between the two calls.
	/// </summary>
	public void FadeOut()
	{
		if (m_UIWidget != null)
		{
			if (m_WhoAttacker != null)
			{
				if (TCoreTools.Has(m_WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL) && !m_IsBoss)
				{
					m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.HIT_FLY);
					TCoreTools.BlendingToZero(m_UIWidget, "alpha", 0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true);
					TBattleEffectManager.Instance.ParticleEffect(TBattleEffectManager.Instance.m_HitFlySmoke,
						m_ViewPortPosition, 0);
				
					THitFly iHitFly = m_EnemySprite.AddComponent<THitFly>();
					iHitFly.m_HitFlyTarget = m_HitFlyTarget;
				
					TEnemyManager.Instance.EnemyHitFly(m_EnemySprite, this.FadeOutFinish);
				}
				else
				{
					m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.FADE_OUT);
					TCoreTools.BlendingToZero(m_UIWidget, "alpha", 0.75f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.FadeOutFinish);
				}
			}
			else
			{
				m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.FADE_OUT);
				TCoreTools.BlendingToZero(m_UIWidget, "alpha", 0.75f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.FadeOutFinish);
			}
		}
		
		FindBuffOwner();
		
		if (m_Effect != null)
		{
			m_Effect.SetActive(false);
		}
		
		// In compete modes each death adds to the kill count here, once per FadeOut call.
		if (TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
		{
			TGlobal.s_Compete_KillCount++;
		}
	}
	
	protected void FadeOutFinish()
	{
		m_FadeType = TEnemyMonster.FADE_TYPE.NONE;
		if (m_WhoAttacker != null)
		{
			if (TCoreTools.Has(m_WhoAttacker.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL) && !m_IsBoss)
			{
				m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.HIT_FLY);
			}
			else
			{
				m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.FADE_OUT);
			}
		}
		else
		{
			m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.FADE_OUT);
		}
		
		// Grants the drop recorded for this enemy's wave slot. Coins are scaled by the coin
		// multiplier over s_ThousandBase; the number of coin pickups shown is iCoins / 200 in
		// integer division, so fewer than 200 coins add to the total but show no pickups. A role
		// drop gives a gold egg when the role's Rare is 4 or more and an egg otherwise, and
		// nothing when the role ID is not found.
		List<TBattlePrepareAgent.TBattleMonster> iWave = TBattlePrepareAgent.Instance.m_BattleData.m_WaveMonster[m_OnlineWave-1];
		
		TBattlePrepareAgent.TBattleMonster iMonster = iWave[m_OnlineDataIndex];
		if (iMonster.e_DropItemType == TGlobalEnum.DROP_ITEM_TYPE.MONEY)
		{
			int iCoins = iMonster.m_Value1 * TBattleParameter.s_GetCoinMultiply / TGlobal.s_ThousandBase;
			TEnemyManager.Instance.GetItem(TEnemyManager.ITEM_TYPE.COIN, m_Position,
					iCoins / 200);
			TBattle.Instance.GetCoins(iCoins);
		}
		else if (iMonster.e_DropItemType == TGlobalEnum.DROP_ITEM_TYPE.ROLE)
		{
			TRoleDataCenter.TRoleData iRoleData =
				TRoleDataCenter.Instance.GetData(iMonster.m_DropRoleID);
			
			if (iRoleData != null)
			{
				if (iRoleData.Rare < 4)
				{
					TEnemyManager.Instance.GetItem(TEnemyManager.ITEM_TYPE.EGG, m_Position, 0);
					TBattle.Instance.GetEgg(1);
				}
				else
				{
					TEnemyManager.Instance.GetItem(TEnemyManager.ITEM_TYPE.GOLD_EGG, m_Position, 0);
					TBattle.Instance.GetGoldEgg(1);
				}
			}
		}
		// The drop is marked as taken even when no item matched, which covers enemies with no
		// drop.
		iMonster.m_IsGetDrop = true;
		 	
		// Symbols and traps bound to this enemy are recycled before the enemy is removed from the
		// manager.
		for (int i=0; i<m_SymbolList.Count; ++i)
		{
			T2048.Instance.RecycleSymbol(m_SymbolList[i]);
		}
		m_SymbolList.Clear();
		
		for (int i=0; i<m_TrapList.Count; ++i)
		{
			m_TrapList[i].Recycle();
		}
		m_TrapList.Clear();
		
		TEnemyManager.Instance.Remove(this);
	}
	
	protected void ShakeFinish()
	{
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.SHAKE);
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.HIT_FLY))
		{
			// When hit-flying, the sprite is left where the fly-off took it instead of being
			// snapped back to rest.
			m_EnemySprite.transform.localPosition = m_Position;
		}
		
		m_ShakeIntensity = 0;
	}
	
	/// <summary>
	/// Runs when the HP bar tween ends. It turns DAMAGE into DAMAGE_FINISH and clears any pending
	/// m_BeDamage. An enemy at zero HP starts its death fade only if no fade is under way, which
	/// keeps it from fading out twice; setting ALPHA first also blocks a second death fade.
	/// </summary>
	protected void DamageFinish()
	{
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.DAMAGE);
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.DAMAGE_FINISH);
		
		m_BattleRoleData.m_BeDamage = 0;
		
		if (m_BattleRoleData.m_HP <= 0 && m_FadeType == FADE_TYPE.NONE)
		{
			m_FadeType = TEnemyMonster.FADE_TYPE.ALPHA;
			this.FadeOut();
			
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02026.ToString());
		}
	}
	
	/// <summary>
	/// Adds this hit's damage to m_BeDamage and returns it. Defense is taken off unless ignored,
	/// then the result goes through the BeDamageProperty chain (read back as DAMAGED) and is scaled
	/// by the enemy's attribute ratio over s_ThousandBase, where a ratio equal to s_ThousandBase
	/// leaves it as is. For example 500 attack against 120 defense gives 380 before those steps.
	/// Results under 1, negative ones included, become 1, and repeated calls add up until a Damage
	/// call or DamageFinish uses or clears the total.
	/// </summary>
	public int PreDamage(TBattleRoleBase iAttacker, bool iIsIgnoreDefense = false)
	{
		int iDamageSum = 0;
		if (iIsIgnoreDefense)
		{
			iDamageSum = iAttacker.BattleRoleData.m_TargetDamage;
		}
		else
		{
			iDamageSum = iAttacker.BattleRoleData.m_TargetDamage - BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DEF);
		}
		
		TBattleProperty iProperty = m_BattleRoleData.BeDamageProperty;
		iProperty.SetValue(iDamageSum);
		
		iDamageSum = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DAMAGED);
		
		int iEnemyAttribute = TBattle.Instance.GetAttributeExtraDamageRatio(m_EnemyData.Property);
		iDamageSum = iDamageSum * iEnemyAttribute / TGlobal.s_ThousandBase;
		
		// min 1 dmg
		iDamageSum = Mathf.Max(iDamageSum, 1);
		
		m_BattleRoleData.m_BeDamage += iDamageSum;
		return iDamageSum;
	}
	
	/// <summary>
	/// Stores the damage and attribute and uses a DummyF tween as a timer that calls
	/// DamageByFeedback after iEffectDelay. A second call before the timer fires overwrites the
	/// stored values.
	/// </summary>
	public void DamageByFeedbackWithDelay(int iDamage, TGlobalEnum.ATTRIBUTE_TYPE iAttackerAttributeType, float iEffectDelay)
	{
		m_EffectDamage = iDamage;
		m_DamageType = iAttackerAttributeType;
		m_DummyFloat = 0;
		TCoreTools.BlendingToOne(this, "DummyF", iEffectDelay, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, EffectDelayFinish);
	}
	
	/// <summary>
	/// Takes iDamage directly off HP, clamped at zero, without going through m_BeDamage, and
	/// animates the bar over 0.25 seconds before DamageFinish. A shake is started only when none is
	/// running; iDamage / 10000 gives 0.5 for 5000 and is capped at 1.
	/// </summary>
	public void DamageByFeedback(int iDamage, TGlobalEnum.ATTRIBUTE_TYPE iAttackerAttributeType)
	{
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.DAMAGE_FINISH);
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.DAMAGE);
		
		if (TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
		{
			TGlobal.s_Compete_TotalAtk += iDamage;
		}
		
		m_BattleRoleData.m_HP -= iDamage;
		m_BattleRoleData.m_HP = Mathf.Max(m_BattleRoleData.m_HP, 0);
		TCoreTools.BlendingTo(
			m_HPBar, "value",
			(float)m_BattleRoleData.m_HP/(float)m_BattleRoleData.m_MaxHP,
			0.25f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.DamageFinish);
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.SHAKE))
		{
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.SHAKE);
			
			m_ShakeIntensity = iDamage/10000f;
			m_ShakeIntensity = Mathf.Min(m_ShakeIntensity, 1);
			TCoreTools.BlendingToZero(this, "ShakeIntensity", 0.15f, Holoville.HOTween.EaseType.EaseInOutElastic, 0, 1, true, ShakeFinish);
		}
		
		TEnemyManager.Instance.PlayDamageEffect(m_Position, iDamage,
				iAttackerAttributeType, (TGlobalEnum.ATTRIBUTE_TYPE)EnemyData.Property);
	}
	
	/// <summary>
	/// Applies damage for a party member. HP is reduced by the m_BeDamage already gathered from
	/// earlier PreDamage calls, and only when no DAMAGE animation is running; otherwise the amount
	/// stays pending until DamageFinish clears it. After that, the attacker's attack is turned into
	/// attribute-adjusted target damage and run through PreDamage, which adds this hit to
	/// m_BeDamage and is the number shown.
	/// </summary>
	public void Damage(TBattleMember iAttacker)
	{
		if (iAttacker == null)
		{
			return;
		}
		
		m_WhoAttacker = iAttacker;
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.DAMAGE))
		{
			m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.DAMAGE_FINISH);
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.DAMAGE);
			
			if (TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
			{
				TGlobal.s_Compete_TotalAtk += m_BattleRoleData.m_BeDamage;
			}
			
			m_BattleRoleData.m_HP -= m_BattleRoleData.m_BeDamage;
			m_BattleRoleData.m_HP = Mathf.Max(m_BattleRoleData.m_HP, 0);
			TCoreTools.BlendingTo(
				m_HPBar, "value",
				(float)m_BattleRoleData.m_HP/(float)m_BattleRoleData.m_MaxHP,
				0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.DamageFinish);
		}
		
		// Shake strength comes from the pending damage: 2500 gives 0.25 and anything from 10000 up
		// gives 1. Pending damage is cleared only when a new shake starts.
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.SHAKE))
		{
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.SHAKE);
			
			m_ShakeIntensity = m_BattleRoleData.m_BeDamage/10000f;
			m_ShakeIntensity = Mathf.Min(m_ShakeIntensity, 1);
			TCoreTools.BlendingToZero(this, "ShakeIntensity", 0.3f, Holoville.HOTween.EaseType.EaseInOutElastic, 0, 1, true, ShakeFinish);
			
			m_BattleRoleData.m_BeDamage = 0;
		}
		
		// apply attribute bonus
		iAttacker.BattleRoleData.m_TargetDamage = TFormula.AttackPower((TGlobalEnum.ATTRIBUTE_TYPE)iAttacker.RoleData.Property1,
				(TGlobalEnum.ATTRIBUTE_TYPE)EnemyData.Property, iAttacker.BattleRoleData.m_TotalAtk);
		
		iAttacker.BattleRoleData.m_TargetDamage = PreDamage(iAttacker);
		
		// show damage amount
		if (TCoreTools.Has(iAttacker.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL))
		{
			TEnemyManager.Instance.PlayDamageEffect(m_Position, iAttacker.BattleRoleData.m_TargetDamage,
				(TGlobalEnum.ATTRIBUTE_TYPE)iAttacker.RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)EnemyData.Property, true);
			TBattleEffectManager.Instance.ParticleEffect(TBattleEffectManager.Instance.m_CriticalEffect,
			GetEffectVP(), 2f);
			
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02011.ToString());
		}
		else
		{
			TEnemyManager.Instance.PlayDamageEffect(m_Position, iAttacker.BattleRoleData.m_TargetDamage,
				(TGlobalEnum.ATTRIBUTE_TYPE)iAttacker.RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)EnemyData.Property);
			TBattleEffectManager.Instance.EnemyHit(GetEffectVP());
			
			TGlobalEnum.ATTRIBUTE_TYPE iTargetAttribute = (TGlobalEnum.ATTRIBUTE_TYPE)iAttacker.RoleData.Property1;
			if (iTargetAttribute == TGlobalEnum.ATTRIBUTE_TYPE.FIRE)
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02031.ToString());
			}
			else if (iTargetAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WATER)
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02032.ToString());
			}
			else if (iTargetAttribute == TGlobalEnum.ATTRIBUTE_TYPE.WOOD)
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02033.ToString());
			}
			else if (iTargetAttribute == TGlobalEnum.ATTRIBUTE_TYPE.LIGHT)
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02034.ToString());
			}
			else
			{
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02035.ToString());
			}
		}
		
		RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_DAMAGE);
	}
	
	/// <summary>
	/// Same HP and shake handling as the party-member overload, but the attacker's m_TargetDamage
	/// is shown as it is, without recomputing it or calling PreDamage here; AttackScaleUpFinish
	/// calls PreDamage itself before calling this.
	/// </summary>
	public void Damage(TBattleRoleBase iAttacker)
	{
		if (iAttacker == null)
		{
			return;
		}
		
		m_WhoAttacker = iAttacker;
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.DAMAGE))
		{
			m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.DAMAGE_FINISH);
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.DAMAGE);
			
			if (TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
			{
				TGlobal.s_Compete_TotalAtk += m_BattleRoleData.m_BeDamage;
			}
			
			m_BattleRoleData.m_HP -= m_BattleRoleData.m_BeDamage;
			m_BattleRoleData.m_HP = Mathf.Max(m_BattleRoleData.m_HP, 0);
			TCoreTools.BlendingTo(
				m_HPBar, "value",
				(float)m_BattleRoleData.m_HP/(float)m_BattleRoleData.m_MaxHP,
				0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.DamageFinish);
		}
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.SHAKE))
		{
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.SHAKE);
			
			m_ShakeIntensity = m_BattleRoleData.m_BeDamage/10000f;
			m_ShakeIntensity = Mathf.Min(m_ShakeIntensity, 1);
			TCoreTools.BlendingToZero(this, "ShakeIntensity", 0.3f, Holoville.HOTween.EaseType.EaseInOutElastic, 0, 1, true, ShakeFinish);
			
			m_BattleRoleData.m_BeDamage = 0;
		}
		
		// show damage amount
		if (TCoreTools.Has(iAttacker.AtkkMode, TGlobalEnum.ATK_MODE.CRITICAL))
		{
			TBattleEffectManager.Instance.ParticleEffect(TBattleEffectManager.Instance.m_CriticalEffect,
			GetEffectVP(), 2f);
			
			TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02046.ToString());
			TEnemyManager.Instance.PlayDamageEffect(m_Position, iAttacker.BattleRoleData.m_TargetDamage,
					(TGlobalEnum.ATTRIBUTE_TYPE)iAttacker.RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)EnemyData.Property, true);
		}
		else
		{
			TBattleEffectManager.Instance.EnemyHit(GetEffectVP());
			TEnemyManager.Instance.PlayDamageEffect(m_Position, iAttacker.BattleRoleData.m_TargetDamage,
				(TGlobalEnum.ATTRIBUTE_TYPE)iAttacker.RoleData.Property1, (TGlobalEnum.ATTRIBUTE_TYPE)EnemyData.Property);
		}
		
		RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_DAMAGE);
	}
	
	// ASSIS
	public void AssisDamage()
	{
		TBattleEffectManager.Instance.EnemyHit(GetEffectVP());
		TEnemyManager.Instance.PlayDamageEffect(m_Position, m_BattleRoleData.m_BeDamage,
			TGlobalEnum.ATTRIBUTE_TYPE.NONE, TGlobalEnum.ATTRIBUTE_TYPE.NONE, false);
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.DAMAGE))
		{
			m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.DAMAGE_FINISH);
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.DAMAGE);
			
			m_BattleRoleData.m_HP -= m_BattleRoleData.m_BeDamage;
			m_BattleRoleData.m_HP = Mathf.Max(m_BattleRoleData.m_HP, 0);
			TCoreTools.BlendingTo(
				m_HPBar, "value",
				(float)m_BattleRoleData.m_HP/(float)m_BattleRoleData.m_MaxHP,
				0.5f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.DamageFinish);
		}
		
		if (!TCoreTools.Has(m_FlagType, FLAG_TYPE.SHAKE))
		{
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.SHAKE);
			
			m_ShakeIntensity = m_BattleRoleData.m_BeDamage/10000f;
			m_ShakeIntensity = Mathf.Min(m_ShakeIntensity, 1);
			TCoreTools.BlendingToZero(this, "ShakeIntensity", 0.3f, Holoville.HOTween.EaseType.EaseInOutElastic, 0, 1, true, ShakeFinish);
			
			m_BattleRoleData.m_BeDamage = 0;
		}
		
		RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_DAMAGE);
	}
		
	/// <summary>
	/// Picks the next attack after the enemy acts, by rolling 1 to 100 against weights equal to the
	/// skill rates divided by 10. With rates 200 and 100 the shares are 20 and 10, leaving 70 for
	/// normal: 1 to 70 is normal, 71 to 90 is skill 1, 91 to 100 is skill 2. A chosen skill that
	/// cannot be used falls back to normal, whose cooldown is ACT_ROUND.
	/// </summary>
	public void Restore()
	{
		int iSkill1Ratio = m_Skill1Rate/10;
		int iSkill2Ratio = m_Skill2Rate/10;
		int iNormalRatio = 100 - iSkill1Ratio - iSkill2Ratio;
		
		int iRand = UnityEngine.Random.Range(1, 101);
		
		if (iRand <= iNormalRatio)
		{
			m_NextAttackType = ATTACK_TYPE.NORMAL;
			
			m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND);
		}
		else if (iRand > iNormalRatio && iRand <= (iNormalRatio+iSkill1Ratio))
		{
			// Skill 1 is read from index 0 and skill 2 from the last index, which matches the
			// order Initial adds them; a zero weight leaves the matching range empty.
			if (m_ActiveSkillList[0].IsCanUse())
			{
				m_NextAttackType = ATTACK_TYPE.SKILL_1;
				m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.m_SkillOneCDValue;
				TDebug.Log(this.name + " can use skill1");
			}
			else
			{
				m_NextAttackType = ATTACK_TYPE.NORMAL;
				m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND);
				TDebug.Log(this.name + " can not use skill1...fall back to normal attack");
			}
		}
		else
		{
			if (m_ActiveSkillList[m_ActiveSkillList.Count-1].IsCanUse())
			{
				m_NextAttackType = ATTACK_TYPE.SKILL_2;
				m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.m_SkillTwoCDValue;
				TDebug.Log(this.name + " can use skill2");
			}
			else
			{
				m_NextAttackType = ATTACK_TYPE.NORMAL;
				m_BattleRoleData.m_ColdDownValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ACT_ROUND);
				TDebug.Log(this.name + " can not use skill2...fall back to normal attack");
			}
		}
		
		ShowCDPerformance();
		
		// Clears every state bit, LOADED included, so IsLoaded returns false after this call.
		m_FlagType = TEnemyMonster.FLAG_TYPE.NONE;

	}
	
	/// <summary>
	/// Counts the cooldown down by one without going below zero, shows it, and clears every state
	/// bit the same way Restore does.
	/// </summary>
	public void ColdDown()
	{
		m_BattleRoleData.m_ColdDownValue--;
		m_BattleRoleData.m_ColdDownValue = Mathf.Max(m_BattleRoleData.m_ColdDownValue, 0);
		
		ShowCDPerformance();
		
		m_FlagType = TEnemyMonster.FLAG_TYPE.NONE;
	}
	
	/// <summary>
	/// Shows the skill banner: the start label fades in at its stored spot while the name label
	/// slides up from y = -100 to its stored spot. When the slide ends, SkillNameFadeOut holds both
	/// labels for 2 seconds and then moves them out.
	/// </summary>
	public void SkillNameFadeIn(TSkillActive iSkillActive)
	{
		m_SkillStartLabel.gameObject.SetActive(true);
		m_SkillNameLabel.gameObject.SetActive(true);
		m_SkillStartLabel.alpha = 0;
		m_SkillStartLabel.transform.localPosition = m_SkillStartLabelPos;
		m_SkillNameLabel.alpha = 0;
		m_SkillNameLabel.transform.localPosition = new Vector3(0,-100,0);
		m_SkillNameLabel.text = TTools.GetSkillName(TGlobalEnum.SKILL_TYPE.ACTIVE, iSkillActive.SkillID());
		
		TCoreTools.BlendingToOne(m_SkillStartLabel, "alpha", 0.2f, Holoville.HOTween.EaseType.EaseOutSine);
		TCoreTools.BlendingToOne(m_SkillNameLabel, "alpha", 0.2f, Holoville.HOTween.EaseType.EaseOutSine);
		TCoreTools.LocalPositionTo(m_SkillNameLabel.transform, m_SkillNameLabelPos, 0.2f,
			Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, SkillNameFadeOut);
		
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02052.ToString());
	}
	
	public void SkillNameFadeOut()
	{
		TCoreTools.BlendingToZero(m_SkillStartLabel, "alpha", 0.2f, Holoville.HOTween.EaseType.EaseOutSine, 2);
		TCoreTools.BlendingToZero(m_SkillNameLabel, "alpha", 0.2f, Holoville.HOTween.EaseType.EaseOutSine, 2);
		// The two labels leave in opposite directions, the start label toward x = 100 and the name
		// label toward x = -100; the name label's tween triggers the hiding step.
		TCoreTools.LocalPositionTo(m_SkillStartLabel.transform, new Vector3(100,m_SkillStartLabelPos.y,0), 0.2f,
			Holoville.HOTween.EaseType.EaseOutSine, 2);
		TCoreTools.LocalPositionTo(m_SkillNameLabel.transform, new Vector3(-100,m_SkillNameLabelPos.y,0), 0.2f,
			Holoville.HOTween.EaseType.EaseOutSine, 2, 1, true, SkillNameFadeOutFinish);
	}
	
	public void SkillNameFadeOutFinish()
	{
		m_SkillStartLabel.gameObject.SetActive(false);
		m_SkillNameLabel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Starts an attack and sets ATTACK. A self-targeting enemy is forced to a normal attack but
	/// still takes the skill path, a quick scale-up to 1.3. A normal attack with positive
	/// transferred ATK first lunges 40 units toward the centre (when more than 20 off centre) and
	/// 20 up while shrinking to 0.8, then goes on to AttackPre. With zero or negative transferred
	/// ATK no tween starts, so AttackPre, AttackScaleUpFinish and AttackFinish are not reached from
	/// here.
	/// </summary>
	public void Attack()
	{
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.ATTACK);
		Holoville.HOTween.HOTween.Kill(transform);
		
		// ASSIS!!!
		int iTargetSideType = m_BattleRoleData.GetValue(
				TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE);
		
		if (iTargetSideType == (int)TGlobalEnum.TARGET_SIDE_TYPE.SELF)
		{
			m_NextAttackType = ATTACK_TYPE.NORMAL;
		}
		
		if (m_NextAttackType == ATTACK_TYPE.SKILL_1 || m_NextAttackType == ATTACK_TYPE.SKILL_2
			|| iTargetSideType == (int)TGlobalEnum.TARGET_SIDE_TYPE.SELF)
		{
			TCoreTools.LocalScaleTo(m_EnemySprite.transform, Vector3.one*1.3f, 0.1f,
				Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, AttackScaleUpFinish);
		}
		else if (m_NextAttackType == ATTACK_TYPE.NORMAL)
		{
			int iAtk = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK);
			m_BattleRoleData.AtkTransferProperty.SetValue(iAtk);
			iAtk = m_BattleRoleData.AtkTransferProperty.GetValue();
			
			if (iAtk > 0)
			{
				if (m_EnemySprite.transform.localPosition.x > 20)
				{
					TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x-40,m_EnemySprite.transform.localPosition.y+20,0),
						0.1f, Holoville.HOTween.EaseType.EaseOutSine);
				}
				else if (m_EnemySprite.transform.localPosition.x < -20)
				{
					TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x+40,m_EnemySprite.transform.localPosition.y+20,0),
						0.1f, Holoville.HOTween.EaseType.EaseOutSine);
				}				
				else
				{
					TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y+20,0),
						0.1f, Holoville.HOTween.EaseType.EaseOutSine);
				}
				
				TCoreTools.LocalScaleTo(m_EnemySprite.transform, Vector3.one*0.8f,
					0.1f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, AttackPre);
			}
		}
	}
	
	// normal attack
	protected void AttackPre()
	{
		// Grows to 1.3 over 0.2 seconds and then resolves the hit in AttackScaleUpFinish; at the
		// same time it triggers the battle damage effect and drops the sprite 150 units after 0.1
		// seconds.
		TCoreTools.LocalScaleTo(m_EnemySprite.transform, Vector3.one*1.3f,
			0.2f, Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, AttackScaleUpFinish);
		TBattle.Instance.DamageEffect();
		
		if (m_EnemySprite.transform.localPosition.x > 20)
		{
			TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y-150,0),
				0.05f, Holoville.HOTween.EaseType.EaseOutSine, 0.1f);
		}
		else if (m_EnemySprite.transform.localPosition.x < -20)
		{
			TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y-150,0),
				0.05f, Holoville.HOTween.EaseType.EaseOutSine, 0.1f);
		}
		else
		{
			TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y-150,0),
				0.05f, Holoville.HOTween.EaseType.EaseOutSine, 0.1f);
		}
	}
	
	// skill attack
	public void SkillPreAttack()
	{
		TBattle.Instance.DamageEffect();
		
		if (m_EnemySprite.transform.localPosition.x > 20)
		{
			TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y-150,0),
				0.05f, Holoville.HOTween.EaseType.EaseOutSine, 0.1f);
		}
		else if (m_EnemySprite.transform.localPosition.x < -20)
		{
			TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y-150,0),
				0.05f, Holoville.HOTween.EaseType.EaseOutSine, 0.1f);
		}
		else
		{
			TCoreTools.LocalPositionTo(m_EnemySprite.transform, new Vector3(m_EnemySprite.transform.localPosition.x,m_EnemySprite.transform.localPosition.y-150,0),
				0.05f, Holoville.HOTween.EaseType.EaseOutSine, 0.1f);
		}
	}
	
	/// <summary>
	/// Resolves the attack chosen earlier. A skill shows its banner, runs the skill and the
	/// pre-skill passives. A normal attack runs pre-attack passives, passes ATK through the
	/// transfer property and, when it is positive, damages the player side for ENEMY targeting or a
	/// random living monster otherwise. Every path then returns the sprite to scale 1 and its rest
	/// spot after 0.3 seconds and schedules AttackFinish.
	/// </summary>
	protected void AttackScaleUpFinish()
	{
		if (m_IsBoss)
		{
			e_AtkkMode = TCoreTools.Add(e_AtkkMode, TGlobalEnum.ATK_MODE.BOSS);
		}
		
		// ASSIS!!!
		int iTargetSideType = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.TARGET_SIDE_TYPE);
		
		if (iTargetSideType == (int)TGlobalEnum.TARGET_SIDE_TYPE.SELF)
		{
			m_NextAttackType = ATTACK_TYPE.NORMAL;
		}
		
		if (m_NextAttackType == ATTACK_TYPE.SKILL_1)
		{
			TDebug.Log("monster use skill1");
			e_AtkkMode = TCoreTools.Add(e_AtkkMode, TGlobalEnum.ATK_MODE.SKILL);
			
			SkillNameFadeIn(m_ActiveSkillList[0]);
			m_ActiveSkillList[0].Run();
			
			RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_SKILL);
		}
		else if (m_NextAttackType == ATTACK_TYPE.SKILL_2)
		{
			TDebug.Log("monster use skill2");
			e_AtkkMode = TCoreTools.Add(e_AtkkMode, TGlobalEnum.ATK_MODE.SKILL);
			
			SkillNameFadeIn(m_ActiveSkillList[m_ActiveSkillList.Count-1]);
			m_ActiveSkillList[m_ActiveSkillList.Count-1].Run();
			
			RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_SKILL);
		}
		else
		{
			TDebug.Log("monster normal attack");
			
			RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_ROLE_ATK);
			e_AtkkMode = TCoreTools.Add(e_AtkkMode, TGlobalEnum.ATK_MODE.NORMAL);
			
			m_BattleRoleData.m_TotalAtk = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.ATK);
			m_BattleRoleData.AtkTransferProperty.SetValue(m_BattleRoleData.m_TotalAtk);
			m_BattleRoleData.m_TotalAtk = m_BattleRoleData.AtkTransferProperty.GetValue();
				
			m_BattleRoleData.m_TargetDamage = m_BattleRoleData.m_TotalAtk;
				
			if (m_BattleRoleData.m_TotalAtk > 0)
			{
				if (iTargetSideType == (int)TGlobalEnum.TARGET_SIDE_TYPE.ENEMY)
				{
					m_AtkTarget = TBattle.Instance;
					TBattle.Instance.Damage(this, m_BattleRoleData.m_TargetDamage);
				}
				else
				{
					TEnemyMonster iEnemyMonster = TEnemyManager.Instance.RandomlyPickAliveOne();
					
					// A monster hitting another monster goes through the attribute formula and the
					// target's PreDamage before Damage, so the target reads an m_TargetDamage
					// already reduced by its own defense.
					m_BattleRoleData.m_TargetDamage = TFormula.AttackPower((TGlobalEnum.ATTRIBUTE_TYPE)RoleData.Property1,
							(TGlobalEnum.ATTRIBUTE_TYPE)iEnemyMonster.EnemyData.Property, m_BattleRoleData.m_TargetDamage);
			
					m_BattleRoleData.m_TargetDamage = iEnemyMonster.PreDamage(this);
					
					iEnemyMonster.Damage(this);
					m_AtkTarget = iEnemyMonster;
					
					TDebug.Log("attack " + iEnemyMonster.EnemyData.MonsterID);
				}
				
				TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02012.ToString());
			}
		}
		
		// Stops tweens on this transform before setting up the return motion; the return tweens
		// act on the sprite's transform.
		Holoville.HOTween.HOTween.Kill(transform);
		TCoreTools.LocalScaleTo(m_EnemySprite.transform, Vector3.one, 0.2f, Holoville.HOTween.EaseType.EaseOutSine, 0.3f);
		TCoreTools.LocalPositionTo(m_EnemySprite.transform, m_EnemySpritePosition, 0.2f, Holoville.HOTween.EaseType.EaseOutSine, 0.3f);
		
		// The manager gets the same delay, and the 0.5 second DummyF timer that starts after
		// m_AttackFinishTime calls AttackFinish.
		TEnemyManager.Instance.AttackFinishDelayTime(m_AttackFinishTime);
		m_DummyFloat = 0;
		TCoreTools.BlendingToOne(this, "DummyF", 0.5f, Holoville.HOTween.EaseType.Linear, m_AttackFinishTime, 1, true, AttackFinish);
	}
	
	/// <summary>
	/// Swaps ATTACK for ATTACK_FINISH, which IsAttackFinish reports. It also resets the finish
	/// delay for the next attack, runs post-attack passives and shows the hint icon.
	/// </summary>
	public void AttackFinish()
	{
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.ATTACK);
		
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.ATTACK_FINISH);
		
		m_AttackFinishTime = 0.1f;
		
		RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_ROLE_ATK);
		
		ShowHintIcon();
	}
	
	// X symbol received
	public override void RefreshCD()
	{
		if (m_BattleRoleData == null)
		{
			return;
		}
		
		// play particle anim after x symbol collected
		ShowCDPerformance();
	}
	
	/// <summary>
	/// Writes the cooldown text and restarts its bounce. Stopping tweens on the label first keeps
	/// overlapping bounces from piling up its scale.
	/// </summary>
	protected void ShowCDPerformance()
	{
		m_ColdDownLabel.text = "CD " + m_BattleRoleData.m_ColdDownValue;
		
		Holoville.HOTween.HOTween.Kill(m_ColdDownLabel.transform);
		TCoreTools.CircleBounce(m_ColdDownLabel.transform, Vector3.one*2, 0.15f,
			Holoville.HOTween.EaseType.EaseOutSine, 0, 2, Holoville.HOTween.LoopType.Yoyo, true);
	}
	
	/// <summary>
	/// Runs the opening skill chosen by PreUse: 0 ends at once through EndSkillPerformance, 1 uses
	/// the first active skill and 2 the second. Index 1 exists only when both skills were created.
	/// Any other value logs and leaves ATTACK set with no skill run.
	/// </summary>
	public void PreSkill()
	{
		if (m_EnemyData.PreUse == 0)
		{
			EndSkillPerformance();
			return;
		}
		
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.ATTACK);
		e_AtkkMode = TCoreTools.Add(e_AtkkMode, TGlobalEnum.ATK_MODE.SKILL);
		TEnemyManager.Instance.PerformingRole = this;
		
		TDebug.Log("monster use pre skill");
		
		if (m_EnemyData.PreUse == 1)
		{
			if (m_ActiveSkillList.Count > 0 && m_ActiveSkillList[0] != null)
			{
				SkillNameFadeIn(m_ActiveSkillList[0]);
				m_ActiveSkillList[0].Run();
				
				RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_SKILL);
			}
		}
		else if (m_EnemyData.PreUse == 2)
		{
			if (m_ActiveSkillList.Count > 1 && m_ActiveSkillList[1] != null)
			{
				SkillNameFadeIn(m_ActiveSkillList[1]);
				m_ActiveSkillList[1].Run();
				RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_SKILL);
			}
		}
		else
		{
			TDebug.Log("Enemy Data PreUse is ERROR");
		}
	}
	
	protected void SkillFinish()
	{
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.ATTACK);
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.ATTACK_FINISH);
		
		ShowHintIcon();
	}
	
	public int GetSpriteWidth()
	{
		if (m_SpriteFromTexture == null)
		{
			return 0;
		}
		return m_SpriteFromTexture.texture.width;
	}
	
	public int GetSpriteHeight()
	{
		if (m_SpriteFromTexture == null)
		{
			return 0;
		}
		return m_SpriteFromTexture.texture.height;
	}
	
	public bool IsDamageFinish()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.DAMAGE_FINISH);
	}
	
	public bool IsDamage()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.DAMAGE);
	}
	
	public bool IsAttackFinish()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.ATTACK_FINISH);
	}
	
	public bool IsFadeIn()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.FADE_IN);
	}
	
	public bool IsFadeOut()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.FADE_OUT);
	}
	
	public bool IsLoaded()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.LOADED);
	}

	/// <summary>
	/// Gives the viewport position of the sprite's origin, while GetEffectVP gives that of the
	/// be-attack point half a texture height above it.
	/// </summary>
	public Vector3 ViewportPosition()
	{
		if (m_Camera == null)
		{
			return Vector3.zero;
		}
		
		return m_Camera.WorldToViewportPoint(m_EnemySprite.transform.position);
	}
	
	public override Vector3 GetEffectVP() // move anchor to center
	{
		if (m_Camera == null)
		{
			return Vector3.zero;
		}
		
		return m_Camera.WorldToViewportPoint(m_BeAttackPoint);
	}
	
	public void GetVPInfo(out Vector3 oCenter, out float oGridSize)
	{
		oCenter = m_BeAttackVPPos;
		oGridSize = m_GridVPSize;
	}
	
	public override Vector3 GetRecoverVP()
	{
		if (m_Camera == null)
		{
			return Vector3.zero;
		}
		
		return m_Camera.WorldToViewportPoint(m_EnemySprite.transform.position);
	}
	
	/// <summary>
	/// Heals by the RECOVER property, capped at max HP; 900 of 1000 plus 300 gives 1000. A zero
	/// recover calls RecoverFinish at once, so IsRecoverFinish is true without any animation.
	/// </summary>
	public void Recover()
	{
		int iRecover = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.RECOVER);
		
		if (iRecover == 0)
		{
			RecoverFinish();
		}
		else
		{
			m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.RECOVER_FINISH);
			m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.RECOVER);
			
			BattleRoleData.m_HP += iRecover;
			BattleRoleData.m_HP = Math.Min(BattleRoleData.m_MaxHP, BattleRoleData.m_HP);
			
			float HPtmp = (float)BattleRoleData.m_HP/(float)BattleRoleData.m_MaxHP;
			
			TCoreTools.BlendingTo(m_HPBar, "value", HPtmp, 0.25f,
				Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.RecoverFinish);
			
			TBattleEffectManager.Instance.RecoverEffect(GetRecoverVP());
		}
	}
	
	/// <summary>
	/// Heals like Recover but with no effect. A zero value returns without setting RECOVER_FINISH,
	/// which differs from Recover.
	/// </summary>
	public void RecoverByActiveSkill(int iValue)
	{
		if (iValue == 0)
		{
			return;
		}
		
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.RECOVER_FINISH);
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.RECOVER);
		
		BattleRoleData.m_HP += iValue;
		BattleRoleData.m_HP = Math.Min(BattleRoleData.m_MaxHP, BattleRoleData.m_HP);
		
		float HPtmp = (float)BattleRoleData.m_HP/(float)BattleRoleData.m_MaxHP;
		
		TCoreTools.BlendingTo(m_HPBar, "value", HPtmp, 0.25f,
			Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, this.RecoverFinish);
		
		TDebug.Log("active skill recover:" + iValue + ",now " + BattleRoleData.m_HP);
	}
	
	protected void RecoverFinish()
	{
		m_FlagType = TCoreTools.Add(m_FlagType, FLAG_TYPE.RECOVER_FINISH);
		m_FlagType = TCoreTools.Remove(m_FlagType, FLAG_TYPE.RECOVER);
	}
	
	public bool IsRecoverFinish()
	{
		return TCoreTools.Has(m_FlagType, FLAG_TYPE.RECOVER_FINISH);
	}
	
	/// <summary>
	/// NGUI input callbacks on this collider. A press is passed to the manager with its time; a
	/// click is ignored while the monster info panel is open; a drag cancels the pending press.
	/// </summary>
	public void OnPress(bool iIsPress)
	{
		if (iIsPress)
		{
			 // when press, if show info, don't influence
			TEnemyManager.Instance.MonsterPress(iIsPress, Time.time, m_EnemyData, this);
		}
	}
	
	public void OnClick()
	{
		if (TEnemyManager.Instance.IsMonsterInfoOpen())
		{
			return;
		}
		
		// when press, if show info, don't influence
		TEnemyManager.Instance.MonsterPressIsFalse();
		TEnemyManager.Instance.MonsterClicked(this);
	}
	
	public void OnDrag()
	{
		TEnemyManager.Instance.MonsterPressIsFalse();
	}
	
	/// <summary>
	/// Keeps one icon per buff type. The five debuff types listed go in the left column and every
	/// other type in the right. A round count of zero updates the matching icons and destroys any
	/// whose count reaches zero, then re-stacks both columns. Otherwise the first icon of that type
	/// is updated, or a new one is made when none exists.
	/// </summary>
	public override void ShowBuff(TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
	{
		List<TBuffController> iList = null;
		
		if (iType == TGlobalEnum.BUFF_TYPE.ADDICT
			|| iType == TGlobalEnum.BUFF_TYPE.ATK_DOWN
			|| iType == TGlobalEnum.BUFF_TYPE.DAMAGE_DOWN
			|| iType == TGlobalEnum.BUFF_TYPE.DAMAGED_UP
			|| iType == TGlobalEnum.BUFF_TYPE.DEF_DOWN
			)
		{
			iList = m_LeftBuffList;
		}
		else
		{
			iList = m_RightBuffList;
		}
				
		if (iRoundLeft == 0)
		{
			for (int i=0; i<iList.Count; ++i)
			{
				if (iList[i].BuffType == iType)
				{
					iList[i].SetBuff(iType, 0, iDataFrame);
					
					if (iList[i].RoundLeft == 0)
					{
						TBuffController ibc = iList[i];
						Destroy(ibc.gameObject);
						iList.RemoveAt(i);
						
						RefreshBuffPosition();
					}
				}
			}
			return;
		}
		
		// new one
		if (iList.Count == 0)
		{
			NewBuff(iList, iType, iRoundLeft, iDataFrame);
		}
		else
		{
			bool iIsNewBuff = false;
			for (int i=0; i<iList.Count; ++i)
			{
				if (iList[i].BuffType == iType)
				{
					iList[i].SetBuff(iType, iRoundLeft, iDataFrame);
					// Set when an icon of this type already exists and was updated, so no new one
					// is made.
					iIsNewBuff = true;
					break;
				}
			}
			
			if (!iIsNewBuff)
			{
				NewBuff(iList, iType, iRoundLeft, iDataFrame);
			}
		}	
	}
	
	/// <summary>
	/// Clones the buff template under this object. A DEATH icon pops in from zero scale with an
	/// elastic ease; the others keep the template's scale. The icon is placed before it is added to
	/// the list, so its stacking count does not include itself.
	/// </summary>
	protected void NewBuff(List<TBuffController> iList, TGlobalEnum.BUFF_TYPE iType, int iRoundLeft, int iDataFrame)
	{
		GameObject iGO = Instantiate(m_BuffTemplate, Vector3.one, Quaternion.identity) as GameObject;
		iGO.transform.parent = this.transform;
		
		if (iType == TGlobalEnum.BUFF_TYPE.DEATH)
		{
			iGO.transform.localScale = Vector3.zero;
			TCoreTools.LocalScaleTo(iGO.transform, Vector3.one, 0.5f, Holoville.HOTween.EaseType.EaseOutElastic);
		}
		else
		{
			iGO.transform.localScale = m_BuffTemplate.transform.localScale;
		}
		
		TBuffController iBC = iGO.GetComponent<TBuffController>();
		iBC.SetBuff(iType, iRoundLeft, iDataFrame);
		m_BuffLeftOffset = iBC.GetLeftOffset();
		m_BuffRightOffset = iBC.GetRightOffset();
		
		iGO.transform.localPosition = CalculatePos(iList, iList.Count, true, iType);
		iGO.SetActive(true);
		iList.Add(iBC);
	}
	
	protected void RefreshBuffPosition()
	{
		for (int i=0; i<m_LeftBuffList.Count; ++i)
		{
			Vector3 iPos = CalculatePos(m_LeftBuffList, i, false, m_LeftBuffList[i].BuffType);
			m_LeftBuffList[i].transform.localPosition = iPos;
		}
		
		for (int i=0; i<m_RightBuffList.Count; ++i)
		{
			Vector3 iPos = CalculatePos(m_RightBuffList, i, false, m_RightBuffList[i].BuffType);
			m_RightBuffList[i].transform.localPosition = iPos;
		}
	}
	
	/// <summary>
	/// Places an icon at the left or right edge of the sprite, half a texture width from the
	/// centre. DEATH sits 40 units above the top of the sprite; the others stack down from the top,
	/// 40 units apart. With a texture height of 200 and two other icons before it, a new icon goes
	/// at y = 100 - 80 = 20. A new icon counts only the non-DEATH entries, while re-stacking uses
	/// the list index.
	/// </summary>
	protected Vector3 CalculatePos(List<TBuffController> iList, int iIndex, bool iIsNewBuff,
		TGlobalEnum.BUFF_TYPE iType)
	{
		Vector3 iPos = Vector3.zero;
		
		int iActualCount = 0;
		if (iList == m_LeftBuffList)
		{
			iPos.x = m_SpriteFromTexture.texture.width*-0.5f;
		}
		else
		{
			iPos.x = m_SpriteFromTexture.texture.width*0.5f;
		}
		
		if (iType == TGlobalEnum.BUFF_TYPE.DEATH)
		{
			iPos.y = m_SpriteFromTexture.texture.height*0.5f + Y_OFFSET;
			return iPos;
		}
		
		if (iIsNewBuff)
		{
			for (int i=0; i<iList.Count; ++i)
			{
				if (iList[i].BuffType != TGlobalEnum.BUFF_TYPE.DEATH)
				{
					iActualCount++;
				}
			}
		}
		else
		{
			iActualCount = iIndex;
		}
		
		iPos.y = m_SpriteFromTexture.texture.height*0.5f - iActualCount*Y_OFFSET;
		
		return iPos;
	}
	
	protected void EffectDelayFinish()
	{
		DamageByFeedback(m_EffectDamage, m_DamageType);
	}
	
	/// <summary>
	/// Writes the monster ID, wave, index, role data, next attack type and position, then each buff
	/// column as a count followed by a (type byte, rounds) pair per icon. RestoreDataFromSnapshot
	/// reads them back in the same order.
	/// </summary>
	public override void GatherDataForSnapshot(BinaryWriter iBW)
	{
		iBW.Write(m_EnemyData.MonsterID);
		iBW.Write(m_OnlineWave);
		iBW.Write(m_OnlineDataIndex);
		
		m_BattleRoleData.GatherDataForSnapshot(iBW);
		
		iBW.Write((byte)m_NextAttackType);
		
		iBW.Write(m_Position.x);
		iBW.Write(m_Position.y);
		iBW.Write(m_Position.z);
		
		// left buff
		int iCount = m_LeftBuffList.Count;
		iBW.Write(iCount);
		for (int i=0; i<iCount; ++i)
		{
			iBW.Write((byte)m_LeftBuffList[i].BuffType);
			iBW.Write(m_LeftBuffList[i].RoundLeft);
		}
		
		// right buff
		iCount = m_RightBuffList.Count;
		iBW.Write(iCount);
		for (int i=0; i<iCount; ++i)
		{
			iBW.Write((byte)m_RightBuffList[i].BuffType);
			iBW.Write(m_RightBuffList[i].RoundLeft);
		}	
	}
	
	/// <summary>
	/// Starts reading at the role data, so the monster ID, wave and index written first must
	/// already have been read from the stream before this is called. Both buff columns are read
	/// into m_BuffList, and RestoreBuff later turns them into icons.
	/// </summary>
	public override void RestoreDataFromSnapshot(BinaryReader iBR)
	{
		m_BattleRoleData.RestoreDataFromSnapshot(iBR);
		
		TCoreTools.BlendingTo(m_HPBar, "value",
			(float)m_BattleRoleData.m_HP/(float)m_BattleRoleData.m_MaxHP, 0.5f,
			Holoville.HOTween.EaseType.EaseOutSine);
		
		m_NextAttackType = (ATTACK_TYPE)iBR.ReadByte();
		
		m_Position = Vector3.zero;
		m_Position.x = iBR.ReadSingle();
		m_Position.y = iBR.ReadSingle();
		m_Position.z = iBR.ReadSingle();
		
		int iCount = iBR.ReadInt32();
		for (int i=0; i<iCount; ++i)
		{
			TBattleBuff iBattleBuff = ScriptableObject.CreateInstance<TBattleBuff>();
			iBattleBuff.m_BuffType = (TGlobalEnum.BUFF_TYPE)iBR.ReadByte();
			iBattleBuff.m_RoundLeft = iBR.ReadInt32();
			m_BuffList.Add(iBattleBuff);
		}
		
		iCount = iBR.ReadInt32();
		for (int i=0; i<iCount; ++i)
		{
			TBattleBuff iBattleBuff = ScriptableObject.CreateInstance<TBattleBuff>();
			iBattleBuff.m_BuffType = (TGlobalEnum.BUFF_TYPE)iBR.ReadByte();
			iBattleBuff.m_RoundLeft = iBR.ReadInt32();
			m_BuffList.Add(iBattleBuff);
		}
		
		m_ColdDownLabel.text = "CD " + m_BattleRoleData.m_ColdDownValue;
	}
	
	/// <summary>
	/// Rebuilds the icons through ShowBuff, which sorts each type back into its column, and then
	/// empties the holding list so the buffs are not added again.
	/// </summary>
	public void RestoreBuff()
	{
		for (int i=0; i<m_BuffList.Count; ++i)
		{
			ShowBuff(m_BuffList[i].m_BuffType, m_BuffList[i].m_RoundLeft, 0);
		}
		
		m_BuffList.Clear();
	}
	
	/// <summary>
	/// A null symbol ends the manager's current performance instead of binding; bound symbols are
	/// recycled in FadeOutFinish.
	/// </summary>
	public override void BindSymbol(TSymbolElement iSymbolElement)
	{
		if(iSymbolElement == null)
		{
			TEnemyManager.Instance.EndPerforming();
			return;
		}
		
		m_SymbolList.Add(iSymbolElement.m_SymbolBoard);
		Debug.Log("bind " + iSymbolElement.m_NumberType);
	}
	
	public override void BindTrap(TTrapElement iTrapElement)
	{
		if(iTrapElement == null)
		{
			TEnemyManager.Instance.EndPerforming();
			return;
		}
		
		m_TrapList.Add(iTrapElement);
		Debug.Log("bind " + iTrapElement.TrapType);
	}
	
	/// <summary>
	/// Closes a skill performance by swapping ATTACK for ATTACK_FINISH and showing the hint icon.
	/// </summary>
	public override void EndSkillPerformance()
	{
		SkillFinish();
	}
};
