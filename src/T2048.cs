/*
 * Runs a sliding and merging rune board as a single MonoBehaviour. Awake builds a grid of cell
 * objects, each with a TSymbolElement and a TTrapElement, and arranges those cells into four sets
 * of lines, one set per swipe direction. Slot 0 of every line is the side that symbols slide
 * toward. SetOrderType picks the lines that MoveElement, HitSymbolElement, GetAroundSymbolElement
 * and GetPerformanceSymbol walk, so it must be called before any of them. MoveElement,
 * GenerateElement and GenerateTrap each restart m_Timer, and Update calls MoveFinish on every cell
 * once that blend time has passed. The sort, shuffle and sublimate methods work through the
 * snapshot arrays and the per-cell sublimate lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Only one board is kept. The first instance to run Awake builds the grid and becomes Instance;
/// any later instance removes its own component.
/// </summary>
public class T2048 : MonoBehaviour
{
    /// <summary>
    /// Assigned at the end of the first Awake. Until then it is null, and Instance returns null to
    /// any code that runs earlier.
    /// </summary>
    protected static T2048 s_Instance;

    /// <summary>
    /// Returns the board that won in Awake. Code such as CheckCorrosion reaches the board's
    /// transform through it.
    /// </summary>
    public static T2048 Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// Swipe results that OnPress writes into e_InputDir. NONE is written when a release matches no
    /// direction; MAX is never assigned here.
    /// </summary>
    public enum INPUTDIR_TYPE
    {
        NONE,
        TOP,
        DOWN,
        RIGHT,
        LEFT,
        MAX,
    };

    /// <summary>
    /// Names the side where slot 0 of each line lies, which is the side symbols slide toward. TOP
    /// lines start at the top row and LEFT lines at the left column. SetOrderType and IsCanMove
    /// match no case for MAX.
    /// </summary>
    public enum ORDER_TYPE
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        MAX,
    };

    public GameObject m_Grid;
    public GameObject m_Element;
    public UISprite m_BoardSprite;
    public Vector2 m_GridOffset = new Vector2(155, 155);
    /// <summary>
    /// Gap between neighbouring cells. UpdateFirstGrid also counts it once at each board edge when
    /// it fits the cells into m_BoardSize.
    /// </summary>
    public float m_GridInterval = 10;
    public int m_2048RowCount = 5;              // X direction
    public int m_2048ColumnCount = 4;           // Y direction
    public int m_BoardSize = 400;               // actually its width and height

    protected int m_TotalGridCount;             //row * column
    /// <summary>
    /// Set in Awake as the product of the two counts. It stays 0 on an instance that loses the
    /// singleton check, because that instance never builds a grid.
    /// </summary>
    public int TotalGridCount
    {
        get { return m_TotalGridCount; }
    }
    /// <summary>
    /// Only a starting value. For cell 0, Awake calls UpdateFirstGrid, which overwrites this before
    /// any other cell is positioned from it.
    /// </summary>
    protected float m_GridSize = 150;

    //--> element board list
    /*
     [array according to Y direction(single order board)]
     1,  2,  3,  4
     5,  6,  7,  8
     9, 10, 11, 12
     13, 14, 15, 16

     [array according to X direction(vertical order board)]
     1, 5,  9, 13
     2, 6, 10, 14
     3, 7, 11, 15
     4, 8, 12, 16
     */
    public GameObject m_Trap;                                       // trap generator
    /// <summary>
    /// Indexed by cell index i, where i % m_2048RowCount is the X index and i / m_2048RowCount is
    /// the Y index. The symbol and trap arrays below use the same indexing.
    /// </summary>
    protected Vector2[] m_GridPositonArray;                         // grid position
    protected TSymbolElement[] m_GridElements;                      // all grid current symbol element
    /// <summary>
    /// Points at one of the four symbol line lists after SetOrderType and is null before the first
    /// call. Every method that walks the current lines depends on it.
    /// </summary>
    protected List<GridElementOrder> m_CurrentOrderList;            // current period 4*4 symbol element order list
    /// <summary>
    /// Each list has one GridElementOrder per line. All four lists hold the same TSymbolElement
    /// objects as m_GridElements, only in a different order, so a change made through one list is
    /// seen through the others.
    /// </summary>
    protected List<GridElementOrder> m_TopOrderList = new List<GridElementOrder>();             // move from top to down resort 4*4 symbol element order list
    protected List<GridElementOrder> m_BottomOrderList = new List<GridElementOrder>();          // move from bottom to up resort 4*4 symbol element order list
    protected List<GridElementOrder> m_LeftOrderList = new List<GridElementOrder>();            // move from left to right resort 4*4 symbol element order list
    protected List<GridElementOrder> m_RightOrderList = new List<GridElementOrder>();           // move from right to left resort 4*4 symbol element order list

    protected TTrapElement[] m_TrapElements;                                     // trap
    /// <summary>
    /// SetOrderType switches this together with m_CurrentOrderList. Slot k of trap line n and slot
    /// k of symbol line n are therefore the same cell, which MoveElement relies on when it reads
    /// traps.
    /// </summary>
    protected List<GridTrapElementOrder> m_CurrentTrapOrderList;                 // current period 4*4 trap order list
    protected List<GridTrapElementOrder> m_TopTrapOrderList = new List<GridTrapElementOrder>();             // move from top to down resort 4*4 trap order list                 
    protected List<GridTrapElementOrder> m_BottomTrapOrderList = new List<GridTrapElementOrder>();          // move from bottom to up resort 4*4 trap order list 
    protected List<GridTrapElementOrder> m_LeftTrapOrderList = new List<GridTrapElementOrder>();            // move from left to right resort 4*4 trap order list
    protected List<GridTrapElementOrder> m_RightTrapOrderList = new List<GridTrapElementOrder>();           // move from right to left resort 4*4 trap order list
    //<--

    protected float m_Timer = 0;
    /// <summary>
    /// Works with m_Timer. Update finishes the running animation once Time.time passes m_Timer plus
    /// this interval plus s_EpsilonTime. MoveElement, GenerateElement and GenerateTrap set both
    /// fields and clear m_IsFinish.
    /// </summary>
    protected float m_TimeInterval = 0;
    protected Vector3 m_StartPosition;
    /// <summary>
    /// False while a move or generate animation is still running. Update sets it true when it calls
    /// MoveFinish on every cell.
    /// </summary>
    protected bool m_IsFinish = false;
    public bool IsFinish
    {
        get { return m_IsFinish; }
    }
    /// <summary>
    /// Filled by SymbolReady in cell index order and worked through by SymbolAttackStart.
    /// </summary>
    private List<TSymbolElement> m_SymbolSublimateList = new List<TSymbolElement>();       // Sort from Up-Down/ Left right, for symbol ready to sublimate
    protected List<TSymbolElement> m_SymbolMergeList = new List<TSymbolElement>();         // Used to highlight the symbol which just merged
    protected List<TSymbolElement> m_SymbolSortList = new List<TSymbolElement>();          // Used for board sort and shuffle
    /// <summary>
    /// Returns the live list rather than a copy. IsFull clears it each time it runs.
    /// </summary>
    public List<TSymbolElement> SymbolMergeList
    {
        get { return m_SymbolMergeList; }
    }
    /// <summary>
    /// Screen position recorded when a press begins. OnPress compares it with the position at
    /// release.
    /// </summary>
    protected Vector3 m_TouchPosition;
    /// <summary>
    /// Written by OnPress on each recognised swipe. Nothing here resets it after it is read.
    /// </summary>
    public INPUTDIR_TYPE e_InputDir;
    protected TGlobalEnum.NUMBER_TYPE[] m_SortGridElements;                                //for symbol board sort
    /// <summary>
    /// Status of each cell, captured together with the type snapshot. The sort and shuffle swap
    /// only types, never these, so the fixed cells these statuses mark stay in place.
    /// </summary>
    protected TGlobalEnum.SYMBOL_STATUS_TYPE[] m_SortSymbolStatus;                        
    /// <summary>
    /// Cell that SortEnd regenerates with HEART category. It follows the heart's value through
    /// every swap, and stays 0 when SortStart or ShuffleStart finds no heart.
    /// </summary>
    protected int m_SortHeartIndex;
    /// <summary>
    /// SymbolAttackStart sets this to the list size on its first call, so its next call takes the
    /// finishing branch.
    /// </summary>
    protected int m_SymbolSublimateOrder;

    /// <summary>
    /// Cleared by SymbolReady and set by SymbolAttackStart once every sublimated symbol has been
    /// handled.
    /// </summary>
    protected bool m_IsSymbolSublimateFinish;
    public bool IsSymbolSublimateFinish
    {
        get { return m_IsSymbolSublimateFinish; }
    }

    public TGlobalEnum.NUMBER_TYPE e_DirectNumberType = TGlobalEnum.NUMBER_TYPE.MAX;
    protected int m_DirectNumberTimes;
    public int DirectNumberTimes
    {
        get { return m_DirectNumberTimes; }
        set { m_DirectNumberTimes = value; }
    }

    /// <summary>
    /// Widgets that Update recolors while the gray change is active. Only PrepareDarkList rebuilds
    /// this list.
    /// </summary>
    protected List<UIWidget> m_DarkSpriteList = new List<UIWidget>();

    /// <summary>
    /// Fraction of Screen.width that a drag must exceed on at least one axis to count as a swipe.
    /// On a screen 1080 pixels wide the threshold is 129.6 pixels.
    /// </summary>
    private const float SHORTEST_DISTANCE_RATIO = 0.12f;
    protected float m_ShortestDistanceSwiped;

    /// <summary>
    /// Scratch list of the line slots whose mist a moving symbol crossed. MoveElement clears it
    /// before each use and then recycles those traps.
    /// </summary>
    protected List<int> m_MistClearList = new List<int>();

    /// <summary>
    /// Last direction chosen through SetOrderType. It stays MAX until the first call.
    /// </summary>
    protected ORDER_TYPE m_OrderType = ORDER_TYPE.MAX;
    public ORDER_TYPE OrderType
    {
        get { return m_OrderType; }
    }

    /// <summary>
    /// True only when the last MoveElement call merged at least one pair.
    /// </summary>
    protected bool m_IsCombinable = false;
    public bool IsCombinable
    {
        get { return m_IsCombinable; }
    }

    /// <summary>
    /// Builds the board once. It sizes the board sprite, creates every cell and its components,
    /// records the cell positions, and fills the four symbol line lists and four trap line lists.
    /// The cell arrays are allocated only when m_Grid is set, and later methods index them without
    /// checks.
    /// </summary>
    void Awake()
    {
        if (m_Element != null)
        {
            // The template stays hidden. GenerateElement clones it and activates each clone.
            m_Element.gameObject.SetActive(false);
        }

        if (s_Instance == null)
        {
            // With the field defaults of 5 across and 4 down, there are 20 cells.
            m_TotalGridCount = m_2048RowCount * m_2048ColumnCount;
            if (m_BoardSprite != null)
            {
                m_BoardSprite.width = m_BoardSize;
                m_BoardSprite.height = m_BoardSize;
            }

            if (m_Grid != null)
            {
                // All five arrays share this length and are indexed by cell index.
                m_GridPositonArray = new Vector2[m_TotalGridCount];
                m_GridElements = new TSymbolElement[m_TotalGridCount];
                m_TrapElements = new TTrapElement[m_TotalGridCount];
                m_SortGridElements = new TGlobalEnum.NUMBER_TYPE[m_TotalGridCount];
                m_SortSymbolStatus = new TGlobalEnum.SYMBOL_STATUS_TYPE[m_TotalGridCount];

                // One TOP line and one BOTTOM line per X index, each holding one slot per Y index.
                for (int iRow = 0; iRow < m_2048RowCount; iRow++)
                {
                    GridElementOrder tTopOrder = ScriptableObject.CreateInstance<GridElementOrder>();
                    tTopOrder.m_GridElements = new TSymbolElement[m_2048ColumnCount];
                    m_TopOrderList.Add(tTopOrder);

                    GridElementOrder tBottomOrder = ScriptableObject.CreateInstance<GridElementOrder>();
                    tBottomOrder.m_GridElements = new TSymbolElement[m_2048ColumnCount];
                    m_BottomOrderList.Add(tBottomOrder);

                    GridTrapElementOrder tTopTrapOrder = ScriptableObject.CreateInstance<GridTrapElementOrder>();
                    tTopTrapOrder.m_TrapElements = new TTrapElement[m_2048ColumnCount];
                    m_TopTrapOrderList.Add(tTopTrapOrder);

                    GridTrapElementOrder tBottomTrapOrder = ScriptableObject.CreateInstance<GridTrapElementOrder>();
                    tBottomTrapOrder.m_TrapElements = new TTrapElement[m_2048ColumnCount];
                    m_BottomTrapOrderList.Add(tBottomTrapOrder);
                }

                // One LEFT line and one RIGHT line per Y index, each holding one slot per X index.
                for (int iColumn = 0; iColumn < m_2048ColumnCount; iColumn++)
                {
                    GridElementOrder tLeftOrder = ScriptableObject.CreateInstance<GridElementOrder>();
                    tLeftOrder.m_GridElements = new TSymbolElement[m_2048RowCount];
                    m_LeftOrderList.Add(tLeftOrder);

                    GridElementOrder tRightOrder = ScriptableObject.CreateInstance<GridElementOrder>();
                    tRightOrder.m_GridElements = new TSymbolElement[m_2048RowCount];
                    m_RightOrderList.Add(tRightOrder);

                    GridTrapElementOrder tLeftTrapOrder = ScriptableObject.CreateInstance<GridTrapElementOrder>();
                    tLeftTrapOrder.m_TrapElements = new TTrapElement[m_2048RowCount];
                    m_LeftTrapOrderList.Add(tLeftTrapOrder);

                    GridTrapElementOrder tRightTrapOrder = ScriptableObject.CreateInstance<GridTrapElementOrder>();
                    tRightTrapOrder.m_TrapElements = new TTrapElement[m_2048RowCount];
                    m_RightTrapOrderList.Add(tRightTrapOrder);
                }

                // Cells are visited in reading order, with X changing fastest. With 5 across, cell
                // 7 has X index 2 and Y index 1.
                for (int i = 0; i < m_TotalGridCount; i++)
                {
                    int row = ( i % m_2048RowCount );       //current X index
                    int col = i / m_2048RowCount;           //current Y index

                    GameObject obj = null;
                    // Cell 0 reuses m_Grid itself. UpdateFirstGrid must run first, because it sets
                    // m_GridSize and places m_Grid, and every later position depends on both. The
                    // two components are added before any clone exists, so each Instantiate copy
                    // below already carries them and GetComponent finds them.
                    if (i == 0)
                    {
                        UpdateFirstGrid();
                        // Cell 0's position is wherever UpdateFirstGrid put m_Grid. Every other
                        // cell is offset from it.
                        m_GridPositonArray[i] = m_Grid.transform.localPosition;
                        obj = m_Grid;
                        m_GridElements[i] = obj.AddComponent<TSymbolElement>();
                        m_TrapElements[i] = obj.AddComponent<TTrapElement>();
                    }
                    else
                    {
                        // Clones start at the origin with no parent. The lines below move them
                        // beside m_Grid and reset their scale and rotation.
                        obj = Instantiate(m_Grid, Vector3.zero, Quaternion.identity) as GameObject;
                        if (obj != null)
                        {
                            // X grows to the right and Y grows downward, one cell size plus one
                            // interval per step. With size 68 and interval 10, X 2 Y 1 lies at
                            // (156, -78) from cell 0.
                            Vector3 pos = new Vector3(row * m_GridSize + row * m_GridInterval, col * -m_GridSize + col * -m_GridInterval, 0);
                            obj.transform.parent = m_Grid.transform.parent;
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = m_Grid.transform.localPosition + pos;
                            obj.transform.localRotation = Quaternion.identity;
                            m_GridPositonArray[i] = obj.transform.localPosition;

                            TSymbolElement tSymbol = obj.GetComponent<TSymbolElement>();
                            if (tSymbol)
                            {
                                // Passes the cell index modulo 3, so cells 1 to 5 get 1, 2, 0, 1,
                                // 2. Cell 0 is never given a value here.
                                tSymbol.SetBoard((i % 3));
                            }
                            
                            m_GridElements[i] = obj.GetComponent<TSymbolElement>();
                            m_TrapElements[i] = obj.GetComponent<TTrapElement>();
                        }
                    }
                    // Index and position are stored on both components. Later code uses them to
                    // map a line slot back to its board cell and screen spot.
                    m_GridElements[i].m_Index = i;
                    m_GridElements[i].m_Position = m_GridPositonArray[i];

                    m_TrapElements[i].m_Index = i;
                    m_TrapElements[i].m_Position = m_GridPositonArray[i];

                    // MAX in both snapshot arrays means no snapshot has been taken yet.
                    m_SortGridElements[i] = TGlobalEnum.NUMBER_TYPE.MAX;
                    m_SortSymbolStatus[i] = TGlobalEnum.SYMBOL_STATUS_TYPE.MAX;
                    // TOP line X holds the cell at slot Y. BOTTOM reverses that, since Abs(col -
                    // columns + 1) equals columns - 1 - col; with 4 down, Y 0 lands in BOTTOM slot
                    // 3. LEFT and RIGHT do the same along X.
                    m_TopOrderList[row].m_GridElements[col] = m_GridElements[i];
                    m_BottomOrderList[row].m_GridElements[Mathf.Abs(col - m_2048ColumnCount + 1)] = m_GridElements[i];
                    m_LeftOrderList[col].m_GridElements[row] = m_GridElements[i];
                    m_RightOrderList[col].m_GridElements[Mathf.Abs(row - m_2048RowCount + 1)] = m_GridElements[i];

                    // The trap lists mirror the symbol lists slot for slot, so each trap line
                    // pairs with the symbol line at the same list index.
                    m_TopTrapOrderList[row].m_TrapElements[col] = m_TrapElements[i];
                    m_BottomTrapOrderList[row].m_TrapElements[Mathf.Abs(col - m_2048ColumnCount + 1)] = m_TrapElements[i];
                    m_LeftTrapOrderList[col].m_TrapElements[row] = m_TrapElements[i];
                    m_RightTrapOrderList[col].m_TrapElements[Mathf.Abs(row - m_2048RowCount + 1)] = m_TrapElements[i];
                }
            }
            // Read once from the Screen.width at Awake. A later change of screen width does not
            // update it here.
            m_ShortestDistanceSwiped = Screen.width * SHORTEST_DISTANCE_RATIO;
            s_Instance = this;
        }
        else
        {
            // Destroys only this component, not its GameObject, leaving the first board as
            // Instance.
            Destroy(this);
        }
    }

    /// <summary>
    /// Collects, depth first, every UISprite or UITexture under iObj into m_DarkSpriteList,
    /// children before their parent. An inactive object ends the walk there, so none of its
    /// descendants are added. A node that has both components adds only its UISprite.
    /// </summary>
    protected void SetDarkSprite(Transform iObj)
    {
        if (iObj == null)
        {
            return;
        }

        if (!iObj.gameObject.activeSelf)
        {
            return;
        }

        foreach (Transform tObj in iObj)
        {
            SetDarkSprite(tObj);
        }

        UISprite tSprite = iObj.GetComponent<UISprite>();
        if (tSprite != null)
        {
            m_DarkSpriteList.Add(tSprite);
        }
        else
        {
            UITexture tTexture = iObj.GetComponent<UITexture>();
            if (tTexture != null)
            {
                m_DarkSpriteList.Add(tTexture);
            }
        }
    }

    /// <summary>
    /// Destroys the symbol sprite and combine label objects each cell owns, then drops every array
    /// and list reference. It walks m_GridElements without a null test, so it expects a board built
    /// by Awake.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < m_GridElements.Length; i++)
        {
            if (m_GridElements[i].m_SymbolBoard != null)
            {
                Destroy(m_GridElements[i].m_SymbolBoard.gameObject);
            }
            m_GridElements[i].m_SymbolBoard = null;

            if (m_GridElements[i].m_CombineLabel != null)
            {
                Destroy(m_GridElements[i].m_CombineLabel.gameObject);
            }
            m_GridElements[i].m_CombineLabel = null;
            m_GridElements[i] = null;
        }
        m_GridElements = null;
        m_SortGridElements = null;
        m_SortSymbolStatus = null;

        m_GridPositonArray = null;

        m_TopOrderList.Clear();
        m_TopOrderList = null;
        m_BottomOrderList.Clear();
        m_BottomOrderList = null;
        m_LeftOrderList.Clear();
        m_LeftOrderList = null;
        m_RightOrderList.Clear();
        m_RightOrderList = null;

        m_TopTrapOrderList.Clear();
        m_TopTrapOrderList = null;
        m_BottomTrapOrderList.Clear();
        m_BottomTrapOrderList = null;
        m_LeftTrapOrderList.Clear();
        m_LeftTrapOrderList = null;
        m_RightTrapOrderList.Clear();
        m_RightTrapOrderList = null;

        m_SymbolMergeList.Clear();
        m_SymbolMergeList = null;

        m_SymbolSortList.Clear();
        m_SymbolSortList = null;

        m_DarkSpriteList.Clear();
        m_DarkSpriteList = null;

        m_MistClearList.Clear();
        m_MistClearList = null;
    }

    #region Symbol
    /// <summary>
    /// Places a new symbol of iType in a cell, starts its grow-in tween and returns that cell, or
    /// null on failure. With iIndex -1 it picks a random free cell. With an index it uses that cell
    /// only if it is free, or, when iIsReplace is set, frees it first. MAX as iType asks for a
    /// random number type. Every success restarts the board timer.
    /// </summary>
    public TSymbolElement GenerateElement([Optional, DefaultParameterValue(TGlobalEnum.NUMBER_TYPE.MAX)] TGlobalEnum.NUMBER_TYPE iType, int iIndex = -1, TGlobalEnum.SYMBOL_CATEGORY iCategory = TGlobalEnum.SYMBOL_CATEGORY.NUMBER, bool iIsReplace = false, TBattleRoleBase iTarget = null)
    {
        // Debug logging only, while s_IsFirstGenerate is set.
        if (TBattleParameter.s_IsFirstGenerate)
        {
            TDebug.Log(iType.ToString() + " Is Generate & Symbol Category is " + iCategory.ToString());
        }

        // Candidate cells. With a given index there is at most one candidate, so tRandom stays 0
        // in that case.
        List<TSymbolElement> tCache = new List<TSymbolElement>();
        int tRandom = 0;
        bool tIsSpecial = false;

        if (iIndex == -1)
        {
            for (int i = 0; i < m_TotalGridCount; i++)
            {
                if (m_GridElements[i].m_SymbolBoard == null)
                {
                    // A free cell qualifies if it has no trap sprite, or its trap type is BUSH.
                    // SPIKE may never take a cell whose trap sprite exists, even when that trap's
                    // type is BUSH.
                    if (m_TrapElements[i].m_TrapSprite == null || (m_TrapElements[i].TrapType == TGlobalEnum.TRAP_TYPE.BUSH && iType != TGlobalEnum.NUMBER_TYPE.SPIKE))
                    {
                        tCache.Add(m_GridElements[i]);
                    }
                }
            }
            // No free cell: an error is logged and null returned, with nothing on the board
            // changed.
            if (tCache.Count == 0)
            {
                tCache = null;
                TDebug.Error("Error : Generate Element 1");
                return null;
            }

            // The integer Random.Range excludes its upper bound, so each candidate is equally
            // likely. With 7 free cells the result is 0 to 6.
            tRandom = UnityEngine.Random.Range(0, tCache.Count);
        }
        else
        {
            // Same free-cell rule as the random search, tested on the given cell only.
            if ((m_TrapElements[iIndex].m_TrapSprite == null || (m_TrapElements[iIndex].TrapType == TGlobalEnum.TRAP_TYPE.BUSH && iType != TGlobalEnum.NUMBER_TYPE.SPIKE)) &&
                m_GridElements[iIndex].m_SymbolBoard == null)
            {
                tCache.Add(m_GridElements[iIndex]);
                tRandom = 0;
            }
            else if (iIsReplace)
            {
                // Replacing recycles any trap here, BUSH included, and clears the old symbol, so
                // the new symbol always lands on this cell.
                if (m_TrapElements[iIndex].m_TrapSprite != null)
                {
                    m_TrapElements[iIndex].Recycle();
                }
                if (m_GridElements[iIndex].m_SymbolBoard != null)
                {
                    m_GridElements[iIndex].Clear(true);
                }
                tCache.Add(m_GridElements[iIndex]);
            }
            else
            {
                TDebug.Log("not able to generate symbol at designated index " + iIndex);
                tCache = null;
                TDebug.Error("Error : Generate Element 2");
                return null;
            }
        }

        // Wood boxes, spikes and stones get a flight effect from iTarget to the cell and a
        // first-time tutorial. Unlike other types, they skip the generator effect and pass 1f
        // instead of 0f to the scale tween.
        if (iType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX || iType == TGlobalEnum.NUMBER_TYPE.SPIKE || iType == TGlobalEnum.NUMBER_TYPE.STONE)
        {
            tIsSpecial = true;

            if (iTarget != null)
            {
                // Board-local cell position plus this board's own local position, divided by half
                // of TSystem's target resolution on each axis. Each axis then goes through
                // PlusMinusOneToZeroOne before it is used as the effect end point. For x 270 and a
                // target width of 1080, the division gives 0.5.
                Vector3 pos = tCache[tRandom].m_Position + this.transform.localPosition;
                pos = new Vector3(pos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), pos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0);
                pos.x = TCoreTools.PlusMinusOneToZeroOne(pos.x);
                pos.y = TCoreTools.PlusMinusOneToZeroOne(pos.y);
                TBattleEffectManager.Instance.PlaySymbolEffect(iTarget.GetEffectVP(), pos);
            }
            // The tutorial key is the enum name, such as "SPIKE", and the cell index tells
            // StatusTutorial where to point.
            StatusTutorial("" + iType, tCache[tRandom].m_Index);
        }
        else if (iType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
        {
            StatusTutorial("" + iType, tCache[tRandom].m_Index);
        }
        else if (iType == TGlobalEnum.NUMBER_TYPE.MAX)
        {
            // The integer Random.Range excludes its upper bound, so NUMBER_32 itself is never
            // picked. Any enum value from NUMBER_2 up to the one just before NUMBER_32 can come
            // out.
            iType = (TGlobalEnum.NUMBER_TYPE)UnityEngine.Random.Range((int)TGlobalEnum.NUMBER_TYPE.NUMBER_2, (int)TGlobalEnum.NUMBER_TYPE.NUMBER_32);
        }

        // Each symbol is a fresh clone of m_Element and must be activated, because Awake hides the
        // template.
        GameObject tChildObj = Instantiate(m_Element, Vector3.zero, Quaternion.identity) as GameObject;
        if (tChildObj == null)
        {
            TDebug.Error("Error : Generate Element 3");
            return null;
        }
        tChildObj.gameObject.SetActive(true);
        // The clone's UISprite goes to Initial. If m_SymbolBoard is still null afterwards, the
        // call fails with null.
        tCache[tRandom].Initial(tChildObj.GetComponent<UISprite>());

        if (tCache[tRandom].m_SymbolBoard == null)
        {
            TDebug.Error("Error : Generate Element 4");
            return null;
        }

        // Symbol sprites share the template's parent and sit at the cell's stored position.
        tCache[tRandom].m_SymbolBoard.transform.parent = m_Element.transform.parent;
        tCache[tRandom].m_SymbolBoard.transform.localScale = Vector3.one;
        tCache[tRandom].m_SymbolBoard.transform.localPosition = m_GridPositonArray[tCache[tRandom].m_Index];
        tCache[tRandom].m_SymbolBoard.transform.localRotation = Quaternion.identity;
        tCache[tRandom].m_Category = iCategory;
        // Wood boxes start with three layers.
        if (iType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX)
        {
            tCache[tRandom].LayerCount = 3;
        }

        if (iCategory == TGlobalEnum.SYMBOL_CATEGORY.HEART)
        {
            StatusTutorial("" + TGlobalEnum.SYMBOL_CATEGORY.HEART, tCache[tRandom].m_Index);
        }
        tCache[tRandom].ChangeTo(iType);
        // MakePixelPerfect sizes the sprite for its new type. The scale is then set to zero so the
        // tween grows it back to full size over s_GENERATEBLENDINGTIME.
        tCache[tRandom].m_SymbolBoard.MakePixelPerfect();
        tCache[tRandom].m_SymbolBoard.transform.localScale = Vector3.zero;
        if (tIsSpecial)
        {
            TCoreTools.LocalScaleTo(tCache[tRandom].m_SymbolBoard.transform, Vector3.one, TGlobal.s_GENERATEBLENDINGTIME, Holoville.HOTween.EaseType.EaseOutBack, 1f, 1, true, TEnemyManager.Instance.EndPerforming, null, false, false);
        }
        else
        {
            TCoreTools.LocalScaleTo(tCache[tRandom].m_SymbolBoard.transform, Vector3.one, TGlobal.s_GENERATEBLENDINGTIME, Holoville.HOTween.EaseType.EaseOutBack, 0f, 1, true, TEnemyManager.Instance.EndPerforming, null, false, false);
        }
        // Restarts the finish timer. Update calls MoveFinish on every cell once
        // s_GENERATEBLENDINGTIME plus s_EpsilonTime has passed.
        m_Timer = Time.time;
        m_TimeInterval = TGlobal.s_GENERATEBLENDINGTIME;
        m_IsFinish = false;

        // The generator effect plays at the symbol's local position offset by the board's own
        // local position.
        Vector3 localPos = tCache[tRandom].m_SymbolBoard.transform.localPosition + this.transform.localPosition;
        if (!tIsSpecial)
        {
            TBattle.Instance.PlaySymbolGeneratorEffect(localPos);
        }
        // The cell object is returned; the temporary list is emptied before returning.
        TSymbolElement tResult = tCache[tRandom];
        tCache.Clear();
        tCache = null;
        return tResult;
    }

    /// <summary>
    /// Points the current symbol lines and trap lines at the set for iType. Both change together,
    /// so the two current lists always pair the same cells. MAX matches no case and leaves the
    /// previous choice in place.
    /// </summary>
    public void SetOrderType(ORDER_TYPE iType)
    {
        switch (iType)
        {
            case ORDER_TYPE.TOP:
                m_CurrentOrderList = m_TopOrderList;
                m_CurrentTrapOrderList = m_TopTrapOrderList;
                m_OrderType = ORDER_TYPE.TOP;
                break;

            case ORDER_TYPE.BOTTOM:
                m_CurrentOrderList = m_BottomOrderList;
                m_CurrentTrapOrderList = m_BottomTrapOrderList;
                m_OrderType = ORDER_TYPE.BOTTOM;
                break;

            case ORDER_TYPE.LEFT:
                m_CurrentOrderList = m_LeftOrderList;
                m_CurrentTrapOrderList = m_LeftTrapOrderList;
                m_OrderType = ORDER_TYPE.LEFT;
                break;

            case ORDER_TYPE.RIGHT:
                m_CurrentOrderList = m_RightOrderList;
                m_CurrentTrapOrderList = m_RightTrapOrderList;
                m_OrderType = ORDER_TYPE.RIGHT;
                break;
        }
    }

    /// <summary>
    /// Returns true only when no direction allows a slide or merge. In that case every non-stone
    /// symbol is sent into SymbolSublimate and the overload effect plays. m_SymbolMergeList is
    /// cleared first either way.
    /// </summary>
    public bool IsFull()
    {
        m_SymbolMergeList.Clear();
        if (IsCanMove(ORDER_TYPE.TOP) || IsCanMove(ORDER_TYPE.BOTTOM) || IsCanMove(ORDER_TYPE.LEFT) || IsCanMove(ORDER_TYPE.RIGHT))
        {
            return false;
        }
        // Collected in cell index order, leaving out empty cells and stones.
        List<TSymbolElement> tCheck = new List<TSymbolElement>();
        for (int i = 0; i < m_GridElements.Length; i++)
        {
            if (m_GridElements[i].m_SymbolBoard != null && m_GridElements[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE)
            {
                tCheck.Add(m_GridElements[i]);
            }
        }
        // Row and column come from the symbol's position in tCheck, not from its cell index. With
        // 5 across, the eighth collected symbol (i 7) passes 2 + 1 = 3 twice. Only the last
        // collected symbol gets true.
        for (int i = 0; i < tCheck.Count; i++)
        {
            int row = (i % m_2048RowCount);       //current X index
            int col = i / m_2048RowCount;           //current Y index
            if (i == tCheck.Count - 1)
            {
                tCheck[i].SymbolSublimate(row + col, true, row + col);
            }
            else
            {
                tCheck[i].SymbolSublimate(row + col, false, row + col);
            }
        }
        tCheck = null;

        TBattle.Instance.PlayOverloadEffect();
        return true;
    }

    /// <summary>
    /// Reports whether a swipe toward iType could change anything, judged by symbol types and
    /// statuses only. A symbol may slide into a gap, or the nearest occupied slot behind a symbol
    /// may merge into it. Traps and categories are not looked at, so a true result can still
    /// produce a move with no merge. Returns false for MAX.
    /// </summary>
    public bool IsCanMove(ORDER_TYPE iType)
    {
        List<GridElementOrder> tOrder = null;

        switch (iType)
        {
            case ORDER_TYPE.TOP:
                tOrder = m_TopOrderList;
                break;

            case ORDER_TYPE.BOTTOM:
                tOrder = m_BottomOrderList;
                break;

            case ORDER_TYPE.LEFT:
                tOrder = m_LeftOrderList;
                break;

            case ORDER_TYPE.RIGHT:
                tOrder = m_RightOrderList;
                break;
        }
        if (tOrder == null)
        {
            return false;
        }

        // Each line is checked from slot 0 outward, and the first possible change returns true at
        // once.
        foreach (GridElementOrder tOrderList in tOrder)
        {
            for (int i = 0; i < tOrderList.m_GridElements.Length; i++)
            {
                if (tOrderList.m_GridElements[i].m_SymbolBoard != null)
                {
                    // Stones, and vine, crystallized or frozen symbols, never take a merge, so
                    // they are skipped as targets.
                    if (tOrderList.m_GridElements[i].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                    {
                        Debug.Log("first stone");
                        continue;
                    }

                    if (tOrderList.m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                        tOrderList.m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                        tOrderList.m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                    {
                        continue;
                    }

                    // Only the nearest occupied slot after i counts as a partner; empty slots
                    // between them are passed over.
                    for (int j = i + 1; j < tOrderList.m_GridElements.Length; j++)
                    {
                        if (tOrderList.m_GridElements[j].m_SymbolBoard == null)
                        {
                            continue;
                        }

                        // A stone, or a hot-melt, vine, crystallized or frozen symbol, behind i
                        // blocks everything further back.
                        if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                        {
                            Debug.Log("none stone following stone");
                            break;
                        }

                        if (tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                        {
                            break;
                        }

                        // A spike shatters any non-spike symbol that reaches it, which counts as a
                        // possible move.
                        if (tOrderList.m_GridElements[i].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE && tOrderList.m_GridElements[j].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE)
                        {
                            return true;
                        }

                        // Two equal types below NUMBER_256 can merge. Types from NUMBER_256 upward never
                        // merge with each other.
                        if (tOrderList.m_GridElements[j].m_NumberType == tOrderList.m_GridElements[i].m_NumberType && tOrderList.m_GridElements[j].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256 )
                        {
                            return true;
                        }

                        // UNIVERSAL merges with any type below NUMBER_256, in either order.
                        if ((tOrderList.m_GridElements[i].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL && tOrderList.m_GridElements[j].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
                        || (tOrderList.m_GridElements[i].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256 && tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL))
                        {
                            return true;
                        }
                        break;      //must block because it will search all combination
                    }
                }
                else
                {
                    // Slot i is empty, so a move is possible if any later symbol can slide into
                    // it. Stones, spikes and hot-melt, vine or crystallized symbols cannot slide;
                    // a frozen one can, because FREEZE is not in this list.
                    for (int j = i + 1; j < tOrderList.m_GridElements.Length; j++)
                    {
                        if (tOrderList.m_GridElements[j].m_SymbolBoard == null)
                        {
                            continue;
                        }

                        if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE || tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE)
                        {
                            Debug.Log("empty following stone || spike");
                            break;
                        }

                        if (tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE)
                        {
                            break;
                        }
                        
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Carries out one swipe on the lines chosen by SetOrderType. Each line is walked from slot 0.
    /// An occupied slot j searches behind itself for one symbol that can merge into it. An empty
    /// slot j pulls forward the first movable symbol behind it, then tries to merge the next one
    /// into it. Mists crossed lower a symbol's level, black holes swallow symbols, and spikes
    /// shatter what reaches them. Afterwards the timer restarts and the merge count picks the
    /// sound.
    /// </summary>
    public void MoveElement()
    {
        // Collision counts for frozen symbols and wood boxes are tallied first, on the lines as
        // they stand before anything moves.
        HitSymbolElement();

        int tCount = 0;
        m_IsCombinable = false;
        for (int i = 0; i < m_CurrentOrderList.Count; i++)
        {
            GridElementOrder tOrderList = m_CurrentOrderList[i];
            GridTrapElementOrder tTrapOrderList = m_CurrentTrapOrderList[i];
            // Filled by CheckCombination, and read only after a check that returned true.
            TGlobalEnum.SYMBOL_CATEGORY tFinalCategory = TGlobalEnum.SYMBOL_CATEGORY.NUMBER;    // for firework merge

            bool tIsCombinSymbol = false;
            for (int j = 0; j < tOrderList.m_GridElements.Length; j++)
            {
                if (tOrderList.m_GridElements[j].m_SymbolBoard != null)
                {
                    // A stone never moves; this loop only decides whether it shakes. After the
                    // first gap behind it, a movable symbol one or two slots further back, on a
                    // cell without a bush, black hole or mist, makes the stone shake and play a
                    // sound. The walk then goes on to the next slot.
                    if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                    {
                        Debug.Log("first stone");
                        for (int k = j + 1; k < tOrderList.m_GridElements.Length; k++)
                        {
                            if (tOrderList.m_GridElements[k].m_SymbolBoard == null)
                            {
                                // For a line [stone, empty, 4, ...], the 4 at slot 2 passes the
                                // test and the stone shakes.
                                int tFollowingTwoSymbolPosition = k + 1;
                                // Stops once the position runs past the last slot of the line.
                                if (tFollowingTwoSymbolPosition > tOrderList.m_GridElements.Length - 1)
                                {
                                    break;
                                }
                                else if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard != null &&
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
                                        tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BUSH &&
                                        tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BLACK_HOLE &&
                                        tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.MIST)
                                {
                                    tOrderList.m_GridElements[j].ShakeforHitSymbol();
                                    TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02044.ToString());
                                    break;
                                }
                                else
                                {
                                    // The same test is repeated two slots behind the gap, so a
                                    // symbol further back can still make the stone shake.
                                    tFollowingTwoSymbolPosition = k + 2;
                                    if (tFollowingTwoSymbolPosition > tOrderList.m_GridElements.Length - 1)
                                    {
                                        break;
                                    }
                                    else if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard != null &&
                                            tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
                                            tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
                                            tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
                                            tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
                                            tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
                                            tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BUSH &&
                                            tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BLACK_HOLE &&
                                            tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.MIST)
                                    {
                                        tOrderList.m_GridElements[j].ShakeforHitSymbol();
                                        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02044.ToString());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A symbol directly behind the stone cannot move into it, so the
                                // check ends.
                                break;
                            }
                        }
                        continue;
                    }

                    // Vine, crystallized and frozen symbols stay where they are and take no merge.
                    // A frozen symbol for which HitSymbolElement counted a collision shakes and
                    // loses one removal count.
                    if (tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                                            tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                    {
                        if (tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                        {
                            if (tOrderList.m_GridElements[j].m_CollisionCount > 0)
                            {
                                tOrderList.m_GridElements[j].ShakeforHitSymbol();
                                tOrderList.m_GridElements[j].RemoveStatusNum();
                            }
                        }

                        continue;
                    }

                    // Wood boxes, and symbols already waiting for a performance, neither move nor
                    // take a merge in this pass.
                    if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX)
                    {
                        continue;
                    }

                    if (tOrderList.m_GridElements[j].IsPerformaceRequired())
                    {
                        continue;
                    }

                    // Searches behind occupied slot j for one symbol that could merge into it.
                    for (int k = j + 1; k < tOrderList.m_GridElements.Length; k++)
                    {
                        if (tOrderList.m_GridElements[k].m_SymbolBoard == null)
                        {
                            // An empty slot is passed over, unless it holds a black hole.
                            if (tTrapOrderList.m_TrapElements[k].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE)
                            {
                                // Only holes with two slots behind them are considered, so that
                                // k + 2 stays within the line.
                                if (k + 2 > tOrderList.m_GridElements.Length - 1)
                                {
                                    break;
                                }
                                // Both slots behind the hole must hold movable symbols; otherwise
                                // the search for j ends.
                                int tFollowingTwoSymbolPosition = k + 1;
                                if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard == null ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE)
                                {
                                    break;
                                }
                                tFollowingTwoSymbolPosition = k + 2;
                                if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard == null ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE)
                                {
                                    break;
                                }
                                // When j is a spike, the symbol two slots behind the hole is
                                // shattered against it and cleared. Either way, the search for
                                // slot j ends at the hole.
                                if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE)
                                {
                                    tOrderList.m_GridElements[j].PreparePerformance(tOrderList.m_GridElements[tFollowingTwoSymbolPosition]);
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].Clear(false);
                                    Debug.Log("symbol at " + tFollowingTwoSymbolPosition + " shattered by spike");
                                    break;
                                }
                                break;
                            }
                            continue;
                        }
                        else
                        {
                            // A symbol already waiting for a performance is stepped over, and the
                            // search goes on behind it.
                            if (tOrderList.m_GridElements[k].IsPerformaceRequired())
                            {
                                continue;
                            }
                            if (tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                                tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                                tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE)
                            {
                                break;
                            }

                            // A frozen symbol blocks, except in front of a spike, which still
                            // shatters it.
                            if (tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE &&
                                tOrderList.m_GridElements[j].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE)
                            {
                                break;
                            }

                            // Stones and spikes behind j never merge into j, and they block the
                            // rest of the line.
                            if (tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                            {
                                Debug.Log("none stone following stone");
                                break;
                            }

                            if (tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE)
                            {
                                Debug.Log("none spike following spike");
                                break;
                            }

                            // move process
                            // new combine system
                            m_MistClearList.Clear();
                            // A rune loses one level for each mist it passes, but only while its
                            // level is above NUMBER_2 and at most NUMBER_256. For example, NUMBER_8
                            // over two mists becomes NUMBER_2, with the 4 stop in between.
                            TGlobalEnum.NUMBER_TYPE tDecreaseLevelNum = tOrderList.m_GridElements[k].m_NumberType;
                            // The walk covers only the slots strictly between k and j, because the
                            // moving symbol stops on j's symbol. A bush on the way only plays its
                            // sound.
                            for (int l = k - 1; l > j; l--)
                            {
                                if (tTrapOrderList.m_TrapElements[l].TrapType == TGlobalEnum.TRAP_TYPE.MIST)
                                {
                                    if (tDecreaseLevelNum > TGlobalEnum.NUMBER_TYPE.NUMBER_2 && tDecreaseLevelNum <= TGlobalEnum.NUMBER_TYPE.NUMBER_256)
                                    {
                                        tDecreaseLevelNum = (TGlobalEnum.NUMBER_TYPE)((int)tDecreaseLevelNum - 1);
                                    }

                                    m_MistClearList.Add(l);
                                    TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02054.ToString());
                                    Debug.Log("moving symbol " + tOrderList.m_GridElements[k].m_NumberType + " at " + k + " to mist at " + l +"...downgrade to " + tDecreaseLevelNum);
                                }
                                else if (tTrapOrderList.m_TrapElements[l].TrapType == TGlobalEnum.TRAP_TYPE.BUSH)
                                {
                                    TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02040.ToString());
                                }
                            }
                            // The lowered type is written back before the merge check, so
                            // CheckCombination compares the new level. With no mist crossed, the
                            // type is unchanged.
                            tOrderList.m_GridElements[k].ChangeTo(tDecreaseLevelNum);

                            // Each mist that was crossed is used up.
                            for (int l = 0; l < m_MistClearList.Count; l++)
                            {
                                tTrapOrderList.m_TrapElements[m_MistClearList[l]].Recycle();
                            }

                            // A spike at j shatters the incoming symbol and clears its slot; the
                            // spike keeps its place.
                            if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE)
                            {
                                tOrderList.m_GridElements[j].PreparePerformance(tOrderList.m_GridElements[k]);
                                tOrderList.m_GridElements[k].Clear(false);
                                Debug.Log("symbol at " + k + " shattered by spike");
                                break;
                            }
                            else if (tOrderList.m_GridElements[j].m_NumberType >= TGlobalEnum.NUMBER_TYPE.NUMBER_256 && tOrderList.m_GridElements[j].m_NumberType <= TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
                                tOrderList.m_GridElements[k].m_NumberType >= TGlobalEnum.NUMBER_TYPE.NUMBER_256 && tOrderList.m_GridElements[k].m_NumberType <= TGlobalEnum.NUMBER_TYPE.WOOD_BOX)
                            {
                                // Two types that both lie from NUMBER_256 to WOOD_BOX in enum
                                // order do not merge, so the search stops here.
                                break;
                            }

                            // On success, j takes the merge. k's sprite becomes j's combine label,
                            // j gets the category CheckCombination chose, and k is cleared.
                            // CombineElement receives k's type when j is UNIVERSAL, and j's own
                            // type otherwise; NUMBER_4 merging with NUMBER_4 passes NUMBER_4.
                            tIsCombinSymbol = CheckCombination(tOrderList, j, k, out tFinalCategory);

                            if (tIsCombinSymbol)
                            {
                                tOrderList.m_GridElements[j].m_CombineLabel = tOrderList.m_GridElements[k].m_SymbolBoard;
                                tOrderList.m_GridElements[j].m_Category = tFinalCategory;
                                if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
                                {
                                    tOrderList.m_GridElements[j].CombineElement(tOrderList.m_GridElements[k].m_NumberType);
                                }
                                else
                                {
                                    tOrderList.m_GridElements[j].CombineElement(tOrderList.m_GridElements[j].m_NumberType);
                                }

                                // The merged symbol takes the skill group of the symbol that moved
                                // into it.
                                tOrderList.m_GridElements[j].SetSkillGroupID(tOrderList.m_GridElements[k].m_SkillGroupID);
                                tOrderList.m_GridElements[k].Clear(false);
                                // tCount decides m_IsCombinable and the closing sound.
                                tCount++;
                            }
                            break;      //must block because it will search all combination
                        }
                    }
                }
                else
                {
                    // Slot j is empty: find the first symbol behind it that can move forward,
                    // skipping empty slots and symbols waiting for a performance.
                    for (int k = j + 1; k < tOrderList.m_GridElements.Length; k++)
                    {
                        if (tOrderList.m_GridElements[k].m_SymbolBoard == null)
                        {
                            continue;
                        }

                        if (tOrderList.m_GridElements[k].IsPerformaceRequired())
                        {
                            continue;
                        }

                        // Stones, spikes and hot-melt, vine or crystallized symbols block. A
                        // frozen symbol can still slide into the gap.
                        if (tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                        {
                            Debug.Log("empty following stone");
                            break;
                        }

                        if (tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE)
                        {
                            Debug.Log("empty following spike");
                            break;
                        }

                        if (tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                            tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                            tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE)
                        {
                            break;
                        }

                        // move process
                        // new combine system
                        int tFollowingSymbolPosition = k - 1;
                        // Set when a black hole lies on the way from k to j, or on j itself;
                        // tFollowingSymbolPosition then holds that hole's slot.
                        bool tIsHoleStop = false;
                        m_MistClearList.Clear();
                        TGlobalEnum.NUMBER_TYPE tDecreaseLevelNum = tOrderList.m_GridElements[k].m_NumberType;
                        // This walk includes j, because the symbol would land there, so a hole or
                        // mist on the destination counts too. It runs from k toward j, so the hole
                        // nearest k stops it and only mists between k and that hole are counted.
                        // For [empty, mist, empty, 8], the mist at slot 1 lowers the 8 by one
                        // level.
                        for (tFollowingSymbolPosition = k - 1; tFollowingSymbolPosition >= j; tFollowingSymbolPosition--)
                        {
                            if (tTrapOrderList.m_TrapElements[tFollowingSymbolPosition].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE)
                            {
                                Debug.Log("moving symbol " + tOrderList.m_GridElements[k].m_NumberType + " at " + k + " to black hole at " + tFollowingSymbolPosition);
                                tIsHoleStop = true;
                                break;
                            }
                            else if (tTrapOrderList.m_TrapElements[tFollowingSymbolPosition].TrapType == TGlobalEnum.TRAP_TYPE.MIST)
                            {
                                if (tDecreaseLevelNum > TGlobalEnum.NUMBER_TYPE.NUMBER_2 && tDecreaseLevelNum <= TGlobalEnum.NUMBER_TYPE.NUMBER_256)
                                {
                                    tDecreaseLevelNum = (TGlobalEnum.NUMBER_TYPE)((int)tDecreaseLevelNum - 1);
                                }
                                m_MistClearList.Add(tFollowingSymbolPosition);
                                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02054.ToString());
                                Debug.Log("moving symbol " + tOrderList.m_GridElements[k].m_NumberType + " at " + k + " to mist at " + tFollowingSymbolPosition + "...downgrade to " + tDecreaseLevelNum);
                            }
                            else if (tTrapOrderList.m_TrapElements[tFollowingSymbolPosition].TrapType == TGlobalEnum.TRAP_TYPE.BUSH)
                            {
                                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02040.ToString());
                            }
                        }
                        // Applied even when a hole stops the symbol, so it enters the hole at the
                        // lowered level.
                        tOrderList.m_GridElements[k].ChangeTo(tDecreaseLevelNum);

                        for (int l = 0; l < m_MistClearList.Count; l++)
                        {
                            tTrapOrderList.m_TrapElements[m_MistClearList[l]].Recycle();
                        }

                        // The symbol falls into the hole instead of reaching j. The hole's cell
                        // prepares a performance with the symbol and its trap, and slot k is
                        // cleared. The code then looks at the one or two symbols that were behind
                        // it.
                        if (tIsHoleStop)
                        {
                            tOrderList.m_GridElements[tFollowingSymbolPosition].PreparePerformance(tOrderList.m_GridElements[k], tTrapOrderList.m_TrapElements[tFollowingSymbolPosition]);
                            tOrderList.m_GridElements[k].Clear(false);

                            int tFollowingTwoSymbolPosition = k + 1;
                            // tMoveComponent stays true unless the symbol right behind k is
                            // movable. It decides which move performance the check on slot k + 2
                            // prepares.
                            bool tMoveComponent = true;
                            bool tIsBlackHolePerform  = false;
                            // Stops once the position runs past the last slot of the line.
                            if (tFollowingTwoSymbolPosition > tOrderList.m_GridElements.Length - 1)
                            {
                                break;
                            }
                            // Slot k + 1 holds a movable symbol on a cell with no bush, hole or
                            // mist.
                            if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard != null &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BUSH &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BLACK_HOLE &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.MIST)
                            {
                                tMoveComponent = false;
                                // Symbol can be performed, cause of black hole
                                if (!tOrderList.m_GridElements[j].IsPerformaceRequired() && tTrapOrderList.m_TrapElements[j].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE)
                                {
                                    // When slot j itself is a black hole and is not already busy,
                                    // the follower falls into it, its slot is cleared, and the
                                    // search for j ends.
                                    tOrderList.m_GridElements[j].PreparePerformance(tOrderList.m_GridElements[tFollowingTwoSymbolPosition], tTrapOrderList.m_TrapElements[j]);
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].Clear(false);
                                    break;
                                }
                                // use for firework
                                else
                                {
                                    // Only a follower at slot 3 is tested against slot 0 for a
                                    // combination, and freezing on either cancels it. The result
                                    // picks which PrepareMovePerformance overload runs; both are
                                    // passed the cell right after the hole and slot j.
                                    if (tFollowingTwoSymbolPosition == 3)
                                    {
                                        tIsBlackHolePerform = CheckCombination(tOrderList, 0, tFollowingTwoSymbolPosition, out tFinalCategory);

                                        if (tOrderList.m_GridElements[0].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                                            tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                                        {
                                            tIsBlackHolePerform = false;
                                        }
                                    }

                                    if (tIsBlackHolePerform)
                                    {
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].PrepareMovePerformance(tOrderList.m_GridElements[tFollowingSymbolPosition + 1], tOrderList.m_GridElements[j], tOrderList.m_GridElements[0], tFinalCategory);
                                    }
                                    else
                                    {
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].PrepareMovePerformance(tOrderList.m_GridElements[tFollowingSymbolPosition + 1], tOrderList.m_GridElements[j]);
                                    }
                                }
                            }

                            // Next, the slot two behind k. Past the end of the line, the search
                            // for j stops.
                            tFollowingTwoSymbolPosition = k + 2;
                            if (tFollowingTwoSymbolPosition > tOrderList.m_GridElements.Length - 1)
                            {
                                break;
                            }
                            // When slot k + 1 is a black hole and k + 2 holds a movable symbol on
                            // a plain cell, that symbol falls into the hole and the search for j
                            // ends.
                            if (tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition - 1].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard != null &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BUSH &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BLACK_HOLE &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.MIST)
                            {
                                tOrderList.m_GridElements[tFollowingTwoSymbolPosition - 1].PreparePerformance(tOrderList.m_GridElements[tFollowingTwoSymbolPosition], tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition - 1]);
                                tOrderList.m_GridElements[tFollowingTwoSymbolPosition].Clear(false);
                                break;
                            }
                            // Otherwise a movable symbol at k + 2 gets a move performance. If
                            // nothing movable was at k + 1, it is passed slot k and slot j. If
                            // something was, a combination check against k + 1, cancelled by
                            // freezing on either, picks the overload.
                            if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolBoard != null &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
                               tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BUSH &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.BLACK_HOLE &&
                               tTrapOrderList.m_TrapElements[tFollowingTwoSymbolPosition].TrapType != TGlobalEnum.TRAP_TYPE.MIST)
                            {
                                if (tMoveComponent)
                                {
                                    tOrderList.m_GridElements[tFollowingTwoSymbolPosition].PrepareMovePerformance(tOrderList.m_GridElements[k], tOrderList.m_GridElements[j]);
                                }
                                else
                                {
                                    tIsBlackHolePerform = CheckCombination(tOrderList, tFollowingTwoSymbolPosition - 1, tFollowingTwoSymbolPosition, out tFinalCategory);

                                    if (tOrderList.m_GridElements[tFollowingTwoSymbolPosition - 1].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                                    {
                                        tIsBlackHolePerform = false;
                                    }

                                    if (tIsBlackHolePerform)
                                    {
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].PrepareMovePerformance(tOrderList.m_GridElements[k + 1], tOrderList.m_GridElements[k], tOrderList.m_GridElements[0], tFinalCategory);
                                    }
                                    else
                                    {
                                        tOrderList.m_GridElements[tFollowingTwoSymbolPosition].PrepareMovePerformance(tOrderList.m_GridElements[k + 1], tOrderList.m_GridElements[k]);
                                    }
                                }
                                break;
                            }
                        }
                        // Plain slide: j copies k's symbol, k is cleared, and j animates the move.
                        tOrderList.m_GridElements[j].Clone(tOrderList.m_GridElements[k]);
                        tOrderList.m_GridElements[k].Clear(false);
                        tOrderList.m_GridElements[j].MoveElement();

                        if (tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX)
                        {
                            Debug.LogError("box move from " + k + " to " + j);
                        }
                        else
                        {
                            //for Freeze status processing
                            if (tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                            {
                                // A frozen symbol that slid calls RemoveStatusNum once, and again
                                // if m_CollisionCount is still above zero. It never takes a merge
                                // in the same swipe, because the search for j ends here.
                                if (tOrderList.m_GridElements[j].m_CollisionCount > 0)
                                {
                                    tOrderList.m_GridElements[j].ShakeforHitSymbol();
                                    tOrderList.m_GridElements[j].RemoveStatusNum();
                                    if (tOrderList.m_GridElements[j].m_CollisionCount > 0)
                                    {
                                        tOrderList.m_GridElements[j].RemoveStatusNum();
                                    }
                                }
                                break;
                            }
                            // for combine process only
                            for (int l = k + 1; l < tOrderList.m_GridElements.Length; l++)
                            {
                                // Looks behind k for the next symbol that can merge into the one
                                // that just arrived at j. Here a frozen symbol blocks as well.
                                if (tOrderList.m_GridElements[l].m_SymbolBoard == null)
                                {
                                    continue;
                                }

                                if (tOrderList.m_GridElements[l].IsPerformaceRequired())
                                {
                                    continue;
                                }

                                if (tOrderList.m_GridElements[l].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                                {
                                    Debug.Log("empty following rune and following stone");
                                    break;
                                }

                                if (tOrderList.m_GridElements[l].m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE)
                                {
                                    Debug.Log("empty following rune and following spike");
                                    break;
                                }

                                if (tOrderList.m_GridElements[l].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                                    tOrderList.m_GridElements[l].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                                    tOrderList.m_GridElements[l].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                                    tOrderList.m_GridElements[l].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
                                {
                                    break;
                                }

                                // The walk from l toward j excludes j, because this symbol stops
                                // on the one now at j.
                                tFollowingSymbolPosition = l-1;
                                // new combine system
                                m_MistClearList.Clear();
                                tDecreaseLevelNum = tOrderList.m_GridElements[l].m_NumberType;
                                for (tFollowingSymbolPosition = l - 1; tFollowingSymbolPosition > j; tFollowingSymbolPosition--)
                                {
                                    if (tTrapOrderList.m_TrapElements[tFollowingSymbolPosition].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE)
                                    {
                                        Debug.Log("moving symbol " + tOrderList.m_GridElements[l].m_NumberType + " at " + l + " to black hole at " + tFollowingSymbolPosition);
                                        tIsHoleStop = true;
                                        break;
                                    }
                                    else if (tTrapOrderList.m_TrapElements[tFollowingSymbolPosition].TrapType == TGlobalEnum.TRAP_TYPE.MIST)
                                    {
                                        if (tDecreaseLevelNum > TGlobalEnum.NUMBER_TYPE.NUMBER_2 && tDecreaseLevelNum <= TGlobalEnum.NUMBER_TYPE.NUMBER_256)
                                        {
                                            tDecreaseLevelNum = (TGlobalEnum.NUMBER_TYPE)((int)tDecreaseLevelNum - 1);
                                        }

                                        m_MistClearList.Add(tFollowingSymbolPosition);
                                        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02054.ToString());
                                        Debug.Log("moving symbol " + tOrderList.m_GridElements[l].m_NumberType + " at " + l + " to mist at " + tFollowingSymbolPosition + "...downgrade to " + tDecreaseLevelNum);
                                    }
                                    else if (tTrapOrderList.m_TrapElements[tFollowingSymbolPosition].TrapType == TGlobalEnum.TRAP_TYPE.BUSH)
                                    {
                                        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02040.ToString());
                                    }
                                }

                                if (tIsHoleStop)
                                {
                                    // A hole between l and j swallows l's symbol, and nothing
                                    // merges into j.
                                    tOrderList.m_GridElements[tFollowingSymbolPosition].PreparePerformance(tOrderList.m_GridElements[l], tTrapOrderList.m_TrapElements[tFollowingSymbolPosition]);
                                    tOrderList.m_GridElements[l].Clear(false);
                                    break;
                                }

                                // The lowered level and the mist recycling apply only when no hole
                                // stopped the symbol.
                                tOrderList.m_GridElements[l].ChangeTo(tDecreaseLevelNum);

                                for (int p = 0; p < m_MistClearList.Count; p++)
                                {
                                    tTrapOrderList.m_TrapElements[m_MistClearList[p]].Recycle();
                                }
                                

                                // Same no-merge rule as above for pairs between NUMBER_256 and WOOD_BOX.
                                if (tOrderList.m_GridElements[j].m_NumberType >= TGlobalEnum.NUMBER_TYPE.NUMBER_256 && tOrderList.m_GridElements[j].m_NumberType <= TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
                                    tOrderList.m_GridElements[l].m_NumberType >= TGlobalEnum.NUMBER_TYPE.NUMBER_256 && tOrderList.m_GridElements[l].m_NumberType <= TGlobalEnum.NUMBER_TYPE.WOOD_BOX)
                                {
                                    break;
                                }

                                // Same merge handling as for an occupied slot j, with l as the
                                // partner.
                                tIsCombinSymbol = CheckCombination(tOrderList, j, l, out tFinalCategory);

                                if (tIsCombinSymbol)
                                {
                                    tOrderList.m_GridElements[j].m_CombineLabel = tOrderList.m_GridElements[l].m_SymbolBoard;
                                    tOrderList.m_GridElements[j].m_Category = tFinalCategory;
                                    if (tOrderList.m_GridElements[j].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
                                    {
                                        tOrderList.m_GridElements[j].CombineElement(tOrderList.m_GridElements[l].m_NumberType);
                                    }
                                    else
                                    {
                                        tOrderList.m_GridElements[j].CombineElement(tOrderList.m_GridElements[j].m_NumberType);
                                    }
                                    tOrderList.m_GridElements[j].SetSkillGroupID(tOrderList.m_GridElements[l].m_SkillGroupID);
                                    tOrderList.m_GridElements[l].Clear(false);
                                    tCount++;

                                }
                                break;      //must block because it will search all combination
                            }
                            break;      //must block because it will search all combination
                        }

                    }
                }
            }
        }

        // Restarts the finish timer with s_MOVEBLENDINGTIME; Update calls MoveFinish on every cell
        // after it runs out.
        m_Timer = Time.time;
        m_TimeInterval = TGlobal.s_MOVEBLENDINGTIME;
        m_IsFinish = false;
        
        if (tCount <= 0)
        {
            // No merge at all runs a skill-switch check with SWITCH_NONE_COMBO and plays one
            // sound. Any merge sets m_IsCombinable and plays a different sound.
            TBattle.Instance.CheckSkillSwitch(TGlobalEnum.TIME_MODE.SWITCH_CONDITION, TGlobalEnum.TIME_PARAMETER.SWITCH_NONE_COMBO);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02036.ToString());
        }
        else
        {
            m_IsCombinable = true;
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02002.ToString());
        }
        // Outside NORMAL compete mode, every call adds one to the round count, whether or not
        // anything moved.
        if (TGlobal.s_CompeteModeType != TGlobalEnum.COMPETE_MODE_TYPE.NORMAL)
        {
            TGlobal.s_Compete_Round += 1;
        }
    }

    /// <summary>
    /// Marks every rune worth iSymbol for member iMemberType. Returns whether any rune was marked.
    /// Types above NUMBER_256, empty cells, treasure boxes and hot-melt, crystallized or frozen runes
    /// are never marked.
    /// </summary>
    public bool SymbolSublimate(int iSymbol, TGlobalEnum.MEMBER_TYPE iMemberType)
    {
        // Becomes true at the first matching cell and stays true for the rest of the scan.
        bool tCheckHighLight = false;
        for (int i = 0; i < m_TotalGridCount; i++)
        {
            if (m_GridElements[i].m_NumberType > (TGlobalEnum.NUMBER_TYPE.NUMBER_256))
            {
                continue;
            }
            if (m_GridElements[i].m_SymbolBoard == null)
            {
                continue;
            }
            if (m_GridElements[i].m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX)
            {
                continue;
            }
            if (m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
            {
                continue;
            }
            // iSymbol is compared with the s_NumberArray entry for the cell's type, not with the
            // enum value. Each matching call appends the member again, so one cell can hold
            // several members; Update clears these lists.
            if (TGlobal.s_NumberArray[(int)m_GridElements[i].m_NumberType] == iSymbol)
            {
                m_GridElements[i].m_SublimateList.Add(iMemberType);
                tCheckHighLight = true;
            }
        }

        return tCheckHighLight;
    }

    /// <summary>
    /// Clears both rune flags on every battle member and the highlight on every cell with type up
    /// to NUMBER_256. It then highlights each cell whose s_NumberArray value equals Rune1 or Rune2
    /// of a member whose m_ColdDownValue is exactly 1, and sets that member's matching flag. A cell
    /// matching several members or both runes is marked once per match.
    /// </summary>
    public void ReadyAttack()
    {
        // Fetched once and reused by both member loops; MAX is skipped each time.
        Array tArray = Enum.GetValues(typeof(TGlobalEnum.MEMBER_TYPE));

        foreach (TGlobalEnum.MEMBER_TYPE i in tArray)
        {
            if (i == TGlobalEnum.MEMBER_TYPE.MAX)
            {
                continue;
            }
            // Only members that are TBattleMember get their flags reset.
            TBattleRoleBase tRole = TBattle.Instance.GetMember(i);
            if (tRole != null)
            {

                TBattleMember tMember = tRole as TBattleMember;
                if (tMember == null)
                {
                    continue;
                }
                // Resets both rune flags, one call for each.
                tMember.ReadyAttack(true, false);
                tMember.ReadyAttack(false, false);
            }
        }

        for (int j = 0; j < m_TotalGridCount; j++)
        {
            if (m_GridElements[j].m_NumberType > (TGlobalEnum.NUMBER_TYPE.NUMBER_256))
            {
                continue;
            }
            if (m_GridElements[j].m_SymbolBoard == null)
            {
                continue;
            }

            m_GridElements[j].ReadyAttack(false);

            foreach (TGlobalEnum.MEMBER_TYPE i in tArray)
            {
                if (i == TGlobalEnum.MEMBER_TYPE.MAX)
                {
                    continue;
                }

                TBattleRoleBase tRole = TBattle.Instance.GetMember(i);
                if (tRole != null && tRole.BattleRoleData != null)
                {
                    // Members whose m_ColdDownValue is anything other than 1 highlight nothing.
                    if(tRole.BattleRoleData.m_ColdDownValue != 1)
                    {
                        continue;
                    }
                    TBattleMember tMember = tRole as TBattleMember;
                    if (tMember == null)
                    {
                        continue;
                    }

                    // Rune1 and Rune2 are compared with the table value for the cell's type.
                    if (tRole.RoleData.Rune1 == TGlobal.s_NumberArray[(int)m_GridElements[j].m_NumberType])
                    {
                        m_GridElements[j].ReadyAttack(true);
                        tMember.ReadyAttack(true, true);
                    }
                    if (tRole.RoleData.Rune2 == TGlobal.s_NumberArray[(int)m_GridElements[j].m_NumberType])
                    {
                        m_GridElements[j].ReadyAttack(true);
                        tMember.ReadyAttack(false, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finishes the running animation once its time is up. While s_IsAttackGrayChange is set, it
    /// also recolors the dark widgets every frame.
    /// </summary>
    protected void Update()
    {
        // With m_Timer at float.MaxValue the difference is hugely negative, so this stays false
        // until a method restarts the timer.
        if (Time.time - m_Timer >= m_TimeInterval + TGlobal.s_EpsilonTime)
        {
            if (!m_IsFinish)
            {
                m_IsFinish = true;

                bool tPerformance = false;
                for (int i = 0; i < m_TotalGridCount; i++)
                {
                    // Every cell gets MoveFinish and loses its sublimate list.
                    // s_IsPerformanceRequired becomes true if any cell still awaits a performance.
                    m_GridElements[i].MoveFinish();
                    m_GridElements[i].m_SublimateList.Clear();
                    if (m_GridElements[i].IsPerformaceRequired())
                    {
                        tPerformance = true;
                    }
                }
                TBattleParameter.s_IsPerformanceRequired = tPerformance;
                // Disarms the check above until the next timer restart.
                m_Timer = float.MaxValue;
            }
        }

        if (TBattleParameter.s_IsAttackGrayChange)
        {
            // The list comes from PrepareDarkList, and colors are reapplied on every frame while
            // the flag holds.
            foreach (UIWidget tSprite in m_DarkSpriteList)
            {
                tSprite.color = TBattle.Instance.DarkColor;
            }
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Rebuilds the dark widget list from this board's whole hierarchy.
    /// </summary>
    public void PrepareDarkList()
    {
        m_DarkSpriteList.Clear();
        SetDarkSprite(this.transform);
    }

    /// <summary>
    /// Offset of cell (iX, iY), at one cell size plus one interval per step. Unlike the layout in
    /// Awake, Y grows upward here. With size 68 and interval 10, (2, 1) gives (156, 78).
    /// </summary>
    protected Vector3 GetGridPosition(int iX, int iY)
    {
        Vector3 tPos = new Vector3(iX * m_GridSize + iX * m_GridInterval, iY * m_GridSize + iY * m_GridInterval, 0);
        return tPos;
    }

    /// <summary>
    /// Fits square cells into the square board and places cell 0 so the grid is centered on the
    /// parent's origin. Nothing happens without m_Grid.
    /// </summary>
    protected void UpdateFirstGrid()
    {
        if (m_Grid == null)
        {
            return;
        }

        // Each axis removes one interval per gap, both edges included, and divides the rest among
        // the cells; the smaller result wins. With board 400, interval 10, 5 across and 4 down:
        // (400 - 60) / 5 = 68 and (400 - 50) / 4 = 87.5, so the size is 68.
        float tSize = m_BoardSize - ((m_2048RowCount + 1) * (m_GridInterval));
        tSize /= m_2048RowCount;

        float tSize2 = m_BoardSize - ((m_2048ColumnCount + 1) * (m_GridInterval));
        tSize2 /= m_2048ColumnCount;

        m_GridSize = tSize;
        if (m_GridSize > tSize2)
        {
            m_GridSize = tSize2;
        }

        // Half the grid's span in cells: 2 across and 1.5 down for 5 by 4. Cell 0 goes to (-(2 *
        // 68 + 2 * 10), 1.5 * 68 + 1.5 * 10) = (-156, 117), which puts the last column at +156.
        float tOffsetX = (m_2048RowCount) * 0.5f - 0.5f;
        float tOffsetY = (m_2048ColumnCount) * 0.5f - 0.5f;

        m_Grid.transform.localPosition = new Vector3(-(tOffsetX * m_GridSize) - (m_GridInterval * tOffsetX), (tOffsetY * m_GridSize) + (m_GridInterval * tOffsetY), 0);
    }

    /// <summary>
    /// Press callback in the NGUI style: true when a press begins, false when it ends. On release,
    /// the drag is sorted into one of four directions and stored in e_InputDir.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (isPress)
        {
            m_TouchPosition = Input.mousePosition;
        }
        else
        {
            // The difference is start minus end, so the signs are reversed: a drag to the right
            // gives a negative X.
            Vector3 tDistance = m_TouchPosition - Input.mousePosition;
            // A drag below the threshold on both axes is ignored and leaves e_InputDir unchanged.
            if (tDistance.x < m_ShortestDistanceSwiped
                && tDistance.x > -m_ShortestDistanceSwiped
                && tDistance.y < m_ShortestDistanceSwiped
                && tDistance.y > -m_ShortestDistanceSwiped)
            {
                return;
            }

            tDistance.Normalize();
            // After normalizing, a direction wins when its dot product passes 0.707 in magnitude,
            // and X is tested before Y. A drag from (100, 100) to (400, 150) gives (-300, -50),
            // about (-0.986, -0.164) once normalized, so tDotX is below -0.707 and the result is
            // RIGHT.
            float tDotX = Vector2.Dot(tDistance, Vector2.right);
            float tDotY = Vector2.Dot(tDistance, Vector2.up);
            if (tDotX < -0.707f)
            {
                e_InputDir = INPUTDIR_TYPE.RIGHT;
                return;
            }
            else if (tDotX > 0.707f)
            {
                e_InputDir = INPUTDIR_TYPE.LEFT;
                return;
            }
            else if (tDotY < -0.707f)
            {
                // Unity screen Y grows upward, so an upward drag gives a negative Y and becomes
                // TOP.
                e_InputDir = INPUTDIR_TYPE.TOP;
                return;
            }
            else if (tDotY > 0.707f)
            {
                e_InputDir = INPUTDIR_TYPE.DOWN;
                return;
            }
            else
            {
                e_InputDir = INPUTDIR_TYPE.NONE;
            }
        }
    }

    /// <summary>
    /// Starts a sublimate round by resetting the combo count and round state. It then lists, in
    /// cell index order, every occupied cell that SymbolSublimate marked for at least one member,
    /// skipping type MAX, hot-melt, crystallized, frozen and treasure-box cells. Returns whether
    /// any cell was listed.
    /// </summary>
    public bool SymbolReady()
    {
        TBattleParameter.s_ComboCount = 0;
        m_IsSymbolSublimateFinish = false;
        m_SymbolSublimateOrder = 0;
        m_SymbolSublimateList.Clear();

        for (int i = 0; i < m_TotalGridCount; i++)
        {
            // Type MAX is skipped even when a sprite is present.
            if (m_GridElements[i].m_NumberType == TGlobalEnum.NUMBER_TYPE.MAX)
            {
                continue;
            }
            if (m_GridElements[i].m_SymbolBoard == null)
            {
                continue;
            }

            if (m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE)
            {
                continue;
            }

            if (m_GridElements[i].m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX)
            {
                continue;
            }

            if (m_GridElements[i].m_SublimateList.Count == 0)
            {
                continue;
            }
            m_SymbolSublimateList.Add(m_GridElements[i]);
        }

        if (m_SymbolSublimateList.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Works over two calls per round after SymbolReady. The first call handles every listed symbol
    /// at once and sets m_SymbolSublimateOrder to the list size. The second call then takes the
    /// finishing branch, running POST_SUBLIMATE passives and the combo power total. With an empty
    /// list, the first call already finishes.
    /// </summary>
    public void SymbolAttackStart()
    {
        if (m_SymbolSublimateOrder >= m_SymbolSublimateList.Count)
        {
            // The round is over: set the finish flag, then run the post-sublimate passives and add
            // up combo power.
            m_IsSymbolSublimateFinish = true;
            TBattle.Instance.RunAllPassive(TGlobalEnum.PASSIVE_RUN_TYPE.POST_SUBLIMATE);
            TBattle.Instance.TotalComboPowerPlus();
        }
        else
        {
            // The combo count equals the number of listed symbols. Only the last symbol in the
            // list rotates with true.
            TBattleParameter.s_ComboCount = m_SymbolSublimateList.Count;
            m_SymbolSublimateOrder = m_SymbolSublimateList.Count;

            // Attack focus and the attack-up assist start once per round, before any power is
            // added.
            if (TBattle.Instance.IsRoleAttackTransferSkillAvailable(TGlobalEnum.ATTACK_DAMAGE_TRANSFORM.ATTACK_FOCUS))
            {
                TTransferParameter.Instance.MemberAttackFocusStart();
            }

            if (TBattleAssistBuff.Instance.AssistTypeCheck(TBattleAssistBuff.ASSIS_TYPE.AttackUp))
            {
                TBattleAssistBuff.Instance.RunAssistAttackUp();
            }

            for (int i = 0; i < m_SymbolSublimateList.Count; i++)
            {
                TSymbolElement tSymbol = m_SymbolSublimateList[i];
                if (i == TBattleParameter.s_ComboCount - 1)
                {
                    tSymbol.RotateSymbol(true);
                }
                else
                {
                    tSymbol.RotateSymbol(false);
                }

                // A vine symbol with removal counts left loses one each time it is sublimated.
                if (tSymbol.m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE && tSymbol.m_RemoveStatusNum > 0)
                {
                    tSymbol.RemoveStatusNum();
                }

                // Each member that marked this symbol gains from it once: SURMOUNT mode counts a
                // combo, and other modes add the symbol's table value as power.
                foreach (TGlobalEnum.MEMBER_TYPE tMemberType in tSymbol.m_SublimateList)
                {
                    if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
                    {
                        TBattle.Instance.ComboCalculate(tMemberType);
                    }
                    else
                    {
                        TBattle.Instance.PowerPlus(tMemberType, TGlobal.s_NumberArray[(int)tSymbol.m_NumberType]);
                    }
                }
            }

            TDigitComboEffect.Instance.ComboStartSpeedUp();

            // In SURMOUNT mode, power is paid out afterwards. The largest m_Combo among members
            // with IsSymbolSublimate1 set fixes the number of rounds; those combos reset to 0, and
            // the other members reset their attack status.
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.SURMOUNT)
            {
                int tMaxCombo = 0;
                foreach (TBattleMember tMember in TBattle.Instance.m_BattleMember)
                {
                    if (tMember.BattleRoleData == null)
                    {
                        continue;
                    }

                    if (tMember.IsSymbolSublimate1)
                    {
                        if (tMember.BattleRoleData.m_Combo > tMaxCombo)
                        {
                            tMaxCombo = tMember.BattleRoleData.m_Combo;
                        }
                        tMember.BattleRoleData.m_Combo = 0;
                    }
                    else
                    {
                        tMember.ResetAttckStatus();
                    }
                }

                // Each round gives every member with role data one PowerPlus of its e_Symbol. With
                // combos of 3 and 5, five rounds run.
                for (int i = 0; i < tMaxCombo; i++)
                {
                    foreach (TBattleMember tMember in TBattle.Instance.m_BattleMember)
                    {
                        if (tMember.BattleRoleData != null)
                        {
                            TBattle.Instance.PowerPlus(tMember.e_Member, (int)tMember.BattleRoleData.e_Symbol);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds every cell whose type equals TGlobal.MAXSYMBOL, shakes each and hands it to TBattle,
    /// then starts a single supreme action. s_IsSupremeSymbolClear ends true only when none was
    /// found.
    /// </summary>
    public void SupremeSymbolStart()
    {
        List<TSymbolElement> tSupremeList = new List<TSymbolElement>();
        TBattleParameter.s_IsSupremeSymbolClear = true;
        // Matches on type alone, whatever the cell's sprite.
        foreach (TSymbolElement tSymbolElement in m_GridElements)
        {
            if (tSymbolElement.m_NumberType == TGlobal.MAXSYMBOL)
            {
                tSupremeList.Add(tSymbolElement);
            }
        }

        if (tSupremeList.Count > 0)
        {
            TBattleParameter.s_IsSupremeSymbolClear = false;
            for (int i = 0; i < tSupremeList.Count; i++)
            {
                tSupremeList[i].ShakeForSupremeSymbol();
                TBattle.Instance.AddSupremeSymbol(tSupremeList[i]);
            }
            TBattle.Instance.SupremeSymbolAction();
        }
    }

    /// <summary>
    /// Changes a cell's type in place; an index outside the board is ignored.
    /// </summary>
    public void SetSymbol(int iIndex, TGlobalEnum.NUMBER_TYPE iNumber)
    {
        if (iIndex < 0 || iIndex >= m_GridElements.Length)
        {
            return;
        }
        m_GridElements[iIndex].ChangeTo(iNumber);
    }

    /// <summary>
    /// No bounds check: an index outside 0 to TotalGridCount - 1 throws.
    /// </summary>
    public TSymbolElement GetSymbol(int iIndex)
    {
        return m_GridElements[iIndex];
    }

    /// <summary>
    /// Counts cells by type alone, whatever their sprite. Passing MAX gives the same count as
    /// GetEmptySymbolCount.
    /// </summary>
    public int GetSymbolCount(TGlobalEnum.NUMBER_TYPE iNumber)
    {
        int tCount = 0;
        foreach (TSymbolElement tSymbolElement in m_GridElements)
        {
            if (tSymbolElement.m_NumberType == iNumber)
            {
                tCount++;
            }
        }
        return tCount;
    }

    /// <summary>
    /// Counts every cell whose type is not MAX, stones, boxes and other obstacles included.
    /// </summary>
    public int GetSymbolCount()
    {
        int tCount = 0;
        foreach (TSymbolElement tSymbolElement in m_GridElements)
        {
            if (tSymbolElement.m_NumberType != TGlobalEnum.NUMBER_TYPE.MAX)
            {
                tCount++;
            }
        }
        return tCount;
    }

    /// <summary>
    /// Adds the s_NumberArray entry for every cell whose type is not MAX, obstacles included.
    /// </summary>
    public int GetSymbolTotalValue()
    {
        int tTotal = 0;
        foreach (TSymbolElement tSymbolElement in m_GridElements)
        {
            if (tSymbolElement.m_NumberType != TGlobalEnum.NUMBER_TYPE.MAX)
            {
                tTotal += TGlobal.s_NumberArray[(int)tSymbolElement.m_NumberType];
            }
        }
        return tTotal;
    }

    /// <summary>
    /// Counts cells whose type is MAX.
    /// </summary>
    public int GetEmptySymbolCount()
    {
        int tCount = 0;
        foreach (TSymbolElement tSymbolElement in m_GridElements)
        {
            if (tSymbolElement.m_NumberType == TGlobalEnum.NUMBER_TYPE.MAX)
            {
                tCount++;
            }
        }
        return tCount;
    }

    /// <summary>
    /// No bounds check, as with GetSymbol.
    /// </summary>
    public TTrapElement GetTrap(int iIndex)
    {
        return m_TrapElements[iIndex];
    }
    #endregion

    #region Sort & Shuffle
    /// <summary>
    /// Begins a board sort. It snapshots each cell's type and status and starts the sublimate
    /// animation on every symbol that is free to move. It then rearranges the type snapshot so
    /// that, among the cells taking part, higher enum values come first and cells with MAX come
    /// last. SortEnd later rebuilds the board from this snapshot.
    /// </summary>
    public void SortStart()
    {
        TBattleParameter.s_IsSortBoard = true;
        m_SymbolSortList.Clear();
        m_SortHeartIndex = 0;

        for (int i = 0; i < m_TotalGridCount; i++)
        {
            // Empty cells keep MAX in both arrays.
            m_SortGridElements[i] = TGlobalEnum.NUMBER_TYPE.MAX;
            m_SortSymbolStatus[i] = TGlobalEnum.SYMBOL_STATUS_TYPE.MAX;
            TSymbolElement tSymbol = m_GridElements[i];
            if (tSymbol.m_SymbolBoard == null)
            {
                continue;
            }
            if (tSymbol.m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART)
            {
                // If several hearts exist, the last one found wins.
                m_SortHeartIndex = i;
            }
            m_SymbolSortList.Add(tSymbol);
            m_SortGridElements[i] = tSymbol.m_NumberType;
            m_SortSymbolStatus[i] = tSymbol.m_SymbolStatusType;
        }

        for (int i = 0; i < m_SymbolSortList.Count; i++)
        {
            int tIndex = m_SymbolSortList[i].m_Index;
            // Fixed symbols do not sublimate: stones, wood boxes, spikes, totems, and any symbol
            // with one of the listed statuses. The last listed symbol gets FinalGgidIsStuatSort
            // when it is fixed, and SymbolSublimate with true otherwise.
            if (m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.STONE ||
                m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ||
                m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.TOTEM ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST)
            {
                if (i == m_SymbolSortList.Count - 1)
                {
                    m_SymbolSortList[i].FinalGgidIsStuatSort(i);
                }
            }
            else if (i == m_SymbolSortList.Count - 1)
            {
                // Passes the cell index, the last-symbol flag and the position in the list.
                m_SymbolSortList[i].SymbolSublimate(tIndex, true, i);
            }
            else
            {
                m_SymbolSortList[i].SymbolSublimate(tIndex, false, i);
            }
        }

        // Exchange sort on the snapshot. Each pass swaps slot i with the first later eligible slot
        // j where i is MAX and j is not, or both hold values and i's enum is lower. A swap ends
        // the search for that i and the pass goes on; passes repeat until one makes no swap.
        bool tIsSorted = false;
        bool tIsSwapped = false;
        while (!tIsSorted)
        {
            tIsSwapped = false;
            for (int i = 0; i < m_SortGridElements.Length - 1; i++)
            {
                if (m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.STONE ||
                    m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ||
                    m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                    m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.TOTEM ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                    m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST)
                {
                    continue;
                }

                // A cell with a trap sprite whose type is not BUSH neither gives nor takes a
                // value.
                if (m_TrapElements[i].m_TrapSprite != null && m_TrapElements[i].TrapType != TGlobalEnum.TRAP_TYPE.BUSH)
                {
                    continue;
                }

                // Candidate partners must pass the same eligibility tests as i.
                for (int j = i + 1; j <= m_SortGridElements.Length - 1; j++)
                {
                    if (m_SortGridElements[j] == TGlobalEnum.NUMBER_TYPE.STONE ||
                        m_SortGridElements[j] == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ||
                        m_SortGridElements[j] == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                        m_SortGridElements[j] == TGlobalEnum.NUMBER_TYPE.TOTEM ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                        m_SortSymbolStatus[j] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST)
                    {
                        continue;
                    }

                    if (m_TrapElements[j].m_TrapSprite != null && m_TrapElements[j].TrapType != TGlobalEnum.TRAP_TYPE.BUSH)
                    {
                        continue;
                    }

                    // Example: [NUMBER_2, MAX, NUMBER_8] becomes [NUMBER_8, MAX, NUMBER_2] and
                    // then [NUMBER_8, NUMBER_2, MAX], after which a pass makes no swap.
                    if ((m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.MAX && m_SortGridElements[j] != TGlobalEnum.NUMBER_TYPE.MAX) ||
                        (m_SortGridElements[i] != TGlobalEnum.NUMBER_TYPE.MAX && m_SortGridElements[j] != TGlobalEnum.NUMBER_TYPE.MAX && m_SortGridElements[i] < m_SortGridElements[j]))
                    {
                        // The heart index follows the value it belongs to.
                        if (i == m_SortHeartIndex)
                        {
                            m_SortHeartIndex = j;
                        }
                        else if (j == m_SortHeartIndex)
                        {
                            m_SortHeartIndex = i;
                        }

                        TGlobalEnum.NUMBER_TYPE tTemp = m_SortGridElements[i];
                        m_SortGridElements[i] = m_SortGridElements[j];
                        m_SortGridElements[j] = tTemp;
                        tIsSwapped = true;
                        break;
                    }
                }
            }

            if (!tIsSwapped)
            {
                tIsSorted = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the board from the sorted snapshot. Each eligible cell with a value gets
    /// GenerateElement at that index with its sorted type, as HEART at m_SortHeartIndex and as
    /// NUMBER elsewhere; attack highlights are refreshed afterwards. Since iIsReplace is false, a
    /// cell that still holds a symbol or a non-bush trap logs an error and stays as it is.
    /// </summary>
    public void SortEnd()
    {
        for (int i = 0; i < m_TotalGridCount; i++)
        {
            // Skips MAX entries, fixed types and statuses, and cells with a black hole or mist
            // trap.
            if (m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.MAX ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.STONE ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.TOTEM ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST ||
                (m_TrapElements[i].m_TrapSprite != null &&
                 (m_TrapElements[i].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE || m_TrapElements[i].TrapType == TGlobalEnum.TRAP_TYPE.MIST)))
            {
                continue;
            }

            // Only the cell at m_SortHeartIndex is rebuilt as HEART. When no heart existed, that
            // index is 0.
            if (i == m_SortHeartIndex)
            {
                GenerateElement(m_SortGridElements[i], i, TGlobalEnum.SYMBOL_CATEGORY.HEART, false, null);
            }
            else
            {
                GenerateElement(m_SortGridElements[i], i, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            }
        }
        ReadyAttack();
    }

    /// <summary>
    /// Same snapshot and sublimate start as SortStart, but values are swapped between random pairs
    /// of eligible cells instead of being sorted. Cells holding MAX are eligible too, so a value
    /// can move into a cell that was empty.
    /// </summary>
    public void ShuffleStart()
    {
        TBattleParameter.s_IsShuffleBoard = true;
        m_SymbolSortList.Clear();
        m_SortHeartIndex = 0;

        for (int i = 0; i < m_TotalGridCount; i++)
        {
            m_SortGridElements[i] = TGlobalEnum.NUMBER_TYPE.MAX;
            m_SortSymbolStatus[i] = TGlobalEnum.SYMBOL_STATUS_TYPE.MAX;
            TSymbolElement tSymbol = m_GridElements[i];
            if (tSymbol.m_SymbolBoard == null)
            {
                continue;
            }
            if (tSymbol.m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART)
            {
                m_SortHeartIndex = i;
            }
            m_SymbolSortList.Add(tSymbol);
            m_SortGridElements[i] = tSymbol.m_NumberType;
            m_SortSymbolStatus[i] = tSymbol.m_SymbolStatusType;
        }

        for (int i = 0; i < m_SymbolSortList.Count; i++)
        {
            int tIndex = m_SymbolSortList[i].m_Index;
            if (m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.STONE ||
                m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ||
                m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                m_SortGridElements[tIndex] == TGlobalEnum.NUMBER_TYPE.TOTEM ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                m_SortSymbolStatus[tIndex] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST)
            {
                if (i == m_SymbolSortList.Count - 1)
                {
                    m_SymbolSortList[i].FinalGgidIsStuatSort(i);
                }
            }
            else if (i == m_SymbolSortList.Count - 1)
            {
                m_SymbolSortList[i].SymbolSublimate(tIndex, true, i);
            }
            else
            {
                m_SymbolSortList[i].SymbolSublimate(tIndex, false, i);
            }
        }

        // Eligible cells have no fixed type or status and no black hole or mist trap. A bush does
        // not exclude a cell here.
        List<int> tCandidates = new List<int>();
        for (int i = 0; i < m_TotalGridCount; i++)
        {
            if (m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.STONE ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.WOOD_BOX ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.SPIKE ||
                m_SortGridElements[i] == TGlobalEnum.NUMBER_TYPE.TOTEM ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                m_SortSymbolStatus[i] == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST ||
                (m_TrapElements[i].m_TrapSprite != null &&
                 (m_TrapElements[i].TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE || m_TrapElements[i].TrapType == TGlobalEnum.TRAP_TYPE.MIST)))
            {
                continue;
            }
            tCandidates.Add(i);
        }

        while (tCandidates.Count > 1)
        {
            // Two distinct candidates are drawn and removed each round and their values swapped,
            // so no cell is swapped twice. With 5 candidates, two swaps happen and one cell keeps
            // its value.
            int tRandom = UnityEngine.Random.Range(0, tCandidates.Count);
            int tFirst = tCandidates[tRandom];
            tCandidates.RemoveAt(tRandom);
            if (tCandidates.Count == 0)
            {
                break;
            }

            tRandom = UnityEngine.Random.Range(0, tCandidates.Count);
            int tSecond = tCandidates[tRandom];
            tCandidates.RemoveAt(tRandom);

            // The heart index moves with its value, as in the sort.
            if (tFirst == m_SortHeartIndex)
            {
                m_SortHeartIndex = tSecond;
            }
            else if (tSecond == m_SortHeartIndex)
            {
                m_SortHeartIndex = tFirst;
            }

            TGlobalEnum.NUMBER_TYPE tTemp = m_SortGridElements[tFirst];
            m_SortGridElements[tFirst] = m_SortGridElements[tSecond];
            m_SortGridElements[tSecond] = tTemp;

            if (tCandidates.Count <= 1)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the board exactly as SortEnd does, then clears the shuffle flag.
    /// </summary>
    public void ShuffleEnd()
    {
        SortEnd();
        TBattleParameter.s_IsShuffleBoard = false;
    }
    #endregion

    #region HighLight
    /// <summary>
    /// Fills fixed cells with a preset set of number symbols, choosing between two sets by whether
    /// cell 12 has a type other than MAX. The first set leaves cells 0, 12 and 13 untouched, and
    /// the second leaves cells 0, 2 and 3. The indices need at least 16 cells, and any target that
    /// is not free makes GenerateElement log an error and skip it.
    /// </summary>
    public void LeadToOverload()
    {
        if (m_GridElements[12].m_NumberType != TGlobalEnum.NUMBER_TYPE.MAX)
        {
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 2, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 3, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 4, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_2, 5, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 6, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 7, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 8, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 9, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 10, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 11, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 14, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_32, 15, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
        }
        else
        {
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 1, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 4, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 5, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_2, 6, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 7, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 8, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_4, 9, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 10, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 11, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 12, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_8, 13, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_16, 14, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
            GenerateElement(TGlobalEnum.NUMBER_TYPE.NUMBER_32, 15, TGlobalEnum.SYMBOL_CATEGORY.NUMBER, false, null);
        }
    }
    #endregion

    /// <summary>
    /// Calls SupremeLevelUp on every cell with its X index plus its Y index, flagging only the last
    /// cell. With 5 across, cell 7 passes 2 + 1 = 3.
    /// </summary>
    public void SupremeLevelUp()
    {
        for (int i = 0; i < m_GridElements.Length; i++)
        {
            int row = (i % m_2048RowCount);       //current X index
            int col = i / m_2048RowCount;           //current Y index
            if (i == m_GridElements.Length - 1)
            {
                m_GridElements[i].SupremeLevelUp(row + col, true);
            }
            else
            {
                m_GridElements[i].SupremeLevelUp(row + col, false);
            }
        }
    }

    /// <summary>
    /// Refreshes each cell's base plane, then the battle's background boards.
    /// </summary>
    public void RefreshAllBasePlane()
    {
        for (int i = 0; i < m_GridElements.Length; i++)
        {
            m_GridElements[i].RefreshBasePlane();
        }

        TBattle.Instance.RefreshAllBGBoard();
    }

    #region Trap
    /// <summary>
    /// Places a new trap of iTrapType, starts its grow-in tween and returns its trap cell, or null
    /// on failure. Candidate cells have no trap sprite yet and, unless iIsForced, no symbol. With
    /// iIndex -1 one is picked at random; otherwise only the given cell is tried. There is no
    /// replace option, so an existing trap always makes a given index fail.
    /// </summary>
    public TTrapElement GenerateTrap(TGlobalEnum.TRAP_TYPE iTrapType, int iIndex = -1, bool iIsForced = false, TBattleRoleBase iTarget = null)
    {
        List<TTrapElement> tCache = new List<TTrapElement>();
        int tRandom = 0;

        if (iIndex == -1)
        {
            for (int i = 0; i < m_TotalGridCount; i++)
            {
                if (m_TrapElements[i].m_TrapSprite == null)
                {
                    // iIsForced lets a trap go under an existing symbol.
                    if (m_GridElements[i].m_SymbolBoard == null || iIsForced)
                    {
                        tCache.Add(m_TrapElements[i]);
                    }
                }
            }
            if (tCache.Count == 0)
            {
                tCache = null;
                TDebug.Error("Error Generate Trap 1");
                return null;
            }
            tRandom = UnityEngine.Random.Range(0, tCache.Count);
        }
        else
        {
            // The same rule applied to the given cell alone.
            if (m_TrapElements[iIndex].m_TrapSprite == null &&
                (m_GridElements[iIndex].m_SymbolBoard == null || iIsForced))
            {
                tCache.Add(m_TrapElements[iIndex]);
                tRandom = 0;
            }
            else
            {
                TDebug.Log("not able to generate trap at designated index " + iIndex);
                tCache = null;
                TDebug.Error("Error Generate Trap 2");
                return null;
            }
        }

        // Same screen conversion as in GenerateElement, here for the effect from iTarget to the
        // trap cell.
        if (iTarget != null)
        {
            Vector3 pos = tCache[tRandom].m_Position + this.transform.localPosition;
            pos = new Vector3(pos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), pos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0);
            pos.x = TCoreTools.PlusMinusOneToZeroOne(pos.x);
            pos.y = TCoreTools.PlusMinusOneToZeroOne(pos.y);
            TBattleEffectManager.Instance.PlaySymbolEffect(iTarget.GetEffectVP(), pos);
        }

        // Trap types BUSH, MIST and BLACK_HOLE get the first-time tutorial.
        if (iTrapType == TGlobalEnum.TRAP_TYPE.BUSH || iTrapType == TGlobalEnum.TRAP_TYPE.MIST || iTrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE)
        {
            StatusTutorial("" + iTrapType, tCache[tRandom].m_Index);
        }
        GameObject tChildObj = Instantiate(m_Trap, Vector3.zero, Quaternion.identity) as GameObject;
        if (tChildObj == null)
        {
            TDebug.Error("Error Generate Trap 3");
            return null;
        }
        tChildObj.SetActive(true);
        // Trap sprites are clones of m_Trap, placed under its parent at the cell's stored
        // position.
        tCache[tRandom].m_TrapSprite = tChildObj.GetComponent<UISprite>();

        if (tCache[tRandom].m_TrapSprite == null)
        {
            TDebug.Error("Error Generate Trap 4");
            return null;
        }

        tCache[tRandom].m_TrapSprite.transform.parent = m_Trap.transform.parent;
        tCache[tRandom].m_TrapSprite.transform.localScale = Vector3.one;
        tCache[tRandom].m_TrapSprite.transform.localPosition = tCache[tRandom].m_Position;
        tCache[tRandom].m_TrapSprite.transform.localRotation = Quaternion.identity;
        tCache[tRandom].SetTrap(iTrapType);
        // Scaled to zero after SetTrap so the tween grows it in. The timer restart that follows
        // makes Update call MoveFinish afterwards.
        tCache[tRandom].m_TrapSprite.transform.localScale = Vector3.zero;
        TCoreTools.LocalScaleTo(tCache[tRandom].m_TrapSprite.transform, Vector3.one, TGlobal.s_GENERATEBLENDINGTIME, Holoville.HOTween.EaseType.EaseOutBack, 1f, 1, true, TEnemyManager.Instance.EndPerforming, null, false, false);

        m_Timer = Time.time;
        m_TimeInterval = TGlobal.s_GENERATEBLENDINGTIME;
        m_IsFinish = false;

        TTrapElement tResult = tCache[tRandom];
        tCache.Clear();
        tCache = null;
        return tResult;
    }
    #endregion

    #region Combine Rule
    /// <summary>
    /// Decides whether runes at iIdx1 and iIdx2 of a line merge, and which category the result
    /// takes. Every rule needs a type below NUMBER_256. Later matching rules override the category set
    /// by earlier ones.
    /// </summary>
    protected bool CheckCombination(GridElementOrder iOrder, int iIdx1, int iIdx2, out TGlobalEnum.SYMBOL_CATEGORY oFinalCategory)
    {
        // With no rule matching, the result stays false and NUMBER.
        oFinalCategory = TGlobalEnum.SYMBOL_CATEGORY.NUMBER;
        bool tIsCombineSymbol = false;

        // Two NUMBER symbols of the same type merge as NUMBER; NUMBER_8 with NUMBER_8, for
        // example.
        if (iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.NUMBER &&
            iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.NUMBER &&
            iOrder.m_GridElements[iIdx1].m_NumberType == iOrder.m_GridElements[iIdx2].m_NumberType &&
            iOrder.m_GridElements[iIdx1].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
        {
            tIsCombineSymbol = true;
            oFinalCategory = TGlobalEnum.SYMBOL_CATEGORY.NUMBER;
        }

        // Two HEART symbols of the same type merge as HEART.
        if (iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART &&
            iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART &&
            iOrder.m_GridElements[iIdx1].m_NumberType == iOrder.m_GridElements[iIdx2].m_NumberType &&
            iOrder.m_GridElements[iIdx1].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
        {
            tIsCombineSymbol = true;
            oFinalCategory = TGlobalEnum.SYMBOL_CATEGORY.HEART;
        }

        // UNIVERSAL with any type below NUMBER_256 takes the partner's category. For example,
        // UNIVERSAL + heart NUMBER_4 gives a heart.
        if ((iOrder.m_GridElements[iIdx1].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL && iOrder.m_GridElements[iIdx2].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
        || (iOrder.m_GridElements[iIdx1].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256 && iOrder.m_GridElements[iIdx2].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL))
        {
            tIsCombineSymbol = true;
            if (iOrder.m_GridElements[iIdx1].m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL)
            {
               oFinalCategory = iOrder.m_GridElements[iIdx2].m_Category;
            }
            else
            {
                oFinalCategory = iOrder.m_GridElements[iIdx1].m_Category;
            }
        }

        // for heart symbol
        if ((iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.NUMBER && iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART) ||
            (iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART && iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.NUMBER))
        {
            // A heart and a number of the same type merge into a heart, whichever side the heart
            // is on.
            if (iOrder.m_GridElements[iIdx2].m_NumberType == iOrder.m_GridElements[iIdx1].m_NumberType && iOrder.m_GridElements[iIdx1].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
            {
                tIsCombineSymbol = true;
                if (iOrder.m_GridElements[iIdx1].m_Category != TGlobalEnum.SYMBOL_CATEGORY.NUMBER)
                {
                    oFinalCategory = iOrder.m_GridElements[iIdx1].m_Category;
                }
                else
                {
                    oFinalCategory = iOrder.m_GridElements[iIdx2].m_Category;
                }
            }
        }

        // for Treasure Box
        if ((iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.NUMBER && iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) ||
            (iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX && iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.NUMBER))
        {
            // A number and a treasure box of the same type give a treasure box, on either side.
            if (iOrder.m_GridElements[iIdx2].m_NumberType == iOrder.m_GridElements[iIdx1].m_NumberType && iOrder.m_GridElements[iIdx1].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
            {
                tIsCombineSymbol = true;
                if (iOrder.m_GridElements[iIdx1].m_Category != TGlobalEnum.SYMBOL_CATEGORY.NUMBER && iOrder.m_GridElements[iIdx1].m_Category != TGlobalEnum.SYMBOL_CATEGORY.HEART)
                {
                    oFinalCategory = iOrder.m_GridElements[iIdx1].m_Category;
                }
                else
                {
                    oFinalCategory = iOrder.m_GridElements[iIdx2].m_Category;
                }
            }
        }

        // for Treasure Box
        if ((iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART && iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) ||
            (iOrder.m_GridElements[iIdx2].m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX && iOrder.m_GridElements[iIdx1].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART))
        {
            // A heart and a treasure box of the same type also give a treasure box. Two treasure
            // boxes of the same type match no rule here, so they merge only through UNIVERSAL.
            if (iOrder.m_GridElements[iIdx2].m_NumberType == iOrder.m_GridElements[iIdx1].m_NumberType && iOrder.m_GridElements[iIdx1].m_NumberType < TGlobalEnum.NUMBER_TYPE.NUMBER_256)
            {
                tIsCombineSymbol = true;
                if ( iOrder.m_GridElements[iIdx1].m_Category != TGlobalEnum.SYMBOL_CATEGORY.NUMBER &&
                     iOrder.m_GridElements[iIdx1].m_Category != TGlobalEnum.SYMBOL_CATEGORY.HEART)
                {
                    oFinalCategory = iOrder.m_GridElements[iIdx1].m_Category;
                }
                else
                {
                    oFinalCategory = iOrder.m_GridElements[iIdx2].m_Category;
                }
            }
        }
        return tIsCombineSymbol;
    }

    #endregion

    #region Symbol Panel
    /// <summary>
    /// Checks category only, so a cell counts whenever its category is HEART, whatever its sprite.
    /// </summary>
    public bool IsHeartExist()
    {
        for (int i = 0; i < m_GridElements.Length; i++)
        {
            if (m_GridElements[i].m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART)
            { 
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays a poison effect at each corroded cell, then applies a single HP update of count times
    /// m_CorrosionDamage. With three corroded cells and a damage of 10 the update gets 30; with
    /// none, NewUpdateHP is still called with 0.
    /// </summary>
    public void CheckCorrosion()
    {
        int tTimes = 0;
        for (int i = 0; i < m_GridElements.Length; i++)
        {
            if (m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION)
            {
                tTimes++;
                // Uses the singleton's transform, which is this board once Awake has run.
                Vector3 tFinalPos = m_GridElements[i].m_Position + Instance.transform.localPosition;
                tFinalPos = new Vector3(tFinalPos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), tFinalPos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0);
                tFinalPos.x = TCoreTools.PlusMinusOneToZeroOne(tFinalPos.x);
                tFinalPos.y = TCoreTools.PlusMinusOneToZeroOne(tFinalPos.y);
                TBattleEffectManager.Instance.ParticleEffect(TBattleEffectManager.Instance.m_PoisonTrigger, tFinalPos, 1f);
            }
        }

        TBattle.Instance.NewUpdateHP(tTimes * TFormula.Instance.m_CorrosionDamage);
    }
    #endregion

    #region Other Feature
    /// <summary>
    /// Makes the cell whose sprite is iSymbol disappear, matching by reference. The null test keeps
    /// a null argument from matching every empty cell.
    /// </summary>
    public void RecycleSymbol(UISprite iSymbol)
    {
        for (int i = 0; i < m_TotalGridCount; i++)
        {
            if (m_GridElements[i].m_SymbolBoard != null && m_GridElements[i].m_SymbolBoard == iSymbol)
            {
                m_GridElements[i].Disappear();
            }
        }
    }

    /// <summary>
    /// Lists the cells waiting for a performance, in the line order of the current direction.
    /// SetOrderType must have run first.
    /// </summary>
    public List<TSymbolElement> GetPerformanceSymbol()
    {
        List<TSymbolElement> tResult = new List<TSymbolElement>();
        for (int i = 0; i < m_CurrentOrderList.Count; i++)
        {
            GridElementOrder tOrderList = m_CurrentOrderList[i];
            for (int j = 0; j < tOrderList.m_GridElements.Length; j++)
            {
                if (tOrderList.m_GridElements[j].IsPerformaceRequired())
                {
                    tResult.Add(tOrderList.m_GridElements[j]);
                }
            }
        }
        return tResult;
    }
    #endregion

    #region Symbol Status
    /// <summary>
    /// Puts iSymbolStatusType and iRemoveStatusNum on one random occupied symbol that has no status
    /// and is not a stone, wood box, spike or totem. With a number type other than MAX, only
    /// symbols of that type qualify. NONE, or no candidate, does nothing; the chosen cell then gets
    /// SymbolStatus() to apply the status.
    /// </summary>
    public void SymbolStatus(TGlobalEnum.SYMBOL_STATUS_TYPE iSymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE, 
                             TGlobalEnum.NUMBER_TYPE iNumberType = TGlobalEnum.NUMBER_TYPE.MAX, 
                             int iRemoveStatusNum = 0)
    {
        if (iSymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.NONE)
        {
            return;
        }
        List<TSymbolElement> tGridSymbolAssign = new List<TSymbolElement>();
        List<TSymbolElement> tGridSymbol = new List<TSymbolElement>();
        int tRandom = 0;
        for (int i = 0; i < m_TotalGridCount; i++)
        {
            // Candidates hold a sprite, have status NONE and are not an obstacle type.
            if (m_GridElements[i].m_SymbolBoard != null && m_GridElements[i].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.NONE &&
                m_GridElements[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE && m_GridElements[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX &&
                m_GridElements[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE && m_GridElements[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.TOTEM)
            {
                tGridSymbolAssign.Add(m_GridElements[i]);
                tGridSymbol.Add(m_GridElements[i]);
            }
        }
        if (tGridSymbolAssign.Count == 0)
        {
            tGridSymbolAssign = null;
            return;
        }
        if (tGridSymbol.Count == 0)
        {
            tGridSymbol = null;
            return;
        }
        if (iNumberType == TGlobalEnum.NUMBER_TYPE.MAX)
        {
            // tGridSymbol still holds the same cells as tGridSymbolAssign here, so the index is
            // valid in both.
            tRandom = UnityEngine.Random.Range(0, tGridSymbolAssign.Count);

            tGridSymbol[tRandom].m_SymbolStatusType = iSymbolStatusType;
            tGridSymbol[tRandom].m_RemoveStatusNum = iRemoveStatusNum;
        }
        else
        {
            // The list is refilled with only the candidates of the requested type.
            tGridSymbol.Clear();
            for (int i = 0; i < tGridSymbolAssign.Count; i++)
            {
                if (tGridSymbolAssign[i].m_NumberType == iNumberType)
                {
                    tGridSymbol.Add(tGridSymbolAssign[i]);
                }
            }
            if (tGridSymbol.Count == 0)
            {
                tGridSymbol = null;
                return;
            }
            tRandom = UnityEngine.Random.Range(0, tGridSymbol.Count);

            tGridSymbol[tRandom].m_SymbolStatusType = iSymbolStatusType;
            tGridSymbol[tRandom].m_RemoveStatusNum = iRemoveStatusNum;
        }

        // Both branches leave tRandom pointing at the chosen cell in tGridSymbol.
        tGridSymbol[tRandom].SymbolStatus();
        tGridSymbolAssign.Clear();
        tGridSymbol.Clear();
        tGridSymbolAssign = null;
        tGridSymbol = null;
    }

    /// <summary>
    /// Ticks every crystallized, bomb or boost symbol once. s_IsSymbolStatusUseFinish ends true
    /// only when none was present at the call.
    /// </summary>
    public void RemoveStatusNum()
    {
        TBattleParameter.s_IsSymbolStatusUseFinish = true;
        foreach (TSymbolElement tSymbolElement in m_GridElements)
        {
            if (tSymbolElement.m_SymbolBoard != null)
            {
                if (tSymbolElement.m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                    tSymbolElement.m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB ||
                    tSymbolElement.m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST)
                {
                    TBattleParameter.s_IsSymbolStatusUseFinish = false;
                    tSymbolElement.RemoveStatusNum();
                }
            }
        }
    }

    /// <summary>
    /// Counts, for each frozen symbol and wood box in the current lines, the collisions the coming
    /// swipe will cause, adding them to m_CollisionCount. MoveElement later reads these counts to
    /// decide on shakes and status removal. SetOrderType must have run first.
    /// </summary>
    public void HitSymbolElement()
    {
        for (int i = 0; i < m_CurrentOrderList.Count; i++)
        {
            GridElementOrder tOrderList = m_CurrentOrderList[i];
            for (int j = 0; j < tOrderList.m_GridElements.Length; j++)
            {
                if (tOrderList.m_GridElements[j].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE &&
                    tOrderList.m_GridElements[j].m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX)
                {
                    continue;
                }

                // Nothing lies in front of slot 0, so only a hit from behind counts. Slot 1 must
                // be empty and a movable symbol must follow, with hot-melt, vine, crystallized or
                // stone blocking; [FREEZE, empty, 2, 4] adds 1.
                if (j == 0)
                {
                    if (tOrderList.m_GridElements[j + 1].m_SymbolBoard != null)
                    {
                        continue;
                    }
                    // Set at the first empty slot; the next movable symbol after it adds the
                    // collision.
                    bool tCollctAdd = false;
                    for (int k = j + 1; k < tOrderList.m_GridElements.Length; k++)
                    {
                        if (tOrderList.m_GridElements[k].m_SymbolBoard == null)
                        {
                            tCollctAdd = true;
                        }
                        else if (tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                                 tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                                 tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                                 tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                        {
                            break;
                        }
                        else
                        {
                            if (tCollctAdd == true)
                            {
                                tOrderList.m_GridElements[j].m_CollisionCount += 1;
                                Debug.Log("[" + i + "," + j + "] back collision");
                                break;
                            }
                        }
                    }
                    continue;
                }

                // An empty slot in front means this cell itself moves, which counts as a front
                // collision.
                if (tOrderList.m_GridElements[j - 1].m_SymbolBoard == null)
                {
                    tOrderList.m_GridElements[j].m_CollisionCount += 1;
                    Debug.Log("[" + i + "," + j + "] front collision");
                }

                if (j + 1 >= tOrderList.m_GridElements.Length)
                {
                    continue;
                }

                if (tOrderList.m_GridElements[j + 1].m_SymbolBoard != null)
                {
                    continue;
                }

                // Each movable symbol behind the gap adds one, up to the first blocker. [empty,
                // FREEZE, empty, 4, 8] at slot 1 adds 1 for the front and 2 for the back.
                for (int k = j + 2; k < tOrderList.m_GridElements.Length; k++)
                {
                    if (tOrderList.m_GridElements[k].m_SymbolBoard == null)
                    {
                        continue;
                    }
                    else if (tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT ||
                             tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE ||
                             tOrderList.m_GridElements[k].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE ||
                             tOrderList.m_GridElements[k].m_NumberType == TGlobalEnum.NUMBER_TYPE.STONE)
                    {
                        break;
                    }
                    else
                    {
                        tOrderList.m_GridElements[j].m_CollisionCount += 1;
                        Debug.Log("[" + i + "," + j + "] back collision");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets off one bomb or boost whose removal count has reached 0. Its cell and the occupied
    /// cells around it, a 3 by 3 block across the current lines, get CenterSymbolElement or
    /// AroundSymbolElement with the status type. SetOrderType must have run first.
    /// </summary>
    public void GetAroundSymbolElement()
    {
        int tOrder = -1;
        int tJ = -1;
        int tPosition = -1;
        TGlobalEnum.SYMBOL_STATUS_TYPE tSymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE;
        List<TSymbolElement> tRoundElement = new List<TSymbolElement>();
        // The break leaves only the inner loop. When several lines have one, the last such line
        // wins, and within a line the first one found.
        for (int i = 0; i < m_CurrentOrderList.Count; i++)
        {
            GridElementOrder tOrderList = m_CurrentOrderList[i];
            for (int j = 0; j < tOrderList.m_GridElements.Length; j++)
            {
                if (tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB || tOrderList.m_GridElements[j].m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST)
                {
                    // Only a count of exactly 0 sets it off.
                    if (tOrderList.m_GridElements[j].m_RemoveStatusNum == 0)
                    {
                        tOrder = i;
                        tJ = j;
                        tPosition = tOrderList.m_GridElements[j].m_Index;
                        tSymbolStatusType = tOrderList.m_GridElements[j].m_SymbolStatusType;
                        // Same-line neighbours are taken whenever they hold a sprite.
                        if (j + 1 < tOrderList.m_GridElements.Length)
                        {
                            if (tOrderList.m_GridElements[j + 1].m_SymbolBoard != null)
                            {
                                tRoundElement.Add(tOrderList.m_GridElements[j + 1]);
                            }
                        }
                        if (j - 1 >= 0)
                        {
                            if (tOrderList.m_GridElements[j - 1].m_SymbolBoard != null)
                            {
                                tRoundElement.Add(tOrderList.m_GridElements[j - 1]);
                            }
                        }
                        tRoundElement.Add(tOrderList.m_GridElements[j]);
                        break;
                    }
                } 
            }
        }

        // Neighbours on the adjacent lines must hold a sprite, must not be a bomb and must have
        // removal count 0. When nothing was found, tOrder is -1, both blocks are skipped and the
        // list stays empty.
        if (tOrder - 1 >= 0)
        {
            GridElementOrder tOrderList = m_CurrentOrderList[tOrder - 1];
            if (tOrderList.m_GridElements[tJ].m_SymbolBoard != null &&
                tOrderList.m_GridElements[tJ].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
                tOrderList.m_GridElements[tJ].m_RemoveStatusNum == 0)
            {
                tRoundElement.Add(tOrderList.m_GridElements[tJ]);
            }
            if (tJ + 1 < tOrderList.m_GridElements.Length && tOrderList.m_GridElements[tJ+1].m_SymbolBoard != null &&
                tOrderList.m_GridElements[tJ + 1].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
                tOrderList.m_GridElements[tJ + 1].m_RemoveStatusNum == 0)
            {
                tRoundElement.Add(tOrderList.m_GridElements[tJ+1]);
            }
            if (tJ - 1 >= 0 && tOrderList.m_GridElements[tJ - 1].m_SymbolBoard != null &&
                tOrderList.m_GridElements[tJ - 1].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
                tOrderList.m_GridElements[tJ - 1].m_RemoveStatusNum == 0)
            {
                tRoundElement.Add(tOrderList.m_GridElements[tJ-1]);
            }
        }
        if (tOrder >= 0 && tOrder + 1 <= m_CurrentOrderList.Count - 1)
        {
            GridElementOrder tOrderList = m_CurrentOrderList[tOrder + 1];
            if (tOrderList.m_GridElements[tJ].m_SymbolBoard != null &&
                tOrderList.m_GridElements[tJ].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
                tOrderList.m_GridElements[tJ].m_RemoveStatusNum == 0)
            {
                tRoundElement.Add(tOrderList.m_GridElements[tJ]);
            }
            if (tJ + 1 < tOrderList.m_GridElements.Length && tOrderList.m_GridElements[tJ + 1].m_SymbolBoard != null &&
                tOrderList.m_GridElements[tJ + 1].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
                tOrderList.m_GridElements[tJ + 1].m_RemoveStatusNum == 0)
            {
                tRoundElement.Add(tOrderList.m_GridElements[tJ + 1]);
            }
            if (tJ - 1 >= 0 && tOrderList.m_GridElements[tJ - 1].m_SymbolBoard != null &&
                tOrderList.m_GridElements[tJ - 1].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB &&
                tOrderList.m_GridElements[tJ - 1].m_RemoveStatusNum == 0)
            {
                tRoundElement.Add(tOrderList.m_GridElements[tJ - 1]);
            }
        }
        // Negating y.CompareTo(x) orders the same as x.CompareTo(y), so the list ends up sorted by
        // ascending cell index.
        tRoundElement.Sort(
        delegate(TSymbolElement x, TSymbolElement y)
        {
            return -y.m_Index.CompareTo(x.m_Index);
        });
        for (int i = 0; i < tRoundElement.Count; i++)
        {
            // Obstacle types and hot-melt, frozen, vine, crystallized or corroded symbols are left
            // alone. Bombs and boosts pass, so the center is kept.
            if (tRoundElement[i].m_SymbolBoard != null && tRoundElement[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.STONE &&
            tRoundElement[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.WOOD_BOX && tRoundElement[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.SPIKE &&
            tRoundElement[i].m_NumberType != TGlobalEnum.NUMBER_TYPE.TOTEM && tRoundElement[i].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT &&
            tRoundElement[i].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE && tRoundElement[i].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.VINE &&
            tRoundElement[i].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE && tRoundElement[i].m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION)
            {
                // A symbol already marked for destruction is skipped, unless it is the center.
                if (tRoundElement[i].m_IsDestroyComing)
                {
                    if (tRoundElement[i].m_Index != tPosition)
                    {
                        continue;
                    }
                }
                if (tRoundElement[i].m_Index == tPosition)
                {
                    tRoundElement[i].CenterSymbolElement(tSymbolStatusType);
                }
                else
                {
                    tRoundElement[i].AroundSymbolElement(tSymbolStatusType);
                }
            }
        }
    }
    #endregion

    #region Status Tutorial
    // only for first go
    public void StatusTutorial(string iStatusType, int iGridIndex = 0)
    {
        // Queues a first-time tutorial for iStatusType at the cell whose m_Index is iGridIndex. It
        // runs only when PlayerPrefs has no nonzero count under that key; GetInt returns 0 for a
        // missing key. It enables the tutorial mask and appends the name and the cell's board
        // position to TTutorial5's lists, creating them on first use. This method only reads the
        // count.
        int tTutorialCount = PlayerPrefs.GetInt(iStatusType, 0);
        if (tTutorialCount == 0)
        {
            int tIndex = -1;
            for (int i = 0; i < m_GridElements.Length; i++)
            {
                // Awake sets each m_Index to the cell's array position, so this finds that cell.
                if (m_GridElements[i].m_Index == iGridIndex)
                {
                    tIndex = i;
                }
            }
            // An index not found on the board queues nothing.
            if (tIndex == -1)
            {
                return;
            }
            // The position is the cell position plus the board's own local position.
            Vector3 pos = m_GridElements[tIndex].m_Position + this.transform.localPosition;
            TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.TUTORIAL_5);
            if (TTutorial5.m_TypeStringList == null)
            {
                TTutorial5.m_TypeStringList = new List<string>();
            }
            if (TTutorial5.m_GridPosList == null)
            {
                TTutorial5.m_GridPosList = new List<Vector3>();
            }

            TTutorial5.m_TypeStringList.Add(iStatusType);
            TTutorial5.m_GridPosList.Add(pos);
        }
    }
    #endregion
}
