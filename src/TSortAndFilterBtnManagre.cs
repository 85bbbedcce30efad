/*
 * Wires a sort-and-filter panel's buttons to command objects and keeps track of which filters are
 * switched on. Awake builds one command per button and registers the filter commands, plus clear
 * and confirm, with a TSortFilterControl under their SORT_FILTER_TYPE number. It then hooks each
 * assigned button's click to a handler. Filter handlers toggle: a first click sends the slot
 * through the control's OnCommand and sets a static flag, and the next click calls RemoveCommand
 * and resets the flag. Sort buttons skip the control and call Execute on their own command on
 * every click. The flags and the clear command are static, so their state outlives a single
 * component, and the static Clear resets the flags along with the lists held by
 * TSequenceAndFilter.
 */
using UnityEngine;

public class TSortAndFilterBtnManagre : MonoBehaviour
{
    #region 属性

    public static TSortAndFilterBtnManagre Instance;

    /// <summary>
    /// Integer keys for the sort and filter slots, running from FIRE = 0 to MAX = 41. Awake
    /// registers only FIRE through CONFIRM (0 to 26) with the control. The later sort values are
    /// never used as keys in this class.
    /// </summary>
    public enum SORT_FILTER_TYPE
    {
        FIRE,
        WATER,
        WOOD,
        LIGHT,
        DARK,
        HUMAN,
        ELF,
        BEAST,
        GOD,
        DEVIL,
        DRAGON,
        EXP,
        MONEY,
        SKILLUP,
        FILTER_EVOLUTION,
        NUMBER_2,
        NUMBER_4,
        NUMBER_8,
        NUMBER_16,
        NUMBER_32,
        NUMBER_64,
        NUMBER_128,
        CD_3,
        CD_6,
        CD_9,
        CLEAR,
        CONFIRM,
        TIME,
        RARE,
        PROPERTY,
        RACE,
        LIFE,
        POWER,
        SYMBOL,
        SPEED,
        STRENGTHEN,
        SORT_EVOLUTION,
        SKILL_LIBERATION,
        ADVENTURER,
        FIREND,
        PRESET,
        MAX
    };
    protected SORT_FILTER_TYPE e_Type;

    /// <summary>
    /// Button objects assigned in the inspector, one per filter. Any of them may be left empty,
    /// because InitButton skips null and that filter then simply has no click handler.
    /// </summary>
    public GameObject m_FilterFireBtn;
    public GameObject m_FilterWaterBtn;
    public GameObject m_FilterWoodBtn;
    public GameObject m_FilterLightBtn;
    public GameObject m_FilterDarkBtn;
    public GameObject m_FilterHumanBtn;
    public GameObject m_FilterBeastBtn;
    public GameObject m_FilterElfBtn;
    public GameObject m_FilterGodBtn;
    public GameObject m_FilterDevilBtn;
    public GameObject m_FilterDragonBtn;
    public GameObject m_FilterExpBtn;
    public GameObject m_FilterMoneyBtn;
    public GameObject m_FilterSkillUpBtn;
    public GameObject m_FilterEvolutionBtn;
    public GameObject m_FilterNumber_2Btn;
    public GameObject m_FilterNumber_4Btn;
    public GameObject m_FilterNumber_8Btn;
    public GameObject m_FilterNumber_16Btn;
    public GameObject m_FilterNumber_32Btn;
    public GameObject m_FilterNumber_64Btn;
    public GameObject m_FilterNumber_128Btn;
    public GameObject m_FilterCD_3Btn;
    public GameObject m_FilterCD_6Btn;
    public GameObject m_FilterCD_9Btn;
    public GameObject m_FilterClearBtn;
    public GameObject m_FilterConfirmBtn;

    /// <summary>
    /// Sort button objects. Each is bound to a handler that calls Execute on its own command
    /// directly, with no toggle flag and no trip through m_SortFilterControl.
    /// </summary>
    public GameObject m_SequenceTimeBtn;               //时间排序
    public GameObject m_SequenceRareBtn;              //稀有度排序
    public GameObject m_SequencePropertyBtn;         //属性排序
    public GameObject m_SequenceRaceBtn;             //种族排序
    public GameObject m_SequenceLifeBtn;                 //HP排序
    public GameObject m_SequencePowerBtn;           //力量
    public GameObject m_SequenceSymbolBtn;           //符号排序
    public GameObject m_SequenceSpeedBtn;          //速度
    public GameObject m_SequenceStrengthensBtn;       //强化排序
    public GameObject m_SequenceEvolutionBtn;         //进化排序
    public GameObject m_SequenceSkillLiberationBtn;  //技能解放前置排序
    public GameObject m_SortAdventurerBtn;               //冒险者自动排序
    public GameObject m_SortFriendBtn;                //友情排序
    public GameObject m_SortPresetBtn;                  //预设排序
    /// <summary>
    /// Has no matching SORT_FILTER_TYPE value, so its command is reached only through its own click
    /// handler.
    /// </summary>
    public GameObject m_SequenceLastLoginBtn;             //最后登录时间

