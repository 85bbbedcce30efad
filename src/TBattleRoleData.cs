//
// TBattleRoleData.cs
// 戦闘参加者データ基底クラス
//
using System.IO;
using UnityEngine;

/// <summary>
/// Base data for one battle participant. It is a ScriptableObject, so instances come from
/// ScriptableObject.CreateInstance through the static factories below. The plain int fields hold
/// current stats, and the TBattleProperty fields hold skill-adjusted values that subclasses create
/// and drive through the virtual methods.
/// </summary>
public class TBattleRoleData : ScriptableObject {

	//--- Variables ---
	public int					m_MaxHP;				// HP最大値
	/// <summary>
	/// Current HP. TBattleTeamData.Refresh overwrites it with m_MaxHP, and the team snapshot writes
	/// and reads it just before m_MaxHP.
	/// </summary>
	public int					m_HP;					// HP
	public int					m_TotalAtk;				// 総合攻撃
	public int					m_Def;					// 防御
	public int					m_Critical;				// クリティカル
	public int					m_BeDamage;				// 被攻撃（アクティブスキルで作用する）
	public int					m_TargetDamage;			// ターゲット攻撃(パッシブスキルで作用する)
	public int					m_ColdDownValue;		// クールダウンタイム
	public int					m_SkillOneCDValue;		// スキル1クールタイム
	public int					m_SkillTwoCDValue;		// スキル2クールタイム
	public int					m_Combo;				// 攻撃時のコンボ数
	public TGlobalEnum.ATTRIBUTE_TYPE	e_Attribute;		// 属性
	public TGlobalEnum.SYMBOL_TYPE		e_Symbol;			// シンボル代用
	public TGlobalEnum.ATTACK_SIDE			e_AttackSide;	// 攻撃する側の種類
	/// <summary>
	/// TBattleTeamData compares the value on TBattle.Instance.BattleRoleData, not its own copy,
	/// against ATTACK_MAX_DISTRIBUTE to decide whether the attack-transfer property is re-checked.
	/// </summary>
	public TGlobalEnum.ATTACK_DAMAGE_TRANSFORM	e_Attack_Damage_Type;
	/// <summary>
	/// Saved to and read back from PlayerPrefs together with e_Attack_Damage_Type by the team
	/// snapshot methods.
	/// </summary>
	public TGlobalEnum.MEMBER_TYPE				e_Attack_Damage_Use_Member;
	public TGlobalEnum.EXTRA_RECORVER_TYPE e_Extra_Recorver_Type;

	protected TBattleRoleBase	m_Role;						// 戦闘参加者クラス(主にキャラモデルを取るためのクラスへのポインタ)
	/// <summary>
	/// These property objects stay null until a subclass creates them, normally in its Initialize.
	/// The getters below return whatever is stored, so reading a property that the concrete
	/// subclass never created yields null.
	/// </summary>
	protected TBattleProperty	m_HPProperty;				// HP関連のスキル計算用プロパティ
	protected TBattleProperty	m_AtkProperty;				// 攻撃関連のスキル計算用プロパティ
	protected TBattleProperty	m_DefProperty;				// 防御関連のスキル計算用プロパティ
	protected TBattleProperty	m_CriticalProperty;			// クリティカル関連のスキル計算用プロパティ
	protected TBattleProperty	m_BeDamageProperty;			// 被ダメージスキル計算用プロパティ
	protected TBattleProperty	m_DamageProperty;			// 与ダメージ用スキル計算用プロパティ
	protected TBattleProperty	m_SkillCDProperty;			// スキルCD減少用プロパティ
	protected TBattleProperty	m_CDProperty;				// ターンチェンジ用CD計算用プロパティ
	protected TBattleProperty	m_RecoverProperty;			// 状態回復用スキル計算用プロパティ
	protected TBattleProperty	m_DynamicAtkAmpProperty;	// 可変攻撃アンプ用プロパティ
	protected TBattleProperty	m_TargetNumberTypeProperty;	// Targetを取得するために利用する数字として取る際に利用するプロパティ
	protected TBattleProperty	m_FixedDamageProperty;		// 固定ダメージ用プロパティ
	protected TBattleProperty	m_CriticalDamageProperty;	// 必殺技でのバディー以外ダメージ
	protected TBattleProperty	m_SingleComboProperty;		// 単体での連撃回数
	protected TBattleProperty	m_AllComboProperty;			// 全体攻撃時の連撃回数
	protected TBattleProperty	m_MaxSupremeLimitProperty;	// スーパーミラクル最大数上昇プロパティ
	protected TBattleProperty	m_AtkTransferProperty;		// 攻撃転移用プロパティ
	protected TBattleProperty	m_ExtraRecorverProperty;	// 追加回復用プロパティ
	protected TBattleProperty	m_NormalAttackTimesProperty;// 平常攻撃回数プロパティ
	protected TBattleProperty	m_SkillCastTimesProperty;	// スキル詠唱時間プロパティ
	protected TBattleProperty	m_MoveRoundTimesProperty;	// 移動可能回数プロパティ

