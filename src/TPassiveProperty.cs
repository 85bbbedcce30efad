using UnityEngine;

/// <summary>
/// Holds no behaviour; Start and Update are empty.
/// </summary>
public class TPassiveProperty : TPassiveBase
{
    public TPassiveProperty()
    {
    }    
	// Use this for initialization
	void Start () 
	{

	}
	// Update is called once per frame
	void Update () 
	{
	
	}
}
