/*
 * Sends a click on this object to the current TTutorial4's Next, with no callback.
 */
using UnityEngine;

public class TTutorial4Input : MonoBehaviour {

	private void OnClick()
	{
		TTutorial4.Instance.Next();
	}
}
