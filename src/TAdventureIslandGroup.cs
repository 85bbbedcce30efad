/*
 * Implements a singleton that places a ring of island objects, plus a separate event island,
 * around one focused island. FadeIn resolves which island is focused, fills the remaining position
 * slots with the islands that follow it in order, and then brings the focused one forward. Pre and
 * Next rotate the focus by one with wraparound and turn every island. IslandFadeOut hides all
 * islands except the chosen one before handing off to the event island. Callbacks are stored in
 * events and given to the islands or event island, which fire them when their animations end.
 */
using System;
using UnityEngine;

public class TAdventureIslandGroup : MonoBehaviour
{
	[SerializeField]
	public TIsland[] m_Islands;

	[SerializeField]
	public TIsland m_EventIsland;

	protected TGlobalEnum.ISLAND_TYPE e_SelectIsland;

	public Transform[] m_IslandPosAry;

	public GameObject m_Drag;

	/// <summary>
	/// Gates Pre and Next. FadeIn, FadeOut, Pre and Next clear it, and FadeInFinish and
	/// FadeOutFinish set it again.
	/// </summary>
	public static bool s_IsCanInput;

	public static bool s_IsOpenIsland;

	protected static TAdventureIslandGroup s_Instance = null;

	protected event Action m_FadeInCallback;

	protected event Action m_FadeOutCallback;

