//TSequenceAndFilterCommand.cs
//--------------------------------

using UnityEngine;

#region	//--- TNoSeqAndFilterCommand

/// <summary>
/// 空的filter command.
/// </summary>
public class TNoSeqAndFilterCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TNoSeqAndFilterCommand"/> class.
	/// </summary>
	public TNoSeqAndFilterCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute(){}

	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt(){}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear(){}

	#endregion
}
#endregion

#region //--- TFilterFireCommand
/// <summary>
/// 火屬性.
/// </summary>
public class TFilterFireCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;

	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterFireCommand(TFilterReceiver iReceiver)
	{
		// Every filter command only keeps the receiver it was built with and never checks it, so a
		// null receiver shows up only later, when Execute or RemoveAt is called.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// Execute adds the fire filter through the receiver. How selecting the same filter twice
		// is handled is left to the receiver.
		m_Receiver.FilterFire();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// RemoveAt passes the FIRE enum value, so the enum value must match the one the receiver
		// stores for fire, or nothing is removed.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.FIRE);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterWaterCommand
/// <summary>
/// 水屬性.
/// </summary>
public class TFilterWaterCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterWaterCommand(TFilterReceiver iReceiver)
	{
		// The receiver is held for the later Execute and RemoveAt calls. This command never
		// replaces it.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// Only the water filter is applied here. The list is not rebuilt until the confirm command
		// runs, if the receiver defers work.
		m_Receiver.FilterWater();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// WATER must stay paired with FilterWater so that removing a filter undoes the same entry
		// that Execute added.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.WATER);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterWoodCommand
/// <summary>
/// 木屬性.
/// </summary>
public class TFilterWoodCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterWoodCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored as given. Every wood command built with the same receiver shares
		// that receiver's filter state.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterWood();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// WOOD is the key that undoes FilterWood. Change both together.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.WOOD);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterLightCommand
/// <summary>
/// 光屬性.
/// </summary>
public class TFilterLightCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterLightCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for later calls, and no work is done at construction time.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterLight();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// LIGHT is the key that undoes FilterLight. Renaming one without the other leaves a filter
		// that can never be removed.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.LIGHT);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterDarkCommand
/// <summary>
/// 暗屬性.
/// </summary>
public class TFilterDarkCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterDarkCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the dark filter's Execute and RemoveAt.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterDark();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// DARK is the key that undoes FilterDark.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.DARK);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterHumanCommand
/// <summary>
/// 人類屬性.
/// </summary>
public class TFilterHumanCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterHumanCommand(TFilterReceiver iReceiver)
	{
		// The race filters follow the same pattern as the attribute filters. Each stores the
		// receiver, applies on Execute and removes by enum value.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterHuman();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// HUMAN is the key that undoes FilterHuman.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.HUMAN);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterElfCommand
/// <summary>
/// 妖精屬性.
/// </summary>
public class TFilterElfCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterElfCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the elf filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterElf();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// ELF is the key that undoes FilterElf.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.ELF);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterBeastCommand
/// <summary>
/// 獸族屬性.
/// </summary>
public class TFilterBeastCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterBeastCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the beast filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterBeast();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// BEAST is the key that undoes FilterBeast.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.BEAST);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterGodCommand
/// <summary>
/// 神族屬性.
/// </summary>
public class TFilterGodCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterGodCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the god filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterGod();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// GOD is the key that undoes FilterGod.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.GOD);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterDevilCommand
/// <summary>
/// 魔族屬性.
/// </summary>
public class TFilterDevilCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterDevilCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the devil filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterDevil();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// DEVIL is the key that undoes FilterDevil.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.DEVIL);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterDragonCommand
/// <summary>
/// 龍族屬性.
/// </summary>
public class TFilterDragonCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterDragonCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the dragon filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterDragon();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// DRAGON is the key that undoes FilterDragon.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.DRAGON);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterExpCommand
/// <summary>
/// 經驗獲得種類.
/// </summary>
public class TFilterExpCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterExpCommand(TFilterReceiver iReceiver)
	{
		// The resource-kind filters (exp, money, skill-up, evolution) use the same command shape
		// as the race filters.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This applies the exp resource-kind filter.
		m_Receiver.FilterExp();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// EXP is the key that undoes FilterExp.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.EXP);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterMoneyCommand
/// <summary>
/// コイン獲得種類.
/// </summary>
public class TFilterMoneyCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterMoneyCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the money filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterMoney();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// MONEY is the key that undoes FilterMoney.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.MONEY);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterSkillUpCommand
/// <summary>
/// スキルリソース獲得種類.
/// </summary>
public class TFilterSkillUpCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterSkillUpCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the skill-up filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterSkillUp();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// SKILLUP is the key that undoes FilterSkillUp.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.SKILLUP);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterEvolutionCommand
/// <summary>
/// 進化リソース獲得種類.
/// </summary>
public class TFilterEvolutionCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterEvolutionCommand(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the evolution filter.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterEvolution();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// EVOLUTION is the key that undoes FilterEvolution. This is a FILTER_TYPE value, separate
		// from the SEQUENCE_TYPE.EVOLUTION used for sorting.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.EVOLUTION);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterNumber_2Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_2Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_2Command(TFilterReceiver iReceiver)
	{
		// The number filters come in steps of 2, 4, 8, 16, 32, 64 and 128, one command class for
		// each step.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This applies the number-2 filter on the receiver.
		m_Receiver.FilterNumber_2();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_2 is the key that undoes FilterNumber_2.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_2);

	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterNumber_4Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_4Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_4Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the number-4 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterNumber_4();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_4 is the key that undoes FilterNumber_4.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_4);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterNumber_8Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_8Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_8Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the number-8 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterNumber_8();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_8 is the key that undoes FilterNumber_8.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_8);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterNumber_16Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_16Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_16Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the number-16 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterNumber_16();				
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_16 is the key that undoes FilterNumber_16.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_16);
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterNumber_32Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_32Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_32Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the number-32 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterNumber_32();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_32 is the key that undoes FilterNumber_32.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_32);				
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterNumber_64Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_64Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_64Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the number-64 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterNumber_64();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_64 is the key that undoes FilterNumber_64.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_64);				
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterNumber_128Command
/// <summary>
/// 数字.
/// </summary>
public class TFilterNumber_128Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterNumber_128Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the number-128 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterNumber_128();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// NUMBER_128 is the key that undoes FilterNumber_128.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.NUMBER_128);				
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterCD_3Command
/// <summary>
/// CD.
/// </summary>
public class TFilterCD_3Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterCD_3Command(TFilterReceiver iReceiver)
	{
		// The cooldown filters come in steps of 3, 6 and 9, one command class for each.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This applies the CD_3 cooldown filter.
		m_Receiver.FilterCD_3();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// CD_3 is the key that undoes FilterCD_3.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.CD_3);						
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterCD_6Command
/// <summary>
/// CD.
/// </summary>
public class TFilterCD_6Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterCD_6Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the CD_6 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterCD_6();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// CD_6 is the key that undoes FilterCD_6.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.CD_6);						
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TFilterCD_9Command
/// <summary>
/// CD.
/// </summary>
public class TFilterCD_9Command : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterCD_9Command(TFilterReceiver iReceiver)
	{
		// The receiver is stored for the CD_9 filter.
		m_Receiver = iReceiver;
	}
		
	#region TSequenceAndFilterCommand

	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		m_Receiver.FilterCD_9();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
		// CD_9 is the key that undoes FilterCD_9.
		m_Receiver.FilterRemoveAt(TGlobalEnum.FILTER_TYPE.CD_9);						

	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TFilterClearCommand
/// <summary>
/// 清除.
/// </summary>
public class TFilterClearCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterClearCommand(TFilterReceiver iReceiver)
	{		
		// This command acts only through Clear. Its Execute and RemoveAt do nothing, so a caller
		// must call Clear to reset the filters.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		// Claer is the receiver's method name as it stands. It resets every filter at once rather
		// than removing one entry.
		m_Receiver.Claer();
	}	
	
	#endregion
}
#endregion
#region //--- TFilterComfirmCommand
/// <summary>
/// 確認（処理はない）.
/// </summary>
public class TFilterComfirmCommand : TSequenceAndFilterCommand
{
	/// <summary>
	/// 接收器.
	/// </summary>
	TFilterReceiver m_Receiver;
	
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TFilterComfirmCommand(TFilterReceiver iReceiver)
	{		
		// This command acts only through Execute. Its Clear and RemoveAt do nothing.
		m_Receiver = iReceiver;
	}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		//確認
		m_Receiver.FilterConfirm();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}	
	
	#endregion
}
#endregion


