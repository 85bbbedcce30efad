/*
 * Extension helpers for Unity code. They find assets in an Object array by name, and optionally by
 * exact type, and feed a text asset to TTypeChange.XmlToData. They also set a GameObject's
 * transform and parent, find children by name, run null and dictionary-key checks that log, test
 * touch-drag thresholds and read a network physical address. Only mTouchRange is shared state, and
 * XmlToData relies on Load.
 */
using System;
using System.Collections.Generic;

public static class Extension {
	/// <summary>
	/// Default per-axis threshold used by the one-argument extMoveRange.
	/// </summary>
	static float mTouchRange = 0.3f;

	public static int SizeOf( this System.Type iType ) {
		return System.Runtime.InteropServices.Marshal.SizeOf( iType );
	}

	/// <summary>
	/// Finds the asset with Load and casts it to TextAsset before reading its text, so an asset
	/// named iKey must exist and be a TextAsset.
	/// </summary>
	public static T XmlToData<T>(this UnityEngine.Object[] iBundle, string iKey, params Type[] iTypeAy) {
		var obj = iBundle.Load( iKey );
		UnityEngine.TextAsset textAsset = obj as UnityEngine.TextAsset;
		T list = TTypeChange.XmlToData<T>( textAsset.text, 0, iTypeAy );
		return list;
	}

	/// <summary>
	/// Linear scan that returns the first element whose name equals iName exactly (ordinal,
	/// case-sensitive), or null when none match.
	/// </summary>
	public static UnityEngine.Object Load(this UnityEngine.Object[] iValueAy, string iName) {
		int ayNum = iValueAy.Length;
		for (int i = 0; i < ayNum; ++i) {
			if ( iValueAy[i].name.Equals( iName ) ) {
				return iValueAy[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Same scan, but null entries are skipped and the runtime type must equal iType exactly, so an
	/// instance of a subclass does not match.
	/// </summary>
	public static UnityEngine.Object Load( this UnityEngine.Object[] iValueAy, string iName, System.Type iType ) {
		int ayNum = iValueAy.Length;
		for ( int i = 0; i < ayNum; ++i ) {
			if ( iValueAy[i] != null && iValueAy[i].name.Equals( iName ) && iValueAy[i].GetType().Equals( iType ) ) {
				return iValueAy[i];
			}
		}
		return null;
	}
	public static void SetActive( this UnityEngine.MonoBehaviour iScript, bool iActive ) {
		iScript.gameObject.SetActive( iActive );
	}

	public static void SetPostion(this UnityEngine.GameObject iObj, UnityEngine.Vector3 iPos) {
		iObj.transform.position = iPos;
	}
	public static void SetLocalPostion(this UnityEngine.GameObject iObj, UnityEngine.Vector3 iPos) {
		iObj.transform.localPosition = iPos;
	}

	public static void SetEulerAngles(this UnityEngine.GameObject iObj, UnityEngine.Vector3 iAngles) {
		iObj.transform.eulerAngles = iAngles;
	}
	public static void SetLocalEulerAngles(this UnityEngine.GameObject iObj, UnityEngine.Vector3 iAngles) {
		iObj.transform.localEulerAngles = iAngles;
	}

	public static void SetLocalScale(this UnityEngine.GameObject iObj, UnityEngine.Vector3 iScale) {
		iObj.transform.localScale = iScale;
	}

	public static void AddChild(this UnityEngine.GameObject iParent, UnityEngine.GameObject iChildObj) {
		iChildObj.transform.parent = iParent.transform;
	}

	/// <summary>
	/// The child's gameObject is read straight from the FindChild result, so the named child must
	/// exist.
	/// </summary>
	public static UnityEngine.GameObject GetChildGameObject(this UnityEngine.GameObject iObj, string iChildName) {
		return iObj.transform.FindChild(iChildName).gameObject;
	}
	public static UnityEngine.GameObject GetChildGameObject( this UnityEngine.Component iComponent, string iChildName ) {
		return iComponent.transform.FindChild( iChildName ).gameObject;
	}

	/// <summary>
	/// MakePixelPerfect runs after the atlas is assigned so the sprite is re-sized for the new
	/// atlas.
	/// </summary>
	public static void SetChildSrpiteAtlas(this UnityEngine.GameObject iObj, string iChildName, UIAtlas iAtlas) {
		UISprite sprite = iObj.transform.FindChild(iChildName).gameObject.GetComponent< UISprite >();
		sprite.atlas = iAtlas;
		sprite.MakePixelPerfect();
	}
	/// <summary>
	/// iObj is a System.Object, so this is a plain reference check. A destroyed UnityEngine.Object
	/// that is still referenced counts as non-null and returns true.
	/// </summary>
	public static bool IsInvalid( this System.Object iObj, string iNullMsg = null ) {
		if ( iObj == null ) {
			if ( iNullMsg != null ) UnityEngine.Debug.Log( iNullMsg );
			return false;
		}
		return true;
	}
	public static bool IsContainsKey<TKey,TValue>( this System.Collections.Generic.Dictionary<TKey,TValue> iDic, TKey iKey ) {
		if ( iDic.ContainsKey( iKey ) ) {
			return true;
		}

		UnityEngine.Debug.Log( iKey.ToString() + " not find in Dictionary!" );
		return false;
	}
	/// <summary>
	/// Strict comparison on either axis. A delta of (0.2, -0.5) returns true, while (0.3, 0.3)
	/// returns false, and any phase other than Moved returns false.
	/// </summary>
	public static bool extMoveRange( this UnityEngine.Touch iValue ) {
		if( iValue.phase == UnityEngine.TouchPhase.Moved ) {
			if ( UnityEngine.Mathf.Abs( iValue.deltaPosition.x ) > mTouchRange || UnityEngine.Mathf.Abs( iValue.deltaPosition.y ) > mTouchRange ) {
				return true ;
			}
		}
		return false;
	}
	public static bool extMoveRange( this UnityEngine.Touch iValue , float iMoveRange) {
		if( iValue.phase == UnityEngine.TouchPhase.Moved ) {
			if ( UnityEngine.Mathf.Abs( iValue.deltaPosition.x ) > iMoveRange || UnityEngine.Mathf.Abs( iValue.deltaPosition.y ) > iMoveRange ) {
				return true ;
			}
		}
		return false;
	}
	/// <summary>
	/// Interfaces are checked in the order GetAllNetworkInterfaces gives. The first non-empty
	/// address string is returned as hex digits with no separators, or null when none is found.
	/// </summary>
	public static string GetMACAddress( ) {
		System.Net.NetworkInformation.NetworkInterface[] nis = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

		for( int idx = 0 ; idx < nis.Length ; idx++ ) {
			System.Net.NetworkInformation.PhysicalAddress adr = nis[ idx ].GetPhysicalAddress();
			string address = adr.ToString();
			if( !System.String.IsNullOrEmpty( address ) ) {
				return address;
			}
		}
		return null;
	}
}
