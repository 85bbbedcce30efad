/*
 * Drives one cell of a 2048-style battle board: it holds the cell's number type, category and
 * status effect and animates its sprites through HOTween wrappers in TCoreTools. Moves, merges,
 * sublimation, rotation, supreme level-ups and trap or shatter performances each start a tween
 * whose completion callback carries the next step, so most state changes happen in those callbacks
 * rather than in the public call. A performance runs in a fixed order: a Prepare method records a
 * partner element and its sprites and sets STANDBY, StartPerformance runs the animation and sets
 * PERFORMING, and a finish callback sets END. Board sprites are handed between elements: after
 * Clone or a merge the receiver owns the sprite, and the giver calls Clear without destroying it.
 * Shared battle flags in TBattleParameter and the T2048 singleton receive results such as merged
 * symbols, sort or shuffle completion and attack start.
 */
using UnityEngine;
using System.Collections.Generic;
using HOTween = Holoville.HOTween;


public class TSymbolElement : TBattleRoleBase {
    /// <summary>
    /// Performance lifecycle: STANDBY after PreparePerformance, PrepareMovePerformance or a
    /// treasure-box merge, PERFORMING once StartPerformance runs, and END when the last callback
    /// finishes. Initial and Clear reset it to NONE.
    /// </summary>
    public enum PERFORM_STATE {
        NONE = 0,
        STANDBY = 1,
        PERFORMING = 2, 
        END = 3,
        MAX = 4
    }

    /// <summary>
    /// Cell index on the board; nothing in this class reads it, and Clear leaves it unchanged.
    /// </summary>
    public int                  m_Index;
    /// <summary>
    /// For wood boxes this is the number of layers left; MoveFinish subtracts hits from it and
    /// ChangeTo picks the wood box sprite from it.
    /// </summary>
    public int                  LayerCount {
        get {
            return m_LayerCount;
        }
        set {
            m_LayerCount = value;
        }
    }
    /// <summary>
    /// MAX means the cell is empty. Clear, and a wood box that runs out of layers, set it back to
    /// MAX.
    /// </summary>
    public TGlobalEnum.NUMBER_TYPE          m_NumberType = TGlobalEnum.NUMBER_TYPE.MAX;
    public List<TGlobalEnum.MEMBER_TYPE> m_SublimateList = new List<TGlobalEnum.MEMBER_TYPE>();
    public TGlobalEnum.SYMBOL_STATUS_TYPE   m_SymbolStatusType;
    /// <summary>
    /// Remaining uses of the current status effect; RemoveStatusNum counts it down and
    /// CombineFinish zeroes it.
    /// </summary>
    public int                              m_RemoveStatusNum;              
    public bool                             m_IsMoveable = true; 
    public bool                             m_IsMergeable = true; 
    public bool                             m_IsAttackable = true; 
    /// <summary>
    /// Hits collected during a move. MoveFinish applies them to a wood box and then resets the
    /// count to 0; RemoveStatusNum also consumes one per call.
    /// </summary>
    public int                              m_CollisionCount;
    public UISprite                         m_SymbolBoard;
    public UISprite                         m_SymbolDecorator;
    /// <summary>
    /// Board sprite of another element that is merging into this one. It is set in StartPerformance
    /// and destroyed in CombineFinish.
    /// </summary>
    public UISprite                         m_CombineLabel;             
    /// <summary>
    /// Resting local position of the board sprite. Moves tween to it, and shakes offset from it by
    /// up to 5 units on each axis.
    /// </summary>
    public Vector3                          m_Position; 
    /// <summary>
    /// Number type the merge builds on; CombineFinish adds one to it, except for treasure boxes.
    /// </summary>
    public TGlobalEnum.NUMBER_TYPE          m_CombineBaseNumberType = TGlobalEnum.NUMBER_TYPE.MAX; 
    public bool                             m_IsSupremeSymbol;
    public bool                             m_IsDestroyComing; 
    public TGlobalEnum.SYMBOL_CATEGORY      m_Category;
    protected int                           m_LayerCount;
    protected bool                          m_IsReadyAttack;
    protected TReadyEffect                  m_ReadyEffect;
    protected TSymbolStatus                 m_SymbolStatus;
    protected bool                          m_IsShake; 
    protected bool                          m_IsBrokenShake; 
    public UISprite                         m_BrokenSprite;
    protected UISprite                      m_RootSprite; 
    /// <summary>
    /// Base sprite name of the root sprite, captured in Awake or SetBoard. SetPlaneSprite appends a
    /// supreme-level suffix to it.
    /// </summary>
    protected string                        m_BoradName; 
    /// <summary>
    /// Partner element and its board and decorator sprites during a performance. They are set by
    /// the Prepare methods and dropped in MoveAndRecycleFinish or SymbolMoveFinish.
    /// </summary>
    protected TSymbolElement                m_MoveAndRecycleSymbolElement;
    protected UISprite                      m_MoveAndRecycleSymbol;
    protected UISprite                      m_MoveAndRecycleSymbolDecorator;
    protected TTrapElement                  m_TrapElement;
    protected TSymbolElement                m_CombineSymbolElement;
    protected TGlobalEnum.SYMBOL_CATEGORY   m_CombineCategory;
    protected TSymbolElement.PERFORM_STATE  m_PerformState; 
    /// <summary>
    /// Frame counter for the treasure box and shatter sequences; StartPerformance resets it to 0.
    /// </summary>
    protected int                           m_SpriteIndex;  
    /// <summary>
    /// Tween target used only as a timer: tweening it from 0 to 1 delays the completion callback by
    /// the tween's duration.
    /// </summary>
    public float                            m_DummyF;  
    public string                           m_SkillGroupID;
    /// <summary>
    /// Set by RotateSymbol; when the rotation ends with it true, RotateFinish starts the symbol
    /// attack and then clears it.
    /// </summary>
    protected bool                          m_IsLastOneRotate;



    /// <summary>
    /// Keeps the root sprite's starting name so that supreme-level sprite names can be built from
    /// it later.
    /// </summary>
    private void Awake() {
        m_RootSprite = gameObject.GetComponent<UISprite>();
        if (m_RootSprite != null) {
            m_BoradName = m_RootSprite.spriteName;
        }
    }

    private void OnDestroy() {
        m_SublimateList.Clear();
        m_SublimateList = null;
    }

    /// <summary>
    /// Update only runs while the component is enabled. Initial and Clear disable it, and the shake
    /// starters enable it; each frame picks a new random offset of at most 5 units from m_Position.
    /// </summary>
    private void Update() {
        if (m_IsShake) {
            float   iDeltaX = Random.Range(-5.0f, 5.0f);
            float   iDeltaY = Random.Range(-5.0f, 5.0f);

            if (m_SymbolBoard != null) {
                m_SymbolBoard.transform.localPosition = m_Position + new Vector3(iDeltaX, iDeltaY, 0.0f);
            }
        }

        if (m_IsBrokenShake) {
            float iDeltaX = Random.Range(-5.0f, 5.0f);
            float iDeltaY = Random.Range(-5.0f, 5.0f);

            if (m_MoveAndRecycleSymbol != null) {
                m_MoveAndRecycleSymbol.transform.localPosition = m_Position + new Vector3(iDeltaX, iDeltaY, 0.0f);
            }
        }
    }

