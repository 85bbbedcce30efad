/*
 * Shows a row of characters as separate UI objects that slide in from the left and out to the
 * right with staggered delays. InitialSprite builds the row from m_TemplateText as font sprites
 * and records two runs of digits that SetStage rewrites later; ChangeText instead clones the
 * source label once per character of a string. Both centre the items around x = 0 and cache their
 * positions in m_OriginalPos, which FadeIn and FadeOut offset by the target resolution width. Only
 * LEFT_TO_RIGHT animates; other types just register the event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TTextEffect : MonoBehaviour
{
	public enum FADE_TYPE
	{
		RIGHT_TO_LEFT, 
		LEFT_TO_RIGHT,
		TOP_TO_DOWN, 
		DOWN_TO_TOP,
		SCALE_UP,
		SCALE_DOWN,
	}
	
	/// <summary>
	/// Template label, used itself as item 0 by ChangeText and cloned for the rest, which is why
	/// Release skips it.
	/// </summary>
	public UILabel m_LabelSource;
	/// <summary>
	/// Item pitch along x is m_Width + m_Space; with the defaults it is 50 + 10 = 60 units.
	/// </summary>
	public int m_Space = 10;
	public int m_Width = 50;
	public string m_Text = string.Empty;
	public string m_Sound;

	public string m_TemplateText;
	public UISprite m_SpriteSource;
	public UISprite m_BGSprite;

	private const string SPRITE_PREFIX = "fontA_";
	private const float SCALE_RATIO = 0.7f;
	protected GameObject[] m_TextArray;
	protected Vector3[] m_OriginalPos;
	protected event Action m_FadeInFinishEvent;
	protected event Action m_FadeOutFinishEvent;

	/// <summary>
	/// Start index in m_TextArray and digit count of the first and second digit runs in the
	/// template, -1 until found; e.g. "12/34" gives start 0 with 2 digits and start 3 with 2
	/// digits.
	/// </summary>
	protected int	m_CurStageStartIdx;		
	protected int	m_CurStageDigits;		
	protected int	m_TotalStageStartIdx;	
	protected int	m_TotalStageDigits;		
	/// <summary>
	/// True while InitialSprite is inside a digit run; m_AccumulatedDigits counts that run's
	/// digits.
	/// </summary>
	protected bool	m_DigitAccumulating;	
	protected int	m_AccumulatedDigits;

	void Awake()
	{
		// The -1 markers must be set before InitialSprite scans the template, since it uses them
		// to tell whether each run has been found.
		m_CurStageStartIdx = -1;
		m_CurStageDigits = -1;
		m_TotalStageStartIdx = -1;
		m_TotalStageDigits = -1;

		InitialSprite();

		this.m_LabelSource.gameObject.SetActive(false);
		this.m_BGSprite.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		this.Release();
		m_LabelSource = null;
		m_Text = null;
	}

	/// <summary>
	/// Destroys the cloned items but keeps m_LabelSource, which is reused as item 0, then clears
	/// both arrays.
	/// </summary>
	protected void Release()
	{
		if(m_TextArray != null)
		{
			for(int i = 0; i < m_TextArray.Length; i++)
			{
				if(m_TextArray[i] == m_LabelSource.gameObject) continue;
				Destroy(m_TextArray[i]);
			}
			m_TextArray = null;
		}
		m_OriginalPos = null;
	}

	public void InitialSprite()
	{
		// Centres the row on the template length: 5 characters give a centre index of 2, so with
		// width 50 and space 10 the first slot sits at -120; 4 characters give 1.5 and -90.
		int aCount = m_TemplateText.Length;
		bool aIsEven = aCount % 2 == 0;
		int aCenterIndex = aCount / 2;
		float aIndexPos = aCenterIndex;
		if(aIsEven) aIndexPos -= 0.5f;
		float aBasePos = -((aIndexPos * this.m_Width) + (aIndexPos * this.m_Space));

		// List
		int index = 0;
		List<GameObject> aNewList = new List<GameObject>();
		List<int> aIndexList = new List<int>();
		for(int i = 0; i < aCount; ++i)
		{
			// A space gets no object but still takes a slot, and it ends any open digit run.
			if (m_TemplateText[i] == ' ') 
			{
				DigitsStop();
				continue;
			}

			// Game Object
			if(index == 0) // Source Object
			{
				// The first non-space character reuses the scene sprite; each later one is a clone
				// parented under this transform.
				aNewList.Add(this.m_SpriteSource.gameObject);
			}
			else // New Object
			{
				var aGO = Instantiate(this.m_SpriteSource.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
				if(aGO != null)
				{
					TCoreTools.AddChild(this.transform, aGO.transform);
					aNewList.Add(aGO);
				}
			}

			// Alphabet & Number Process
			var aUISprite = aNewList[index].GetComponent<UISprite>();

			// Letters map to upper-case sprite names, so 'a' and 'A' share one sprite; each sprite
			// is sized to its source pixels and then scaled by 0.7, e.g. 40x60 becomes 28x42.
			if(m_TemplateText[i] >= 'a' && m_TemplateText[i] <= 'z' ||
				m_TemplateText[i] >= 'A' && m_TemplateText[i] <= 'Z') 
			{
				aUISprite.spriteName = SPRITE_PREFIX + m_TemplateText[i].ToString().ToUpper();
				aUISprite.MakePixelPerfect();
				aUISprite.width = (int)((float)aUISprite.width * SCALE_RATIO);
				aUISprite.height = (int)((float)aUISprite.height * SCALE_RATIO);
			} 
			else if(m_TemplateText[i] >= '0' && m_TemplateText[i] <= '9')
			{
				aUISprite.spriteName = SPRITE_PREFIX + m_TemplateText[i].ToString();
				aUISprite.MakePixelPerfect();
				aUISprite.width = (int)((float)aUISprite.width * SCALE_RATIO);
				aUISprite.height = (int)((float)aUISprite.height * SCALE_RATIO);

				// The first digit run becomes the current-stage field and the second the
				// total-stage field; a later run is drawn but not tracked. Only a space or '/'
				// ends a run, so letters between digits do not split it.
				if(m_CurStageStartIdx == -1 && !m_DigitAccumulating)
				{
					m_DigitAccumulating = true;
					m_AccumulatedDigits = 0;
					m_CurStageStartIdx = index;
				}	
				else if(m_TotalStageStartIdx == -1 && !m_DigitAccumulating)
				{
					m_DigitAccumulating = true;
					m_AccumulatedDigits = 0;
					m_TotalStageStartIdx = index;
				}
				
				m_AccumulatedDigits++;
			}
			else if(m_TemplateText[i] == '/')
			{
				aUISprite.spriteName = "fontA_Slash";
				aUISprite.MakePixelPerfect();
				aUISprite.width = (int)((float)aUISprite.width * SCALE_RATIO);
				aUISprite.height = (int)((float)aUISprite.height * SCALE_RATIO);
				DigitsStop();
			}
			// Every non-space character is recorded with its template index; characters other than
			// letters, digits and '/' keep the sprite name of the source.
			aIndexList.Add(i);

			index++;
		}

		// A run that reaches the end of the template has no space or '/' after it, so it is closed
		// here and its length stored as the total-stage count.
		if (m_DigitAccumulating)
		{
			m_TotalStageDigits = m_AccumulatedDigits;		
			m_DigitAccumulating = false;
		}

		// Copy List
		m_TextArray = new GameObject[aNewList.Count];
		m_OriginalPos = new Vector3[aNewList.Count];
		for(int i = 0; i < aNewList.Count; i++)
		{
			// Uses the character's template index, not its list index, so each space leaves an
			// empty slot; e.g. in "1 2" the second sprite sits at base + 2 * 60.
			float aCurPos = (float)(aIndexList[i] * this.m_Width) + (aIndexList[i] * this.m_Space);

			m_TextArray[i] = aNewList[i];
			m_TextArray[i].transform.localPosition = new Vector3(aBasePos + aCurPos, 0.0f, 0.0f);
			m_OriginalPos[i] = m_TextArray[i].transform.localPosition;
			// Items start hidden; FadeIn activates them.
			m_TextArray[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rewrites the tracked digit sprites with zero-padded numbers, so with two digits per field
	/// SetStage(3, 12) shows "03" and "12". A number longer than its field shows only its leading
	/// digits, e.g. 123 in two slots shows "12". Both digit runs must have been found by
	/// InitialSprite.
	/// </summary>
	public void SetStage(int iCurStage, int iTotalStage)
	{
		// Current digits
		string aCurStageString = iCurStage.ToString("D" + m_CurStageDigits.ToString());
		for (int i = 0; i < m_CurStageDigits; i++)
		{
			var aUISprite = m_TextArray[m_CurStageStartIdx + i].GetComponent<UISprite>();
			if (aUISprite != null) aUISprite.spriteName = SPRITE_PREFIX + aCurStageString[i].ToString();
		}

		// Total digits
		string aTotalStageString = iTotalStage.ToString("D" + m_TotalStageDigits.ToString());
		for (int i = 0; i < m_TotalStageDigits; i++)
		{
			var aUISprite = m_TextArray[m_TotalStageStartIdx + i].GetComponent<UISprite>();
			if (aUISprite != null) aUISprite.spriteName = SPRITE_PREFIX + aTotalStageString[i].ToString();
		}
	}

	/// <summary>
	/// Rebuilds the row with one label per character, spaces included, at consecutive slots using
	/// the same centring as InitialSprite; a null or empty string only clears the row.
	/// </summary>
	public void ChangeText(string iText)
	{
        this.m_Text = iText;
        if (string.IsNullOrEmpty(m_Text))
        {
            this.Release();
        }
        else
        {
            // Release runs first so the clones of the previous text are destroyed before new ones
            // are made.
            this.Release();

            // Initial Text
            m_TextArray = new GameObject[m_Text.Length];
            m_OriginalPos = new Vector3[m_Text.Length];
            for (int i = 0; i < m_Text.Length; i++)
            {
                // Source Object
                if (i == 0)
                {
                    // Item 0 is the source label itself, so the row always contains it.
                    m_TextArray[i] = this.m_LabelSource.gameObject;
                    m_LabelSource.text = m_Text[i].ToString();
                }
                // New Object
                else
                {
                    var aGO = Instantiate(this.m_LabelSource.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                    if (aGO != null)
                    {
                        TCoreTools.AddChild(this.transform, aGO.transform);
                        m_TextArray[i] = aGO;
                        var aUILabel = aGO.GetComponent<UILabel>();
                        aUILabel.text = m_Text[i].ToString();
                    }
                }
            }

            // Position
            bool aIsEven = m_Text.Length % 2 == 0;
            int aCenterIndex = m_Text.Length / 2;
            float aIndexPos = aCenterIndex;
            if (aIsEven) aIndexPos -= 0.5f;
            float aBasePos = -((aIndexPos * this.m_Width) + (aIndexPos * this.m_Space));
            for (int i = 0; i < m_Text.Length; i++)
            {
                float aCurPos = (float)(i * this.m_Width) + (i * this.m_Space);
                m_TextArray[i].transform.localPosition = new Vector3(aBasePos + aCurPos, 0.0f, 0.0f);
                m_OriginalPos[i] = m_TextArray[i].transform.localPosition;
                m_TextArray[i].gameObject.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Slides each item in from one target-resolution width left of its cached position, starting
	/// item i after iDelayBase + i * iDelayFactor; e.g. base 0.1 and factor 0.05 start item 3 at
	/// 0.25 s. Only the last item's tween gets FadeInFinish; all items share iBlendingTime, so with
	/// a non-negative factor it ends last.
	/// </summary>
	public void FadeIn(FADE_TYPE iType, float iBlendingTime, float iDelayBase, float iDelayFactor, bool iIsAlpha, Action iEvent)
	{
		Vector3 aOffset = new Vector3(TSystem.Instance.m_TargetResolution.x, 0, 0);
		switch(iType)
		{
			case FADE_TYPE.LEFT_TO_RIGHT:
				if(this.m_TextArray != null)
				{
					for(int i = 0; i < this.m_TextArray.Length; i++)
					{
						// Each item is activated and moved to its start point before its tween
						// begins, so it does not appear at its final position first.
						m_TextArray[i].SetActive(true);
						m_TextArray[i].transform.localPosition = m_OriginalPos[i] - aOffset;
						if(i == this.m_TextArray.Length - 1)
						{
							TCoreTools.LocalPositionTo(m_TextArray[i].transform, m_OriginalPos[i], iBlendingTime,
								Holoville.HOTween.EaseType.EaseOutBack, iDelayBase + (i * iDelayFactor), 1, true, FadeInFinish,
								null, false, false);
						}
						else
						{
							TCoreTools.LocalPositionTo(m_TextArray[i].transform, m_OriginalPos[i], iBlendingTime,
								Holoville.HOTween.EaseType.EaseOutBack, iDelayBase + (i * iDelayFactor), 1, true, null,
								null, false, false);
						}
					}
				}

				// The optional whole-component alpha fade starts from 0 and uses only iDelayBase,
				// not the per-item stagger.
				if(iIsAlpha)
				{
					var aUIWidget = this.GetComponent<UIWidget>(); 
					if(aUIWidget != null)
					{
						aUIWidget.alpha = 0.0f;
						TCoreTools.BlendingToOne(aUIWidget, "alpha", iBlendingTime,
						                         Holoville.HOTween.EaseType.EaseOutSine, iDelayBase, 1, true, null,
						                         null, false, false);
					}
				}

				// The background is reset to transparent and faded in over a fixed 0.2 s, whatever
				// iBlendingTime is.
				m_BGSprite.alpha = 0.0f;
				m_BGSprite.gameObject.SetActive(true);
				TCoreTools.BlendingToOne(m_BGSprite, "alpha", 0.2f,
				                         Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, null,
				                         null, false, false);
				
				break;
			case FADE_TYPE.RIGHT_TO_LEFT:
				break;
			case FADE_TYPE.DOWN_TO_TOP:
				break;
			case FADE_TYPE.TOP_TO_DOWN:
				break;
		}

		if(iEvent != null)
		{
			// Events are added each call and cleared once the fade finishes, so each runs once.
			m_FadeInFinishEvent += iEvent;
		}
	}

	/// <summary>
	/// Mirrors FadeIn: each item slides from its cached position to one width right of it with
	/// EaseInBack and the same stagger, and only the last item's tween calls FadeOutFinish.
	/// </summary>
	public void FadeOut(FADE_TYPE iType, float iBlendingTime, float iDelayBase, float iDelayFactor, bool iIsAlpha, Action iEvent)
	{
		Vector3 aOffset = new Vector3(TSystem.Instance.m_TargetResolution.x, 0, 0);
		switch(iType)
		{
			case FADE_TYPE.LEFT_TO_RIGHT:
				for(int i = 0; i < m_TextArray.Length; i++)
				{
					// Killing each item's tweens first stops an unfinished fade-in, including the
					// tween that would have called FadeInFinish.
					Holoville.HOTween.HOTween.Kill(m_TextArray[i].transform);

					if(i == this.m_TextArray.Length - 1)
					{
						TCoreTools.LocalPositionTo(m_TextArray[i].transform, m_OriginalPos[i] + aOffset, iBlendingTime, 
						                           Holoville.HOTween.EaseType.EaseInBack, iDelayBase + (i * iDelayFactor), 1, true, FadeOutFinish,
						                           null, false, false);
					}
					else
					{
						TCoreTools.LocalPositionTo(m_TextArray[i].transform, m_OriginalPos[i] + aOffset, iBlendingTime, 
						                           Holoville.HOTween.EaseType.EaseInBack, iDelayBase + (i * iDelayFactor), 1, true, null,
						                           null, false, false);
					}
				}

				if(iIsAlpha)
				{
					var aUIWidget = this.GetComponent<UIWidget>(); 
					if(aUIWidget != null)
					{
						Holoville.HOTween.HOTween.Kill(aUIWidget);
						// The optional alpha fade-out runs three times as long as the slide, and
						// the background fades over a fixed 1.5 s.
						TCoreTools.BlendingToZero(aUIWidget, "alpha", iBlendingTime * 3,
						                          Holoville.HOTween.EaseType.EaseOutSine, iDelayBase, 1, true, null,
						                          null, false, false);
					}
				}

				TCoreTools.BlendingToZero(m_BGSprite, "alpha", 1.5f,
				                          Holoville.HOTween.EaseType.EaseOutSine, 0, 1, true, null,
				                          null, false, false);
				break;
			case FADE_TYPE.RIGHT_TO_LEFT:
				break;
			case FADE_TYPE.DOWN_TO_TOP:
				break;
			case FADE_TYPE.TOP_TO_DOWN:
				break;
		}

		if(iEvent != null)
		{
			m_FadeOutFinishEvent += iEvent;
		}
	}

	protected void FadeInFinish()
	{
		if(this.m_FadeInFinishEvent != null)
		{
			// Copying and clearing before the call means a handler that starts another fade-in is
			// registered for that next run instead of being erased.
			Action aEvent = this.m_FadeInFinishEvent;
			this.m_FadeInFinishEvent = null;
			aEvent();
		}
	}

	protected void FadeOutFinish()
	{
		if(this.m_FadeOutFinishEvent != null)
		{
			Action aEvent = this.m_FadeOutFinishEvent;
			this.m_FadeOutFinishEvent = null;
			aEvent();
		}

		// After the handlers run, every item and the background are hidden, ready for the next
		// FadeIn.
		for(int i = 0; i < this.m_TextArray.Length; i++)
		{
			m_TextArray[i].SetActive(false);
		}

		m_BGSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Closes a digit run and stores m_AccumulatedDigits in the first count whose run has started
	/// but has no length yet; e.g. a '/' after "12" sets the current-stage count to 2.
	/// </summary>
	protected void DigitsStop()
	{
		m_DigitAccumulating = false;
		if(m_CurStageStartIdx != -1 && m_CurStageDigits == -1) m_CurStageDigits = m_AccumulatedDigits;
		else if(m_TotalStageStartIdx != -1 && m_TotalStageDigits == -1) m_TotalStageDigits = m_AccumulatedDigits;
	}
}
