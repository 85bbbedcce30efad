/*
 * Shows one trap at m_Position within its owner. SetTrap picks the look for the trap type, Update
 * animates the black hole by swapping sprite names, and Recycle fades the sprite out before
 * RecycleFinished destroys it along with m_MiWuEffect. For mist the sprite is hidden and an effect
 * is created at the trap's position converted to normalized screen space. Awake sets m_TrapSprite
 * to null, so it must be assigned after Awake and before SetTrap or Recycle run.
 */
using UnityEngine;

//********************************************************************
public class TTrapElement : MonoBehaviour
{
    //================================================================

    // Unity Member
    private const string BLACK_HOLE_SPRITE_NAME = "TrapBlackHole";            // 黑洞的Sprite名稱前置詞
    private const int BLACK_HOLE_SPRITE_COUNT = 3;                  // 黑洞的Sprite數量
    /// <summary>
    /// Frame rate of the black hole animation; Awake turns it into a 0.1 second frame time.
    /// </summary>
    private const float FPS = 10.0f;                                // FPS

    // Public Member
    public int m_Index;                                             // 自己在自己Owner中的Index
    public Vector3 m_Position;                                      // 自己存在Owner中的座標
    public GameObject m_MiWuEffect;   

    // Protected Member
    protected TGlobalEnum.TRAP_TYPE m_TrapType;              // 陷阱類型Enum
    public UISprite m_TrapSprite;

    protected int m_SpriteIdx;
    protected float m_ElapsedTime;                                  // 計時器
    protected float m_DeltaTime;

    //================================================================

    #region   Auto Properties

    public TGlobalEnum.TRAP_TYPE TrapType { get { return m_TrapType; } }

    #endregion

    //================================================================

    /// <summary>
    /// Awake
    /// </summary>
    void Awake() {
        m_TrapType = TGlobalEnum.TRAP_TYPE.MAX;
        m_TrapSprite = null;
        m_SpriteIdx = 0;
        m_DeltaTime = 1.0f / FPS;
    }

    //================================================================

    /// <summary>
    /// Update
    /// </summary>
    void Update() {
        // The timer resets to 0 rather than subtracting the frame time, so leftover time is
        // dropped and frames run slightly slower than FPS.
        m_ElapsedTime += Time.deltaTime;

        if( m_ElapsedTime > m_DeltaTime ) {
            m_ElapsedTime = 0.0f;
            ++m_SpriteIdx;

            if( m_TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE ) {
                // Frames cycle 1, 2, 1, 2 after the first; index 0 is only shown through the name
                // SetTrap sets.
                if( m_SpriteIdx >= BLACK_HOLE_SPRITE_COUNT ) {
                    m_SpriteIdx = 1;
                }

                m_TrapSprite.spriteName = BLACK_HOLE_SPRITE_NAME + m_SpriteIdx.ToString();
            }
        }
    }

    //================================================================

    /// <summary>
    /// 設置陷阱實體
    /// </summary>
    /// <param name="iTrapType">陷阱類型</param>
    public void SetTrap( TGlobalEnum.TRAP_TYPE iTrapType ) {
        // 設定Type
        m_TrapType = iTrapType;

        // 依照指派進來的內容產生相對應的陷阱
        // 草叢
        if( m_TrapType == TGlobalEnum.TRAP_TYPE.BUSH ) {
            m_TrapSprite.spriteName = "TrapBush";
        }        // 黑洞
        else if( m_TrapType == TGlobalEnum.TRAP_TYPE.BLACK_HOLE ) {
            m_TrapSprite.spriteName = BLACK_HOLE_SPRITE_NAME + m_SpriteIdx.ToString();
            m_TrapSprite.color = Color.white;

            enabled = true;
            m_ElapsedTime = 0.0f;
        }        // 迷霧
        else if( m_TrapType == TGlobalEnum.TRAP_TYPE.MIST ) {
            // 關閉原貌
            m_TrapSprite.enabled = false;

            // Adds the parent's local offset, then divides by half the target resolution; with a
            // 640 by 960 target, a point at (160, -240) becomes (0.5, -0.5).
            Vector3 position = m_Position + T2048.Instance.transform.localPosition;
            position = new Vector3( position.x / ( TSystem.Instance.m_TargetResolution.x * 0.5f ),
                                    position.y / ( TSystem.Instance.m_TargetResolution.y * 0.5f ),
                                    0.0f );

            // 範圍要從-1 ~+1 轉換為0 ~+1
            position.x = TCoreTools.PlusMinusOneToZeroOne( position.x );
            position.y = TCoreTools.PlusMinusOneToZeroOne( position.y );

            m_MiWuEffect = TBattleEffectManager.Instance.MiWuEffect( position );                
        }

        // Runs for every type, so the sprite must exist even for mist, where it is only hidden.
        m_TrapSprite.MakePixelPerfect();
    }

    //================================================================

    /// <summary>
    /// 回收陷阱
    /// </summary>
    public void Recycle() {
        // 直接設定為無陷阱
        m_TrapType = TGlobalEnum.TRAP_TYPE.MAX;

        // Setting the type to MAX first stops Update from changing black hole frames during the
        // 0.5 second fade; cleanup waits for the tween's callback.
        TCoreTools.BlendingToZero( m_TrapSprite, "alpha", 0.5f,
                                     Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, RecycleFinished );
    }

    //================================================================

    /// <summary>
    /// Recycle完成
    /// </summary>
    protected void RecycleFinished() {
        enabled = false;
        Destroy( m_MiWuEffect );
        Destroy( m_TrapSprite.gameObject );
        m_TrapSprite = null;
    }
}