    //排序和过滤控制模块
    protected TSortFilterControl m_SortFilterControl;
    /// <summary>
    /// Must be set before Awake runs, because Awake passes this reference into the constructor of
    /// every filter command, including clear and confirm. The sort commands are built without a
    /// receiver.
    /// </summary>
    public TFilterReceiver m_FilterRecevier;
    public TSequenceReceiver m_SequenceReceiver;
    /// <summary>
    /// Per-instance filter commands created in Awake and released in OnDestroy.
    /// </summary>
    protected TFilterFireCommand m_FilterFireCommand;
    protected TFilterWaterCommand m_FilterWaterCommand;
    protected TFilterWoodCommand m_FilterWoodCommand;
    protected TFilterLightCommand m_FilterLightCommad;
    protected TFilterDarkCommand m_FilterDarkCommand;
    protected TFilterHumanCommand m_FilterHumanCommand;
    protected TFilterBeastCommand m_FilterBeastCommand;
    protected TFilterElfCommand m_FilterElfCommand;
    protected TFilterGodCommand m_FilterGodCommand;
    protected TFilterDevilCommand m_FilterDevilCommand;
    protected TFilterDragonCommand m_FilterDragonCommand;
    protected TFilterExpCommand m_FilterExpCommand;
    protected TFilterMoneyCommand m_FilterMoneyCommand;
    protected TFilterSkillUpCommand m_FilterSkillUpCommand;
    protected TFilterEvolutionCommand m_FilterEvolutionCommand;
    protected TFilterNumber_2Command m_FilterNumber_2Command;
    protected TFilterNumber_4Command m_FilterNumber_4Command;
    protected TFilterNumber_8Command m_FilterNumber_8Command;
    protected TFilterNumber_16Command m_FilterNumber_16Command;
    protected TFilterNumber_32Command m_FilterNumber_32Command;
    protected TFilterNumber_64Command m_FilterNumber_64Command;
    protected TFilterNumber_128Command m_FilterNumber_128Command;
    protected TFilterCD_3Command m_FilterCD_3Command;
    protected TFilterCD_6Command m_FilterCD_6Command;
    protected TFilterCD_9Command m_FilterCD_9Command;
    /// <summary>
    /// Static, unlike the other command fields, so it is shared by every instance of this
    /// component. The first instance's Awake creates it, and OnDestroy nulls it only when the
    /// destroyed component is that instance. A rejected duplicate therefore cannot wipe it.
    /// </summary>
    protected static TFilterClearCommand m_FilterClearCommand;
    protected TFilterComfirmCommand m_FilterConfirmCommand;
    protected TSequenceTimeCommand m_SequenceTimeCommand;
    protected TSequenceRareCommand m_SequenceRareCommand;
    protected TSequencePropertyCommand m_SequencePropertyCommand;
    protected TSequenceRaceCommand m_SequenceRaceCommand;
    protected TSequenceLifeCommand m_SequenceLifeCommand;
    protected TSequencePowerCommand m_SequencePowerCommand;
    protected TSequenceSymbolCommand m_SequenceSymbolCommand;
    protected TSequenceSpeedCommand m_SequenceSpeedCommand;
    protected TSequenceStrengthensCommand m_SequenceStrengthensCommand;
    protected TSequenceEvolutionCommand m_SequenceEvolutionCommand;
    protected TSequenceSkillLiberationCommand m_SequenceSkillLiberationCommand;
    protected TSortFriendCommand m_SortFriendCommand;
    protected TSortAdventurerCommand m_SortAdventurerCommand;
    protected TSortPresetCommand m_SortPresetCommand;
    protected TSequenceLastLoginCommand m_SequenceLastLoginCommand;

