/*
 * Loads game data from a tab-separated text file, then loads each record's assets, all driven from
 * OnGUI. A button starts TTextFileLoader, whose callback passes the rows to the DataParser
 * coroutine. DataParser skips the header row, fills one GameData per row across several frames,
 * and sets LOADED at the end. After that, OnGUI shows a grid of IDs and the chosen record's
 * fields. When the selection changes, it requests that record's texture and prefab, and their
 * callbacks store the results so the texture can be applied to the model's renderer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TLoaderTest : MonoBehaviour
{
	//====================================
	// Defines.
	//====================================
	public enum LOAD_TYPE
	{
		NO_LOAD = 0 , 
		LOADING ,
		LOADED ,
	}

	/// <summary>
	/// Values index the columns of each row: ID is column 0 and MODEL column 5, and MAX is the
	/// number of columns DataParser reads.
	/// </summary>
	public enum GAMEDATA_TYPE
	{
		ID = 0 ,
		NAME ,
		HP ,
		MP ,
		TEXTURE ,
		MODEL ,
		MAX ,
	}
	
	
	//====================================
	// Class.
	//====================================
	public class GameData
	{
		public string	m_ID ;
		public string	m_Name ;
		public int		m_HP ;
		public int		m_MP ;
		public string	m_TextureName ;
		public string	m_ModelName ;
	}
	
	
	//====================================
	// Variable.
	//====================================
	protected LOAD_TYPE		m_LoadType ;
	protected int			m_SelectIndex ;

	protected Texture 		m_Texture ;
	protected GameObject	m_Model ;

	protected List<GameData> m_GameDataList = new List<GameData>();
	public List<GameData> GameDataList
	{
		get{ return m_GameDataList ;}
	}

	/// <summary>
	/// -1 never equals a grid index, so the first LOADED pass requests the assets of record 0.
	/// </summary>
	protected int	m_LastIndex = -1 ;
	
	
	//====================================
	// Set Function.
	//====================================
	protected void TextFileLoadCB( ArrayList iDataArray )
	{
		StartCoroutine( DataParser(iDataArray) );
	}

	protected void TextureLoadCB( Texture iTexture )
	{
		m_Texture = iTexture ;
	}

	protected void PrefabLoadCB( GameObject iObj )
	{
		// The previous model is destroyed before the new instance takes its place, and the new one
		// is placed at z = -5.
		Destroy( m_Model );
		m_Model = iObj ;

		m_Model.transform.localPosition = new Vector3( 0.0f , 0.0f , -5.0f );
	}
	
	
	//====================================
	// Other Function.
	//====================================
	protected IEnumerator DataParser( ArrayList iDataArray )
	{
		ArrayList _ArrayKeeper = iDataArray ;
		bool _IsFirst = true ;

		// Each element is cast to string[], and the first one is treated as a header row and
		// skipped.
		foreach ( string[] _SubString in _ArrayKeeper )
		{
			if( _IsFirst )
			{
				_IsFirst = false ;
				continue ;
			}

			GameData	_NetGameData = new GameData();

			// These yields spread parsing over frames, one frame before and one after each row.
			yield return null ;

			for( int _SubCount = 0 ; _SubCount < (int)GAMEDATA_TYPE.MAX ; ++_SubCount )
			{
				if( _SubCount == (int)GAMEDATA_TYPE.ID )
				{
					_NetGameData.m_ID = _SubString[ _SubCount ] ;
				}
				else if( _SubCount == (int)GAMEDATA_TYPE.NAME )
				{					
					_NetGameData.m_Name = _SubString[ _SubCount ] ;				
				}
				else if( _SubCount == (int)GAMEDATA_TYPE.HP )
				{
					int	_HP = 0 ;
					// HP falls back to 0 when the text is not an integer, while MP below uses
					// int.Parse, which throws on such text.
					int.TryParse( _SubString[ _SubCount ] , out _HP );
					_NetGameData.m_HP = _HP ;				
				}
				else if( _SubCount == (int)GAMEDATA_TYPE.MP )
				{
					int _MP = int.Parse ( _SubString[ _SubCount ] );
					_NetGameData.m_MP = _MP ;
				}
				else if( _SubCount == (int)GAMEDATA_TYPE.TEXTURE )
				{					
					_NetGameData.m_TextureName = _SubString[ _SubCount ] ;
				}
				else if( _SubCount == (int)GAMEDATA_TYPE.MODEL )
				{					
					_NetGameData.m_ModelName = _SubString[ _SubCount ] ;
				}
			}

			m_GameDataList.Add( _NetGameData );
			_NetGameData = null ;

			yield return null ;
		}		

		iDataArray = null ;
		_ArrayKeeper = null ;

		// LOADED is set only after every row has been added, so OnGUI never reads a partly filled
		// list.
		m_LoadType = LOAD_TYPE.LOADED ;

		yield return null ;
	}
	
	
	
	//====================================
	// MonoBehaviour Function.
	//====================================

	void OnGUI()
	{
		if( m_LoadType == LOAD_TYPE.NO_LOAD )
		{
			if( GUILayout.Button( "Load Text File" ) )
			{
				// Switching to LOADING hides the button, so the file is requested only once.
				m_LoadType = LOAD_TYPE.LOADING ;
				TTextFileLoader.LoadFile( "GameData" , 
				                         "Data" , 
				                         TextFileLoadCB ,
				                         TTextFileLoader.FILESEPARATETYPE.TAB , 
				                         "Load Text" );
			}
		}

		if( m_LoadType == LOAD_TYPE.LOADED )
		{
			string[] _NameList = new string[ m_GameDataList.Count ];
			for( int _Count = 0 ; _Count < m_GameDataList.Count ; ++_Count )
			{
				_NameList[ _Count ] = m_GameDataList[ _Count ].m_ID ;
			}
			// Passing the ID count as the column count puts all buttons in one row, and the
			// selection starts at index 0.
			m_SelectIndex = GUILayout.SelectionGrid( m_SelectIndex , _NameList , _NameList.Length );
			_NameList = null ;

			GUILayout.BeginArea( new Rect( 100.0f , 100.0f , 200.0f , 200.0f ) );

			GUILayout.Label( "Name : " + m_GameDataList[ m_SelectIndex ].m_Name );
			GUILayout.Label( "HP : " + m_GameDataList[ m_SelectIndex ].m_HP );
			GUILayout.Label( "MP : " + m_GameDataList[ m_SelectIndex ].m_MP );

			// OnGUI runs several times per frame, so asset loads are requested only on the pass
			// where the selection differs from the previous one.
			if( m_LastIndex != m_SelectIndex )
			{
				TTextureLoader.LoadTexture( m_GameDataList[ m_SelectIndex ].m_TextureName  , 
			                           "Texture" , 
				                           TextureLoadCB ,
				                           "LoadTexture" );
				TPrefabLoader.LoadPrefabWithInstance( m_GameDataList[ m_SelectIndex ].m_ModelName , 
			                                    "Prefab" , 
			                                    PrefabLoadCB ,
			                                    "Load Prefab" ,
			                                    true );
			}

			if( m_Texture != null )
			{
				GUILayout.Label( m_Texture );
			}

			// Once both have been received, the texture is assigned to the model's material on
			// every OnGUI pass.
			if( m_Model != null && m_Texture != null )
			{
				Renderer	_Renderer = m_Model.GetComponent<Renderer>();
				if( _Renderer != null )
				{
					_Renderer.material.mainTexture = m_Texture ;
				}
			}

			m_LastIndex = m_SelectIndex ;

			GUILayout.EndArea();
		}
	}
}