	/// <summary>
	/// TBattleTeamData.Initialize creates both lists empty, so they are non-null for a team
	/// instance from the start.
	/// </summary>
	protected System.Collections.Generic.List<TRoleAttackDamageTransfer>	m_RoleAttackDamageTransfer;	// 攻撃ダメージ配分データ
	protected System.Collections.Generic.List<TRoleAttackDamageTransfer>	m_EnemyAttackDamageTransfer;// 攻撃ダメージ配分データ

	// 攻撃スイッチ用(プレイヤー側が使う)
	protected bool				m_SkillSwitch;		// 攻撃スイッチ
	protected int				m_CloseSwitchRound;	// 攻撃スイッチ切断用ラウンド数
	
	// パッシブ攻撃スイッチ用
	protected TGlobalEnum.TIME_MODE	m_PassiveSwitchTimeMode;		// パッシブ攻撃フラグON用基準
	protected int					m_PassiveSwitchTimeParameter;	// パッシブ攻撃フラグON用状態変数

	/// <summary>
	/// The getters hand out the property objects themselves rather than copies. A caller can
	/// therefore add buffs through them directly, bypassing the subclass's AddBuff switch.
	/// </summary>
	public TBattleProperty AtkProperty {
		get { return m_AtkProperty; }
	}

	public TBattleProperty BeDamageProperty {
		get { return m_BeDamageProperty; }
	}

	public TBattleProperty DamageProperty {
		get { return m_DamageProperty; }
	}

	public TBattleProperty FixedDamageProperty {
		get { return m_FixedDamageProperty; }
	}

	public TBattleProperty CriticalDamageProperty {
		get { return m_CriticalDamageProperty; }
	}

	public TBattleProperty AtkTransferProperty {
		get { return m_AtkTransferProperty; }
	}

	public TBattleProperty ExtraRecorverProperty {
		get { return m_ExtraRecorverProperty; }
	}

	public TBattleProperty NormalAttackTimesProperty {
		get {return m_NormalAttackTimesProperty;}
	}

	public TBattleProperty SkillCastTimesProperty {
		get { return m_SkillCastTimesProperty;}
	}

	public TBattleProperty MoveRoundTimesProperty {
		get { return m_MoveRoundTimesProperty; }
	}

	/// <summary>
	/// The setters store the caller's list reference as given, so later changes the caller makes to
	/// that list are seen here too.
	/// </summary>
	public System.Collections.Generic.List<TRoleAttackDamageTransfer> RoleAttackDamageTransfer {
		get { return m_RoleAttackDamageTransfer; }
		set { m_RoleAttackDamageTransfer = value; }
	}

	public System.Collections.Generic.List<TRoleAttackDamageTransfer> EnemyAttackDamageTransfer {
		get { return m_EnemyAttackDamageTransfer; }
		set { m_EnemyAttackDamageTransfer = value; }
	}

	/// <summary>
	/// No check links this flag to m_CloseSwitchRound; each setter stores its value unchanged.
	/// </summary>
	public bool SkillSwitch {
		get	{ return m_SkillSwitch; }
		set { m_SkillSwitch = value; }
	}

	public int CloseSwitchRound {
		get { return m_CloseSwitchRound; }
		set { m_CloseSwitchRound = value; }
	}

	/// <summary>
	/// PassiveSwitchTimeMode and PassiveSwitchTimeParameter travel through PlayerPrefs, not the
	/// binary stream, in the team snapshot methods.
	/// </summary>
	public TGlobalEnum.TIME_MODE PassiveSwitchTimeMode {
		get { return m_PassiveSwitchTimeMode; }
		set { m_PassiveSwitchTimeMode = value; }
	}

	public int PassiveSwitchTimeParameter {
		get { return m_PassiveSwitchTimeParameter; }
		set { m_PassiveSwitchTimeParameter = value;	}
	}


	//--- Functions ---

