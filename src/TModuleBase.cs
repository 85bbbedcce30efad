/*
 * Base for modules with an ID and empty first, last and per-run hooks to override; finalization
 * raises a static event with the module.
 */
using UnityEngine;
using System;

public class TModuleBase
{

	public delegate void OnDestroyDelegate(TModuleBase module);
	public static event OnDestroyDelegate		m_OnDestroyDelegate;
	
	protected Int32								m_ModuleID;
	#region public variables

	public Int32 ModuleID	{	get	{	return m_ModuleID;	}	}

	#endregion

	#region ModuleBase_interface

	public TModuleBase ()
	{
	}

	~TModuleBase()
	{
		// Runs on the garbage collector's finalizer thread.
		if(null != m_OnDestroyDelegate)
			m_OnDestroyDelegate(this);
	}

	public virtual void DoFirstRun()
	{}
	public virtual void DoLastRun()
	{}
	public virtual void DoRun()
	{}

	#endregion
}
