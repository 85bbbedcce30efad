/*
 * Forwards a click on this object to the tutorial singleton's Next.
 */
using UnityEngine;

public class TTutorial2Input : MonoBehaviour 
{
	void OnClick() 
	{
		TTutorial2.Instance.Next();
	}
}