    /// <summary>
    /// Binds the element to a board sprite and finds its named children. The component is disabled
    /// so that Update does no shaking until a shake is requested. The ready effect's play state
    /// follows whatever m_IsReadyAttack currently holds.
    /// </summary>
    public void Initial(UISprite iSprite) {		
        this.enabled = false;

		m_SymbolBoard = iSprite;

		Transform iReadyEffectTransform = TCoreTools.GetChildByEquals(m_SymbolBoard.transform, "ReadyEffect");
        if (iReadyEffectTransform != null) {
            m_ReadyEffect = iReadyEffectTransform.GetComponent<TReadyEffect>();
            if (m_ReadyEffect != null) {
                if (m_IsReadyAttack) {
                    m_ReadyEffect.Play();
                }
                else {
                    m_ReadyEffect.Stop();
                }
            }
        }

        Transform   iSymbolStatusTransform = TCoreTools.GetChildByEquals(m_SymbolBoard.transform, "SymbolStatus");
        if (iSymbolStatusTransform != null) {
            m_SymbolStatus = iSymbolStatusTransform.GetComponent<TSymbolStatus>();
        }

        // The decorator and broken overlays start hidden; SetHeart, SetTreasureBox and
        // PreparePerformance show them when needed.
        Transform iSymbolDecoratorTransform = TCoreTools.GetChildByEquals(m_SymbolBoard.transform, "Decorator");
        if (iSymbolDecoratorTransform != null) {
            m_SymbolDecorator = iSymbolDecoratorTransform.GetComponent<UISprite>();
            if (m_SymbolDecorator != null) {
                m_SymbolDecorator.gameObject.SetActive(false);
            }
        }

        Transform iBrokenTransform = TCoreTools.GetChildByEquals(m_SymbolBoard.transform, "Broken");
        if (iBrokenTransform != null) {
            m_BrokenSprite = iBrokenTransform.GetComponent<UISprite>();
            if (m_BrokenSprite != null) {
                m_BrokenSprite.gameObject.SetActive(false);
            }
        }

        m_PerformState      = TSymbolElement.PERFORM_STATE.NONE;
        // "0" marks the skill group as unset, which lets SetSkillGroupID accept the first value it
        // is given.
        m_SkillGroupID      = "0";
        m_IsLastOneRotate   = false;
    }

    /// <summary>
    /// Resets the element to an empty cell. With iIsDestroyRune true the board GameObject is
    /// destroyed, and corrosion is closed first. With false, only the references are dropped;
    /// callers use this when another element now owns the same sprite. m_Position, m_Index, the
    /// root sprite and the partner fields are left as they are.
    /// </summary>
    public void Clear(bool iIsDestroyRune = false) {
        m_NumberType        = TGlobalEnum.NUMBER_TYPE.MAX;
        if (iIsDestroyRune) {
            if (m_SymbolBoard != null) {
                if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION) {
                    m_SymbolStatus.CloseCorrosionStatus();
                }
                Destroy(m_SymbolBoard.gameObject);
            }
        }

        if (m_ReadyEffect != null) {
            if (m_IsReadyAttack) {
                m_ReadyEffect.Stop();
            }
        }

        // Dropping these references does not destroy the objects they point to, so the sprite
        // survives if another element took it over through Clone or as a combine label.
        m_SymbolBoard       = null;
        m_CombineLabel      = null;
        m_SublimateList.Clear();
        m_IsSupremeSymbol   = false;
        m_IsDestroyComing   = false;
        m_ReadyEffect       = null;
        m_SymbolDecorator   = null;
        m_IsReadyAttack     = false;
        this.enabled        = false;
        m_IsShake           = false;

        m_CombineCategory   = TGlobalEnum.SYMBOL_CATEGORY.NUMBER;
        m_Category          = TGlobalEnum.SYMBOL_CATEGORY.NUMBER; 
        m_LayerCount        = 0;
        m_CollisionCount    = 0;
        m_PerformState      = TSymbolElement.PERFORM_STATE.NONE;
        m_SkillGroupID      = "0";
        m_IsLastOneRotate   = false;