	// --------------------------------------------------
	// 生成処理(プレイヤー側)
	// --------------------------------------------------
	public static TBattleRoleData CreateByPlayer(TBattleRoleBase iRole, TPlayerData.TMember iMonster, TRoleDataCenter.TRoleData iRoleData)
	{
		// A missing member or role record yields null instead of a half-initialized object, so
		// callers must check the result. iRole is not checked.
		if (null == iMonster || null == iRoleData) {
			return null;
		}
		// CreateInstance is used because Unity ScriptableObjects are not meant to be built with
		// new. The result is a TBattleMemberData returned as the base type.
		TBattleMemberData cBattleMemberData = ScriptableObject.CreateInstance<TBattleMemberData>();
		cBattleMemberData.Initialize(iRole, iMonster, iRoleData);
		return cBattleMemberData;
	}

	// --------------------------------------------------
	// 生成処理(敵側)
	// --------------------------------------------------
	public static TBattleRoleData CreateByEnemy(TBattleRoleBase iRole, TBattleMonsterDataCenter.TBattleMonsterData iData, int iLV)
	{
		// Only iData is checked; iRole and iLV go straight into Initialize.
		if (null == iData) {
			return null;
		}
		TBattleEnemyData cBattleEnemyData = ScriptableObject.CreateInstance<TBattleEnemyData>();
		cBattleEnemyData.Initialize(iRole, iData, iLV);
		return cBattleEnemyData;
	}

	// --------------------------------------------------
	// 生成処理(パーティ側)
	// --------------------------------------------------
	public static TBattleTeamData CreateByTeam(TBattleRoleBase iRole)
	{
		// iRole is passed through unchecked. The return type stays TBattleTeamData, so team-only
		// members are reachable without a cast.
		TBattleTeamData cTBattleTeamData = ScriptableObject.CreateInstance<TBattleTeamData>();
		cTBattleTeamData.Initialize(iRole);
		return cTBattleTeamData; 
	}

	// --------------------------------------------------
	// バフ追加
	// --------------------------------------------------
	public virtual void AddBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPropertyBase iBuff) {}

	// --------------------------------------------------
	// バフ削除
	// --------------------------------------------------
	public virtual void RemoveBuff(TGlobalEnum.BATTLE_PROPERTY iType, TPassiveBase iOwner) {}
	/// <summary>
	/// This overload takes no property type. A subclass drops iOwner's buffs from whichever of its
	/// properties it chooses, while the base version does nothing.
	/// </summary>
	public virtual void RemoveBuff(TPassiveBase iOwner) {}

	// --------------------------------------------------
	// 値を取得
	// --------------------------------------------------
	public virtual int GetValue(TGlobalEnum.BATTLE_PROPERTY iType) { return 0; }

	// --------------------------------------------------
	// クリア
	// --------------------------------------------------
	public virtual void ClearOnce() {}

	// --------------------------------------------------
	// プロパティの取得
	// --------------------------------------------------
	public virtual TBattleProperty GetBattleProperty(TGlobalEnum.BATTLE_PROPERTY iType) { return null; }

	// --------------------------------------------------
	// バトル参加データ情報の更新
	// --------------------------------------------------
	public virtual void Refresh() {}

	// --------------------------------------------------
	// バフの継続時間チェック
	// --------------------------------------------------
	public virtual void CheckBuff(TGlobalEnum.TIME_MODE iTimeMode) {}

	// --------------------------------------------------
	// 攻撃スイッチをクローズさせる
	// --------------------------------------------------
	public virtual void SwitchClose(TGlobalEnum.MEMBER_TYPE iMemberType, TGlobalEnum.TIME_MODE iTimeMode, int iTimeParameter) {}

	// --------------------------------------------------
	// 攻撃値取得
	// --------------------------------------------------
	public virtual int GetAtkValue() { return 0; }

	// --------------------------------------------------
	// Buffの持ち主検査
	// --------------------------------------------------
	public virtual void FindBuffOwner() {}

	// --------------------------------------------------
	// 通常バフ以外のバフをチェック
	// --------------------------------------------------
	public virtual void CheckSpecifiedBuff(TGlobalEnum.BATTLE_PROPERTY iPropertyType, TGlobalEnum.TIME_MODE iTimeMode) {}

	// --------------------------------------------------
	// スナップショット用のデータを作る
	// --------------------------------------------------
	public virtual void GatherDataForSnapshot(BinaryWriter iBW) {}

	/// <summary>
	/// No-op here and not overridden by TBattleTeamData, so a team snapshot goes only through
	/// GatherDataForSnapshot.
	/// </summary>
	public virtual void GatherBaseDataForSnapshot(BinaryWriter iBW) {}

	// --------------------------------------------------
	// スナップショットからデータを復帰
	// --------------------------------------------------
	public virtual void RestoreDataFromSnapshot(BinaryReader iBR) {}
}
