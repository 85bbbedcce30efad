/*
 * Single-instance UI controller for a row of five filter-criterion slots. Each public Filter
 * method is a button handler that toggles one criterion in the shared static list
 * TSequenceAndFilter.s_FilterTypeList. It either appends the criterion's number and draws it in
 * the next free slot, or removes it through FilterRemoveAt, which redraws every slot from the
 * list. The list is static and outlives this component, so Awake blanks the slots and Refresh
 * repaints them from any selection already there. FilterConfirm hands off to
 * TSequenceAndFilter.SequenceAndFilter.
 */
using UnityEngine;
using System.Collections.Generic;

public class TFilterReceiver : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake, and cleared in OnDestroy only by that same instance.
    /// </summary>
    protected static TFilterReceiver s_Instance;
	/// <summary>
	/// Slot displays. Slot i draws the list entry at index i, so the cap of five in each Filter
	/// method relies on this array having at least five entries.
	/// </summary>
	public TFilterListInfo[]	m_FilterInfoAry 		= new TFilterListInfo[5];
	protected string[]			m_SpriteName 			= new string[TGlobal.s_FilterAry.Length];
	
	/// <summary>
	/// Returns null before the first Awake and after the owning instance is destroyed, so callers
	/// must check it.
	/// </summary>
	public static TFilterReceiver	Instance
	{
		get
		{
			return s_Instance;
		}
	}
	
	/// <summary>
	/// A second copy destroys its whole GameObject, not just this component, so only one receiver
	/// stays alive. The order matters: slots are closed first, the list is created on first use,
	/// and Refresh then draws earlier selections onto the blank slots.
	/// </summary>
	void Awake()
    {
		if(s_Instance == null)
		{
			s_Instance = this;
			Claer();

			// The list is static, so only the first receiver creates it; later ones reuse it with
			// whatever it already holds.
			if(TSequenceAndFilter.s_FilterTypeList == null)
			{ 
				TSequenceAndFilter.s_FilterTypeList = new List<int>(); 
			}
			// Arrays are reference types, so this field now refers to the same array as
			// TGlobal.s_FilterAry instead of the one from its initializer.
			m_SpriteName = TGlobal.s_FilterAry;
			Refresh();
		}
		else
		{
			Destroy(this.gameObject);
		}
    }
	
	/// <summary>
	/// The identity check keeps a duplicate destroyed in Awake from clearing the live instance. The
	/// static list is not emptied here, so the selection survives until the next receiver's
	/// Refresh.
	/// </summary>
	void OnDestroy()
    {
		if (s_Instance == this)
		{ 
			s_Instance = null;
		}
		Claer();
    }
	
	/// <summary>
	/// The full check runs before the toggle search, so while five criteria are set, a tap on one
	/// already shown only logs and returns. Otherwise a new criterion is appended and drawn in slot
	/// Count - 1. For example, with two already chosen, the list grows to three and slot 2 shows
	/// the new one.
	/// </summary>
	public void FilterFire()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		// A slot already showing this criterion means the tap is a toggle. FilterRemoveAt is called
		// here and the method returns without adding.
		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.FIRE)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.FIRE);
				return;
			} 
		}
		
		// FilterRemoveAt later looks this number up as (int)FILTER_TYPE.FIRE, and Refresh casts it
		// back to FILTER_TYPE. For the toggle and redraw to work, it has to equal that enum
		// member's value.
		TSequenceAndFilter.s_FilterTypeList.Add(0);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.FIRE);
	}
	
	/// <summary>
	/// Same steps as FilterFire, for the criterion stored as 1. Each handler below differs only in
	/// its enum member and stored number, which rise by one from 0 for FIRE to 24 for CD_9.
	/// </summary>
	public void FilterWater()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE. WATER)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.WATER);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(1);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.WATER);
	}
	
	public void FilterWood()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE. WOOD)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.WOOD);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(2);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.WOOD);
	}
	
	public void FilterLight()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.LIGHT)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.LIGHT);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(3);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.LIGHT);
	}
	
	public void FilterDark()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.DARK)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.DARK);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(4);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.DARK);
	}
	
	/// <summary>
	/// Stores 5. As in every handler, a repeat tap on a shown criterion removes it instead of
	/// adding a duplicate.
	/// </summary>
	public void FilterHuman()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.HUMAN)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.HUMAN);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(5);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.HUMAN);
	}
	
	public void FilterElf()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.ELF)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.ELF);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(6);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.ELF);
	}
	
	public void FilterBeast()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.BEAST)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.BEAST);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(7);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.BEAST);
	}
	
	public void FilterGod()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.GOD)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.GOD);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(8);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.GOD);
	}
	
	public void FilterDevil()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.DEVIL)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.DEVIL);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(9);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.DEVIL);
	}
	
	public void FilterDragon()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.DRAGON)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.DRAGON);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(10);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.DRAGON);
	}
	
	/// <summary>
	/// Stores 11; same toggle and cap of five as the handlers above.
	/// </summary>
	public void FilterExp()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.EXP)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.EXP);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(11);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.EXP);
	}
	
	public void FilterMoney()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.MONEY)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.MONEY);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(12);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.MONEY);
	}
	
	public void FilterSkillUp()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.SKILLUP)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.SKILLUP);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(13);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.SKILLUP);
	}
	
	public void FilterEvolution()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.EVOLUTION)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.EVOLUTION);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(14);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.EVOLUTION);
	}
	
	/// <summary>
	/// The Number handlers store 15 to 21 and the CD handlers 22 to 24, with the same toggle
	/// pattern.
	/// </summary>
	public void FilterNumber_2()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_2)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_2);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(15);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_2);
	}
	
	public void FilterNumber_4()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_4)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_4);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(16);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_4);
	}
	
	public void FilterNumber_8()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_8)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_8);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(17);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_8);
	}
	
	public void FilterNumber_16()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_16)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_16);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(18);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_16);
	}
	
	public void FilterNumber_32()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_32)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_32);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(19);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_32);
	}
	
	public void FilterNumber_64()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_64)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_64);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(20);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_64);
	}
	
	public void FilterNumber_128()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.NUMBER_128)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_128);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(21);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.NUMBER_128);
	}
	
	/// <summary>
	/// Stores 22. This number is what FilterRemoveAt matches through (int)FILTER_TYPE.CD_3.
	/// </summary>
	public void FilterCD_3()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.CD_3)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.CD_3);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(22);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.CD_3);
	}
	
	public void FilterCD_6()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.CD_6)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.CD_6);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(23);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.CD_6);
	}
	
	public void FilterCD_9()
	{
		if(TSequenceAndFilter.s_FilterTypeList.Count >= 5)
		{
			TDebug.Log("篩選條件已滿");
			return;
		}

		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			if(m_FilterInfoAry[i].e_Type == TGlobalEnum.FILTER_TYPE.CD_9)
			{
				FilterRemoveAt(TGlobalEnum.FILTER_TYPE.CD_9);
				return;
			} 
		}
		
		TSequenceAndFilter.s_FilterTypeList.Add(24);
		m_FilterInfoAry[TSequenceAndFilter.s_FilterTypeList.Count - 1].ChangePic(TGlobalEnum.FILTER_TYPE.CD_9);
	}
	
	/// <summary>
	/// List.Remove drops only the first matching entry and does nothing if none is found. The
	/// remaining entries shift left, so every slot is redrawn from its new index. Example: [0, 7,
	/// 12] minus 7 gives [0, 12]; slot 0 draws 0, slot 1 draws 12, and slots 2 to 4 close.
	/// </summary>
	public void FilterRemoveAt(TGlobalEnum.FILTER_TYPE ieType)
	{
		TSequenceAndFilter.s_FilterTypeList.Remove((int)ieType);
		if(TSequenceAndFilter.s_FilterTypeList.Count != 0)
		{
			for(int i=0; i<m_FilterInfoAry.Length; i++)
			{
				// Slots up to Count - 1 take the list entry at the same index. Later slots are
				// closed so a shortened list leaves no stale picture behind.
				if(i <= (TSequenceAndFilter.s_FilterTypeList.Count - 1))
				{
					m_FilterInfoAry[i].ChangePic((TGlobalEnum.FILTER_TYPE)TSequenceAndFilter.s_FilterTypeList[i]);
				}
				else
				{
					m_FilterInfoAry[i].ClosePic();
				}
			}
		}
		else
		{
			// With the list now empty, only slot 0 is closed; the slots after it are left as they
			// are.
			m_FilterInfoAry[0].ClosePic();
		}
	  }
	
	/// <summary>
	/// Passes true to TSequenceAndFilter.SequenceAndFilter; this receiver's slots and list are not
	/// changed here.
	/// </summary>
	public void FilterConfirm()
	{
		TSequenceAndFilter.SequenceAndFilter(true);
	}
	
	/// <summary>
	/// Closes all five slots without touching the static list. Awake and OnDestroy both call it,
	/// and Refresh is what puts the list back on screen.
	/// </summary>
	public void Claer()
	{
		for(int i=0; i<m_FilterInfoAry.Length; i++)
		{
			m_FilterInfoAry[i].ClosePic();
		}
	}
	
	/// <summary>
	/// Unlike FilterRemoveAt, this only draws slots 0 to Count - 1 and never closes the rest,
	/// relying on Claer having blanked them first in Awake. A null or empty list means nothing is
	/// drawn.
	/// </summary>
	protected void Refresh()
	{
		if(TSequenceAndFilter.s_FilterTypeList != null && TSequenceAndFilter.s_FilterTypeList.Count != 0)
		{
			for(int i=0; i<m_FilterInfoAry.Length; i++)
			{
				if(i <= (TSequenceAndFilter.s_FilterTypeList.Count - 1))
				{
					m_FilterInfoAry[i].ChangePic((TGlobalEnum.FILTER_TYPE)TSequenceAndFilter.s_FilterTypeList[i]);
				}
			}
		}
	}
}