    /// <summary>
    /// Toggle state for each filter button: true while that filter's slot has been sent through
    /// OnCommand and not yet removed. The flags are static, so they survive this component being
    /// destroyed and a new one being created. Both clear paths reset them to false.
    /// </summary>
    protected static bool m_IsFilterFire = false;
    protected static bool m_IsFilterWater = false;
    protected static bool m_IsFilterWood = false;
    protected static bool m_IsFilterLight = false;
    protected static bool m_IsFilterDark = false;
    protected static bool m_IsFilterHuman = false;
    protected static bool m_IsFilterBeast = false;
    protected static bool m_IsFilterElf = false;
    protected static bool m_IsFilterGod = false;
    protected static bool m_IsFilterDevil = false;
    protected static bool m_IsFilterDragon = false;
    protected static bool m_IsFilterExp = false;
    protected static bool m_IsFilterMoney = false;
    protected static bool m_IsFilterSkillUp = false;
    protected static bool m_IsFilterEvolution = false;
    protected static bool m_IsFilterNumber_2 = false;
    protected static bool m_IsFilterNumber_4 = false;
    protected static bool m_IsFilterNumber_8 = false;
    protected static bool m_IsFilterNumber_16 = false;
    protected static bool m_IsFilterNumber_32 = false;
    protected static bool m_IsFilterNumber_64 = false;
    protected static bool m_IsFilterNumber_128 = false;
    protected static bool m_IsFilterCD_3 = false;
    protected static bool m_IsFilterCD_6 = false;
    protected static bool m_IsFilterCD_9 = false;
    protected static bool m_IsFilterClear = false;
    protected static bool m_IsFilterConfirm = false;

    #endregion

    #region 函数

    /// <summary>
    /// Singleton slot. The first component to reach Awake is stored here, and every later one
    /// removes itself.
    /// </summary>
    protected static TSortAndFilterBtnManagre s_Instance = null;