#region //--- TSequenceTimeCommand
/// <summary>
/// 並べ替えに対して時間.
/// </summary>
public class TSequenceTimeCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceTimeCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// Sort commands hold no receiver. They call static methods, so every sort command acts on
		// the same global sort state.
		TSequenceReceiver.SequenceTime();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceRareCommand
/// <summary>
/// 並べ替えに対してレア.
/// </summary>
public class TSequenceRareCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceRareCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to rarity and re-runs sort and filter at once.
		TSequenceReceiver.SequenceRare();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequencePropertyCommand
/// <summary>
/// 並べ替えに対して属性.
/// </summary>
public class TSequencePropertyCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequencePropertyCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to attribute.
		TSequenceReceiver.SequenceProperty();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceRaceCommand
/// <summary>
/// 並べ替えに対して種族.
/// </summary>
public class TSequenceRaceCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceRaceCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to race.
		TSequenceReceiver.SequenceRace();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceLifeCommand
/// <summary>
/// 並べ替えに対して生命力.
/// </summary>
public class TSequenceLifeCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceLifeCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to life.
		TSequenceReceiver.SequenceLife();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequencePowerCommand
/// <summary>
/// 並べ替えに対して攻撃力.
/// </summary>
public class TSequencePowerCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequencePowerCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to power.
		TSequenceReceiver.SequencePower();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceSymbolCommand
/// <summary>
/// 並べ替えに対して研磨力.
/// </summary>
public class TSequenceSymbolCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceSymbolCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to symbol.
		TSequenceReceiver.SequenceSymbol();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceSpeedCommand
/// <summary>
/// 並べ替えに対して速さ.
/// </summary>
public class TSequenceSpeedCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceSpeedCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to speed.
		TSequenceReceiver.SequenceSpeed();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceStrengthensCommand
/// <summary>
/// 並べ替えに対して強化経験値.
/// </summary>
public class TSequenceStrengthensCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceStrengthensCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to strengthen exp.
		TSequenceReceiver.SequenceStrengthens();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceEvolutionCommand
/// <summary>
/// 並べ替えに対して進化経験値.
/// </summary>
public class TSequenceEvolutionCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceEvolutionCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to evolution exp.
		TSequenceReceiver.SequenceEvolution();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSequenceSkillLiberationCommand
/// <summary>
/// 並べ替えに対して技解放経験値.
/// </summary>
public class TSequenceSkillLiberationCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceSkillLiberationCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to skill liberation exp.
		TSequenceReceiver.SequenceSkillLiberation();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSortAdventurerCommand
/// <summary>
/// 並べ替えに対して冒険家
/// </summary>
public class TSortAdventurerCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSortAdventurerCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to the adventurer mode.
		TSequenceReceiver.SortAdventurer();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSortFriendCommand
/// <summary>
/// 並べ替えに対してフレンド
/// </summary>
public class TSortFriendCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSortFriendCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to the friend mode.
		TSequenceReceiver.SortFriend();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
#region //--- TSortPresetCommand
/// <summary>
/// 並べ替えに対してプリセット
/// </summary>
public class TSortPresetCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSortPresetCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to the preset mode.
		TSequenceReceiver.SortPreset();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion

#region //--- TSequenceLastLoginCommand
/// <summary>
/// 並べ替えに対して最終ログイン.
/// </summary>
public class TSequenceLastLoginCommand : TSequenceAndFilterCommand
{
	//--------------------------------------------------------------------
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public TSequenceLastLoginCommand(){}
	
	#region TSequenceAndFilterCommand
	
	/// <summary>
	/// Execute this instance.
	/// </summary>
	public void Execute()
	{
		// This sets the sort to last login. It is the sort used by the friend lists, where FadeIn
		// shows the login-time button.
		TSequenceReceiver.LastLogin();
	}
	
	/// <summary>
	/// Removes the at.
	/// </summary>
	public void RemoveAt()
	{
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
	}
	
	#endregion
}
#endregion
