/*
 * Shows the battle combo count and the combo ratio as digit sprites. The first Awake keeps itself
 * as the shared instance and hides the object. ComboStart or ComboStartSpeedUp resets the counters
 * and fades the widget in. After that, Update polls TBattleParameter.s_ComboCount each frame. On a
 * change, it redraws the count, plays a sound and tweens ComboRatio toward TFormula.ComboPlus,
 * redrawing the ratio digits while that tween runs. ComboEnd fades the widget and stops Update,
 * and FadeOutFinish deactivates the object.
 */
using UnityEngine;
using Holoville.HOTween;

public class TDigitComboEffect : MonoBehaviour
{
    private const int MAX_NUMBER_DIGIT = 9;
    private const int DECIMAL_BASE = 10;
    private const int COMBO_DIGITS = 2;
    private const int COMBO_RATIO_DIGITS = 3;
    private const string SPRITE_PREFIX = "fontA_";
    protected static TDigitComboEffect s_Instance;

    public UISprite[] m_ComboCountSprite;
    public UISprite[] m_ComboRatioSprite;
    public UIWidget m_Widget;
    public UIWidget m_RatioWidget;

    protected int m_Combo;
    protected int m_ComboRatio;

    protected float m_FadeTime = 0.1f;
    protected bool m_IsRatioAnimating = false;

    public static TDigitComboEffect Instance
    {
        get { return s_Instance; }
    }

