/*
 * Initialises the localization system, creates the sample prefab and registers it for
 * localization, then fades the screen in at start.
 */
using UnityEngine;

public class TLocalizationExample : MonoBehaviour
{
	//====================================
	// Function.
	//====================================
	void Awake ()
	{
		TLocalizationSystem.Initial();

		string _PrefabPath = "Assets/GameCore/Example/Prefabs/LocalizationSample.prefab" ;
		Object _PrefabObj = Resources.Load( _PrefabPath , typeof( GameObject ));
		GameObject _TargetGameObj = Instantiate( _PrefabObj , Vector3.zero , Quaternion.identity) as GameObject ;
		TLocalizationSystem.Instance.AddData( _TargetGameObj );
		_PrefabObj = null ;
		// The local reference is cleared first so that UnloadUnusedAssets can free the loaded
		// prefab asset.
		Resources.UnloadUnusedAssets();
	}
	
	void Start ()
	{
		TFadeSystem.Instance.FadeIn( 1.0f );		
	}
}