        m_SymbolStatus      = null;
        m_SymbolStatusType  = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE;
        m_RemoveStatusNum   = 0;
    }

    /// <summary>
    /// Copies the cell state from iElement, including the same board, ready effect, decorator and
    /// status objects, so both elements refer to one set of sprites. SymbolMoveFinish calls this on
    /// the destination and then clears the source without destroying anything.
    /// </summary>
    public void Clone(TSymbolElement iElement) {
        m_NumberType            = iElement.m_NumberType;
        m_SymbolBoard           = iElement.m_SymbolBoard;
        m_ReadyEffect           = iElement.m_ReadyEffect;
        m_SymbolDecorator       = iElement.m_SymbolDecorator;
        m_Category              = iElement.m_Category;
        m_LayerCount            = iElement.LayerCount;
        m_CollisionCount        = iElement.m_CollisionCount;
        m_SkillGroupID          = iElement.m_SkillGroupID;

        m_SymbolStatus          = iElement.m_SymbolStatus;
        m_SymbolStatusType      = iElement.m_SymbolStatusType;
        m_RemoveStatusNum       = iElement.m_RemoveStatusNum;
    }

    /// <summary>
    /// Tweens the board to m_Position over s_MOVEBLENDINGTIME, and MoveFinish runs when the tween
    /// completes. It does nothing when the cell is empty.
    /// </summary>
    public void MoveElement() {
        if (m_SymbolBoard == null) {
            return;
        }

        TCoreTools.LocalPositionTo(m_SymbolBoard.transform, m_Position, TGlobal.s_MOVEBLENDINGTIME, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true, MoveFinish);
    }

    /// <summary>
    /// Runs when a move completes. It moves the status overlay along with the board and then
    /// settles wood box hits.
    /// </summary>
    public void MoveFinish() {
        if (m_SymbolStatus != null) {
            m_SymbolStatus.m_Position = m_Position;
        }
        if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION) {
            m_SymbolStatus.MoveCorrosionStatus();
        }

        // For example, with 3 layers and 1 hit the count drops to 2 and the box shakes and is
        // redrawn. At 0 or below, the box is destroyed with smoke and the cell becomes empty
        // (MAX).
        if (m_NumberType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX) {
            m_LayerCount = m_LayerCount - m_CollisionCount;
            if (m_CollisionCount > 0) {
                ShakeforHitSymbol();

                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02042.ToString(), 1);
            }

            if (m_LayerCount > 0) {
                ChangeTo(TGlobalEnum.NUMBER_TYPE.WOOD_BOX);
            }
            else {
                Vector3 iParticlePos = m_Position + T2048.Instance.transform.localPosition;
                // Converts the local board position into the particle system's space. It is
                // divided by half the target resolution, so with a width of 720 an x of 180
                // becomes 0.5, and the result is then passed through PlusMinusOneToZeroOne.
                iParticlePos = new Vector3(iParticlePos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), iParticlePos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0.0f);
                iParticlePos.x = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.x);
                iParticlePos.y = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.y);

                TBattleEffectManager.Instance.ParticleEffect(TBattleEffectManager.Instance.m_WoodBoxSmoke, iParticlePos, 5.0f);

                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02043.ToString(), 1);

                Destroy(m_SymbolBoard.gameObject);
                m_SymbolBoard = null;
                m_NumberType = TGlobalEnum.NUMBER_TYPE.MAX;
            }
        }

        // Hits are consumed for every number type, not only wood boxes, so no hits carry over into
        // the next move.
        m_CollisionCount = 0;
    }

    /// <summary>
    /// Starts a merge into this cell, and needs m_CombineLabel (the merging sprite) and a board;
    /// otherwise it logs an error and returns. The label fades out while it moves onto m_Position,
    /// and CombineFinish fires when the move tween ends.
    /// </summary>
    public void CombineElement(TGlobalEnum.NUMBER_TYPE iCombineBaseNumberType) {
        if (m_CombineLabel == null || m_SymbolBoard == null) {
            TDebug.Error("恭喜達成都市傳說成就");
            return;
        }

        m_CombineBaseNumberType = iCombineBaseNumberType;

		TCoreTools.BlendingToZero(m_CombineLabel, "alpha", TGlobal.s_MOVEBLENDINGTIME, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true, null);
		TCoreTools.LocalPositionTo(m_CombineLabel.transform, m_Position, TGlobal.s_MOVEBLENDINGTIME, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true, CombineFinish);
    }

    /// <summary>
    /// Shrinks the board to zero and fades it out over 0.5 seconds, with each cell delayed by
    /// iDelayTime times 0.2 seconds; for example, a delay of 3 starts after 0.6 seconds. The final
    /// cell ends through FinalSublimateFinish and the others through Finish, and both destroy the
    /// board. iIndex is not used.
    /// </summary>
    public void SymbolSublimate(int iIndex, bool iIsFinal, int iDelayTime) {
        if (m_SymbolBoard == null) {
            return;
        }

        if (iIsFinal) {
            TCoreTools.LocalScaleTo(m_SymbolBoard.transform, UnityEngine.Vector3.zero, 0.5f, HOTween.EaseType.EaseInBack, iDelayTime * 0.2f, 1, true, FinalSublimateFinish);
            TCoreTools.ColorTo(m_SymbolBoard, new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.5f, HOTween.EaseType.Linear, iDelayTime * 0.2f, 1, true);
        }
        else {
            TCoreTools.LocalScaleTo(m_SymbolBoard.transform, UnityEngine.Vector3.zero, 0.5f, HOTween.EaseType.EaseInBack, iDelayTime * 0.2f, 1, true, Finish);
            TCoreTools.ColorTo(m_SymbolBoard, new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.5f, HOTween.EaseType.Linear, iDelayTime * 0.2f, 1, true);
        }
    }

    /// <summary>
    /// Completes a merge. It raises the number type by one, or keeps the base for treasure boxes,
    /// and redraws the cell according to its category. It then clears any status effect and closes
    /// corrosion on the merged-in sprite. Finally it destroys that sprite and reports this cell to
    /// T2048.SymbolMergeList.
    /// </summary>
    protected void CombineFinish() {
        int     iNewNumberType  = 0;
        if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
            iNewNumberType = (int)m_CombineBaseNumberType;
        }
        else {
            iNewNumberType = (int)m_CombineBaseNumberType + 1;
        }
        m_NumberType = (TGlobalEnum.NUMBER_TYPE)iNewNumberType;

        if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART) {
            SetHeart(iNewNumberType);

            // Uses the new number type as an index into the heal table and passes its negative to
            // NewUpdateHP, doubled in HOLD mode; for example, a table value of 50 gives -100.
            int iNewHP = TFormula.Instance.m_HeartHeal[iNewNumberType];
            if (TGlobal.s_CompeteModeType == TGlobalEnum.COMPETE_MODE_TYPE.HOLD) {
                TBattle.Instance.NewUpdateHP(-iNewHP * 2);
            }
            else {
                TBattle.Instance.NewUpdateHP(-iNewHP);
            }

            Vector3 iParticlePos = m_Position + T2048.Instance.transform.localPosition;
            iParticlePos = new Vector3(iParticlePos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), iParticlePos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0.0f);
            iParticlePos.x = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.x);
            iParticlePos.y = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.y);

            TBattleEffectManager.Instance.ParticleEffect(TBattleEffectManager.Instance.m_HealEffect, iParticlePos, 0.0f);
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02039.ToString(), 1);
        }
        else if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
            SetTreasureBox(iNewNumberType);

            // A merged treasure box waits in STANDBY, so IsPerformaceRequired reports it and
            // StartPerformance later plays its opening.
            m_PerformState = PERFORM_STATE.STANDBY;
            Debug.Log("treasure box standby");
        }
        else {
            m_SymbolBoard.spriteName = TGlobal.s_SymbolArray[iNewNumberType];
        }

        // A merge removes any status effect. Bomb and boost use their own close routines, and
        // other statuses are closed by type.
        if (m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.NONE) {
            if (m_SymbolStatus != null) {
                m_RemoveStatusNum = 0;
                m_SymbolStatus.m_RemoveStatusNum = m_RemoveStatusNum;

                if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB || m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
                    if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB) {
                        m_SymbolStatus.CloseBombStatusFinish();
                    }
                    else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
                        m_SymbolStatus.CloseBoostStatusFinish();
                    }
                }
                else {
                    m_SymbolStatus.CloseSymbolStatus(m_SymbolStatusType);
                }

                m_SymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE;
            }
        }

        // The merging sprite can carry its own status child, and corrosion on it is closed before
        // the sprite is destroyed below.
        Transform iSymbolStatusTransform = TCoreTools.GetChildByEquals(m_CombineLabel.transform, "SymbolStatus");
        if (iSymbolStatusTransform != null) {
            TSymbolStatus iSymbolStatus = iSymbolStatusTransform.GetComponent<TSymbolStatus>();
            if (iSymbolStatus != null) {
                if (iSymbolStatus.m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION) {
                    iSymbolStatus.CloseCorrosionStatus();
                }
            }
        }

        // A treasure box set to STANDBY above stays in STANDBY; only a cell that was
        // mid-performance moves to END.
        if (m_PerformState == PERFORM_STATE.PERFORMING) {
            m_PerformState = PERFORM_STATE.END;
        }

        if (m_CombineLabel != null) {
            Destroy(m_CombineLabel.gameObject);
        }
        m_CombineLabel = null;
        T2048.Instance.SymbolMergeList.Add(this);
    }

    /// <summary>
    /// Shrinks the board to zero over 0.5 seconds and then destroys it through Finish.
    /// </summary>
    protected void SublimateScaleUpFinish() {
        TCoreTools.LocalScaleTo(m_SymbolBoard.transform, UnityEngine.Vector3.zero, 0.5f, HOTween.EaseType.EaseOutQuart, 0.0f, 1, true, Finish);
    }

    /// <summary>
    /// Tween callback that empties the cell and destroys its board.
    /// </summary>
    protected void Finish() {
        Clear(true);
    }

    protected void DestroyComing() {
        m_IsDestroyComing = true;
    }

    /// <summary>
    /// Callback for the final sublimating cell. It marks the board as fully cleared, destroys this
    /// cell and ends any pending sort or shuffle on T2048.
    /// </summary>
    protected void FinalSublimateFinish() {
        TBattleParameter.s_IsFullClear     = true;

        Clear(true);

        if (TBattleParameter.s_IsSortBoard) {
            TBattleParameter.s_IsSortBoard = false;
            T2048.Instance.SortEnd();
        }

        if (TBattleParameter.s_IsShuffleBoard) {
            T2048.Instance.ShuffleEnd();
        }
    }

    /// <summary>
    /// Does the same flag work as FinalSublimateFinish but leaves the cell intact.
    /// </summary>
    protected void FinalGgidIsStuatSortFinish() {
        TBattleParameter.s_IsFullClear     = true;

        if (TBattleParameter.s_IsSortBoard) {
            TBattleParameter.s_IsSortBoard = false;
            T2048.Instance.SortEnd();
        }

        if (TBattleParameter.s_IsShuffleBoard) {
            T2048.Instance.ShuffleEnd();
        }
    }

    /// <summary>
    /// Waits iDelayTime times 0.2 seconds, plus the 0.5 second dummy tween, before the full-clear
    /// and sort or shuffle completion runs.
    /// </summary>
    public void FinalGgidIsStuatSort(int iDelayTime) {
        m_DummyF = 0;
        TCoreTools.BlendingToOne(this, "m_DummyF", 0.5f, HOTween.EaseType.Linear, iDelayTime * 0.2f, 1, true, FinalGgidIsStuatSortFinish);
    }

    /// <summary>
    /// Resets the board, the decorator if active, and the current status overlays to white, then
    /// spins the board to 180 degrees around z over 0.2 seconds. RotateFinish checks the result and
    /// repeats the spin if needed.
    /// </summary>
    public void RotateSymbol(bool iIsLastOne = false) {
        TCoreTools.ColorTo(m_SymbolBoard, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);

        if (m_SymbolDecorator.gameObject.activeSelf) {
            TCoreTools.ColorTo(m_SymbolDecorator, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
        }

        if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CORROSION) {
            TCoreTools.ColorTo(m_SymbolStatus.m_Corrosion, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
        }
        else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.VINE) {
            TCoreTools.ColorTo(m_SymbolStatus.m_Vine1, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
            TCoreTools.ColorTo(m_SymbolStatus.m_Vine2, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
            TCoreTools.ColorTo(m_SymbolStatus.m_Vine3, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
        }
        else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB) {
            TCoreTools.ColorTo(m_SymbolStatus.m_PowerDownObj, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
            TCoreTools.ColorTo(m_SymbolStatus.m_PowerDown, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
            TCoreTools.ColorTo(m_SymbolStatus.m_PowerDownLight, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
        }
        else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
            TCoreTools.ColorTo(m_SymbolStatus.m_PowerUPObj, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
            TCoreTools.ColorTo(m_SymbolStatus.m_PowerUP, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
            TCoreTools.ColorTo(m_SymbolStatus.m_PowerUpLight, Color.white, 0.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
        }

        TCoreTools.LocalRotateTo(m_SymbolBoard.transform, new Vector3(0.0f, 0.0f, 180.0f), 0.2f, HOTween.EaseType.Linear, 0.0f, 1, true, RotateFinish);

        m_IsLastOneRotate = iIsLastOne;
    }

    protected void RotateFinish() {
        // A 180 degree turn around z gives a quaternion whose z component is sin(90°) = 1. When
        // that is reached, the rotation snaps back to identity, and the last rotating cell starts
        // the symbol attack. Any other result spins again.
        if (m_SymbolBoard.transform.localRotation.z == 1.0f) {
            m_SymbolBoard.transform.localRotation = Quaternion.identity;

            if (m_IsLastOneRotate) {
                T2048.Instance.SymbolAttackStart();
                m_IsLastOneRotate = false;
            }
        }
        else {
            RotateSymbol(m_IsLastOneRotate);
        }
    }

    /// <summary>
    /// Shrinks the board away over 0.5 seconds, staggered by iIndex times 0.25 seconds, and then
    /// destroys it through Finish. iIsFinal selects between two branches with the same arguments.
    /// </summary>
    public void SupremeSymbol(int iIndex, bool iIsFinal) {
        if (iIsFinal) {
            TCoreTools.LocalScaleTo(m_SymbolBoard.transform, UnityEngine.Vector3.zero, 0.5f, HOTween.EaseType.EaseOutSine, iIndex * 0.25f, 1, true, Finish);
        }
        else {
            TCoreTools.LocalScaleTo(m_SymbolBoard.transform, UnityEngine.Vector3.zero, 0.5f, HOTween.EaseType.EaseOutSine, iIndex * 0.25f, 1, true, Finish);
        }
    }

    /// <summary>
    /// Passes ShakeForSupremeSymbol as a second callback to a 0.25 second dummy tween, and
    /// ShakeFinish stops the shake and resets the board position when the tween completes.
    /// </summary>
    public void ShakeforHitSymbol() {
        m_DummyF = 0.0f;

        TCoreTools.BlendingToOne(this, "m_DummyF", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, ShakeFinish, ShakeForSupremeSymbol);
    }

    /// <summary>
    /// Turns on the random board shake in Update, which runs until ShakeFinish clears the flag.
    /// </summary>
    public void ShakeForSupremeSymbol() {
        m_IsShake = true;
        this.enabled = true;
    }

    /// <summary>
    /// Shakes the partner sprite (m_MoveAndRecycleSymbol) instead of this cell's board.
    /// </summary>
    public void ShakeForBrokenSymbol() {
        m_IsBrokenShake = true;
        this.enabled = true;
    }

    /// <summary>
    /// Only the first group ID after a reset is kept, while the value is still "0"; later calls do
    /// nothing until Initial or Clear resets it.
    /// </summary>
    public void SetSkillGroupID(string iSkillGroupID) {
        if (m_SkillGroupID == "0") {
            m_SkillGroupID = iSkillGroupID;
        }
    }

    /// <summary>
    /// Stops the board shake and puts the board back on m_Position. The component stays enabled.
    /// </summary>
    protected void ShakeFinish() {
        m_IsShake  = false;

        if (m_SymbolBoard == null) {
            return;
        }

        if (m_SymbolBoard.gameObject != null) {
            m_SymbolBoard.transform.localPosition = m_Position;
        }
    }

    protected void BrokenShakeFinish() {
        m_IsBrokenShake     = false;

        if (m_MoveAndRecycleSymbol.gameObject != null) {
            m_MoveAndRecycleSymbol.transform.localPosition = m_Position;
        }
    }

    /// <summary>
    /// After the treasure box decorator fades, it waits 0.1 seconds and then starts the sprite
    /// animation in TreasureBoxPerformance.
    /// </summary>
    protected void TreasureBoxShakeFinish() {
        ShakeFinish();

        m_DummyF = 0.0f;
        TCoreTools.BlendingToOne(this, "m_DummyF", 0.1f, HOTween.EaseType.Linear, 0.0f, 1, true, TreasureBoxPerformance);
    }

    /// <summary>
    /// Ends both shakes for a spike cell, plays the break sound and, after 0.2 seconds, starts the
    /// shatter frames on the partner sprite.
    /// </summary>
    protected void BrokenSymbolShakeFinish() {
        ShakeFinish();
        BrokenShakeFinish();

        m_DummyF = 0.0f;
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02006.ToString(), 1);
        TCoreTools.BlendingToOne(this, "m_DummyF", 0.2f, HOTween.EaseType.Linear, 0.0f, 1, true, MoveAndShatter);
    }

	/// <summary>
	/// StartPerformance sets the index to 0 and it is incremented before use, so frames 1 and 2 of
	/// s_SymbolTreasureBoxArray show 0.1 seconds apart (frame 0 was set by SetTreasureBox). The
	/// third call reaches 3, ends the performance and destroys the cell.
	/// </summary>
	protected void TreasureBoxPerformance() {
        ++m_SpriteIndex;

        if (m_SpriteIndex > 2) {
			m_PerformState = PERFORM_STATE.END;
			Clear(true);
        }
		else {
            m_SymbolBoard.spriteName = TGlobal.s_SymbolTreasureBoxArray[m_SpriteIndex];
			
            m_DummyF = 0.0f;
            TCoreTools.BlendingToOne(this, "m_DummyF", 0.1f, HOTween.EaseType.Linear, 0.0f, 1, true, TreasureBoxPerformance);
		}
	}

    /// <summary>
    /// Adds to the supreme count in TFormula and plays the supreme effect at this cell, converted
    /// to particle space as in MoveFinish.
    /// </summary>
    protected void SupremeSymbolStart() {
        TFormula.SupremeSymbolPlus();
        Vector3 iParticlePos = m_Position + T2048.Instance.transform.localPosition;
        iParticlePos = new Vector3(iParticlePos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), iParticlePos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0.0f);
        iParticlePos.x = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.x);
        iParticlePos.y = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.y);

        TBattleEffectManager.Instance.SupremeSymbolEffect(iParticlePos);
    }

    /// <summary>
    /// Redraws the cell as iType and stores it. Hearts and treasure boxes show the number on the
    /// decorator. Wood boxes choose a sprite by remaining layers, so 3 layers gives index 0 and 1
    /// layer gives index 2; a layer count above 3 would give a negative index.
    /// </summary>
    public void ChangeTo(TGlobalEnum.NUMBER_TYPE iType) {
        if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART) {
            SetHeart((int)iType);
        }
        else if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
            SetTreasureBox((int)iType);
        }
        else if (iType == TGlobalEnum.NUMBER_TYPE.WOOD_BOX) {
            m_SymbolBoard.spriteName = TGlobal.s_WoodBoxArray[3 - m_LayerCount];
        }
        else {
            m_SymbolBoard.spriteName = TGlobal.s_SymbolArray[(int)iType];
        }

        m_NumberType = iType;
    }

    /// <summary>
    /// Turns the ready-to-attack glow on or off. Cells under hot melt, crystallize or freeze, and
    /// treasure boxes, ignore the request and keep their current state.
    /// </summary>
    public void ReadyAttack(bool iIsReady) {
        if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT) {
            return;
        }
        else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE) {
            return;
        }
        else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE) {
            return;
        }

        if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
            return;
        }

        m_IsReadyAttack = iIsReady;
        if (m_ReadyEffect != null) {
            if (m_IsReadyAttack) {
                m_ReadyEffect.Play();
            }
            else {
                m_ReadyEffect.Stop();
            }
        }
    }

    public void Disappear() {
        // 淡化至不可見
        TCoreTools.BlendingToZero(m_SymbolBoard, "alpha", 0.5f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true, DisappearFinish);
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02006.ToString(), 1);
    }

    /// <summary>
    /// The board is destroyed here before Clear(false), so Clear only drops the references and does
    /// not destroy it a second time.
    /// </summary>
    protected void DisappearFinish() {
        Destroy(m_SymbolBoard.gameObject);
        Clear(false);
    }

    /// <summary>
    /// Fades the root board sprite out, staggered by iIndex times 0.1 seconds, then swaps in the
    /// sprite for the current supreme level and fades it back in. The last cell also finishes the
    /// supreme sequence. It does nothing without a root sprite.
    /// </summary>
    public void SupremeLevelUp(int iIndex, bool iIsLast) {
        if (m_RootSprite == null) {
            return;
        }

        if (iIsLast) {
            TCoreTools.BlendingToZero(m_RootSprite, "alpha", 0.25f, HOTween.EaseType.Linear, iIndex * 0.1f, 1, true, SupremeLevelUpChangeLast);
        }
        else {
            TCoreTools.BlendingToZero(m_RootSprite, "alpha", 0.25f, HOTween.EaseType.Linear, iIndex * 0.1f, 1, true, SupremeLevelUpChange);
        }
    }

    /// <summary>
    /// The level is capped at 5. Level 1 uses the base name as it is, and higher levels append "_"
    /// and the level; for example, base "Board2" at level 7 becomes "Board2_5".
    /// </summary>
    protected void SetPlaneSprite() {
        int     iLevel = TBattleParameter.s_SupremeLevel;
        if (TBattleParameter.s_SupremeLevel >= 5) {
            iLevel = 5;
        }

        if (iLevel == 1) {
            m_RootSprite.spriteName = m_BoradName;
        }
        else {
            m_RootSprite.spriteName = m_BoradName + "_" + iLevel.ToString();
        }
    }

    /// <summary>
    /// Reapplies the supreme-level sprite after a board change, for any level above 1.
    /// </summary>
    public void RefreshBasePlane() {
        if (TBattleParameter.s_SupremeLevel > 1) {
            SetPlaneSprite();
        }
    }

    protected void SupremeLevelUpChangeLast() {
        SetPlaneSprite();
        TCoreTools.BlendingToOne(m_RootSprite, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, SupremeFinish);
    }

    /// <summary>
    /// Signals that the supreme level-up animation is done and clears its effect.
    /// </summary>
    protected void SupremeFinish() {
        TBattleParameter.s_IsSupremeSymbolClear = true;
        TBattleEffectManager.Instance.ClearSupremeEffect();
    }

    protected void SupremeLevelUpChange() {
        SetPlaneSprite();
        TCoreTools.BlendingToOne(m_RootSprite, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true);
    }

    /// <summary>
    /// Index 0 gives "Board1". The name also becomes the new base for supreme-level suffixes.
    /// </summary>
    public void SetBoard(int iIndex) {
        if (m_RootSprite != null) {
            m_RootSprite.spriteName = "Board" + (iIndex + 1).ToString();
            m_BoradName = m_RootSprite.spriteName;
        }
    }

    /// <summary>
    /// Black hole trap performance. The partner sprite is reparented under the trap sprite and
    /// first shifted half its size, against a direction that depends on T2048.OrderType. The tween
    /// target is computed from that shifted position, so the sprite slides back to where it
    /// started. Meanwhile it fades over 1 second, the trap spins to 1024 degrees, and the sprite
    /// shrinks to 0.2 scale over 1.25 seconds. That scale tween is the longest, and its completion
    /// runs MoveAndRecycleFinish. The iSymbolSprite parameter is not read.
    /// </summary>
    public void MoveAndRecycle(UISprite iSymbolSprite) {
        m_PerformState = PERFORM_STATE.PERFORMING;

        // Draws the decorator above the symbol sprite while both are animated under the trap.
        m_MoveAndRecycleSymbolDecorator.depth = 11;
        m_MoveAndRecycleSymbol.depth = 10;

        TCoreTools.AddChild(m_TrapElement.m_TrapSprite.transform, m_MoveAndRecycleSymbol.transform);

        switch (T2048.Instance.OrderType) {
            case T2048.ORDER_TYPE.TOP:
                m_MoveAndRecycleSymbol.transform.localPosition        = new Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.y - m_MoveAndRecycleSymbol.height / 2,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.z);
                TCoreTools.LocalPositionTo(m_MoveAndRecycleSymbol.transform, new UnityEngine.Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.y + m_MoveAndRecycleSymbol.height / 2,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.z), 1.0f, HOTween.EaseType.EaseOutSine);
                break;
            case T2048.ORDER_TYPE.BOTTOM:
                m_MoveAndRecycleSymbol.transform.localPosition        = new Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.y + m_MoveAndRecycleSymbol.height / 2,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.z);
                TCoreTools.LocalPositionTo(m_MoveAndRecycleSymbol.transform, new UnityEngine.Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.y - m_MoveAndRecycleSymbol.height / 2,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.z), 1.0f, HOTween.EaseType.EaseOutSine);
                break;
            case T2048.ORDER_TYPE.LEFT:
                m_MoveAndRecycleSymbol.transform.localPosition        = new Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x + m_MoveAndRecycleSymbol.width / 2,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.y,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.z);
                TCoreTools.LocalPositionTo(m_MoveAndRecycleSymbol.transform, new UnityEngine.Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x - m_MoveAndRecycleSymbol.width / 2,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.y,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.z), 1.0f, HOTween.EaseType.EaseOutSine);
                break;
            case T2048.ORDER_TYPE.RIGHT:
                m_MoveAndRecycleSymbol.transform.localPosition        = new Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x - m_MoveAndRecycleSymbol.width / 2,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.y,
                                                                                m_MoveAndRecycleSymbol.transform.localPosition.z);
                TCoreTools.LocalPositionTo(m_MoveAndRecycleSymbol.transform, new UnityEngine.Vector3(m_MoveAndRecycleSymbol.transform.localPosition.x + m_MoveAndRecycleSymbol.width / 2,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.y,
                                                                                                    m_MoveAndRecycleSymbol.transform.localPosition.z), 1.0f, HOTween.EaseType.EaseOutSine);
                break;
        }

        TCoreTools.BlendingToZero(m_MoveAndRecycleSymbol, "alpha", 1.0f, HOTween.EaseType.Linear, 0.0f, 1, true);
        TCoreTools.LocalRotateTo(m_TrapElement.m_TrapSprite.transform, new Vector3(0.0f, 0.0f, 1024.0f), 1.0f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true, null, null, false, true);
        TCoreTools.LocalScaleTo(m_MoveAndRecycleSymbol.transform, new UnityEngine.Vector3(0.2f, 0.2f, 0.2f), 1.25f, HOTween.EaseType.EaseOutSine, 0.0f, 1, true, MoveAndRecycleFinish);

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02056.ToString(), 1);
    }

    /// <summary>
    /// Recycles the trap, destroys the partner sprite and ends the performance, dropping all
    /// partner references.
    /// </summary>
    protected void MoveAndRecycleFinish() {
        if (m_TrapElement != null) {
            m_TrapElement.Recycle();
        }

        m_PerformState = PERFORM_STATE.END;
        Destroy(m_MoveAndRecycleSymbol.gameObject);
        m_MoveAndRecycleSymbolElement       = null;
        m_MoveAndRecycleSymbol              = null;
        m_MoveAndRecycleSymbolDecorator     = null;
        m_TrapElement                       = null;
    }

    /// <summary>
    /// Each call shows the next broken frame of the partner sprite 0.2 seconds apart. With the
    /// index starting at 0, frames 0 and 1 are shown, and on the third call (index 2) the sprite
    /// fades over 0.2 seconds and is destroyed through MoveAndRecycleFinish. The increment at the
    /// end runs on every call.
    /// </summary>
    public void MoveAndShatter() {
        if (m_SpriteIndex > 1) {
            TCoreTools.BlendingToZero(m_MoveAndRecycleSymbol, "alpha", 0.2f, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true, MoveAndRecycleFinish);
        }
        else {
            m_MoveAndRecycleSymbol.spriteName               = TGlobal.s_SymbolBrokenArray[m_SpriteIndex];
            m_MoveAndRecycleSymbol.MakePixelPerfect();
            m_BrokenSprite.gameObject.SetActive(false);
            m_MoveAndRecycleSymbolDecorator.gameObject.SetActive(false);

            m_DummyF = 0.0f;
            TCoreTools.BlendingToOne(this, "m_DummyF", 0.2f, HOTween.EaseType.Linear, 0.0f, 1, true, MoveAndShatter);
        }

        ++m_SpriteIndex;
    }

    /// <summary>
    /// Shows a heart board with the number drawn on the decorator at 42 by 42; iIndex selects from
    /// s_AtkSymbolArray and must be a valid index there.
    /// </summary>
    public void SetHeart(int iIndex) {
        m_SymbolBoard.spriteName            = TGlobal.s_SymbolHeart;

        m_SymbolDecorator.gameObject.SetActive(true);
        m_SymbolDecorator.transform.localPosition       = TGlobal.HEART_DECORATOR_POS;
        m_SymbolDecorator.spriteName                    = TGlobal.s_AtkSymbolArray[iIndex];
        m_SymbolDecorator.width                         = 42;
        m_SymbolDecorator.height                        = 42;
    }

    /// <summary>
    /// Shows the first treasure box frame at its native size, with the number drawn on the
    /// decorator at 36 by 36.
    /// </summary>
    public void SetTreasureBox(int iIndex) {
        m_SymbolBoard.spriteName = TGlobal.s_SymbolTreasureBoxArray[0];
        m_SymbolBoard.MakePixelPerfect();

        m_SymbolDecorator.gameObject.SetActive(true);
        m_SymbolDecorator.transform.localPosition   = TGlobal.TREASURE_BOX_DECORATOR_POS;
        m_SymbolDecorator.spriteName                = TGlobal.s_AtkSymbolArray[iIndex];
        m_SymbolDecorator.width                     = 36;
        m_SymbolDecorator.height                    = 36;
    }

    public void SetPerformState(PERFORM_STATE iPerformState) {
        m_PerformState = iPerformState;
    }

    /// <summary>
    /// Prepares this cell's board to move into another cell. iSymbolTween becomes the partner whose
    /// position StartPerformance later moves to, and iCombineSymbol, if given, is the cell it will
    /// merge into, taking the category iCombineCategory. The board first tweens to iMoveToHere's
    /// position.
    /// </summary>
    public void PrepareMovePerformance(TSymbolElement iMoveToHere, TSymbolElement iSymbolTween, TSymbolElement iCombineSymbol = null, TGlobalEnum.SYMBOL_CATEGORY iCombineCategory = TGlobalEnum.SYMBOL_CATEGORY.NUMBER) {
        m_MoveAndRecycleSymbolElement   = iSymbolTween;
        m_MoveAndRecycleSymbol          = iSymbolTween.m_SymbolBoard;
        m_MoveAndRecycleSymbolDecorator = iSymbolTween.m_SymbolDecorator;
        m_CombineSymbolElement          = iCombineSymbol;
        m_CombineCategory               = iCombineCategory;

        m_PerformState                  = TSymbolElement.PERFORM_STATE.STANDBY;
        TCoreTools.LocalPositionTo(m_SymbolBoard.transform, iMoveToHere.m_Position, TGlobal.s_MOVEBLENDINGTIME, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true);
    }

    /// <summary>
    /// Prepares this cell to receive iSymbolElement's board, which tweens onto m_Position. Without
    /// a trap, the broken overlay is shown and the decorator is drawn above the symbol, ready for
    /// the spike shatter. With a trap, StartPerformance runs the black hole sequence instead.
    /// </summary>
    public void PreparePerformance(TSymbolElement iSymbolElement, TTrapElement iTrapElement = null) {
        m_TrapElement               = iTrapElement;
        m_MoveAndRecycleSymbolElement   = iSymbolElement;
        m_MoveAndRecycleSymbol          = iSymbolElement.m_SymbolBoard;
        m_MoveAndRecycleSymbolDecorator = iSymbolElement.m_SymbolDecorator;

        m_PerformState              = TSymbolElement.PERFORM_STATE.STANDBY;

        if (iTrapElement == null) {
            m_BrokenSprite.gameObject.SetActive(true);
            m_MoveAndRecycleSymbolElement.m_SymbolDecorator.depth   = 11;
            m_MoveAndRecycleSymbol.depth = 10;

            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02045.ToString(), 1);
        }
        TCoreTools.LocalPositionTo(m_MoveAndRecycleSymbol.transform, m_Position, TGlobal.s_MOVEBLENDINGTIME, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true);
    }

    /// <summary>
    /// True only in STANDBY, which is the state the Prepare methods and treasure-box merges leave
    /// behind.
    /// </summary>
    public bool IsPerformaceRequired() {
        return m_PerformState == PERFORM_STATE.STANDBY ? true : false;
    }

    /// <summary>
    /// Chooses the performance from the cell's current state, in this order: treasure box opening,
    /// spike shatter, black hole recycle, and finally a plain move or a merge.
    /// </summary>
    public void StartPerformance() {
        if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
            ShakeForSupremeSymbol();
            TCoreTools.BlendingToZero(m_SymbolDecorator, "alpha", 0.75f, HOTween.EaseType.Linear, 0.0f, 1, true, TreasureBoxShakeFinish);

            m_PerformState  = PERFORM_STATE.PERFORMING;
            m_SpriteIndex   = 0;
        }
        else if (m_NumberType == TGlobalEnum.NUMBER_TYPE.SPIKE) {
            ShakeForSupremeSymbol();
            ShakeForBrokenSymbol();

            m_DummyF = 0.0f;
            TCoreTools.BlendingToOne(this, "m_DummyF", 0.5f, HOTween.EaseType.Linear, 0.0f, 1, true, BrokenSymbolShakeFinish);

            m_PerformState  = PERFORM_STATE.PERFORMING;
            m_SpriteIndex   = 0;
        }
        else if (m_TrapElement != null && m_TrapElement.TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE) {
            MoveAndRecycle(m_MoveAndRecycleSymbol);
        }
        else {
            m_PerformState = PERFORM_STATE.PERFORMING;

            // With no merge target, the board moves to the partner's position, and
            // SymbolMoveFinish then hands the cell state over.
            if (m_CombineSymbolElement == null) {
                TCoreTools.LocalPositionTo(m_SymbolBoard.transform, m_MoveAndRecycleSymbolElement.m_Position, TGlobal.s_MOVEBLENDINGTIME, HOTween.EaseType.EaseOutQuint, 0.0f, 1, true, SymbolMoveFinish);
            }
            else {
                // The moving board becomes the target's combine label, so the target now owns it
                // and destroys it in CombineFinish; that is why Clear below does not destroy the
                // sprite. A UNIVERSAL target takes this cell's number as the merge base.
                m_CombineSymbolElement.m_CombineLabel = m_SymbolBoard;
                m_CombineSymbolElement.m_Category = m_CombineCategory;
                if (m_CombineSymbolElement.m_NumberType == TGlobalEnum.NUMBER_TYPE.UNIVERSAL) {
                    m_CombineSymbolElement.CombineElement(m_NumberType);
                }
                else {
                    m_CombineSymbolElement.CombineElement(m_CombineSymbolElement.m_NumberType);
                }
                m_CombineSymbolElement.SetSkillGroupID(m_SkillGroupID);

                Clear();
            }
        }
    }

    /// <summary>
    /// Copies this cell's state into the destination partner, then clears itself without destroying
    /// the board, which the destination now shares through Clone.
    /// </summary>
    public void SymbolMoveFinish() {
        m_PerformState = PERFORM_STATE.END;

        m_MoveAndRecycleSymbolElement.Clone(this);

        Clear();

        m_MoveAndRecycleSymbolElement   = null;
        m_MoveAndRecycleSymbol          = null;
        m_MoveAndRecycleSymbolDecorator = null;
        m_TrapElement                   = null;
    }

    /// <summary>
    /// Every state except PERFORMING counts as finished, including NONE and STANDBY.
    /// </summary>
    public bool IsPerformanceFinished() {
        if (m_PerformState != PERFORM_STATE.PERFORMING == true) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays the status effect from iTarget to this cell, if a target is given, and opens the
    /// status overlay 0.5 seconds later, after a further 0.5 second delay. Statuses that block
    /// attacking also stop the ready glow.
    /// </summary>
    public void SymbolStatus(TBattleRoleBase iTarget = null) {
        if (m_SymbolStatus != null) {
            if (iTarget != null) {
                Vector3     iParticlePos = m_Position + T2048.Instance.transform.localPosition;
                iParticlePos = new Vector3(iParticlePos.x / (TSystem.Instance.m_TargetResolution.x * 0.5f), iParticlePos.y / (TSystem.Instance.m_TargetResolution.y * 0.5f), 0.0f);
                iParticlePos.x = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.x);
                iParticlePos.y = TCoreTools.PlusMinusOneToZeroOne(iParticlePos.y);

                TBattleEffectManager.Instance.PlaySymbolEffect(iTarget.GetEffectVP(), iParticlePos);
            }

            m_DummyF = 0.0f;
            TCoreTools.BlendingToOne(this, "m_DummyF", 0.5f, HOTween.EaseType.Linear, 0.5f, 1, true, StartStatus);
        }

        if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.HOT_MELT
         || m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.CRYSTALLIZE
         || m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.FREEZE) {

            if (m_ReadyEffect != null) {
                if (m_IsReadyAttack) {
                    m_ReadyEffect.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Passes the current position and remaining count to the overlay before opening it, so it
    /// draws in the right place with the right number.
    /// </summary>
    protected void StartStatus() {
        m_SymbolStatus.m_Position = m_Position;
        m_SymbolStatus.m_RemoveStatusNum = m_RemoveStatusNum;
        m_SymbolStatus.OpenSymbolStatus(m_SymbolStatusType);
    }

    /// <summary>
    /// Spends one use of the status effect. For example, a bomb with 2 uses drops to 1, grows its
    /// grid and returns with the use-finish flag set; the next call drops it to 0, closes the
    /// overlay and resets the type to NONE. Statuses other than bomb and boost call
    /// CloseSymbolStatus on every use, but keep their type until the count reaches 0.
    /// </summary>
    public void RemoveStatusNum() {
        if (m_SymbolStatus == null) {
            return;
        }

        if (m_RemoveStatusNum <= 0) {
            return;
        }

        if (m_SymbolStatusType != TGlobalEnum.SYMBOL_STATUS_TYPE.NONE) {
            if (m_SymbolStatus != null) {
                if (m_CollisionCount > 0) {
                    --m_CollisionCount;
                }

                if (m_RemoveStatusNum > 0) {
                    --m_RemoveStatusNum;
                }
                m_SymbolStatus.m_Position        = m_Position;
                m_SymbolStatus.m_RemoveStatusNum = m_RemoveStatusNum;

                if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB || m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
                    if (m_RemoveStatusNum > 0) {
                        if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB) {
                            m_SymbolStatus.PowerDownGridUP();
                        }
                        else if (m_SymbolStatusType == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
                            m_SymbolStatus.PowerUpGridUP();
                        }

                        TBattleParameter.s_IsSymbolStatusUseFinish = true;
                        return;
                    }
                }

                m_SymbolStatus.CloseSymbolStatus(m_SymbolStatusType);
            }

            if (m_RemoveStatusNum == 0) {
                m_SymbolStatusType = TGlobalEnum.SYMBOL_STATUS_TYPE.NONE;
            }
        }
    }

    /// <summary>
    /// Effect on a neighbour of a bomb or boost. A bomb lowers the number by one; if that goes
    /// below 0 and a status object exists, the cell is marked destroy-coming and removed after its
    /// overlay fades. A boost raises the number by one, but if that would exceed MAXSYMBOL the
    /// number stays as it was.
    /// </summary>
    public void AroundSymbolElement(TGlobalEnum.SYMBOL_STATUS_TYPE iSymbolStatus) {
        ShakeForSupremeSymbol();

        if (iSymbolStatus == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB) {
            // For example, number type 0 gives -1, which removes the cell instead of redrawing it.
            int iNumberType = (int)m_NumberType - 1;
            if (iNumberType < 0) {
                if (m_SymbolStatus != null) {
                    DestroyComing();
                    TCoreTools.BlendingToZero(m_SymbolStatus.m_PowerDownObj, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, Finish);
                }
            }
            else {
                if (m_SymbolStatus != null) {
                    TCoreTools.BlendingToZero(m_SymbolStatus.m_PowerDownObj, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, ShakeFinish);
                }

                m_NumberType = (TGlobalEnum.NUMBER_TYPE)iNumberType;
                if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART) {
                    SetHeart(iNumberType);
                }
                else if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
                    SetTreasureBox(iNumberType);
                }
                else {
                    m_SymbolBoard.spriteName = TGlobal.s_SymbolArray[iNumberType];
                }
            }
        }
        else if (iSymbolStatus == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
            if (m_SymbolStatus != null) {
                TCoreTools.BlendingToZero(m_SymbolStatus.m_PowerUPObj, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, ShakeFinish);
            }

            int     iNumberType = (int)m_NumberType + 1;
            // Only the local value is clamped here, so a cell already at MAXSYMBOL keeps its
            // number and sprite unchanged.
            if (iNumberType > (int)TGlobal.MAXSYMBOL) {
                iNumberType = (int)TGlobal.MAXSYMBOL;
            }
            else {
                m_NumberType = (TGlobalEnum.NUMBER_TYPE)iNumberType;
                if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART) {
                    SetHeart(iNumberType);
                }
                else if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
                    SetTreasureBox(iNumberType);
                }
                else {
                    m_SymbolBoard.spriteName = TGlobal.s_SymbolArray[iNumberType];
                }
            }
        }
    }

    /// <summary>
    /// Effect on the cell that holds the bomb or boost. A bomb removes the cell after its overlay
    /// fades and grows, and opens the effect on the cells around it. A boost opens its around
    /// effect and raises the number by two, clamped to MAXSYMBOL; for example, MAXSYMBOL minus 1
    /// becomes MAXSYMBOL.
    /// </summary>
    public void CenterSymbolElement(TGlobalEnum.SYMBOL_STATUS_TYPE iSymbolStatus) {
        ShakeForSupremeSymbol();

        if (iSymbolStatus == TGlobalEnum.SYMBOL_STATUS_TYPE.BOMB) {
            if (m_SymbolStatus != null) {
                DestroyComing();

                TCoreTools.BlendingToZero(m_SymbolStatus.m_PowerDownObj, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, Finish);
                TCoreTools.LocalScaleTo(m_SymbolStatus.m_PowerDownObj.gameObject.transform, new UnityEngine.Vector3(1.5f, 1.5f, 1.5f), 
                                        0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, m_SymbolStatus.CloseBombStatusFinish);

                m_SymbolStatus.OpenAroundBombStatus();
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02038.ToString(), 1);
            }
        }
        else if (iSymbolStatus == TGlobalEnum.SYMBOL_STATUS_TYPE.BOOST) {
            if (m_SymbolStatus != null) {
                m_SymbolStatus.OpenAroundBoostStatus();

                TCoreTools.BlendingToZero(m_SymbolStatus.m_PowerUPObj, "alpha", 0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, ShakeFinish);
                TCoreTools.LocalScaleTo(m_SymbolStatus.m_PowerUPObj.gameObject.transform, new UnityEngine.Vector3(1.5f, 1.5f, 1.5f),
                                        0.25f, HOTween.EaseType.Linear, 0.0f, 1, true, m_SymbolStatus.CloseBoostStatusFinish);
                TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02055.ToString(), 1);
            }

            // Unlike AroundSymbolElement, the clamped value is always applied, so a boost at the
            // top still redraws at MAXSYMBOL.
            int     iNumberType = (int)m_NumberType + 2;
            if (iNumberType > (int)TGlobal.MAXSYMBOL) {
                iNumberType = (int)TGlobal.MAXSYMBOL;
            }
            m_NumberType = (TGlobalEnum.NUMBER_TYPE)iNumberType;
            if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.HEART) {
                SetHeart(iNumberType);
            }
            else if (m_Category == TGlobalEnum.SYMBOL_CATEGORY.TREASURE_BOX) {
                SetTreasureBox(iNumberType);
            }
            else {
                m_SymbolBoard.spriteName = TGlobal.s_SymbolArray[iNumberType];
            }
        }
    }
}