    public int ComboRatio
    {
        get { return m_ComboRatio; }
        set { m_ComboRatio = value; }
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
			// Hidden until ComboStart or ComboStartSpeedUp activates it.
			gameObject.SetActive( false );
        }
        else
        {
            // Destroys only this component on the duplicate, not its game object.
            Destroy(this);
        }
    }

	void Update()
	{
        //讓xx Combo的數字會跳一下，只會跳一次
		if( m_Combo != TBattleParameter.s_ComboCount )
		{
            //若combo == 2時，讓乘率顯示在畫面上(這時combo起才剛開始，故fade-in動畫比較好)
            if (TBattleParameter.s_ComboCount == 2)
            {
                m_RatioWidget.alpha = 0.0f;
                m_RatioWidget.gameObject.SetActive(true);
                TCoreTools.BlendingToOne(m_RatioWidget, "alpha", m_FadeTime,
                                EaseType.EaseInOutSine, 0.0f, 1, true);
            }

            // ComboShow copies the count into m_Combo, so this block runs once per change of
            // s_ComboCount, whether it goes up or down.
            TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02008.ToString(), 1);
            ComboShow();
            ComboRatioAnimate();
		}

        //因為combo攻擊多人時，只會增加到一定的數字時，會覺得沒有在增加一樣，所以用Lerp語法來讓使用者感到數字有在增加
		if( m_IsRatioAnimating )
		{
			// The tween changes m_ComboRatio through the ComboRatio property each frame, so the
			// sprites are redrawn each frame to show the intermediate values.
			SetComboRatio();
		}
	}

	/// <summary>
	/// Combos the start.
	/// 初始化與展示XX Combo, 並播放秀XX Combo 音效
	/// </summary>
	public void ComboStart()
	{
		m_Combo = 0;
		m_ComboRatio = 0;

        gameObject.SetActive(true);
        m_Widget.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Widget, "alpha", m_FadeTime,
                                EaseType.EaseInOutSine, 0.0f, 1, true);

        ComboShow();

		//一開使不顯示XX Combo的數值
		for (int i = 0; i < m_ComboRatioSprite.Length; ++i)
		{
			m_ComboRatioSprite[i].gameObject.SetActive(false);
		}
        m_RatioWidget.gameObject.SetActive(false);

		m_IsRatioAnimating = false;

        // Re-enables Update, which ComboEnd turns off.
        this.enabled = true;
        
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02008.ToString(), 1);
	}

    /// <summary>
    /// 開始combo狀態，但直接顯示數字
    /// </summary>
    public void ComboStartSpeedUp()
    {
        m_Combo = 0;
        m_ComboRatio = 0;

        gameObject.SetActive(true);
        m_Widget.alpha = 0.0f;
        TCoreTools.BlendingToOne(m_Widget, "alpha", m_FadeTime,
                                EaseType.EaseInOutSine, 0.0f, 1, true);

        //一開使不顯示XX Combo的數值
        for (int i = 0; i < m_ComboRatioSprite.Length; ++i)
        {
            m_ComboRatioSprite[i].gameObject.SetActive(false);
        }
        m_RatioWidget.gameObject.SetActive(false);

        ComboShow();
        this.enabled = true;
        // This path sets the ratio at once instead of tweening it. m_Combo already equals the
        // count here, so Update does not start an animation for the same value.
        m_ComboRatio = TFormula.TotalComboPlus( TBattleParameter.s_ComboCount );
        SetComboRatio();
        if (TBattleParameter.s_ComboCount >= 2)
        {
            m_RatioWidget.alpha = 0.0f;
            m_RatioWidget.gameObject.SetActive(true);
            TCoreTools.BlendingToOne(m_RatioWidget, "alpha", m_FadeTime,
                            EaseType.EaseInOutSine, 0.0f, 1, true);
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE02008.ToString(), 1);
    }

    /// <summary>
    /// Combos the end.
    /// 讓XX Combo 顯示淡出
    /// </summary>
    public void ComboEnd()
    {
        TCoreTools.BlendingToZero(  m_Widget, "alpha", m_FadeTime,
                                    EaseType.EaseInOutSine, 0.0f, 1, true, FadeOutFinish);
        // Disabling stops the polling in Update while the fade runs.
        this.enabled = false;
    }

    protected void FadeOutFinish()
    {
        gameObject.SetActive(false);
    }

	protected void ComboShow()
	{
		m_Combo = TBattleParameter.s_ComboCount;
		string iImageSpriteName = ConvertNumberToDigitString (m_Combo, COMBO_DIGITS, false);

		//自動跳亮XX Combo
		for (int i = 0; i < m_ComboCountSprite.Length; ++i)
		{
			// The string always has COMBO_DIGITS characters, so m_ComboCountSprite must have no
			// more entries than that. 'X' marks a leading position with no digit.
			if (iImageSpriteName[i] == 'X')
			{
				m_ComboCountSprite[i].gameObject.SetActive(false);
			}
			else
			{
				m_ComboCountSprite[i].gameObject.SetActive(true);
				m_ComboCountSprite[i].spriteName = SPRITE_PREFIX + iImageSpriteName[i];
				m_ComboCountSprite[i].MakePixelPerfect();
			}
		}
	}

	protected void ComboRatioAnimate()
	{
        // Killing tweens on this component drops any running ratio tween, so the new target
        // replaces it rather than competing with it.
        HOTween.Kill(this);
		TCoreTools.BlendingTo ( this, "ComboRatio", TFormula.ComboPlus(TBattleParameter.s_ComboCount),
								m_FadeTime, EaseType.EaseOutSine, 0.0f, 1, true, 
									RatioAnimateFinish );
		m_IsRatioAnimating = true;
	}

	protected void RatioAnimateFinish()
	{
		m_IsRatioAnimating = false;
		SetComboRatio ();
	}

	protected void SetComboRatio()
	{
		string strNumber = ConvertNumberToDigitString (m_ComboRatio, COMBO_RATIO_DIGITS, false);
		//自動跳亮XX Combo Ratio
        for (int i = 1; i < m_ComboRatioSprite.Length; ++i)
		{
			if( strNumber[i-1] == 'X' ) //如果亮的數字為0時，隱藏
			{
				m_ComboRatioSprite[i].gameObject.SetActive(false);
			}
			else //若Ratio大於等於10的時候，所有的數字皆要顯示
			{
				m_ComboRatioSprite[i].gameObject.SetActive(true);
				m_ComboRatioSprite[i].spriteName = SPRITE_PREFIX + strNumber[i-1];
				m_ComboRatioSprite[i].MakePixelPerfect();
                // Ratio digits are shown at half the size that MakePixelPerfect gives them.
                m_ComboRatioSprite[i].width = m_ComboRatioSprite[i].width / 2;
                m_ComboRatioSprite[i].height = m_ComboRatioSprite[i].height / 2;
			}
		}

        //讓正負符號代換成位數最高可能為X的顯示地方
        for (int i = m_ComboRatioSprite.Length - 1; i >= 0; --i)
        {
            if (m_ComboRatioSprite[i].gameObject.activeSelf)
            {
                continue;
            }
            else
            {
                m_ComboRatioSprite[i].gameObject.SetActive(true);
                m_ComboRatioSprite[i].spriteName = SPRITE_PREFIX + '+';
                break;
            }
        }

	}

	protected string ConvertNumberToDigitString(int iInput, int iMaxDigits, bool iIsPadZero)
	{
        string iOutput = string.Empty;

		if (iMaxDigits <= 0)
		{
			return iOutput;
		}

        int iCapacity = 0;
        // Evaluates to 1, the place value of the lowest digit.
        int iBase = DECIMAL_BASE / DECIMAL_BASE;

        for (int i = 0; i < iMaxDigits; ++i)
        {
            //避免數字位數不到iMaxDigit的底線，所以數數字的capacity
            iCapacity += MAX_NUMBER_DIGIT * iBase;
            iBase *= DECIMAL_BASE;
        }

        // Values too large to fit are clamped to the largest one that does. For example, 1500 with
        // 3 digits returns "999".
        if (iInput > iCapacity)
        {
            iOutput = iCapacity.ToString();
            return iOutput;
        }

        //讓base能夠對應到下一個7位數為'X'的格式分布
        iBase /= DECIMAL_BASE;

        // Holds what is left after the higher digits are taken off.
        int iRemain = iInput;

		for (int i = 0; i < iMaxDigits; ++i)
		{
			// Compares the whole input, not the remainder, so only positions above the leading
			// digit become 'X' or '0'. Inner zeros still print. For example, 25 with 3 digits
			// gives "X25", and 105 gives "105".
			if (iInput < iBase)
			{
				if (iIsPadZero)
				{
					iOutput += "0";
				}
				else
				{
					iOutput += "X";
				}
			}
			else
			{
				int iSpace = iRemain / iBase;
				iRemain -= iSpace * iBase;
                iOutput += iSpace.ToString();
			}
			iBase /= DECIMAL_BASE;
		}

		return iOutput ;
	}
}