    /// <summary>
    /// Order matters here. The commands must exist before SetCommand registers them, and the
    /// control must be filled before any button can reach OnCommand. That is why the button hooks
    /// come last.
    /// </summary>
    void Awake()
    {
        // Without this check, a second component would rebuild all the commands and, because
        // m_FilterClearCommand is static, replace the shared clear command.
        if (null == s_Instance)
            s_Instance = this;
        else
        {
            // Destroy(this) removes only this component, not its GameObject, and the early return
            // stops the duplicate from creating commands or hooking buttons. The duplicate's
            // OnDestroy still runs, but since it is not s_Instance it leaves the static clear
            // command alone.
            Destroy(this);
            return;
        }

        // Every filter command, clear and confirm included, receives the same receiver reference.
        m_FilterFireCommand = new TFilterFireCommand(m_FilterRecevier);
        m_FilterWaterCommand = new TFilterWaterCommand(m_FilterRecevier);
        m_FilterWoodCommand = new TFilterWoodCommand(m_FilterRecevier);
        m_FilterLightCommad = new TFilterLightCommand(m_FilterRecevier);
        m_FilterDarkCommand = new TFilterDarkCommand(m_FilterRecevier);
        m_FilterHumanCommand = new TFilterHumanCommand(m_FilterRecevier);
        m_FilterBeastCommand = new TFilterBeastCommand(m_FilterRecevier);
        m_FilterElfCommand = new TFilterElfCommand(m_FilterRecevier);
        m_FilterGodCommand = new TFilterGodCommand(m_FilterRecevier);
        m_FilterDevilCommand = new TFilterDevilCommand(m_FilterRecevier);
        m_FilterDragonCommand = new TFilterDragonCommand(m_FilterRecevier);
        m_FilterExpCommand = new TFilterExpCommand(m_FilterRecevier);
        m_FilterMoneyCommand = new TFilterMoneyCommand(m_FilterRecevier);
        m_FilterSkillUpCommand = new TFilterSkillUpCommand(m_FilterRecevier);
        m_FilterEvolutionCommand = new TFilterEvolutionCommand(m_FilterRecevier);
        m_FilterNumber_2Command = new TFilterNumber_2Command(m_FilterRecevier);
        m_FilterNumber_4Command = new TFilterNumber_4Command(m_FilterRecevier);
        m_FilterNumber_8Command = new TFilterNumber_8Command(m_FilterRecevier);
        m_FilterNumber_16Command = new TFilterNumber_16Command(m_FilterRecevier);
        m_FilterNumber_32Command = new TFilterNumber_32Command(m_FilterRecevier);
        m_FilterNumber_64Command = new TFilterNumber_64Command(m_FilterRecevier);
        m_FilterNumber_128Command = new TFilterNumber_128Command(m_FilterRecevier);
        m_FilterCD_3Command = new TFilterCD_3Command(m_FilterRecevier);
        m_FilterCD_6Command = new TFilterCD_6Command(m_FilterRecevier);
        m_FilterCD_9Command = new TFilterCD_9Command(m_FilterRecevier);
        m_FilterClearCommand = new TFilterClearCommand(m_FilterRecevier);
        m_FilterConfirmCommand = new TFilterComfirmCommand(m_FilterRecevier);
        // Sort commands take no receiver, and none of them are registered with m_SortFilterControl
        // below.
        m_SequenceTimeCommand = new TSequenceTimeCommand();
        m_SequenceRareCommand = new TSequenceRareCommand();
        m_SequencePropertyCommand = new TSequencePropertyCommand();
        m_SequenceRaceCommand = new TSequenceRaceCommand();
        m_SequenceLifeCommand = new TSequenceLifeCommand();
        m_SequencePowerCommand = new TSequencePowerCommand();
        m_SequenceSymbolCommand = new TSequenceSymbolCommand();
        m_SequenceSpeedCommand = new TSequenceSpeedCommand();
        m_SequenceStrengthensCommand = new TSequenceStrengthensCommand();
        m_SequenceEvolutionCommand = new TSequenceEvolutionCommand();
        m_SequenceSkillLiberationCommand = new TSequenceSkillLiberationCommand();
        m_SortFriendCommand = new TSortFriendCommand();
        m_SortAdventurerCommand = new TSortAdventurerCommand();
        m_SortPresetCommand = new TSortPresetCommand();
        m_SequenceLastLoginCommand = new TSequenceLastLoginCommand();

        // Registers each filter command under the integer slot given by the enum cast. For
        // example, FIRE is 0, FILTER_EVOLUTION is 14, NUMBER_2 is 15 and CD_9 is 24. A handler
        // must pass the same cast to reach the same command.
        m_SortFilterControl = new TSortFilterControl();
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.FIRE, m_FilterFireCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.WATER, m_FilterWaterCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.WOOD, m_FilterWoodCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.LIGHT, m_FilterLightCommad);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.DARK, m_FilterDarkCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.HUMAN, m_FilterHumanCommand);
        // ELF (6) comes before BEAST (7) here to follow enum order, while the field and button
        // lists put Beast first. The keys come from the enum values, not from the order of these
        // calls.
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.ELF, m_FilterElfCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.BEAST, m_FilterBeastCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.GOD, m_FilterGodCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.DEVIL, m_FilterDevilCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.DRAGON, m_FilterDragonCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.EXP, m_FilterExpCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.MONEY, m_FilterMoneyCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.SKILLUP, m_FilterSkillUpCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.FILTER_EVOLUTION, m_FilterEvolutionCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_2, m_FilterNumber_2Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_4, m_FilterNumber_4Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_8, m_FilterNumber_8Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_16, m_FilterNumber_16Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_32, m_FilterNumber_32Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_64, m_FilterNumber_64Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.NUMBER_128, m_FilterNumber_128Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.CD_3, m_FilterCD_3Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.CD_6, m_FilterCD_6Command);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.CD_9, m_FilterCD_9Command);
        // CLEAR (25) and CONFIRM (26) are registered as well, yet their handlers below call the
        // command objects directly rather than through OnCommand.
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.CLEAR, m_FilterClearCommand);
        m_SortFilterControl.SetCommand((int)SORT_FILTER_TYPE.CONFIRM, m_FilterConfirmCommand);

        // Hooks each filter button to its handler. Each call affects only its own button, so their
        // order here does not matter.
        InitButton(m_FilterFireBtn, OnFilterFireCommand);
        InitButton(m_FilterWaterBtn, OnFilterWaterCommand);
        InitButton(m_FilterWoodBtn, OnFilterWoodCommand);
        InitButton(m_FilterLightBtn, OnFilterLightCommand);
        InitButton(m_FilterDarkBtn, OnFilterDarkCommand);
        InitButton(m_FilterHumanBtn, OnFilterHumanCommand);
        InitButton(m_FilterElfBtn, OnFilterElfCommand);
        InitButton(m_FilterBeastBtn, OnFilterBeastCommand);
        InitButton(m_FilterGodBtn, OnFilterGodCommand);
        InitButton(m_FilterDevilBtn, OnFilterDevilCommand);
        InitButton(m_FilterDragonBtn, OnFilterDragonCommand);
        InitButton(m_FilterExpBtn, OnFilterExpCommand);
        InitButton(m_FilterMoneyBtn, OnFilterMoneyCommand);
        InitButton(m_FilterSkillUpBtn, OnFilterSkillUpCommand);
        InitButton(m_FilterEvolutionBtn, OnFilterEvolutionCommand);
        InitButton(m_FilterNumber_2Btn, OnFilterNumber_2Command);
        InitButton(m_FilterNumber_4Btn, OnFilterNumber_4Command);
        InitButton(m_FilterNumber_8Btn, OnFilterNumber_8Command);
        InitButton(m_FilterNumber_16Btn, OnFilterNumber_16Command);
        InitButton(m_FilterNumber_32Btn, OnFilterNumber_32Command);
        InitButton(m_FilterNumber_64Btn, OnFilterNumber_64Command);
        InitButton(m_FilterNumber_128Btn, OnFilterNumber_128Command);
        InitButton(m_FilterCD_3Btn, OnFilterCD_3Command);
        InitButton(m_FilterCD_6Btn, OnFilterCD_6Command);
        InitButton(m_FilterCD_9Btn, OnFilterCD_9Command);
        InitButton(m_FilterClearBtn, OnFilterClearCommand);
        InitButton(m_FilterConfirmBtn, OnFilterConfirmCommand);
        // Sort buttons are hooked the same way, each to a handler that executes its own command.
        InitButton(m_SequenceTimeBtn, OnSequenceTimeCommand);
        InitButton(m_SequenceRareBtn, OnSequenceRareCommand);
        InitButton(m_SequencePropertyBtn, OnSequencePropertyCommand);
        InitButton(m_SequenceRaceBtn, OnSequenceRaceCommand);
        InitButton(m_SequenceLifeBtn, OnSequenceLifeCommand);
        InitButton(m_SequencePowerBtn, OnSequencePowerCommand);
        InitButton(m_SequenceSymbolBtn, OnSequenceSymbolCommand);
        InitButton(m_SequenceSpeedBtn, OnSequenceSpeedCommand);
        InitButton(m_SequenceStrengthensBtn, OnSequenceStrengthensCommand);
        InitButton(m_SequenceEvolutionBtn, OnSequenceEvolutionCommand);
        InitButton(m_SequenceSkillLiberationBtn, OnSequenceSkillLiberationCommand);
        InitButton(m_SortAdventurerBtn, OnSortAdventurerCommand);
        InitButton(m_SortFriendBtn, OnSortFriendCommand);
        InitButton(m_SortPresetBtn, OnSortPresetCommand);
        // The last-login button is hooked even though its command has no slot in the enum.
        InitButton(m_SequenceLastLoginBtn, OnSequenceLastLoginCommand);
    }

    /// <summary>
    /// Drops the command and control references on teardown. The clear command is static, so it is
    /// released only when this component is the singleton; nulling it from a duplicate would also
    /// null it for the surviving instance's clear button.
    /// </summary>
    void OnDestroy()
    {
        m_FilterFireCommand = null;
        m_FilterWaterCommand = null;
        m_FilterWoodCommand = null;
        m_FilterLightCommad = null;
        m_FilterDarkCommand = null;
        m_FilterHumanCommand = null;
        m_FilterBeastCommand = null;
        m_FilterElfCommand = null;
        m_FilterGodCommand = null;
        m_FilterDevilCommand = null;
        m_FilterDragonCommand = null;
        m_FilterExpCommand = null;
        m_FilterMoneyCommand = null;
        m_FilterSkillUpCommand = null;
        m_FilterEvolutionCommand = null;
        m_FilterNumber_2Command = null;
        m_FilterNumber_4Command = null;
        m_FilterNumber_8Command = null;
        m_FilterNumber_16Command = null;
        m_FilterNumber_32Command = null;
        m_FilterNumber_64Command = null;
        m_FilterNumber_128Command = null;
        m_FilterCD_3Command = null;
        m_FilterCD_6Command = null;
        m_FilterCD_9Command = null;
        if (s_Instance == this)
            m_FilterClearCommand = null;
        m_FilterConfirmCommand = null;
        m_SequenceTimeCommand = null;
        m_SequenceRareCommand = null;
        m_SequencePropertyCommand = null;
        m_SequenceRaceCommand = null;
        m_SequenceLifeCommand = null;
        m_SequencePowerCommand = null;
        m_SequenceSymbolCommand = null;
        m_SequenceSpeedCommand = null;
        m_SequenceStrengthensCommand = null;
        m_SequenceEvolutionCommand = null;
        m_SequenceSkillLiberationCommand = null;
        m_SequenceLastLoginCommand = null;
        m_SortFilterControl = null;
    }

    /// <summary>
    /// Attaches a click delegate through the listener that UIEventListener.Get returns for the
    /// given object.
    /// </summary>
    private void InitButton(GameObject iGo, UIEventListener.VoidDelegate iClick)
    {
        // An unassigned button is skipped without any error.
        if (null != iGo)
        {
            UIEventListener lUIEventListener = UIEventListener.Get(iGo);
            // Plain assignment rather than +=, so any onClick set earlier on the same listener is
            // replaced.
            lUIEventListener.onClick = iClick;
        }
    }

    #region 按钮消息处理
    /// <summary>
    /// Toggle handler, and every filter button's handler has the same shape: the static flag
    /// decides whether this click applies or removes the FIRE slot. Example: the first click calls
    /// OnCommand(0) and sets the flag true, the second calls RemoveCommand(0) and sets it false,
    /// and a third applies it again.
    /// </summary>
    protected void OnFilterFireCommand(GameObject iObj)
    {
        // The flag is read before the control call and flipped after it. If OnCommand throws, the
        // flag stays false, and the next click tries to apply the slot again.
        if (!m_IsFilterFire)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.FIRE);
            m_IsFilterFire = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.FIRE);
            m_IsFilterFire = false;
        }
    }

    /// <summary>
    /// Same toggle for WATER, slot 1, with its own flag, so it can be on together with FIRE or any
    /// other filter.
    /// </summary>
    protected void OnFilterWaterCommand(GameObject iObj)
    {
        if (!m_IsFilterWater)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.WATER);
            m_IsFilterWater = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.WATER);
            m_IsFilterWater = false;
        }

    }
    /// <summary>
    /// WOOD toggles slot 2 in the same way.
    /// </summary>
    protected void OnFilterWoodCommand(GameObject iObj)
    {
        if (!m_IsFilterWood)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.WOOD);
            m_IsFilterWood = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.WOOD);
            m_IsFilterWood = false;
        }
    }

    protected void OnFilterLightCommand(GameObject iObj)
    {
        if (!m_IsFilterLight)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.LIGHT);
            m_IsFilterLight = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.LIGHT);
            m_IsFilterLight = false;
        }
    }

    protected void OnFilterDarkCommand(GameObject iObj)
    {
        if (!m_IsFilterDark)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.DARK);
            m_IsFilterDark = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.DARK);
            m_IsFilterDark = false;
        }
    }

    protected void OnFilterHumanCommand(GameObject iObj)
    {
        if (!m_IsFilterHuman)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.HUMAN);
            m_IsFilterHuman = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.HUMAN);
            m_IsFilterHuman = false;
        }
    }

    /// <summary>
    /// BEAST toggles slot 7, after ELF's slot 6 in enum order, even though this handler appears
    /// before ELF's.
    /// </summary>
    protected void OnFilterBeastCommand(GameObject iObj)
    {
        if (!m_IsFilterBeast)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.BEAST);
            m_IsFilterBeast = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.BEAST);
            m_IsFilterBeast = false;
        }
    }

    protected void OnFilterElfCommand(GameObject iObj)
    {
        if (!m_IsFilterElf)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.ELF);
            m_IsFilterElf = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.ELF);
            m_IsFilterElf = false;
        }
    }

    protected void OnFilterGodCommand(GameObject iObj)
    {
        if (!m_IsFilterGod)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.GOD);
            m_IsFilterGod = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.GOD);
            m_IsFilterGod = false;
        }
    }

    protected void OnFilterDevilCommand(GameObject iObj)
    {
        if (!m_IsFilterDevil)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.DEVIL);
            m_IsFilterDevil = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.DEVIL);
            m_IsFilterDevil = false;
        }
    }

    protected void OnFilterDragonCommand(GameObject iObj)
    {
        if (!m_IsFilterDragon)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.DRAGON);
            m_IsFilterDragon = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.DRAGON);
            m_IsFilterDragon = false;
        }
    }

    protected void OnFilterExpCommand(GameObject iObj)
    {
        if (!m_IsFilterExp)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.EXP);
            m_IsFilterExp = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.EXP);
            m_IsFilterExp = false;
        }
    }

    protected void OnFilterMoneyCommand(GameObject iObj)
    {
        if (!m_IsFilterMoney)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.MONEY);
            m_IsFilterMoney = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.MONEY);
            m_IsFilterMoney = false;
        }
    }

    protected void OnFilterSkillUpCommand(GameObject iObj)
    {
        if (!m_IsFilterSkillUp)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.SKILLUP);
            m_IsFilterSkillUp = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.SKILLUP);
            m_IsFilterSkillUp = false;
        }
    }

    /// <summary>
    /// Uses FILTER_EVOLUTION (14), not SORT_EVOLUTION (36); only the former is registered with the
    /// control.
    /// </summary>
    protected void OnFilterEvolutionCommand(GameObject iObj)
    {
        if (!m_IsFilterEvolution)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.FILTER_EVOLUTION);
            m_IsFilterEvolution = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.FILTER_EVOLUTION);
            m_IsFilterEvolution = false;
        }
    }

    /// <summary>
    /// The count filters follow the same toggle. NUMBER_2 through NUMBER_128 occupy slots 15 to 21,
    /// each with an independent flag, so several can be on at once.
    /// </summary>
    protected void OnFilterNumber_2Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_2)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_2);
            m_IsFilterNumber_2 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_2);
            m_IsFilterNumber_2 = false;
        }
    }

    protected void OnFilterNumber_4Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_4)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_4);
            m_IsFilterNumber_4 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_4);
            m_IsFilterNumber_4 = false;
        }
    }

    protected void OnFilterNumber_8Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_8)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_8);
            m_IsFilterNumber_8 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_8);
            m_IsFilterNumber_8 = false;
        }
    }

    protected void OnFilterNumber_16Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_16)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_16);
            m_IsFilterNumber_16 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_16);
            m_IsFilterNumber_16 = false;
        }
    }

    protected void OnFilterNumber_32Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_32)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_32);
            m_IsFilterNumber_32 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_32);
            m_IsFilterNumber_32 = false;
        }
    }

    protected void OnFilterNumber_64Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_64)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_64);
            m_IsFilterNumber_64 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_64);
            m_IsFilterNumber_64 = false;
        }
    }

    protected void OnFilterNumber_128Command(GameObject iObj)
    {
        if (!m_IsFilterNumber_128)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.NUMBER_128);
            m_IsFilterNumber_128 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.NUMBER_128);
            m_IsFilterNumber_128 = false;
        }
    }

    /// <summary>
    /// CD_3, CD_6 and CD_9 toggle slots 22, 23 and 24 independently in the same way.
    /// </summary>
    protected void OnFilterCD_3Command(GameObject iObj)
    {
        if (!m_IsFilterCD_3)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.CD_3);
            m_IsFilterCD_3 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.CD_3);
            m_IsFilterCD_3 = false;
        }
    }

    protected void OnFilterCD_6Command(GameObject iObj)
    {
        if (!m_IsFilterCD_6)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.CD_6);
            m_IsFilterCD_6 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.CD_6);
            m_IsFilterCD_6 = false;
        }
    }

    protected void OnFilterCD_9Command(GameObject iObj)
    {
        if (!m_IsFilterCD_9)
        {
            m_SortFilterControl.OnCommand((int)SORT_FILTER_TYPE.CD_9);
            m_IsFilterCD_9 = true;
        }
        else
        {
            m_SortFilterControl.RemoveCommand((int)SORT_FILTER_TYPE.CD_9);
            m_IsFilterCD_9 = false;
        }
    }

    /// <summary>
    /// Resets filtering without going through the control. The clear command's Clear runs first,
    /// then the filter type list is emptied and every toggle flag is set to false. After this, the
    /// next click on any filter applies it rather than removing it.
    /// </summary>
    protected void OnFilterClearCommand(GameObject iObj)
    {
        // Calls the static command directly, which is null until the first instance's Awake has
        // run.
        m_FilterClearCommand.Clear();

        // The list may be null, so it is cleared only when present. Unlike the static Clear, this
        // empties the list but keeps it, and it leaves the member and friend lists untouched.
        if (null != TSequenceAndFilter.s_FilterTypeList)
            TSequenceAndFilter.s_FilterTypeList.Clear();

        // Same flag reset as the static Clear, written out here so this handler does not depend on
        // it.
        m_IsFilterFire = false;
        m_IsFilterWater = false;
        m_IsFilterWood = false;
        m_IsFilterLight = false;
        m_IsFilterDark = false;
        m_IsFilterHuman = false;
        m_IsFilterBeast = false;
        m_IsFilterElf = false;
        m_IsFilterGod = false;
        m_IsFilterDevil = false;
        m_IsFilterDragon = false;
        m_IsFilterExp = false;
        m_IsFilterMoney = false;
        m_IsFilterSkillUp = false;
        m_IsFilterEvolution = false;
        m_IsFilterNumber_2 = false;
        m_IsFilterNumber_4 = false;
        m_IsFilterNumber_8 = false;
        m_IsFilterNumber_16 = false;
        m_IsFilterNumber_32 = false;
        m_IsFilterNumber_64 = false;
        m_IsFilterNumber_128 = false;
        m_IsFilterCD_3 = false;
        m_IsFilterCD_6 = false;
        m_IsFilterCD_9 = false;
    }

    /// <summary>
    /// Confirm runs its command on every click; it has no toggle flag.
    /// </summary>
    protected void OnFilterConfirmCommand(GameObject iObj)
    {
        m_FilterConfirmCommand.Execute();
    }

    /// <summary>
    /// Each sort handler runs its command on every click and keeps no state here, so repeated
    /// clicks call Execute repeatedly.
    /// </summary>
    protected void OnSequenceTimeCommand(GameObject iObj)
    {
        m_SequenceTimeCommand.Execute();
    }

    protected void OnSequenceRareCommand(GameObject iObj)
    {
        m_SequenceRareCommand.Execute();
    }

    protected void OnSequencePropertyCommand(GameObject iObj)
    {
        m_SequencePropertyCommand.Execute();
    }

    protected void OnSequenceRaceCommand(GameObject iObj)
    {
        m_SequenceRaceCommand.Execute();
    }

    protected void OnSequenceLifeCommand(GameObject iObj)
    {
        m_SequenceLifeCommand.Execute();
    }

    protected void OnSequencePowerCommand(GameObject iObj)
    {
        m_SequencePowerCommand.Execute();
    }

    protected void OnSequenceSymbolCommand(GameObject iObj)
    {
        m_SequenceSymbolCommand.Execute();
    }

    protected void OnSequenceSpeedCommand(GameObject iObj)
    {
        m_SequenceSpeedCommand.Execute();
    }

    protected void OnSequenceStrengthensCommand(GameObject iObj)
    {
        m_SequenceStrengthensCommand.Execute();
    }

    protected void OnSequenceEvolutionCommand(GameObject iObj)
    {
        m_SequenceEvolutionCommand.Execute();
    }

    protected void OnSequenceSkillLiberationCommand(GameObject iObj)
    {
        m_SequenceSkillLiberationCommand.Execute();
    }

    /// <summary>
    /// The adventurer, friend and preset sorts follow the same direct pattern.
    /// </summary>
    protected void OnSortAdventurerCommand(GameObject iObj)
    {
        m_SortAdventurerCommand.Execute();
    }

    protected void OnSortFriendCommand(GameObject iObj)
    {
        m_SortFriendCommand.Execute();
    }

    protected void OnSortPresetCommand(GameObject iObj)
    {
        m_SortPresetCommand.Execute();
    }

    /// <summary>
    /// Last-login sort has no enum slot, so this handler is its only entry point.
    /// </summary>
    protected void OnSequenceLastLoginCommand(GameObject iObj)
    {
        m_SequenceLastLoginCommand.Execute();
    }
    #endregion
    /// <summary>
    /// Static reset that works without an instance. It empties the filter type list, empties and
    /// then nulls the member, online friend and offline friend lists, and clears all filter toggle
    /// flags. It does not touch the command objects or m_SortFilterControl.
    /// </summary>
    public static void Clear()
    {
        // The filter type list is emptied but kept. The three lists below are set to null after
        // clearing, so code reading them afterwards finds null rather than an empty list.
        if (null != TSequenceAndFilter.s_FilterTypeList)
            TSequenceAndFilter.s_FilterTypeList.Clear();

        // Each list is cleared before being set to null, so any other holder of the same list
        // object also sees it empty.
        if (TSequenceAndFilter.s_SequenceMemberList != null)
        {
            TSequenceAndFilter.s_SequenceMemberList.Clear();
            TSequenceAndFilter.s_SequenceMemberList = null;
        }

        if (TSequenceAndFilter.s_OnlineFriendList != null)
        {
            TSequenceAndFilter.s_OnlineFriendList.Clear();
            TSequenceAndFilter.s_OnlineFriendList = null;
        }

        if (TSequenceAndFilter.s_OfflineFriendList != null)
        {
            TSequenceAndFilter.s_OfflineFriendList.Clear();
            TSequenceAndFilter.s_OfflineFriendList = null;
        }

        // Only the flags change here and the control is not called. The next click on any filter
        // therefore goes down the OnCommand branch.
        m_IsFilterFire = false;
        m_IsFilterWater = false;
        m_IsFilterWood = false;
        m_IsFilterLight = false;
        m_IsFilterDark = false;
        m_IsFilterHuman = false;
        m_IsFilterBeast = false;
        m_IsFilterElf = false;
        m_IsFilterGod = false;
        m_IsFilterDevil = false;
        m_IsFilterDragon = false;
        m_IsFilterExp = false;
        m_IsFilterMoney = false;
        m_IsFilterSkillUp = false;
        m_IsFilterEvolution = false;
        m_IsFilterNumber_2 = false;
        m_IsFilterNumber_4 = false;
        m_IsFilterNumber_8 = false;
        m_IsFilterNumber_16 = false;
        m_IsFilterNumber_32 = false;
        m_IsFilterNumber_64 = false;
        m_IsFilterNumber_128 = false;
        m_IsFilterCD_3 = false;
        m_IsFilterCD_6 = false;
        m_IsFilterCD_9 = false;   
    }
    #endregion
}
