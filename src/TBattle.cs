/*
 * Runs the player side of a battle. It is a singleton MonoBehaviour that builds the battle state
 * machine, holds the team's shared HP and the four member slots, and turns damage, healing and
 * skill results into HP changes, floating numbers, screen shake and UI effects. Awake registers
 * every state with a TAI controller and leaves it disabled. Loaded builds team data, initialises
 * the members and downloads skill-name textures one by one, finishing with m_OnFinishLoading;
 * Initial then enables the controller and picks the first state. During play the states call the
 * public methods here, which mostly fan out to each TBattleMember, filtered by cooldown except in
 * SURMOUNT compete mode. Update does per-frame work: damage shake, the supreme-point absorb shake
 * that ends in a board level-up, and a debug auto-player of active skills.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TBattle : TBattleRoleBase
{
    /// <summary>
    /// The one live battle. The first instance sets it in Awake, and any later instance destroys
    /// its own component there. OnDestroy clears it only when the destroyed object is the owner.
    /// </summary>
    protected static TBattle s_Instance;

    public UISlider m_HPSlider;
    public UILabel m_HPLabel;
    public TTextEffect m_WaveEffect;
    public TVictoryEffect m_VictoryEffect;
    public TBlinBlin m_FullEffect;
    public TInputEffect m_InputEffect;
    public UISprite m_DamageEffect;
    public TNumberProgress m_CoinNumberProgress;
    public TNumberProgress m_EggNumberProgress;
    public TNumberProgress m_GoldEggNumberProgress;
    public UILabel m_WaveInfo;
    public GameObject m_BattleMsg;
    public TGameOverEffect m_GameOverEffect;
    public TGameOverEffectCompete m_GameOverEffectCompete;
    /// <summary>
    /// Created and filled with states in Awake, then registered with TAIManager. It is kept
    /// disabled until Initial enables it, so no state runs while loading is still going on.
    /// </summary>
    protected TAI m_BattleController;
    /// <summary>
    /// Multiplier on the random ±30 offset that Update applies to this panel while m_IsDamage is
    /// set. Damage and DamageByFeedBack set it and then tween it to zero.
    /// </summary>
    protected float m_ShakeIntensity;
    protected bool m_IsDamage;
    protected GameObject m_BattleScene;

    public Color m_FireTop;
    public Color m_FireBottom;
    public Color m_FireCritical;
    public Color m_WaterTop;
    public Color m_WaterBottom;
    public Color m_WaterCritical;
    public Color m_WoodTop;
    public Color m_WoodBottom;
    public Color m_WoodCritical;
    public Color m_LightTop;
    public Color m_LightBottom;
    public Color m_LightCritical;
    public Color m_DarkTop;
    public Color m_DarkBottom;
    public Color m_DarkCritical;
    public Color m_HPIncreaseTop;
    public Color m_HPIncreaseBottom;
    public Color m_HPDecreaseTop;
    public Color m_HPDecreaseBottom;

    public UILabel m_HPChange;
    public UILabel m_PoisonDmg;
    /// <summary>
    /// Sum of the modified DAMAGED values taken during one monster attack phase. MonsterAttackStart
    /// sets it back to zero.
    /// </summary>
    protected int m_AccuMonsterDamage;
    public TOverloadEffect m_OverloadEffect;
    public TStageClearEffect m_StageClearEffect;
    /// <summary>
    /// Makes PRE_DAMAGE passives run once per monster attack phase instead of once per hit.
    /// MonsterAttackStart or the public setter clears it.
    /// </summary>
    protected bool m_IsPassiveSkillDeployed;
    /// <summary>
    /// Has no meaning of its own. Tweening it through the DummyF property works as a timer, and the
    /// tween's completion callback drives the next step (RecoverFinish, ReviveFinish,
    /// DebugChangeState).
    /// </summary>
    protected float m_DummyFloat;
    public GameObject m_SymbolGeneratorEffect;
    /// <summary>
    /// Handshake for the debug auto-player. Update starts a skill only while this is false and sets
    /// it true at that moment, so the next skill waits until other code sets it back to false.
    /// </summary>
    protected bool m_IsSkillLeave;
    /// <summary>
    /// One damage ratio per attribute, with attributes 1..5 stored at slots 0..4. Values are scaled
    /// against TGlobal.s_ThousandBase, and each starts at that base, which is neutral.
    /// </summary>
    protected int[] m_ExtraDmgRatioToAttribute;
    public UIWidget m_TablesWidget;
    /// <summary>
    /// Symbols gathered by AddSupremeSymbol. SupremeShinyFadeInFinish turns each into an effect,
    /// and the list is cleared after the board level-up in Update.
    /// </summary>
    protected List<TSymbolElement> m_SupremeSymbols;
    public UISprite m_SupremeShinyEffect;
    public TOverloadEffect m_SupremeShinyText;

    public TSupremeUILevelUp m_HPBGBoard;
    public TSupremeUILevelUp m_PowerUpBGBoard;
    public TSupremeUILevelUp m_DecoratorTopBoard;
    public TSupremeUILevelUp m_DecoratorDownBoard;
    public TSupremeUILevelUp m_HPBGBoard2;
    public TSupremeUILevelUp m_PowerUpBGBoard2;
    public TSupremeUILevelUp m_DecoratorTopBoard2;
    public TSupremeUILevelUp m_DecoratorDownBoard2;
    /// <summary>
    /// Each Temp field points to whichever copy of a board pair is currently shown.
    /// RefreshAllBGBoard swaps it on every call, and Awake starts it on the first copy while the
    /// second copy sits at alpha 0.
    /// </summary>
    protected TSupremeUILevelUp m_HPBGBoardTemp;
    protected TSupremeUILevelUp m_PowerUpBGBoardTemp;
    protected TSupremeUILevelUp m_DecoratorTopBoardTemp;
    protected TSupremeUILevelUp m_DecoratorDownBoardTemp;
    /// <summary>
    /// Set when supreme points start flying to the power-up board. While it is set, Update shakes
    /// the shown board until TBattleParameter.s_SupremePointCount drops to zero or below.
    /// </summary>
    protected bool m_IsSupremeAbsorbStart;
    /// <summary>
    /// Rest position of the power-up board, taken once in Awake. The absorb shake is applied around
    /// it, and the shown copy is put back on it afterwards.
    /// </summary>
    protected Vector3 m_PowerUpBoardPos;

    /// <summary>
    /// Static callback run when the last queued skill-name texture has been handled, or at once
    /// when nothing was queued.
    /// </summary>
    public static Action m_OnFinishLoading;
    /// <summary>
    /// Skill-name textures keyed by active skill ID. Each value is stored exactly as the load
    /// callback passed it, with no null check.
    /// </summary>
    protected Dictionary<string, Texture> m_SkillNameTextureDict;
    protected int m_MemberIdx;
    protected string m_MemberSkillID;
    /// <summary>
    /// First-in, first-out queue of skill IDs still to download. The head entry is both the request
    /// in flight and the key its texture is stored under.
    /// </summary>
    protected List<string> m_SkillNameTexToLoad;
    /// <summary>
    /// Pending HP deltas for UpdateDeltaHP. Gains add to the increase field and losses to the
    /// decrease field, so the decrease field is always zero or negative.
    /// </summary>
    protected int m_DeltaIncreaseHP;
    protected int m_DeltaDecreaseHP;
    /// <summary>
    /// The same split for HP moved by the current skill: blood sucking counts as a gain, sacrifice
    /// as a loss. RecoverFinish resets both.
    /// </summary>
    protected int m_UseSkillIncreaseHP;
    protected int m_UseSkillDecreaseHP;
    public bool m_IsUseDebugPlaySkill;
    public bool m_IsAutoPlaySkill;
    public string m_SkillID;
    /// <summary>
    /// Index of the next entry in m_AllActiveSkill for the debug auto-player.
    /// </summary>
    protected int m_Count;
    protected List<TSkillDataCenter.TSkillData> m_AllActiveSkill;
    protected List<TSkillStateDataCenter.TSkillStateData> m_AllPassiveSkill;
    public GameObject m_Assist;
    /// <summary>
    /// Direction of the previous floating HP number. UpdateHPPosition moves the stack of numbers
    /// that went in this direction.
    /// </summary>
    protected TGlobalEnum.HP_MOVE_TYPE m_LastHPMoveType;
    /// <summary>
    /// Four slots indexed by casting MEMBER_TYPE. Loops read every slot without a null check, and
    /// an empty slot is recognised by its BattleRoleData being null.
    /// </summary>
    public TBattleMember[] m_BattleMember = new TBattleMember[4];
    /// <summary>
    /// True when no recover animation is pending. Recover and RecoverByActiveSkill set it false,
    /// and their timer sets it true again through RecoverFinish.
    /// </summary>
    protected bool m_IsRecoverFinish = true;
    protected Color m_DarkColor = Color.white;
    public List<TBattleRoleBase> m_RoleList = new List<TBattleRoleBase>();
    public List<TBattleRoleBase> m_AllMemberList = new List<TBattleRoleBase>();
    /// <summary>
    /// Live floating-number objects for HP losses and gains, newest first at index 0. ResetHPObject
    /// prunes the ones that have gone inactive.
    /// </summary>
    protected List<GameObject> m_HPDecreasesGameObjectList = new List<GameObject>();
    protected List<GameObject> m_HPIncreasesGameObjectList = new List<GameObject>();

    public static TBattle Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// Team HP lives in BattleRoleData, which is only built in Loaded, so this must not be read
    /// before loading.
    /// </summary>
    public int CurrentHP
    {
        get { return BattleRoleData.m_HP; }
    }

    public TAI BattleController
    {
        get { return m_BattleController; }
    }

    public float ShakeIntensity
    {
        get { return m_ShakeIntensity; }
        set { m_ShakeIntensity = value; }
    }

    public Color DarkColor
    {
        get { return m_DarkColor; }
        set { m_DarkColor = value; }
    }

    public bool IsPassiveSkillDeployed
    {
        set { m_IsPassiveSkillDeployed = value; }
    }

    public float DummyF
    {
        get { return m_DummyFloat; }
        set { m_DummyFloat = value; }
    }

    public bool IsSkillLeave
    {
        get { return m_IsSkillLeave; }
        set { m_IsSkillLeave = value; }
    }

    public int UseSkillIncreaseHP
    {
        get { return m_UseSkillIncreaseHP; }
    }

    public int UseSkillDecreaseHP
    {
        get { return m_UseSkillDecreaseHP; }
    }

    /// <summary>
    /// Sets up the singleton, the state machine and the initial UI, in that order. The data lists
    /// are created at the end here because OnDestroy clears them without null checks.
    /// </summary>
    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            m_BattleController = new TAI(20489527, "Battle", "BattleController");

            // States are keyed by their enum name string. ChangeState calls elsewhere must pass
            // the same ToString value, so renaming a BATTLE_STATE member changes the key.
            TState state = new TStateInput(BATTLE_STATE.INPUT.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.INPUT.ToString(), state);
            state = new TStateSlider(BATTLE_STATE.SLIDER.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.SLIDER.ToString(), state);
            state = new TStateCD(BATTLE_STATE.COLDDOWN.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.COLDDOWN.ToString(), state);

            // The GENERATE key gets the mode-specific generator, so changing to GENERATE runs the
            // compete variant without the caller checking the mode. The compete state objects
            // carry their own names, but they are only registered under GENERATE.
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.HOLD)
            {
                state = new TStateGenerateCompeteHold(BATTLE_STATE.GENERATE_COMPETE_HOLD.ToString());
                m_BattleController.RegisterState(BATTLE_STATE.GENERATE.ToString(), state);
            }
            else if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.WISDOM)
            {
                state = new TStateGenerateCompeteWisdom(BATTLE_STATE.GENERATE_COMPETE_WISDOM.ToString());
                m_BattleController.RegisterState(BATTLE_STATE.GENERATE.ToString(), state);
            }
            else
            {
                state = new TStateGenerate(BATTLE_STATE.GENERATE.ToString());
                m_BattleController.RegisterState(BATTLE_STATE.GENERATE.ToString(), state);
            }

            state = new TStateSymbolSublimate(BATTLE_STATE.SYMBOL_SUBLIMATE.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.SYMBOL_SUBLIMATE.ToString(), state);
            state = new TStateAttack(BATTLE_STATE.ATTACK.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.ATTACK.ToString(), state);
            state = new TStateEnemyAttack(BATTLE_STATE.ENEMY_ATTACK.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.ENEMY_ATTACK.ToString(), state);
            state = new TStateMove(BATTLE_STATE.MOVE.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.MOVE.ToString(), state);
            state = new TStateEnemyGenerate(BATTLE_STATE.GENERATE_ENEMY.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.GENERATE_ENEMY.ToString(), state);
            state = new TStateVictory(BATTLE_STATE.VICTORY.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.VICTORY.ToString(), state);
            state = new TStateSupremeSymbol(BATTLE_STATE.SUPREMES_SYMBOL.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.SUPREMES_SYMBOL.ToString(), state);
            state = new TStateRecover(BATTLE_STATE.RECOVER.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.RECOVER.ToString(), state);
            state = new TStateEnemyRecover(BATTLE_STATE.ENEMY_RECOVER.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.ENEMY_RECOVER.ToString(), state);
            state = new TStateSkill(BATTLE_STATE.SPECIAL_SKILL.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.SPECIAL_SKILL.ToString(), state);
            state = new TStateGameOver(BATTLE_STATE.GAME_OVER.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.GAME_OVER.ToString(), state);
            state = new TStateRevive(BATTLE_STATE.REVIVE.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.REVIVE.ToString(), state);
            state = new TStatePreRound(BATTLE_STATE.PRE_ROUND.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.PRE_ROUND.ToString(), state);
            state = new TStateEnemyPreSkill(BATTLE_STATE.ENEMY_PRE_SKILL.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.ENEMY_PRE_SKILL.ToString(), state);
            state = new TStateSymbolPerformance(BATTLE_STATE.SYMBOL_PERFORMANCE.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.SYMBOL_PERFORMANCE.ToString(), state);
            state = new TStateRolePassive(BATTLE_STATE.ROLE_PASSIVE.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.ROLE_PASSIVE.ToString(), state);
            state = new TStateExtraRecorver(BATTLE_STATE.EXTRA_RECORVER.ToString());
            m_BattleController.RegisterState(BATTLE_STATE.EXTRA_RECORVER.ToString(), state);

            TAIManager.Instance.RegisterAI(m_BattleController);
            m_BattleController.IsEnable = false;

            // The camera found by tag feeds GetEffectVP and GetRecoverVP. If the tag is missing,
            // both of those return Vector3.zero.
            GameObject uiCamera = GameObject.FindGameObjectWithTag("GameUICamera");
            if (uiCamera != null)
            {
                m_Camera = uiCamera.GetComponent<Camera>();
            }

            // In debug builds the battle message panel gets a debug-menu toggle that calls
            // EnableBattleMsg. In other builds the panel is destroyed, and EnableBattleMsg's null
            // check covers that case.
            if (TGameDebug.Instance.m_IsDebug)
            {
                TDebug.RegisterDebugFunction("戰鬥訊息開關", new Action(EnableBattleMsg));
            }
            else
            {
                Destroy(m_BattleMsg);
            }

            m_IsPassiveSkillDeployed = false;
            m_FullEffect.enabled = false;
            m_FullEffect.gameObject.SetActive(false);
            m_IsSkillLeave = false;
            // The tables widget starts in the state the battle-prompt game setting asks for.
            SwitchTables(TGameSetting.s_IsBattlePrompt);

            // Five slots, one per attribute, all set to the neutral base that
            // SetAttributeExtraDamageRatio multiplies from.
            m_ExtraDmgRatioToAttribute = new int[5];
            for (int i = 0; i < 5; i++)
            {
                m_ExtraDmgRatioToAttribute[i] = TGlobal.s_ThousandBase;
            }

            m_SupremeSymbols = new List<TSymbolElement>();
            // Both overlays start hidden. 0.5 is the damage overlay's base alpha, which
            // DamageEffect adds to and DamageEffectFinish restores.
            m_SupremeShinyEffect.gameObject.SetActive(false);
            m_DamageEffect.gameObject.SetActive(false);

            // The Temp fields start on the first copies, and the second copies are made
            // transparent so RefreshAllBGBoard can crossfade between them.
            m_HPBGBoardTemp = m_HPBGBoard;
            m_PowerUpBGBoardTemp = m_PowerUpBGBoard;
            m_DecoratorTopBoardTemp = m_DecoratorTopBoard;
            m_DecoratorDownBoardTemp = m_DecoratorDownBoard;
            m_PowerUpBoardPos = m_PowerUpBGBoard.transform.localPosition;
            m_HPBGBoard2.m_Sprite.alpha = 0f;
            m_DecoratorTopBoard2.m_Sprite.alpha = 0f;
            m_DecoratorDownBoard2.m_Sprite.alpha = 0f;
            m_PowerUpBGBoard2.m_Sprite.alpha = 0f;
            m_DamageEffect.alpha = 0.5f;

            if (TPlayer.Instance.PlayerData.m_ToturialType == TGlobalEnum.TUTORIAL_TYPE.TUTORIAL_3)
            {
                TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_3, null);
            }

            // Static battle parameters are reset before the texture and skill collections are
            // created.
            TBattleParameter.Initial();
            m_SkillNameTextureDict = new Dictionary<string, Texture>();
            m_SkillNameTexToLoad = new List<string>();
            m_AllActiveSkill = new List<TSkillDataCenter.TSkillData>();
            m_AllPassiveSkill = new List<TSkillStateDataCenter.TSkillStateData>();
        }
        else
        {
            // A second TBattle removes only its own component. s_Instance and the GameObject are
            // left as they are.
            Destroy(this);
        }
    }

    /// <summary>
    /// Detaches the controller from TAIManager and destroys the scene object found in Loaded. It
    /// also stops all audio and empties the lists, including the team data's damage-transfer lists.
    /// </summary>
    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
        // TAIManager may already be gone during teardown, hence the check before removing the
        // controller.
        if (TAIManager.Instance != null)
        {
            TAIManager.Instance.RemoveAI(m_BattleController);
        }
        m_BattleController = null;
        m_Camera = null;
        Destroy(m_BattleScene);
        m_SupremeSymbols.Clear();
        m_SupremeSymbols = null;
        TAudioManager.Instance.StopBGM();
        TAudioManager.Instance.StopAllSound();
        m_SkillNameTexToLoad.Clear();
        m_SkillNameTextureDict.Clear();
        m_AllActiveSkill.Clear();
        m_AllActiveSkill = null;
        m_AllPassiveSkill.Clear();
        m_AllPassiveSkill = null;
        m_RoleList.Clear();
        m_RoleList = null;
        m_AllMemberList.Clear();
        m_AllMemberList = null;
        m_HPDecreasesGameObjectList.Clear();
        m_HPDecreasesGameObjectList = null;
        m_HPIncreasesGameObjectList.Clear();
        m_HPIncreasesGameObjectList = null;
        m_BattleRoleData.RoleAttackDamageTransfer.Clear();
        m_BattleRoleData.RoleAttackDamageTransfer = null;
        m_BattleRoleData.EnemyAttackDamageTransfer.Clear();
        m_BattleRoleData.EnemyAttackDamageTransfer = null;
    }

    private void Update()
    {
        if (m_IsDamage)
        {
            // Each frame the panel jumps to a fresh random offset of up to 30 times the intensity
            // on each axis. That is up to 15 units at Damage's 0.5 and 7.5 at DamageByFeedBack's
            // 0.25, shrinking as the tween drives the intensity to zero.
            float shakeX = UnityEngine.Random.Range(-30f, 30f);
            float shakeY = UnityEngine.Random.Range(-30f, 30f);
            transform.localPosition = new Vector3(shakeX * m_ShakeIntensity, shakeY * m_ShakeIntensity, 0f);
        }

        if (m_IsSupremeAbsorbStart)
        {
            if (m_PowerUpBGBoardTemp != null)
            {
                // The shown power-up board jitters within ±5 units of its rest position while
                // points are being absorbed.
                float offsetX = UnityEngine.Random.Range(-5f, 5f);
                float offsetY = UnityEngine.Random.Range(-5f, 5f);
                m_PowerUpBGBoardTemp.transform.localPosition = m_PowerUpBoardPos + new Vector3(offsetX, offsetY, 0f);
            }
            // The absorb ends once the supreme point counter reaches zero. The board goes back to
            // rest, the board pairs and game board level up, and the collected symbols are
            // dropped.
            if (TBattleParameter.s_SupremePointCount <= 0)
            {
                m_IsSupremeAbsorbStart = false;
                m_PowerUpBGBoardTemp.transform.localPosition = m_PowerUpBoardPos;
                SupremeUILevelUp();
                m_SupremeSymbols.Clear();
            }
        }

        // Debug auto-play. It starts one skill per handshake through SkillReady on slot 0, and
        // switches itself off once m_Count reaches the end of the list.
        if (m_IsAutoPlaySkill && !IsSkillLeave)
        {
            if (m_Count >= m_AllActiveSkill.Count)
            {
                m_IsAutoPlaySkill = false;
            }
            else
            {
                IsSkillLeave = true;
                SkillReady(m_AllActiveSkill[m_Count]);
                m_Count++;
            }
        }
    }

    private void Loaded()
    {
        // Team data must exist before the members initialise and before the START passives run.
        m_BattleRoleData = TBattleRoleData.CreateByTeam(this);
        foreach (TBattleMember member in m_BattleMember)
        {
            member.Initial();
        }
        TWaveManager.Instance.InitialLevelOnline();
        m_BattleScene = GameObject.FindGameObjectWithTag("BattleScene");
        m_CoinNumberProgress.Initial(0);
        m_EggNumberProgress.Initial(0);
        m_GoldEggNumberProgress.Initial(0);
        TAudioManager.Instance.PrepareSESetting(TGlobalEnum.SOUND_TYPE.COMMON.ToString());
        // NORMAL, HARD and ROLE battles share one BGM, and every other battle type gets the other.
        if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD || TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE)
        {
            TAudioManager.Instance.PlayBGM(TGlobalEnum.BGM_TYPE.BGM02001.ToString());
        }
        else
        {
            TAudioManager.Instance.PlayBGM(TGlobalEnum.BGM_TYPE.BGM02002.ToString());
        }
        // Team START passives run before Refresh. UpdateHP(0) then pushes the refreshed HP to the
        // slider and label, clamped into 0..MaxHP, without showing a hint.
        RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.START);
        m_BattleRoleData.Refresh();
        UpdateHP(0);
        UpdateWaveInfo();
        // Texture loading comes last, and its chain ends by invoking m_OnFinishLoading.
        CollectSkillNameTexNames();
        StartLoadSkillNameTexture();
    }

    private void Initial()
    {
        TBattleEffectManager.Instance.Initial();
        // The controller starts running here. With a snapshot, first generation is skipped: a
        // snapshot taken at game over goes straight to GAME_OVER and copies the state to continue
        // from for a later revive, while any other snapshot resumes at INPUT.
        m_BattleController.IsEnable = true;
        if (TGlobal.s_IsSnapshotExists)
        {
            if (TGlobal.s_IsGameOver)
            {
                TBattleParameter.s_ContinueFromState = TGlobal.s_ContinueFromState;
                TBattleParameter.s_IsFirstGenerate = false;
                m_BattleController.ChangeState(BATTLE_STATE.GAME_OVER.ToString());
            }
            else
            {
                TBattleParameter.s_IsFirstGenerate = false;
                m_BattleController.ChangeState(BATTLE_STATE.INPUT.ToString());
            }
        }
        else
        {
            // A fresh battle shows the names of the start passives, marks the first generation and
            // begins at MOVE.
            PassiveSkillName(TGlobalEnum.PASSIVE_RUN_TYPE.START);
            TBattleParameter.s_IsFirstGenerate = true;
            TDebug.Log("Battle First Generate Is true");
            m_BattleController.ChangeState(BATTLE_STATE.MOVE.ToString());
            // Only STORM and SURMOUNT compete modes ready the members' active skills right at the
            // start.
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.STORM || TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
            {
                ActiveSkillReady();
            }
        }
        // Switch effects play on every slot, empty or not, and the assist button initialises only
        // if it exists in the scene.
        StartSwitchEffect();
        if (TBattleAssistButton.Instance != null)
        {
            TBattleAssistButton.Instance.Initial();
        }
    }

    /// <summary>
    /// Appends each distinct ActiveSkillID of the four slots, found by a linear scan, so the later
    /// Dictionary.Add never gets the same key twice. For example, slot IDs A, B, A, C queue A, B,
    /// C. Entries already in the queue also count as listed.
    /// </summary>
    protected void CollectSkillNameTexNames()
    {
        for (int i = 0; i < m_BattleMember.Length; i++)
        {
            string skillID = m_BattleMember[i].ActiveSkillID;
            bool isListed = false;
            for (int j = 0; j < m_SkillNameTexToLoad.Count; j++)
            {
                if (m_SkillNameTexToLoad[j].Equals(skillID))
                {
                    isListed = true;
                    break;
                }
            }
            if (!isListed)
            {
                m_SkillNameTexToLoad.Add(skillID);
                TDebug.Log("going to load " + skillID);
            }
        }
    }

    protected void StartLoadSkillNameTexture()
    {
        // The dictionary is emptied before a new pass. With nothing queued,
        // EndLoadSkillNameTexture(null) runs at once and fires the finish callback.
        m_SkillNameTextureDict.Clear();
        if (m_SkillNameTexToLoad.Count > 0)
        {
            LoadNextSkillNameTexture();
        }
        else
        {
            EndLoadSkillNameTexture(null);
        }
    }

    /// <summary>
    /// Builds a PNG path on the file server from the server address, the game name, the build type,
    /// a TEX folder and the head ID. It then requests that texture with EndLoadSkillNameTexture as
    /// the callback, so only one request is ever in flight.
    /// </summary>
    protected void LoadNextSkillNameTexture()
    {
        string url = "https://" + TBOManager.Instance.GetFileServerIP() + "/" + TBOManager.Instance.m_GameName + "/" + TDownloadManager.Instance.m_BuildType + "/TEX/" + m_SkillNameTexToLoad[0] + ".png";
        TDebug.Warning(url);
        TTextureLoader.LoadTexture(url, new TTextureLoader.AsyncLoadingTextureComplete(EndLoadSkillNameTexture), "LoadTexture");
    }

    protected void EndLoadSkillNameTexture(Texture iTex)
    {
        // This branch only serves the empty-queue call from StartLoadSkillNameTexture: nothing is
        // stored, and loading is reported as finished.
        if (m_SkillNameTexToLoad.Count == 0)
        {
            TDebug.Log("no skill id to load...finish loading");
            if (m_OnFinishLoading != null)
            {
                m_OnFinishLoading();
            }
            return;
        }

        // Stores the texture under the head ID, then dequeues it. For a queue of A and B: A is
        // requested, the callback stores A and leaves B; B is requested, the callback stores B and
        // the empty queue fires m_OnFinishLoading.
        m_SkillNameTextureDict.Add(m_SkillNameTexToLoad[0], iTex);
        TDebug.Log(m_SkillNameTexToLoad[0] + " added");
        m_SkillNameTexToLoad.RemoveAt(0);

        if (m_SkillNameTexToLoad.Count == 0)
        {
            TDebug.Log("all id loaded...finish loading");
            if (m_OnFinishLoading != null)
            {
                m_OnFinishLoading();
            }
        }
        else
        {
            LoadNextSkillNameTexture();
        }
    }

    /// <summary>
    /// Advances cooldown on every member and then on the enemy manager.
    /// </summary>
    public void ColdDown()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            member.ColdDown();
        }
        TEnemyManager.Instance.ColdDown();
    }

    /// <summary>
    /// A member with data and a cooldown value of 0 is one that acts this round. This returns true
    /// as soon as one such member is found.
    /// </summary>
    public bool IsMonsterAttack()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// In SURMOUNT, every member with data must report ready. In other modes only the members
    /// acting this round (cooldown 0) are checked. It returns true when no member qualifies, for
    /// example when all are cooling down.
    /// </summary>
    public bool IsMonsterAttackReady()
    {
        if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
        {
            foreach (TBattleMember member in m_BattleMember)
            {
                if (member.BattleRoleData != null && !member.IsAttackReady)
                {
                    return false;
                }
            }
        }
        else
        {
            foreach (TBattleMember member in m_BattleMember)
            {
                if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0 && !member.IsAttackReady)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Same filter as IsMonsterAttackReady, applied to IsAttackFinish. It also returns true when
    /// nobody attacks.
    /// </summary>
    public bool IsMonsterAttackFinish()
    {
        if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
        {
            foreach (TBattleMember member in m_BattleMember)
            {
                if (member.BattleRoleData != null && !member.IsAttackFinish)
                {
                    return false;
                }
            }
        }
        else
        {
            foreach (TBattleMember member in m_BattleMember)
            {
                if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0 && !member.IsAttackFinish)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Each hit raises the overlay alpha by 0.125 from the 0.5 base, so three hits before a fade
    /// leave it at 0.875.
    /// </summary>
    public void DamageEffect()
    {
        m_DamageEffect.alpha += 0.125f;
        m_DamageEffect.gameObject.SetActive(true);
    }

    public void FadeOutDamageEffect()
    {
        // Fades the overlay to zero over 0.25 after a 0.2 delay. DamageEffectFinish then restores
        // the 0.5 base and hides it, so the next hit starts from the base again.
        TCoreTools.BlendingToZero(m_DamageEffect, "alpha", 0.25f, EaseType.Linear, 0.2f, 1, true, DamageEffectFinish, null, false, false);
    }

    protected void DamageEffectFinish()
    {
        m_DamageEffect.alpha = 0.5f;
        m_DamageEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subtracts iDamage directly, bypassing passives and the DAMAGED property, then runs a lighter
    /// and shorter shake than Damage does.
    /// </summary>
    public void DamageByFeedBack(int iDamage)
    {
        NewUpdateHP(iDamage);
        m_IsDamage = true;
        m_ShakeIntensity = 0.25f;
        TCoreTools.BlendingToZero(this, "ShakeIntensity", 0.15f, EaseType.EaseInOutElastic, 0f, 1, true, ShakeFinish, null, false, false);
    }

    public void Damage(TBattleRoleBase iAttacker, int iDamage)
    {
        // Raw damage and the attacker are recorded first so the PRE_DAMAGE passives below can read
        // them.
        BattleRoleData.m_BeDamage = iDamage;
        m_WhoAttacker = iAttacker;
        // PRE_DAMAGE passives of the team and the members run only on the first hit of a monster
        // attack phase.
        if (!m_IsPassiveSkillDeployed)
        {
            RunAllPassive(TGlobalEnum.PASSIVE_RUN_TYPE.PRE_DAMAGE);
            m_IsPassiveSkillDeployed = true;
        }
        // Raw damage goes into BeDamageProperty, and the derived DAMAGED value is what gets
        // accumulated and taken from HP. This lets buffs and passives change the damage.
        m_BattleRoleData.BeDamageProperty.SetValue(iDamage);
        m_AccuMonsterDamage += m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DAMAGED);
        NewUpdateHP(m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DAMAGED));
        m_IsDamage = true;
        // Shake intensity starts at 0.5 and tweens to zero over 0.3. ShakeFinish then clears
        // m_IsDamage and puts the panel back at the origin.
        m_ShakeIntensity = 0.5f;
        TCoreTools.BlendingToZero(this, "ShakeIntensity", 0.3f, EaseType.EaseInOutElastic, 0f, 1, true, ShakeFinish, null, false, false);
        // POST_DAMAGE passives run on every member after each hit. Unlike PRE_DAMAGE, they are not
        // limited to once per phase.
        foreach (TBattleMember member in m_BattleMember)
        {
            member.RunPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_DAMAGE);
        }
    }

    /// <summary>
    /// Heals half the missing HP, rounded down. At 701/1000, (1000-701)/2 = 149, giving 850. When
    /// only 1 HP is missing the result is 0 and nothing is shown.
    /// </summary>
    public void HPRecover()
    {
        if (BattleRoleData == null)
        {
            return;
        }
        int recoverValue = (BattleRoleData.m_MaxHP - BattleRoleData.m_HP) / 2;
        if (recoverValue > 0)
        {
            NewUpdateHP(-recoverValue);
        }
    }

    protected void OnHPChangeFadeOutFinish()
    {
        m_HPChange.gameObject.SetActive(false);
    }

    protected void ShakeFinish()
    {
        m_IsDamage = false;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Only members acting this round (with data and cooldown 0) sublimate their symbols.
    /// </summary>
    public void SymbolSublimate()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0)
            {
                member.SymbolSublimate();
            }
        }
    }

    /// <summary>
    /// The MEMBER_TYPE cast indexes m_BattleMember directly, so callers must pass one of the four
    /// slot values.
    /// </summary>
    public void DarkenToShine(TGlobalEnum.MEMBER_TYPE iMemberType)
    {
        m_BattleMember[(int)iMemberType].DarkenToShine();
    }

    public void ComboCalculate(TGlobalEnum.MEMBER_TYPE iMemberType)
    {
        m_BattleMember[(int)iMemberType].ComboCalculate();
    }

    public void PowerPlus(TGlobalEnum.MEMBER_TYPE iMemberType, int Number)
    {
        m_BattleMember[(int)iMemberType].PowerPlus(Number);
    }

    /// <summary>
    /// In SURMOUNT every member with data gets the combo power bonus; in other modes only members
    /// with cooldown 0 do.
    /// </summary>
    public void TotalComboPowerPlus()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
            {
                if (member.BattleRoleData != null)
                {
                    member.TotalComboPowerPlus();
                }
            }
            else if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0)
            {
                member.TotalComboPowerPlus();
            }
        }
    }

    public void RestoreMonster()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            // In SURMOUNT every member with data is restored, and the flag passed says whether it
            // acted this round.
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
            {
                if (member.BattleRoleData != null)
                {
                    if (member.BattleRoleData.m_ColdDownValue == 0)
                    {
                        member.Restore(true);
                    }
                    else
                    {
                        member.Restore(false);
                    }
                    if (member.BattleRoleData.e_Extra_Recorver_Type == TGlobalEnum.EXTRA_RECORVER_TYPE.DAMAGE)
                    {
                        member.RestoreforExtraRecover();
                    }
                }
            }
            else
            {
                // Outside SURMOUNT only acting members are restored. In both modes, members with
                // the DAMAGE extra-recover type also get RestoreforExtraRecover whatever their
                // cooldown.
                if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0)
                {
                    member.Restore(true);
                }
                if (member.BattleRoleData != null && member.BattleRoleData.e_Extra_Recorver_Type == TGlobalEnum.EXTRA_RECORVER_TYPE.DAMAGE)
                {
                    member.RestoreforExtraRecover();
                }
            }
        }
    }

    /// <summary>
    /// Adds to both the animated counter and the battle total. SetCoins, SetEgg and SetGoldEgg only
    /// reset the counter display and leave the totals in TBattleParameter alone.
    /// </summary>
    public void GetCoins(int iValue)
    {
        m_CoinNumberProgress.Add(iValue);
        TBattleParameter.s_GetCoins += iValue;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02029.ToString(), 1);
    }

    public void SetCoins(int iValue)
    {
        m_CoinNumberProgress.Initial(iValue);
    }

    public void GetEgg(int iValue)
    {
        m_EggNumberProgress.Add(iValue);
        TBattleParameter.s_GetEggCount += iValue;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02030.ToString(), 1);
    }

    public void SetEgg(int iValue)
    {
        m_EggNumberProgress.Initial(iValue);
    }

    public void GetGoldEgg(int iValue)
    {
        m_GoldEggNumberProgress.Add(iValue);
        TBattleParameter.s_GetGoldEggCount += iValue;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02030.ToString(), 1);
    }

    public void SetGoldEgg(int iValue)
    {
        m_GoldEggNumberProgress.Initial(iValue);
    }

    /// <summary>
    /// Rebuilds the consultant's attacker list from members that are ready, have sublimated symbols
    /// and have positive attack, with the same cooldown filter as elsewhere outside SURMOUNT.
    /// </summary>
    public void RefreshAttackMemberListToConsultant()
    {
        TTacticsConsultant.Instance.ClearBattleMember();
        int maxTotalAtk = 0;
        // ATTACK_MAX_DISTRIBUTE: the first pass finds the highest positive total attack among
        // ready members.
        if (BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE)
        {
            foreach (TBattleMember member in m_BattleMember)
            {
                if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
                {
                    if (member.BattleRoleData != null && member.IsAttackReady && member.BattleRoleData.m_TotalAtk > 0 && member.BattleRoleData.m_TotalAtk > maxTotalAtk)
                    {
                        maxTotalAtk = member.BattleRoleData.m_TotalAtk;
                    }
                }
                else if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0 && member.IsAttackReady && member.BattleRoleData.m_TotalAtk > 0 && member.BattleRoleData.m_TotalAtk > maxTotalAtk)
                {
                    maxTotalAtk = member.BattleRoleData.m_TotalAtk;
                }
            }
        }

        foreach (TBattleMember member in m_BattleMember)
        {
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
            {
                if (member.BattleRoleData != null && member.IsAttackReady && (member.IsSymbolSublimate1 || member.IsSymbolSublimate2))
                {
                    if (BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE)
                    {
                        // Under ATTACK_MAX_DISTRIBUTE each listed member's total attack is
                        // overwritten with that highest value. Ready totals of 300, 0 and 500 all
                        // become 500. If no ready member had positive attack the highest value
                        // stays 0, and nobody is added.
                        member.BattleRoleData.m_TotalAtk = maxTotalAtk;
                    }
                    if (member.BattleRoleData.m_TotalAtk > 0)
                    {
                        TTacticsConsultant.Instance.AddBattleMember(member);
                    }
                }
            }
            else if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0 && member.IsAttackReady && (member.IsSymbolSublimate1 || member.IsSymbolSublimate2))
            {
                if (BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE)
                {
                    member.BattleRoleData.m_TotalAtk = maxTotalAtk;
                }
                if (member.BattleRoleData.m_TotalAtk > 0)
                {
                    TTacticsConsultant.Instance.AddBattleMember(member);
                }
            }
        }
    }

    /// <summary>
    /// Debug shortcut. Slot 0 does a cheat attack, then a 0.1 DummyF tween after a 1.5 delay
    /// switches the controller to RECOVER.
    /// </summary>
    public void CheatNextStage()
    {
        m_BattleMember[0].CheatAttack(0);
        m_DummyFloat = 0f;
        TCoreTools.BlendingToOne(this, "DummyF", 0.1f, EaseType.EaseOutSine, 1.5f, 1, true, DebugChangeState, null, false, false);
    }

    protected void DebugChangeState()
    {
        BattleController.ChangeState(BATTLE_STATE.RECOVER.ToString());
    }

    public void Attack()
    {
        // attackIndex numbers only the members that actually attack, 0, 1, 2 in slot order, and
        // s_RoleAttackCount ends equal to that count.
        TBattleParameter.s_RoleAttackCount = 0;
        int attackIndex = 0;
        foreach (TBattleMember member in m_BattleMember)
        {
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
            {
                if (member.BattleRoleData != null && member.IsAttackReady && member.BattleRoleData.m_TotalAtk > 0)
                {
                    // Under ATTACK_MAX_DISTRIBUTE the shared maximum set by
                    // RefreshAttackMemberListToConsultant is shown through PowerNumberJump before
                    // the attack.
                    if (BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE)
                    {
                        member.PowerNumberJump();
                    }
                    member.Attack(attackIndex);
                    attackIndex++;
                    TBattleParameter.s_RoleAttackCount++;
                }
            }
            else if (member.BattleRoleData != null && member.BattleRoleData.m_ColdDownValue == 0 && member.IsAttackReady && member.BattleRoleData.m_TotalAtk > 0)
            {
                if (BattleRoleData.e_Attack_Damage_Type == TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_MAX_DISTRIBUTE)
                {
                    member.PowerNumberJump();
                }
                member.Attack(attackIndex);
                attackIndex++;
                TBattleParameter.s_RoleAttackCount++;
            }
        }
    }

    /// <summary>
    /// Resets each member's attack property to its GetAtkValue result.
    /// </summary>
    public void ReverAtk()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null)
            {
                member.BattleRoleData.AtkProperty.SetValue(member.BattleRoleData.GetAtkValue());
            }
        }
    }

    /// <summary>
    /// Scans all four slots without stopping early and returns true if any member with data has the
    /// given transfer type.
    /// </summary>
    public bool IsRoleAttackTransferSkillAvailable(TGlobalEnum.ATTACK_DAMAGE_TRANSFORM iTransferType)
    {
        bool isAvailable = false;
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null && member.BattleRoleData.e_Attack_Damage_Type == iTransferType)
            {
                isAvailable = true;
            }
        }
        return isAvailable;
    }

    /// <summary>
    /// Has a side effect: every matching member is appended to the bank's m_UseExtraRecoverRole
    /// list on each call. The HP methods call it only when HP would go above MaxHP.
    /// </summary>
    public bool IsRoleExtraRecoverSkillAvailable()
    {
        bool isAvailable = false;
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null && member.BattleRoleData.e_Extra_Recorver_Type == TGlobalEnum.EXTRA_RECORVER_TYPE.DAMAGE)
            {
                TExtraRecoverBank.Instance.m_UseExtraRecoverRole.Add(member.e_Member);
                isAvailable = true;
            }
        }
        return isAvailable;
    }

    public void Recover()
    {
        // RECOVER heals and FIXED_DAMAGE hurts. With both at zero, the recover step counts as
        // finished at once.
        int recoverValue = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.RECOVER);
        int fixedDamage = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.FIXED_DAMAGE);
        if (recoverValue == 0 && fixedDamage == 0)
        {
            m_IsRecoverFinish = true;
        }
        else
        {
            m_IsRecoverFinish = false;
            // A 0.3 DummyF timer ends in RecoverFinish. Healing is applied before the fixed
            // damage: at 100/1000 with 300 recover and 150 fixed damage, HP goes to 400 and then
            // to 250.
            TCoreTools.BlendingToOne(this, "DummyF", 0.3f, EaseType.EaseOutSine, 0f, 1, true, RecoverFinish, null, false, false);
            if (recoverValue > 0)
            {
                NewUpdateHP(-recoverValue);
            }
            if (fixedDamage > 0)
            {
                NewUpdateHP(fixedDamage);
            }
        }
    }

    public void RecoverByActiveSkill(int iValue)
    {
        // A zero heal leaves m_IsRecoverFinish as it was and starts no timer.
        if (iValue == 0)
        {
            return;
        }
        m_IsRecoverFinish = false;
        NewUpdateHP(-iValue);
        TCoreTools.BlendingToOne(this, "DummyF", 0.3f, EaseType.EaseOutSine, 0f, 1, true, RecoverFinish, null, false, false);
    }

    /// <summary>
    /// Only starts a 1 s timer that ends in RecoverFinish. It does not set m_IsRecoverFinish false
    /// first.
    /// </summary>
    public void DoSkillByActiveSkill()
    {
        TCoreTools.BlendingToOne(this, "DummyF", 1f, EaseType.EaseOutSine, 0f, 1, true, RecoverFinish, null, false, false);
    }

    /// <summary>
    /// Marks the recover as done, clears the per-skill HP tallies and flags the role passive
    /// display as finished.
    /// </summary>
    protected void RecoverFinish()
    {
        m_IsRecoverFinish = true;
        ResetUseSkillDeltaHP();
        TBattleParameter.s_IsRolePassivePerformFinished = true;
    }

    public bool IsRecoverFinish()
    {
        return m_IsRecoverFinish;
    }

    /// <summary>
    /// Ignores a null enemy or a slot outside 0..3, which matches the four-slot array. The enemy
    /// takes the member's hit, and the member is then marked as finished attacking.
    /// </summary>
    public void EnemyDamage(TGlobalEnum.MEMBER_TYPE iMemberType, TEnemyMonster iEnemy)
    {
        if (iEnemy == null)
        {
            return;
        }
        if ((int)iMemberType < 0 || (int)iMemberType >= 4)
        {
            return;
        }
        TBattleMember member = m_BattleMember[(int)iMemberType];
        iEnemy.Damage(member);
        member.AttackFinish();
    }

    public void WaveEffectFadeIn(TTextEffect.FADE_TYPE iType, float iBlendingTime, float iDelayBase, float iDelayFactor, bool iIsAlpha, Action iEvent)
    {
        if (m_WaveEffect == null)
        {
            return;
        }
        // Refreshes the wave label and the effect's stage numbers before fading in, so both show
        // the current wave.
        UpdateWaveInfo();
        m_WaveEffect.SetStage(TWaveManager.Instance.GetCurrentWave(), TWaveManager.Instance.GetTotalWave());
        m_WaveEffect.FadeIn(iType, iBlendingTime, iDelayBase, iDelayFactor, iIsAlpha, iEvent);
    }

    public void WaveEffectFadeOut(TTextEffect.FADE_TYPE iType, float iBlendingTime, float iDelayBase, float iDelayFactor, bool iIsAlpha, Action iEvent)
    {
        if (m_WaveEffect == null)
        {
            return;
        }
        m_WaveEffect.FadeOut(iType, iBlendingTime, iDelayBase, iDelayFactor, iIsAlpha, iEvent);
    }

    /// <summary>
    /// Ignores the fade arguments and plays the victory effect.
    /// </summary>
    public void VictoryEffectFadeIn(TTextEffect.FADE_TYPE iType, float iBlendingTime, float iDelayBase, float iDelayFactor, bool iIsAlpha)
    {
        if (m_VictoryEffect == null)
        {
            return;
        }
        m_VictoryEffect.Play();
    }

    public void VictoryEffectFadeOut(TTextEffect.FADE_TYPE iType, float iBlendingTime, float iDelayBase, float iDelayFactor, bool iIsAlpha)
    {
    }

    public void GameOverEffectFadeIn()
    {
        if (m_GameOverEffect == null)
        {
            return;
        }
        // Only NORMAL mode uses the regular game-over effect. The null check at the top covers
        // only m_GameOverEffect, not the compete variant.
        if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
        {
            m_GameOverEffect.FadeIn();
        }
        else
        {
            m_GameOverEffectCompete.FadeIn();
        }
    }

    public void GameOverEffectFadeOut()
    {
        if (m_GameOverEffect == null)
        {
            return;
        }
        if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
        {
            m_GameOverEffect.FadeOut();
        }
        else
        {
            m_GameOverEffectCompete.FadeOut();
        }
    }

    public void ClearEffectFadeIn()
    {
        // The component and its GameObject are switched together in both directions.
        m_FullEffect.enabled = true;
        m_FullEffect.gameObject.SetActive(true);
    }

    public void ClearEffectFadeOut()
    {
        m_FullEffect.enabled = false;
        m_FullEffect.gameObject.SetActive(false);
    }

    public void NextEffectFadeIn()
    {
        m_InputEffect.Play();
    }

    public void NextEffectFadeOut()
    {
        m_InputEffect.Stop();
    }

    /// <summary>
    /// The member is initialised as loaded only after its role size is set.
    /// </summary>
    public void SetPlayerRoleTextureSize(TGlobalEnum.MEMBER_TYPE iMemberType, int iWidth, int iHeight)
    {
        m_BattleMember[(int)iMemberType].SetRoleSize(iWidth, iHeight);
        m_BattleMember[(int)iMemberType].InitialWhenLoaded();
    }

    /// <summary>
    /// Shows the name only for the leader slots, MEMBER_ONE and MEMBER_FRIEND, whose leader skill
    /// matches the passive being run.
    /// </summary>
    public void PassiveSkillName(TGlobalEnum.PASSIVE_RUN_TYPE iType)
    {
        // A passive counts only when its run-type flags include iType, its condition holds for
        // iType, and the team's CheckActiveHasPassive returns false.
        foreach (TPassiveBase passive in m_PassiveSkillList)
        {
            if (TCoreTools.Has<TGlobalEnum.PASSIVE_RUN_TYPE>(passive.GetRunType(), iType) && passive != null && passive.ConditionIsOk(iType) && !CheckActiveHasPassive())
            {
                foreach (TBattleMember member in m_BattleMember)
                {
                    if (member.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_ONE || member.e_Member == TGlobalEnum.MEMBER_TYPE.MEMBER_FRIEND)
                    {
                        if (member.RoleData.LeaderSkillID == passive.StateData.StateID)
                        {
                            member.SkillNameFadeIn(passive);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order: team passive names, then team passives, then for each member its qualifying passive's
    /// name followed by its passive run.
    /// </summary>
    public void RunAllPassive(TGlobalEnum.PASSIVE_RUN_TYPE iType)
    {
        PassiveSkillName(iType);
        RunPassive(iType);
        foreach (TBattleMember member in m_BattleMember)
        {
            TPassiveBase passive = member.CheckRunPassive(iType);
            if (passive != null && passive.ConditionIsOk(iType) && !member.CheckActiveHasPassive())
            {
                member.SkillNameFadeIn(passive);
            }
            member.RunPassive(iType);
        }
    }

    /// <summary>
    /// Returns null for an empty slot (one with no BattleRoleData), so callers must check before
    /// using the result.
    /// </summary>
    public TBattleRoleBase GetMember(TGlobalEnum.MEMBER_TYPE iMember)
    {
        if (m_BattleMember[(int)iMember].BattleRoleData != null)
        {
            return m_BattleMember[(int)iMember];
        }
        return null;
    }

    public TBattleRoleData GetMemberSymbolType(TGlobalEnum.MEMBER_TYPE iMember)
    {
        if (m_BattleMember[(int)iMember].BattleRoleData != null)
        {
            return m_BattleMember[(int)iMember].BattleRoleData;
        }
        return null;
    }

    /// <summary>
    /// Fraction of team HP left, for example 250/1000 = 0.25.
    /// </summary>
    public float LifeRate()
    {
        return (float)BattleRoleData.m_HP / (float)BattleRoleData.m_MaxHP;
    }

    /// <summary>
    /// Calls ClearOnce on the data of each non-empty slot.
    /// </summary>
    public void ClearPassive()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null)
            {
                member.BattleRoleData.ClearOnce();
            }
        }
    }

    /// <summary>
    /// Viewport position of this panel for effects, or zero when no UI camera was found in Awake.
    /// </summary>
    public override Vector3 GetEffectVP()
    {
        if (m_Camera == null)
        {
            return Vector3.zero;
        }
        return m_Camera.WorldToViewportPoint(transform.position);
    }

    /// <summary>
    /// Viewport position of the HP label, used as the target for recovery effects; zero without a
    /// camera.
    /// </summary>
    public override Vector3 GetRecoverVP()
    {
        if (m_Camera == null)
        {
            return Vector3.zero;
        }
        return m_Camera.WorldToViewportPoint(m_HPLabel.transform.position);
    }

    public void UseSkill(TGlobalEnum.MEMBER_TYPE iMember)
    {
        // Target damage and BeDamage are cleared before the member's skill, so StartSkill reads
        // only the damage of this skill.
        m_BattleRoleData.m_TargetDamage = 0;
        m_BattleRoleData.BeDamageProperty.SetValue(0);
        m_BattleMember[(int)iMember].UseSkill();
    }

    public void StartSkill()
    {
        // Applies the skill's DAMAGED value to team HP, but only when it is positive.
        int damage = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.DAMAGED);
        if (damage > 0)
        {
            TDebug.Log("skill dmg " + damage);
            NewUpdateHP(damage);
        }
    }

    public void EndSkill()
    {
        // Blood sucking heals and is recorded as a gain; sacrifice hurts and is recorded as a
        // loss. After that, both buffs' round timers are checked.
        int suckingBlood = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD);
        if (suckingBlood > 0)
        {
            TDebug.Log("skill recover " + suckingBlood);
            NewUpdateHP(-suckingBlood);
            SetUseSkillDeltaHP(suckingBlood);
        }
        int sacrifice = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.SACRIFICE);
        if (sacrifice > 0)
        {
            TDebug.Log("skill dmg " + sacrifice);
            NewUpdateHP(sacrifice);
            SetUseSkillDeltaHP(-sacrifice);
        }
        m_BattleRoleData.CheckSpecifiedBuff(TGlobalEnum.BATTLE_PROPERTY.SUCKING_BLOOD, TGlobalEnum.TIME_MODE.ROUND);
        m_BattleRoleData.CheckSpecifiedBuff(TGlobalEnum.BATTLE_PROPERTY.SACRIFICE, TGlobalEnum.TIME_MODE.ROUND);
    }

    protected void EnableBattleMsg()
    {
        if (m_BattleMsg == null)
        {
            return;
        }
        // Flips the message panel, which exists only in debug builds because Awake destroys it
        // otherwise.
        m_BattleMsg.SetActive(!m_BattleMsg.activeSelf);
    }

    /// <summary>
    /// Main HP path. A positive iDamage lowers HP and a negative one heals; zero returns before any
    /// visual. Each call spawns a floating number, recolours the template and updates the slider
    /// and label.
    /// </summary>
    public void NewUpdateHP(int iDamage)
    {
        if (iDamage == 0)
        {
            return;
        }
        // Finished numbers are pruned before the stack is shifted, so only live ones move.
        ResetHPObject();
        if (iDamage < 0)
        {
            m_HPChange.gradientTop = m_HPIncreaseTop;
            m_HPChange.gradientBottom = m_HPIncreaseBottom;
        }
        else
        {
            m_HPChange.gradientTop = m_HPDecreaseTop;
            m_HPChange.gradientBottom = m_HPDecreaseBottom;
        }

        // The floating number is cloned from m_HPChange, so the template's gradient is set first
        // to match the direction of this change.
        GameObject hpObject = Instantiate(m_HPChange.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        if (hpObject != null)
        {
            // The stack moves before the new number is inserted, so the new one starts at the
            // template position unmoved.
            UpdateHPPosition(iDamage);
            if (iDamage < 0)
            {
                m_LastHPMoveType = TGlobalEnum.HP_MOVE_TYPE.UP;
                m_HPIncreasesGameObjectList.Insert(0, hpObject);
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02014.ToString(), 1);
            }
            else
            {
                m_LastHPMoveType = TGlobalEnum.HP_MOVE_TYPE.DOWN;
                m_HPDecreasesGameObjectList.Insert(0, hpObject);
            }
            TCoreTools.AddChild(m_HPChange.transform.parent, hpObject.transform);
            hpObject.transform.localPosition = m_HPChange.transform.localPosition;
            hpObject.transform.localScale = Vector3.zero;
            hpObject.SetActive(true);
            // Appear receives the negated value, so a heal is shown as positive and a loss as
            // negative.
            hpObject.GetComponent<TBattleHPControl>().Appear(-iDamage);

            // HP is clamped into 0..MaxHP. At 800/1000, a heal of 300 gives 1100, which reports
            // the overflow (1100 against 1000) to the bank when an extra-recover member exists,
            // then stores 1000. A hit of 900 gives -100, which stores 0.
            int hp = BattleRoleData.m_HP - iDamage;
            hp = Math.Max(hp, 0);
            if (hp > BattleRoleData.m_MaxHP && IsRoleExtraRecoverSkillAvailable())
            {
                TExtraRecoverBank.Instance.UpdateExtraRecoverValue(hp, BattleRoleData.m_MaxHP);
            }
            hp = Math.Min(BattleRoleData.m_MaxHP, hp);
            BattleRoleData.m_HP = hp;
            float rate = (float)hp / (float)BattleRoleData.m_MaxHP;
            // The slider tweens to the new fraction over 0.3 s, while the label changes at once.
            TCoreTools.BlendingTo(m_HPSlider, "value", rate, 0.3f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
            m_HPLabel.text = BattleRoleData.m_HP.ToString() + "/" + BattleRoleData.m_MaxHP.ToString();
        }
    }

    /// <summary>
    /// Both branches come down to the same rule: every number in the list for the previous change's
    /// direction moves, whatever the sign of the new change.
    /// </summary>
    protected void UpdateHPPosition(int iDamage)
    {
        if (m_HPDecreasesGameObjectList.Count == 0 && m_HPIncreasesGameObjectList.Count == 0)
        {
            return;
        }
        if (iDamage < 0)
        {
            if (m_LastHPMoveType == TGlobalEnum.HP_MOVE_TYPE.DOWN)
            {
                for (int i = 0; i < m_HPDecreasesGameObjectList.Count; i++)
                {
                    m_HPDecreasesGameObjectList[i].GetComponent<TBattleHPControl>().Move();
                }
            }
            else
            {
                for (int i = 0; i < m_HPIncreasesGameObjectList.Count; i++)
                {
                    m_HPIncreasesGameObjectList[i].GetComponent<TBattleHPControl>().Move();
                }
            }
        }
        else if (m_LastHPMoveType == TGlobalEnum.HP_MOVE_TYPE.UP)
        {
            for (int i = 0; i < m_HPIncreasesGameObjectList.Count; i++)
            {
                m_HPIncreasesGameObjectList[i].GetComponent<TBattleHPControl>().Move();
            }
        }
        else
        {
            for (int i = 0; i < m_HPDecreasesGameObjectList.Count; i++)
            {
                m_HPDecreasesGameObjectList[i].GetComponent<TBattleHPControl>().Move();
            }
        }
    }

    protected void ResetHPObject()
    {
        if (m_HPDecreasesGameObjectList.Count == 0 && m_HPIncreasesGameObjectList.Count == 0)
        {
            return;
        }
        // Inactive objects are gathered first and removed afterwards, so neither list changes
        // while it is being iterated.
        List<GameObject> inactiveIncreases = new List<GameObject>();
        List<GameObject> inactiveDecreases = new List<GameObject>();

        for (int i = 0; i < m_HPIncreasesGameObjectList.Count; i++)
        {
            if (!m_HPIncreasesGameObjectList[i].activeSelf)
            {
                inactiveIncreases.Add(m_HPIncreasesGameObjectList[i]);
            }
        }
        for (int i = 0; i < inactiveIncreases.Count; i++)
        {
            m_HPIncreasesGameObjectList.Remove(inactiveIncreases[i]);
            inactiveIncreases[i].GetComponent<TBattleHPControl>().Disappear();
        }

        for (int i = 0; i < m_HPDecreasesGameObjectList.Count; i++)
        {
            if (!m_HPDecreasesGameObjectList[i].activeSelf)
            {
                inactiveDecreases.Add(m_HPDecreasesGameObjectList[i]);
            }
        }
        for (int i = 0; i < inactiveDecreases.Count; i++)
        {
            m_HPDecreasesGameObjectList.Remove(inactiveDecreases[i]);
            inactiveDecreases[i].GetComponent<TBattleHPControl>().Disappear();
        }

        inactiveIncreases.Clear();
        inactiveDecreases.Clear();
    }

    /// <summary>
    /// Same clamping as NewUpdateHP but without spawning a floating number. Only a heal (negative
    /// iDamage) shows the fading hint and plays the sound.
    /// </summary>
    public void UpdateHP(int iDamage)
    {
        int hp = BattleRoleData.m_HP - iDamage;
        hp = Math.Max(hp, 0);
        if (hp > BattleRoleData.m_MaxHP && IsRoleExtraRecoverSkillAvailable())
        {
            TExtraRecoverBank.Instance.UpdateExtraRecoverValue(hp, BattleRoleData.m_MaxHP);
        }
        hp = Math.Min(BattleRoleData.m_MaxHP, hp);
        BattleRoleData.m_HP = hp;
        float rate = (float)hp / (float)BattleRoleData.m_MaxHP;
        TCoreTools.BlendingTo(m_HPSlider, "value", rate, 0.3f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
        m_HPLabel.text = BattleRoleData.m_HP.ToString() + "/" + BattleRoleData.m_MaxHP.ToString();
        if (iDamage < 0)
        {
            HPChangeHint(-iDamage);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02014.ToString(), 1);
        }
    }

    public void ResetUseSkillDeltaHP()
    {
        m_UseSkillIncreaseHP = 0;
        m_UseSkillDecreaseHP = 0;
    }

    /// <summary>
    /// Positive values add to the gain tally and negative ones to the loss tally, which stays zero
    /// or negative; zero is ignored.
    /// </summary>
    public void SetUseSkillDeltaHP(int iDeltaHP)
    {
        if (iDeltaHP == 0)
        {
            return;
        }
        if (iDeltaHP > 0)
        {
            m_UseSkillIncreaseHP += iDeltaHP;
        }
        else
        {
            m_UseSkillDecreaseHP += iDeltaHP;
        }
    }

    public void ResetDeltaHP()
    {
        m_DeltaIncreaseHP = 0;
        m_DeltaDecreaseHP = 0;
    }

    /// <summary>
    /// Same split for UpdateDeltaHP. For +200, -50 and -30 the tallies become 200 and -80.
    /// </summary>
    public void SetDeltaHP(int iDeltaHP)
    {
        if (iDeltaHP == 0)
        {
            return;
        }
        if (iDeltaHP > 0)
        {
            m_DeltaIncreaseHP += iDeltaHP;
        }
        else
        {
            m_DeltaDecreaseHP += iDeltaHP;
        }
    }

    /// <summary>
    /// Here a positive sum raises HP, the opposite sign to NewUpdateHP. With tallies of 200 and
    /// -80, HP rises by 120, the hint shows +200 and the poison label shows -80. The tallies are
    /// not cleared here; ResetDeltaHP does that.
    /// </summary>
    public void UpdateDeltaHP()
    {
        int delta = m_DeltaIncreaseHP + m_DeltaDecreaseHP;
        if (delta != 0)
        {
            int hp = BattleRoleData.m_HP + delta;
            hp = Math.Max(hp, 0);
            if (hp > BattleRoleData.m_MaxHP && IsRoleExtraRecoverSkillAvailable())
            {
                TExtraRecoverBank.Instance.UpdateExtraRecoverValue(hp, BattleRoleData.m_MaxHP);
            }
            hp = Math.Min(BattleRoleData.m_MaxHP, hp);
            BattleRoleData.m_HP = hp;
            float rate = (float)hp / (float)BattleRoleData.m_MaxHP;
            TCoreTools.BlendingTo(m_HPSlider, "value", rate, 0.3f, EaseType.EaseOutSine, 0f, 1, true, null, null, false, false);
            m_HPLabel.text = BattleRoleData.m_HP.ToString() + "/" + BattleRoleData.m_MaxHP.ToString();
        }
        if (m_DeltaIncreaseHP > 0)
        {
            HPChangeHint(m_DeltaIncreaseHP);
        }
        if (m_DeltaDecreaseHP < 0)
        {
            ShowPoison(-m_DeltaDecreaseHP);
        }
    }

    protected void HPChangeHint(int iChange)
    {
        // Values of zero or more get a plus prefix and the gain colours. A negative value already
        // carries its minus sign from ToString.
        if (iChange >= 0)
        {
            m_HPChange.text = "+" + iChange.ToString();
            m_HPChange.gradientTop = m_HPIncreaseTop;
            m_HPChange.gradientBottom = m_HPIncreaseBottom;
        }
        else
        {
            m_HPChange.text = iChange.ToString();
            m_HPChange.gradientTop = m_HPDecreaseTop;
            m_HPChange.gradientBottom = m_HPDecreaseBottom;
        }
        // Fades in over 0.3, holds, then fades out after a 1.3 delay. OnHPChangeFadeOutFinish then
        // hides the label.
        m_HPChange.alpha = 0f;
        m_HPChange.gameObject.SetActive(true);
        TCoreTools.BlendingToOne(m_HPChange, "alpha", 0.3f, EaseType.EaseInOutSine, 0f, 1, true, null, null, false, false);
        TCoreTools.BlendingToZero(m_HPChange, "alpha", 0.3f, EaseType.EaseInOutSine, 1.3f, 1, true, OnHPChangeFadeOutFinish, null, false, false);
    }

    protected void ShowPoison(int iDmg)
    {
        m_PoisonDmg.text = "-" + iDmg.ToString();
        m_PoisonDmg.gradientTop = m_HPDecreaseTop;
        m_PoisonDmg.gradientBottom = m_HPDecreaseBottom;
        m_PoisonDmg.alpha = 0f;
        m_PoisonDmg.gameObject.SetActive(true);
        // Same fade timing as HPChangeHint, but the fade-out has no completion callback, so the
        // label stays active at alpha 0.
        TCoreTools.BlendingToOne(m_PoisonDmg, "alpha", 0.3f, EaseType.EaseInOutSine, 0f, 1, true, null, null, false, false);
        TCoreTools.BlendingToZero(m_PoisonDmg, "alpha", 0.3f, EaseType.EaseInOutSine, 1.3f, 1, true, null, null, false, false);
    }

    public void Revive()
    {
        // Healing by MaxHP always fills HP, because NewUpdateHP clamps the sum to MaxHP.
        NewUpdateHP(-BattleRoleData.m_MaxHP);
        TEnemyManager.Instance.DeathAnnouncement();
        // After a 1 s timer, ReviveFinish resumes at the state saved in
        // TBattleParameter.s_ContinueFromState.
        TCoreTools.BlendingToOne(this, "DummyF", 1f, EaseType.EaseOutSine, 0f, 1, true, ReviveFinish, null, false, false);
        ActiveSkillReady();
        // The snapshot is taken after the game-over flag is cleared, then the snapshot-exists flag
        // is cleared for the current run.
        TGlobal.s_IsGameOver = false;
        TBattleTimeMachine.Instance.CreateSnapShot();
        TGlobal.s_IsSnapshotExists = false;
    }

    protected void ReviveFinish()
    {
        BattleController.ChangeState(TBattleParameter.s_ContinueFromState);
    }

    /// <summary>
    /// Readies active skills only for members with data whose skill switch is off.
    /// </summary>
    public void ActiveSkillReady()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.BattleRoleData != null && !member.BattleRoleData.SkillSwitch)
            {
                member.ActiveSkillReady();
            }
        }
    }

    /// <summary>
    /// Debug helper: records the ID and plays the skill through slot 0.
    /// </summary>
    public void SkillReady(TSkillDataCenter.TSkillData iSkillData)
    {
        m_SkillID = iSkillData.SkillID;
        m_BattleMember[0].PlayActiveSkill(iSkillData);
        m_IsUseDebugPlaySkill = true;
    }

    /// <summary>
    /// Only records the state ID and the debug flag; nothing is played here.
    /// </summary>
    public void PassiveSkillReady(TSkillStateDataCenter.TSkillStateData iSkillStateData)
    {
        m_SkillID = iSkillStateData.StateID;
        m_IsUseDebugPlaySkill = true;
    }

    /// <summary>
    /// Rebuilds the list from the data center's values through a GetData lookup that skips nulls,
    /// then restarts auto-play at index 0.
    /// </summary>
    public void PlayAllActiveSkill()
    {
        m_Count = 0;
        m_AllActiveSkill.Clear();
        foreach (TSkillDataCenter.TSkillData skillData in TSkillDataCenter.Instance.DataMap.Values)
        {
            TSkillDataCenter.TSkillData data = TSkillDataCenter.Instance.GetData(skillData.SkillID);
            if (data != null)
            {
                m_AllActiveSkill.Add(data);
            }
        }
        m_IsAutoPlaySkill = true;
    }

    /// <summary>
    /// Fills the passive list, resets m_Count and sets the auto-play flag.
    /// </summary>
    public void PlayAllPassiveSkill()
    {
        m_Count = 0;
        m_AllPassiveSkill.Clear();
        foreach (TSkillStateDataCenter.TSkillStateData stateData in TSkillStateDataCenter.Instance.DataMap.Values)
        {
            TSkillStateDataCenter.TSkillStateData data = TSkillStateDataCenter.Instance.GetData(stateData.StateID);
            if (data != null)
            {
                m_AllPassiveSkill.Add(data);
            }
        }
        m_IsAutoPlaySkill = true;
    }

    public void MonsterAttackStart()
    {
        // Starts a monster attack phase: the damage sum is zeroed and PRE_DAMAGE passives become
        // due again.
        m_AccuMonsterDamage = 0;
        m_IsPassiveSkillDeployed = false;
    }

    public void MonsterAttackFinish()
    {
    }

    public void PlayOverloadEffect()
    {
        m_OverloadEffect.Play();
    }

    public void PlayStageClearEffect()
    {
        m_StageClearEffect.Play();
    }

    /// <summary>
    /// Zeroes target damage on each non-empty slot.
    /// </summary>
    public void ResetDamage()
    {
        for (int i = 0; i < m_BattleMember.Length; i++)
        {
            if (m_BattleMember[i].BattleRoleData != null)
            {
                m_BattleMember[i].BattleRoleData.m_TargetDamage = 0;
            }
        }
    }

    /// <summary>
    /// Values outside 1..5 are ignored. The ratio multiplies and truncates: with a base of 1000, a
    /// stored 1000 and a coefficient of 1200 give 1200, and applying the same coefficient again
    /// gives 1440, because effects compound.
    /// </summary>
    public void SetAttributeExtraDamageRatio(int iAttribute, int iCoefficient)
    {
        if (iAttribute <= 0 || iAttribute > 5)
        {
            return;
        }
        m_ExtraDmgRatioToAttribute[iAttribute - 1] = m_ExtraDmgRatioToAttribute[iAttribute - 1] * iCoefficient / TGlobal.s_ThousandBase;
        TDebug.Log("set " + (TGlobalEnum.ATTRIBUTE_TYPE)iAttribute + " amp " + m_ExtraDmgRatioToAttribute[iAttribute - 1]);
    }

    /// <summary>
    /// Out-of-range attributes read as the neutral base ratio.
    /// </summary>
    public int GetAttributeExtraDamageRatio(int iAttribute)
    {
        if (iAttribute <= 0 || iAttribute > 5)
        {
            return TGlobal.s_ThousandBase;
        }
        return m_ExtraDmgRatioToAttribute[iAttribute - 1];
    }

    public void UpdateWaveInfo()
    {
        // Shows the wave counter as current/total, for example 2/5.
        m_WaveInfo.text = TWaveManager.Instance.GetCurrentWave() + "/" + TWaveManager.Instance.GetTotalWave();
    }

    /// <summary>
    /// Team buffs are checked before each member's.
    /// </summary>
    public void AllCheckBuff(TGlobalEnum.TIME_MODE iTimeMode)
    {
        CheckBuff(iTimeMode);
        foreach (TBattleMember member in m_BattleMember)
        {
            member.CheckBuff(iTimeMode);
        }
    }

    public void AllCheckPassive()
    {
        PassiveCheck();
        foreach (TBattleMember member in m_BattleMember)
        {
            member.PassiveCheck();
        }
    }

    /// <summary>
    /// Skips slots whose member type is MAX, and closes the round switch only for members whose
    /// skill switch is on.
    /// </summary>
    public void CheckRoundSwitch()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.e_Member == TGlobalEnum.MEMBER_TYPE.MAX)
            {
                continue;
            }
            if (member.BattleRoleData != null && member.BattleRoleData.SkillSwitch)
            {
                member.CheckRoundSwitchColse();
            }
        }
    }

    /// <summary>
    /// Turns off the skill switch of each member whose stored switch time mode and parameter match
    /// the arguments. The parameter is compared as an int.
    /// </summary>
    public void CheckSkillSwitch(TGlobalEnum.TIME_MODE iTimeMode, TGlobalEnum.TIME_PARAMETER iTimeParameter)
    {
        List<TBattleMember> switchMembers = new List<TBattleMember>();
        foreach (TBattleMember member in m_BattleMember)
        {
            if (member.e_Member == TGlobalEnum.MEMBER_TYPE.MAX)
            {
                continue;
            }
            if (member.BattleRoleData != null && member.BattleRoleData.SkillSwitch)
            {
                switchMembers.Add(member);
            }
        }
        if (switchMembers.Count == 0)
        {
            return;
        }
        foreach (TBattleMember member in switchMembers)
        {
            if (member.BattleRoleData.PassiveSwitchTimeMode == iTimeMode && member.BattleRoleData.PassiveSwitchTimeParameter == (int)iTimeParameter)
            {
                member.SkillSwitchControl(false, TGlobalEnum.TIME_MODE.MAX, -1);
            }
        }
        switchMembers.Clear();
    }

    public void StartSwitchEffect()
    {
        foreach (TBattleMember member in m_BattleMember)
        {
            member.m_SkillSwitchEffect.PlayEffect();
        }
    }

    /// <summary>
    /// Removes every damage-transfer entry on the team data that belongs to the given member,
    /// collecting them first and removing afterwards. GetMember returns null for an empty slot.
    /// </summary>
    public void CloseOtherRoleLinkSkillSwitch(TGlobalEnum.MEMBER_TYPE iMemberType)
    {
        TBattleMember targetMember = GetMember(iMemberType) as TBattleMember;
        List<TRoleAttackDamageTransfer> removeList = new List<TRoleAttackDamageTransfer>();
        for (int i = 0; i < m_BattleRoleData.RoleAttackDamageTransfer.Count; i++)
        {
            TBattleMember member = m_BattleRoleData.RoleAttackDamageTransfer[i].m_Role as TBattleMember;
            if (member != null && member.BattleRoleData != null && member.e_Member == targetMember.e_Member)
            {
                removeList.Add(m_BattleRoleData.RoleAttackDamageTransfer[i]);
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            m_BattleRoleData.RoleAttackDamageTransfer.Remove(removeList[i]);
        }
    }

    /// <summary>
    /// Clones the template under its own parent at iPos and sends Play, without requiring a
    /// receiver.
    /// </summary>
    public void PlaySymbolGeneratorEffect(Vector3 iPos)
    {
        if (m_SymbolGeneratorEffect != null)
        {
            GameObject effect = Instantiate(m_SymbolGeneratorEffect, Vector3.zero, Quaternion.identity) as GameObject;
            if (effect != null)
            {
                effect.SetActive(true);
                TCoreTools.AddChild(m_SymbolGeneratorEffect.transform.parent, effect.transform);
                effect.transform.localPosition = iPos;
                effect.SetActive(true);
                effect.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void SwitchTables(bool iIsOpen)
    {
        m_TablesWidget.gameObject.SetActive(iIsOpen);
    }

    public void RecalculatedSupremeSymbol()
    {
        // A limit of zero or less is raised to 1, so the maximum supreme level is never below 1.
        int maxSupreme = m_BattleRoleData.GetValue(TGlobalEnum.BATTLE_PROPERTY.MAX_SUPREME_LIMIT);
        if (maxSupreme <= 0)
        {
            maxSupreme = 1;
        }
        TFormula.Instance.m_MaxSupremeSymbol = maxSupreme;
        // Only a lowered limit acts. For example, level 4 with the limit dropping to 2 sets the
        // level to 2, plays the input effect for 1.5 and refreshes the boards.
        if (TBattleParameter.s_SupremeLevel > maxSupreme)
        {
            TBattleParameter.s_SupremeLevel = maxSupreme;
            TFormula.SupremeSymbolPlus();
            m_DummyFloat = 0f;
            TCoreTools.BlendingToOne(this, "DummyF", 1.5f, EaseType.EaseOutSine, 0f, 1, true, NextEffectFadeIn, NextEffectFadeOut, false, false);
            m_PowerUpBGBoardTemp.transform.localPosition = m_PowerUpBoardPos;
            SupremeUILevelUp();
        }
    }

    public void AddSupremeSymbol(TSymbolElement iSymbolElement)
    {
        if (iSymbolElement == null)
        {
            return;
        }
        // The level rises by one per symbol and is capped at the current maximum.
        m_SupremeSymbols.Add(iSymbolElement);
        TBattleParameter.s_SupremeLevel++;
        if (TBattleParameter.s_SupremeLevel >= (int)TFormula.Instance.m_MaxSupremeSymbol)
        {
            TBattleParameter.s_SupremeLevel = (int)TFormula.Instance.m_MaxSupremeSymbol;
        }
        // The hidden battle achievement is sent once, the first time the level reaches 5; the flag
        // going from 0 to 1 prevents repeats.
        if (TBattleParameter.s_SupremeLevel >= 5 && TPlayer.Instance.AchievementManager.m_HideAchievementData.m_IsBattleMaxLevel == 0)
        {
            TPlayer.Instance.AchievementManager.m_HideAchievementData.m_IsBattleMaxLevel = 1;
            TConnectServer.Instance.SendAction(new Fenvelin.Network.T2048.TCSend_RequestHideAchievementData(false, TGlobalEnum.REACH_ACH.BATTLE_DATA));
            TPlayer.Instance.AchievementManager.CheckReachAchByType(TGlobalEnum.REACH_ACH.BATTLE_DATA);
        }
    }

    /// <summary>
    /// Starts the supreme chain: shiny fade-in, then SupremeShinyFadeInFinish, then
    /// SupremeShinyFadeOutFinish, then the absorb in Update.
    /// </summary>
    public void SupremeSymbolAction()
    {
        if (m_SupremeShinyEffect == null)
        {
            return;
        }
        m_SupremeShinyEffect.gameObject.SetActive(true);
        m_SupremeShinyEffect.alpha = 0f;
        TCoreTools.BlendingToOne(m_SupremeShinyEffect, "alpha", 1f, EaseType.Linear, 0f, 1, true, SupremeShinyFadeInFinish, null, false, false);
    }

    /// <summary>
    /// Always answers through the callback, synchronously. With an empty dictionary it returns
    /// null; otherwise it returns the stored texture, or null if the ID is missing.
    /// </summary>
    public void GetActiveSkillTexture(string iID, Action<Texture> iCallback)
    {
        if (m_SkillNameTextureDict.Count == 0)
        {
            if (iCallback != null)
            {
                iCallback(null);
            }
            return;
        }
        Texture texture = null;
        if (m_SkillNameTextureDict.TryGetValue(iID, out texture))
        {
            TDebug.Log("tex of " + iID + " found");
        }
        else
        {
            TDebug.Log("tex of " + iID + " not found");
        }
        if (iCallback != null)
        {
            iCallback(texture);
        }
    }

    protected void SupremeShinyFadeInFinish()
    {
        foreach (TSymbolElement symbol in m_SupremeSymbols)
        {
            // Adding the board offset and dividing by half the target resolution gives a value
            // from -1 to 1. At 720x1280, (180, -320) becomes (0.5, -0.5), which is then mapped to
            // the 0..1 range the effect manager takes.
            Vector3 position = symbol.m_Position + T2048.Instance.transform.localPosition;
            position = new Vector3(position.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), position.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0f);
            position.x = TCoreTools.PlusMinusOneToZeroOne(position.x);
            position.y = TCoreTools.PlusMinusOneToZeroOne(position.y);
            TBattleEffectManager.Instance.SupremeSymbolEffect(position);
            symbol.SupremeSymbol(0, false);
        }
        m_SupremeShinyText.Play();
        // The shiny fades out over 0.1 after a 1.25 delay, and the chain continues in
        // SupremeShinyFadeOutFinish.
        TCoreTools.BlendingToZero(m_SupremeShinyEffect, "alpha", 0.1f, EaseType.Linear, 1.25f, 1, true, SupremeShinyFadeOutFinish, SupremeShinyFadeOutStart, false, false);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02007.ToString(), 1);
    }

    /// <summary>
    /// Sends the supreme points toward the power-up board and sets the absorb flag that Update
    /// watches.
    /// </summary>
    protected void SupremeShinyFadeOutFinish()
    {
        TBattleEffectManager.Instance.SupremePointToPowerUp();
        m_InputEffect.Supreme();
        m_IsSupremeAbsorbStart = true;
        m_SupremeShinyEffect.gameObject.SetActive(false);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01008.ToString(), 1);
    }

    protected void SupremeShinyFadeOutStart()
    {
    }

    /// <summary>
    /// For each of the four board pairs, fades out the shown copy, fades in the other and moves the
    /// Temp field to it. Calling it twice returns every Temp field to the first copies.
    /// </summary>
    public void RefreshAllBGBoard()
    {
        if (m_HPBGBoardTemp == m_HPBGBoard)
        {
            m_HPBGBoard.FadeOut();
            m_HPBGBoard2.FadeIn();
            m_HPBGBoardTemp = m_HPBGBoard2;
        }
        else
        {
            m_HPBGBoard2.FadeOut();
            m_HPBGBoard.FadeIn();
            m_HPBGBoardTemp = m_HPBGBoard;
        }

        if (m_PowerUpBGBoardTemp == m_PowerUpBGBoard)
        {
            m_PowerUpBGBoard.FadeOut();
            m_PowerUpBGBoard2.FadeIn();
            m_PowerUpBGBoardTemp = m_PowerUpBGBoard2;
        }
        else
        {
            m_PowerUpBGBoard2.FadeOut();
            m_PowerUpBGBoard.FadeIn();
            m_PowerUpBGBoardTemp = m_PowerUpBGBoard;
        }

        if (m_DecoratorTopBoardTemp == m_DecoratorTopBoard)
        {
            m_DecoratorTopBoard.FadeOut();
            m_DecoratorTopBoard2.FadeIn();
            m_DecoratorTopBoardTemp = m_DecoratorTopBoard2;
        }
        else
        {
            m_DecoratorTopBoard2.FadeOut();
            m_DecoratorTopBoard.FadeIn();
            m_DecoratorTopBoardTemp = m_DecoratorTopBoard;
        }

        if (m_DecoratorDownBoardTemp == m_DecoratorDownBoard)
        {
            m_DecoratorDownBoard.FadeOut();
            m_DecoratorDownBoard2.FadeIn();
            m_DecoratorDownBoardTemp = m_DecoratorDownBoard2;
        }
        else
        {
            m_DecoratorDownBoard2.FadeOut();
            m_DecoratorDownBoard.FadeIn();
            m_DecoratorDownBoardTemp = m_DecoratorDownBoard;
        }
    }

    /// <summary>
    /// Crossfades the boards, levels up the game board and plays the level-up sound.
    /// </summary>
    protected void SupremeUILevelUp()
    {
        RefreshAllBGBoard();
        T2048.Instance.SupremeLevelUp();
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02004.ToString(), 1);
    }

    /// <summary>
    /// True if any slot reports a passive skill available, including slots without data.
    /// </summary>
    public bool IsRolePassiveSkillAvailable()
    {
        for (int i = 0; i < m_BattleMember.Length; i++)
        {
            if (m_BattleMember[i].IsPassiveSkillAvailable)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both forward to the regular game-over effect whatever the compete mode.
    /// </summary>
    public void NoUseGemConntinue()
    {
        m_GameOverEffect.NoUseGemConntinue();
    }

    public void AdsButtonClose()
    {
        m_GameOverEffect.AdsButtonClose();
    }

    /// <summary>
    /// Only names registered in Awake can be passed to ChangeState. ENEMY_COLDDOWN, FULL_CHECK and
    /// MAX are never registered, and the two COMPETE names label state objects that are registered
    /// under GENERATE.
    /// </summary>
    public enum BATTLE_STATE
    {
        INPUT = 0,
        SLIDER = 1,
        COLDDOWN = 2,
        SYMBOL_SUBLIMATE = 3,
        ATTACK = 4,
        ENEMY_COLDDOWN = 5,
        ENEMY_ATTACK = 6,
        GENERATE = 7,
        FULL_CHECK = 8,
        SPECIAL_SKILL = 9,
        MOVE = 10,
        GENERATE_ENEMY = 11,
        VICTORY = 12,
        SUPREMES_SYMBOL = 13,
        RECOVER = 14,
        ENEMY_RECOVER = 15,
        GAME_OVER = 16,
        REVIVE = 17,
        PRE_ROUND = 18,
        ENEMY_PRE_SKILL = 19,
        SYMBOL_PERFORMANCE = 20,
        ROLE_PASSIVE = 21,
        EXTRA_RECORVER = 22,
        GENERATE_COMPETE_HOLD = 23,
        GENERATE_COMPETE_WISDOM = 24,
        MAX = 25,
    }
}
