/*
 * Holds two tables of 41 sort-and-filter commands indexed by a call number. OnCommand runs Execute
 * from the first table, while RemoveCommand and Clear run RemoveAt and Clear from the second.
 */
using UnityEngine;

public class TSortFilterControl {
	
	//================================================================================
	//    Variable
	//================================================================================
	private TSequenceAndFilterCommand[]		m_OnCommandAry;
	private TSequenceAndFilterCommand[]		m_RemoveCommand;

	//================================================================================
	//    Interface
	//================================================================================
	public TSortFilterControl() {
		m_OnCommandAry	= new TSequenceAndFilterCommand[41];
		m_RemoveCommand	= new TSequenceAndFilterCommand[41];
		// One TNoSeqAndFilterCommand instance fills every slot until SetCommand replaces it.
		TSequenceAndFilterCommand _Command	= new TNoSeqAndFilterCommand();
		
		for (int i = 0; i < m_OnCommandAry.Length; ++i) {
			m_OnCommandAry[i] = _Command;
			m_RemoveCommand[i] = _Command;
		}
	}

	/// <summary>
	/// Both tables get the same command, so one object serves all three calls for that number. An
	/// index outside 0 to 40 throws IndexOutOfRangeException.
	/// </summary>
	public void SetCommand(int iCallNum, TSequenceAndFilterCommand iOnCommand) {
		m_OnCommandAry[iCallNum] = iOnCommand;
		m_RemoveCommand[iCallNum] = iOnCommand;
	}

	public void OnCommand(int iCallNum) {
		m_OnCommandAry[iCallNum].Execute();	
	}

	public void RemoveCommand(int iCallNum) {
		m_RemoveCommand[iCallNum].RemoveAt();
	}

	public void Clear(int iCallNum) {
		m_RemoveCommand[iCallNum].Clear();
	}
}
