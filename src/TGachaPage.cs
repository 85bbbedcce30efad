/*
 * Drives one gacha page's draw buttons, owned-currency label and rotating ad picture according to
 * e_GachaType. DoChange reads the player's friend points or gems, gets a draw count from TFormula
 * through an out parameter, and hands it to DataRefresh. DataRefresh sets the button sprites, the
 * colliders and the counts stored on each TGachaButton, and ChangePageValue then rewrites the
 * currency label. DoChange runs on every enable and again every three seconds from a coroutine
 * started in Awake. ShowPic, Update and NextPic form a slideshow over the first ad entry's
 * textures, with m_IsShow and m_Time timing each picture and tween callbacks advancing m_PicIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TGachaPage : MonoBehaviour
{
	public TGlobalEnum.GACHA_TYPE e_GachaType;

	public UISprite m_MultiGachaSprite;

	public UISprite m_SingleGachaSprite;

	public UILabel m_MultiGachaLable;

	public UILabel m_GachaValueLabel;

	public TGachaButton m_SingleGachaButton;

	public TGachaButton m_MultiGachaButton;

	public UILabel m_SingleGachaValue;

	public UILabel m_MultiGachaValue;

	public UITexture m_InfoPic;

	/// <summary>
	/// Seconds a slideshow picture stays before Update fades in the next one; the refresh coroutine
	/// waits the same 3 seconds but through its own literal.
	/// </summary>
	protected const float SHOW_TIME = 3f;

	public TTimeCount m_TimeLabel;

	/// <summary>
	/// Ad entries taken from TGameInitial's texture list whose m_Gasha_type matches this page; the
	/// slideshow only ever reads element 0.
	/// </summary>
	public List<TBOTextureInfo> m_GachaAdsInfoList = new List<TBOTextureInfo>();

	protected float m_Time;

	/// <summary>
	/// True while Update is counting down the current picture; cleared on disable, by StopShowPic
	/// and when the countdown expires.
	/// </summary>
	protected bool m_IsShow;

	/// <summary>
	/// Index into the first ad entry's m_Textures of the next picture to show; NextPic wraps it
	/// back to 0.
	/// </summary>
	protected int m_PicIndex;

	protected Collider m_MultiGachaCollider;

	protected Collider m_SingleGachaCollider;

	/// <summary>
	/// Colliders are cached so DataRefresh can switch clicks on and off; a missing sprite leaves
	/// its collider null and those toggles are skipped.
	/// </summary>
	private void Awake()
	{
		if (this.m_MultiGachaSprite != null)
		{
			this.m_MultiGachaCollider = this.m_MultiGachaSprite.GetComponent<Collider>();
		}
		if (this.m_SingleGachaSprite != null)
		{
			this.m_SingleGachaCollider = this.m_SingleGachaSprite.GetComponent<Collider>();
		}
		// The refresh loop has no exit of its own; OnDestroy stops it.
		base.StartCoroutine(this.RefreshDoChange());
	}

	private void OnDestroy()
	{
		base.StopAllCoroutines();
	}

	private void OnEnable()
	{
		// Refreshes at once on show instead of waiting for the next coroutine tick.
		this.DoChange();
	}

	private void OnDisable()
	{
		// Pauses the slideshow, because Update only advances m_Time while this flag is set.
		this.m_IsShow = false;
	}

	private IEnumerator RefreshDoChange()
	{
		for (; ; )
		{
			yield return new WaitForSeconds(3f);
			this.DoChange();
		}
	}

	/// <summary>
	/// For HIGH_RARE_GACHA the cost labels show one draw at GEM_GACHA_POINT and ten draws at ten
	/// times that, e.g. 5 and 50. For SPECIAL_GACHA nothing changes, since ChangePageValue also
	/// handles only the other two types.
	/// </summary>
	public void DoChange()
	{
		int gachaCount = 0;
		if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
		{
			TFormula.IsFriendGachaOk(TPlayer.Instance.PlayerData.m_FriendPoint, out gachaCount);
			this.DataRefresh(gachaCount);
		}
		else if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
		{
			this.m_SingleGachaValue.text = TFenvelinCloudData.GEM_GACHA_POINT.ToString();
			this.m_MultiGachaValue.text = (TFenvelinCloudData.GEM_GACHA_POINT * 10).ToString();
			TFormula.IsGemGachaOk(TPlayer.Instance.PlayerData.m_Gems, out gachaCount);
			this.DataRefresh(gachaCount);
		}
		else if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.SPECIAL_GACHA)
		{
		}
		this.ChangePageValue();
	}

	/// <summary>
	/// Turns a draw count into button state. On friend pages, 0 greys both buttons and disables
	/// their colliders; 1 to 9 enables only the single button and leaves multi grey holding the raw
	/// count; 10 or more enables both and caps multi at 10, so 23 becomes 10. Gem pages only set
	/// the counts, single 1 and multi capped at 10, and leave sprites and colliders alone.
	/// </summary>
	protected void DataRefresh(int iGachaCount)
	{
		if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
		{
			if (TGameInitial.Instance.m_GachaTextureList.Count != 0)
			{
				for (int i = 0; i < TGameInitial.Instance.m_GachaTextureList.Count; i++)
				{
					if (TGameInitial.Instance.m_GachaTextureList[i].m_Gasha_type.Equals("FriendGasha"))
					{
						m_GachaAdsInfoList.Add(TGameInitial.Instance.m_GachaTextureList[i]);
					}
				}
			}

			if (iGachaCount == 0)
			{
				this.m_MultiGachaSprite.spriteName = "Common_Button_Gray";
				this.m_SingleGachaSprite.spriteName = "Common_Button_Gray";
				if (this.m_MultiGachaCollider != null)
				{
					this.m_MultiGachaCollider.enabled = false;
				}
				if (this.m_SingleGachaCollider != null)
				{
					this.m_SingleGachaCollider.enabled = false;
				}
				this.m_MultiGachaLable.text = TLocalizationSystem.Instance.GetText("MULTI_GACHA");
				this.m_SingleGachaButton.m_GachaCount = 0;
				this.m_MultiGachaButton.m_GachaCount = 0;
			}
			else
			{
				this.m_SingleGachaSprite.spriteName = "Common_Button_Orange";
				if (this.m_SingleGachaCollider != null)
				{
					this.m_SingleGachaCollider.enabled = true;
					this.m_SingleGachaButton.m_GachaCount = 1;
				}
				if (iGachaCount >= 10)
				{
					iGachaCount = 10;
					this.m_MultiGachaSprite.spriteName = "Common_Button_Orange";
					if (this.m_MultiGachaCollider != null)
					{
						this.m_MultiGachaCollider.enabled = true;
					}
					this.m_MultiGachaLable.text = TLocalizationSystem.Instance.GetText("MULTI_GACHA");
					this.m_MultiGachaButton.m_GachaCount = iGachaCount;
				}
				else
				{
					this.m_MultiGachaSprite.spriteName = "Common_Button_Gray";
					if (this.m_MultiGachaCollider != null)
					{
						this.m_MultiGachaCollider.enabled = false;
					}
					this.m_MultiGachaLable.text = TLocalizationSystem.Instance.GetText("MULTI_GACHA");
					this.m_MultiGachaButton.m_GachaCount = iGachaCount;
				}
			}
		}
		else if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
		{
			if (TGameInitial.Instance.m_GachaTextureList.Count != 0)
			{
				for (int i = 0; i < TGameInitial.Instance.m_GachaTextureList.Count; i++)
				{
					if (TGameInitial.Instance.m_GachaTextureList[i].m_Gasha_type.Equals("HighRareGasha"))
					{
						m_GachaAdsInfoList.Add(TGameInitial.Instance.m_GachaTextureList[i]);
					}
				}
			}

			if (iGachaCount == 0)
			{
				this.m_SingleGachaButton.m_GachaCount = iGachaCount;
				this.m_MultiGachaLable.text = TLocalizationSystem.Instance.GetText("MULTI_GACHA");
				this.m_MultiGachaButton.m_GachaCount = iGachaCount;
			}
			else
			{
				if (iGachaCount >= 10)
				{
					iGachaCount = 10;
				}
				this.m_SingleGachaButton.m_GachaCount = 1;
				this.m_MultiGachaLable.text = TLocalizationSystem.Instance.GetText("MULTI_GACHA");
				this.m_MultiGachaButton.m_GachaCount = iGachaCount;
			}
		}
	}

	/// <summary>
	/// Fades in the first texture of the first ad entry, with ShowFinish called when the fade ends;
	/// with several textures it arms the Update countdown and points m_PicIndex at the second. With
	/// no textures the picture is just made fully opaque.
	/// </summary>
	public void ShowPic()
	{
		if (m_GachaAdsInfoList.Count != 0 && m_GachaAdsInfoList[0].m_Textures != null && m_GachaAdsInfoList[0].m_Textures.Count!=0)
		{
			this.m_PicIndex = 0;

			this.m_InfoPic.mainTexture = m_GachaAdsInfoList[0].m_Textures[this.m_PicIndex];

			TCoreTools.BlendingToOne(this.m_InfoPic, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.ShowFinish), null, false, false);
			
			if (m_GachaAdsInfoList[0].m_Textures.Count == 1)
			{
				// A single texture needs no rotation, so the countdown is never armed.
				return;
			}
			this.m_IsShow = true;
			this.m_Time = 0f;
			this.m_PicIndex++;
		}
		else
		{
			this.m_InfoPic.alpha = 1f;
		}
	}

	/// <summary>
	/// Starts the countdown label with the entry's end time and title when the entry has an ID, and
	/// with 0 and null otherwise.
	/// </summary>
	protected void ShowFinish()
	{
		if (!string.IsNullOrEmpty(m_GachaAdsInfoList[0].m_ID))
		{
			this.m_TimeLabel.Initial(m_GachaAdsInfoList[0].m_ToTime, m_GachaAdsInfoList[0].m_Title);
		}
		else
		{
			this.m_TimeLabel.Initial(0L, null);
		}
	}

	/// <summary>
	/// Once the current picture has been up longer than SHOW_TIME, stops the label, swaps in
	/// texture m_PicIndex and fades it in. NextPic re-arms the countdown only when that fade ends,
	/// so each wait starts after its fade.
	/// </summary>
	private void Update()
	{
		if (this.m_IsShow)
		{
			this.m_Time += Time.fixedDeltaTime;
			if (this.m_Time > SHOW_TIME)
			{
				this.m_IsShow = false;
				this.m_TimeLabel.Stop();
				this.m_InfoPic.mainTexture = m_GachaAdsInfoList[0].m_Textures[this.m_PicIndex];
				TCoreTools.BlendingToOne(this.m_InfoPic, "alpha", TGlobal.s_UISliderTime, Holoville.HOTween.EaseType.EaseOutSine, 0f, 1, true, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.NextPic), null, false, false);
			}
		}
	}

	protected void NextPic()
	{
		if (!string.IsNullOrEmpty(m_GachaAdsInfoList[0].m_ID))
		{
			this.m_TimeLabel.Initial(m_GachaAdsInfoList[0].m_ToTime, m_GachaAdsInfoList[0].m_Title);
		}
		else
		{
			this.m_TimeLabel.Initial(0L, null);
		}
		this.m_PicIndex++;
		// Wraps after the last texture: with 3 textures the pictures shown run 0, 1, 2, 0, 1.
		if (this.m_PicIndex > m_GachaAdsInfoList[0].m_Textures.Count - 1)
		{
			this.m_PicIndex = 0;
		}
		this.m_IsShow = true;
		this.m_Time = 0f;
	}

	/// <summary>
	/// Kills the picture's tweens so no pending fade callback restarts the cycle, then pauses the
	/// countdown.
	/// </summary>
	public void StopShowPic()
	{
		Holoville.HOTween.HOTween.Kill(this.m_InfoPic);
		this.m_IsShow = false;
	}

	public void ChangePageValue()
	{
		if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.HIGH_RARE_GACHA)
		{
			// The localized prefix, the raw balance and the localized unit are joined with no
			// separator added.
			this.m_GachaValueLabel.text = TLocalizationSystem.Instance.GetText("OWN_STONE_POINT") + TPlayer.Instance.PlayerData.m_Gems.ToString() + TLocalizationSystem.Instance.GetText("POINT");
		}
		else if (this.e_GachaType == TGlobalEnum.GACHA_TYPE.FRIEND_GACHA)
		{
			this.m_GachaValueLabel.text = TLocalizationSystem.Instance.GetText("OWN_FRIEND_POINT") + TPlayer.Instance.PlayerData.m_FriendPoint.ToString() + TLocalizationSystem.Instance.GetText("POINT");
		}
	}

	public class TGachaAdsInfo
	{
		public long m_ToTime;

		public UITexture m_Texture;
	}
}
