/*
 * Sends a click on this object to the current TTutorial5's Next.
 */
using UnityEngine;

public class TTutorial5Input : MonoBehaviour {

	private void OnClick()
	{
		TTutorial5.Instance.Next();
	}
}