	public static TAdventureIslandGroup Instance
	{
		get
		{
			return TAdventureIslandGroup.s_Instance;
		}
	}
	/// <summary>
	/// The first instance wins; any later one destroys its whole GameObject.
	/// </summary>
	private void Awake()
	{
		if (TAdventureIslandGroup.s_Instance == null)
		{
			TAdventureIslandGroup.s_Instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void FadeIn(System.Action iCallback, TGlobalEnum.ISLAND_TYPE ie_SelectIsland, bool iIsBack, bool iIsRefresh)
	{
		TAdventureIslandGroup.s_IsCanInput = false;
		// Reset first so that only this call's callback is stored, even if earlier calls left
		// handlers attached.
		this.m_FadeInCallback = null;
		if (iCallback != null)
		{
			this.m_FadeInCallback += iCallback;
		}
		string text = string.Empty;
		// MAX or I999 means no explicit island was given, so TPlayer supplies the newest island's
		// name (from the normal or the hard list by battle type). The name is parsed
		// case-insensitively into the enum, and an empty name falls back to I001. s_IsBattleBack
		// is consumed here.
		if (ie_SelectIsland == TGlobalEnum.ISLAND_TYPE.MAX || ie_SelectIsland == TGlobalEnum.ISLAND_TYPE.I999)
		{
			if (TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL)
			{
				text = TPlayer.Instance.GetNewIsland(TMainMenuButton.s_IsBattleBack);
			}
			else
			{
				text = TPlayer.Instance.GetNewHardIsland(TMainMenuButton.s_IsBattleBack);
			}
			TMainMenuButton.s_IsBattleBack = false;
			if (!string.IsNullOrEmpty(text))
			{
				this.e_SelectIsland = (TGlobalEnum.ISLAND_TYPE)Enum.Parse(typeof(TGlobalEnum.ISLAND_TYPE), text, true);
			}
			else
			{
				this.e_SelectIsland = TGlobalEnum.ISLAND_TYPE.I001;
			}
		}
		else
		{
			this.e_SelectIsland = ie_SelectIsland;
		}
		// Starts at the island after the focused one and wraps to index 0, stopping on reaching
		// the focused island; this relies on enum values matching array indices. With 6 islands
		// and island 4 focused, islands 5, 0, 1, 2 and 3 get slots 1 through 5, leaving slot 0 for
		// the focus. Once the slots run out, continue leaves num unchanged, so the remaining
		// iterations do nothing.
		int num = 0;
		num = (int)(this.e_SelectIsland + 1);
		int num2 = 1;
		for (int i = 0; i < this.m_Islands.Length; i++)
		{
			if (num > this.m_Islands.Length - 1)
			{
				num = 0;
			}
			if (num == (int)this.e_SelectIsland)
			{
				break;
			}
			if (num2 > this.m_IslandPosAry.Length - 1)
			{
				continue;
			}
			this.m_Islands[num].FadeIn(null, num2, false);
			num2++;
			num++;
		}
		// Three cases follow. Back fades in the event island and moves the focused island to its
		// original place. A fresh entry fades in the event island and the focus into slot 0. A
		// refresh skips the event island and hands iCallback directly to the focused island.
		if (iIsBack)
		{
			this.EventFadeIn();
			this.m_Islands[(int)this.e_SelectIsland].MoveToOriginal(null);
		}
		else if (!iIsRefresh)
		{
			this.EventFadeIn();
			this.m_Islands[(int)this.e_SelectIsland].FadeIn(null, 0, true);
		}
		else
		{
			this.m_Islands[(int)this.e_SelectIsland].FadeIn(iCallback, 0, true);
		}
	}

	public void IslandRefresh(System.Action iCallback)
	{
		TMainMenuUI.Instance.EnableMask(null);
		for (int i = 0; i < this.m_Islands.Length; i++)
		{
			// Only the last island in the array receives the callback; the others fade out without
			// one.
			if (i >= this.m_Islands.Length - 1)
			{
				this.m_Islands[i].FadeOut(false, iCallback);
			}
			else
			{
				this.m_Islands[i].FadeOut(false, null);
			}
		}
	}

	protected void EventFadeOut()
	{
		this.m_EventIsland.FadeOut(true, this.m_FadeOutCallback);
	}

	protected void EventFadeIn()
	{
		this.m_EventIsland.EventFadeIn(this.m_FadeInCallback);
	}

	protected void FadeInFinish()
	{
		TAdventureIslandGroup.s_IsCanInput = true;
	}

	public void FadeOut(System.Action iCallback)
	{
		TAdventureIslandGroup.s_IsCanInput = false;
	}

	protected void FadeOutFinish()
	{
		TAdventureIslandGroup.s_IsCanInput = true;
	}

	public void Pre()
	{
		if (!TAdventureIslandGroup.s_IsCanInput)
		{
			return;
		}
		if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			return;
		}
		TAdventureIslandGroup.s_IsCanInput = false;
		// Moves the focus one step back, with anything below 0 wrapping to 5. Next wraps above 5
		// back to 0, so selection cycles through indices 0 to 5. Both are refused until the
		// tutorial is finished.
		int num = (int)(this.e_SelectIsland - 1);
		if (num < 0)
		{
			num = 5;
		}
		this.e_SelectIsland = (TGlobalEnum.ISLAND_TYPE)num;
		this.IslandChangePos(false, null);
	}

	public void Next(System.Action iCallback)
	{
		if (!TAdventureIslandGroup.s_IsCanInput)
		{
			return;
		}
		if (TPlayer.Instance.PlayerData.m_ToturialType != TGlobalEnum.TUTORIAL_TYPE.FINISH)
		{
			return;
		}
		TAdventureIslandGroup.s_IsCanInput = false;
		int num = (int)(this.e_SelectIsland + 1);
		if (num > 5)
		{
			num = 0;
		}
		this.e_SelectIsland = (TGlobalEnum.ISLAND_TYPE)num;
		this.IslandChangePos(true, iCallback);
	}

	protected void IslandChangePos(bool iIsNext, System.Action iCallback)
	{
		// Every island turns in the same direction, but only the newly focused one carries the
		// callback.
		for (int i = 0; i < this.m_Islands.Length; i++)
		{
			if (i == (int)this.e_SelectIsland)
			{
				this.m_Islands[i].Turn(iIsNext, iCallback);
			}
			else
			{
				this.m_Islands[i].Turn(iIsNext, null);
			}
		}
	}

	public void IslandFadeOut(TGlobalEnum.ISLAND_TYPE ie_SelectIsland, System.Action iCallback)
	{
		// Dragging is disabled before the islands leave. Passing MAX stores the callback but fades
		// nothing and never fires it.
		this.m_Drag.SetActive(false);
		int num = 0;
		this.m_FadeOutCallback = null;
		if (iCallback != null)
		{
			this.m_FadeOutCallback += iCallback;
		}
		this.e_SelectIsland = ie_SelectIsland;
		if (ie_SelectIsland != TGlobalEnum.ISLAND_TYPE.MAX)
		{
			for (int i = 0; i < this.m_Islands.Length; i++)
			{
				if (this.m_Islands[i].e_IslandType != ie_SelectIsland)
				{
					this.m_Islands[i].FadeOut(false, null);
					num++;
				}
			}
			// For the event island (I999) the callback runs at once and is cleared. Otherwise the
			// event island fades out and receives it through EventFadeOut.
			if (ie_SelectIsland == TGlobalEnum.ISLAND_TYPE.I999)
			{
				if (this.m_FadeOutCallback != null)
				{
					this.m_FadeOutCallback();
					this.m_FadeOutCallback = null;
				}
			}
			else
			{
				this.EventFadeOut();
			}
		}
	}

	public void SelectIslandToStage(TGlobalEnum.ISLAND_TYPE ie_SelectIsland)
	{
		// Tests the focus stored by the preceding IslandFadeOut, not the argument, to decide
		// between the event island and a regular island.
		if (this.e_SelectIsland != TGlobalEnum.ISLAND_TYPE.I999)
		{
			this.e_SelectIsland = ie_SelectIsland;
			this.m_Islands[(int)this.e_SelectIsland].MoveToBaner();
		}
		else
		{
			this.m_EventIsland.MoveToBaner();
		}
	}

	public void PlayUnlock(System.Action iCallback)
	{
		// Unlocking is a single Next rotation, so it inherits Next's gates: if input is blocked or
		// the tutorial is unfinished, nothing turns and iCallback is never called.
		this.Next(iCallback);
	}

	public void FadeOutOnBaner(TGlobalEnum.ISLAND_TYPE ie_SelectIsland)
	{
		this.m_Islands[(int)ie_SelectIsland].FadeOutOnBaner();
	}

	public void FadeInOnBaner(TGlobalEnum.ISLAND_TYPE ie_SelectIsland)
	{
		this.m_Islands[(int)ie_SelectIsland].FadeInOnBaner();
	}
}
