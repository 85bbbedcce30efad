/*
 * Multiplicative buff; TBattleProperty files its instances in the multiply list.
 */
using UnityEngine;

public class TMultiProperty : TPropertyBase
{
	public TMultiProperty () : base()
	{
		
	}
}
