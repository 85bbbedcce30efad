using UnityEngine;

/// <summary>
/// To hold the assembly info, and let the TGame can dynamic reference it.
/// </summary>
public class TCoreAssemblyInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
