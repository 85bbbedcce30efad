/*
 * Keeps a single scene manager alive that, on Awake, asynchronously loads the battle-scene prefab
 * picked from the global battle type and selected stage, then initializes its TBattleScene when
 * the load callback delivers the object. Move and IsMoveFinish forward to that battle scene only
 * after loading succeeded, so callers should poll IsLoaded first. Destroying the manager clears
 * the static instance and destroys the loaded scene object.
 */
using UnityEngine;

using dbg = TDebug;

public class TSceneManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later instance destroys only its own component, not its game
	/// object.
	/// </summary>
	protected static TSceneManager s_Instance = null;
	
	protected bool m_IsLoaded = false;
	protected Vector3 m_OriginalPosition;

	protected TBattleScene m_BattleScene;
	
	public TSceneManager()
	{
		
	}
	
	public static TSceneManager Instance
	{
		get{ return s_Instance; }
	}
	
	// Use this for initialization
	void Awake () {
		// ensure s_Instance is null.
		if(s_Instance == null)
		{
			s_Instance = this;
			
			string lName = string.Empty;
			
			// load this main scene
			if( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.NORMAL ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.HARD ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ROLE ||
				TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.COMPETE )
			{
				lName = TGlobal.s_SelectStage.StageSceneID;
				TPrefabLoader.LoadPrefabWithInstance(lName, "BattleScene", 
					new TPrefabLoader.AsyncLoadingPrefabComplete(LoadSceneFinish), "load battlescene", false);
			}
			else if ( TGlobal.s_BattleType == TGlobalEnum.BATTLE_TYPE.ACTIVITY )
			{
				lName = TGlobal.s_SelectSpecialStage.StageSceneID;
				TPrefabLoader.LoadPrefabWithInstance(lName, "BattleScene", 
					new TPrefabLoader.AsyncLoadingPrefabComplete(LoadSceneFinish), "load battlescene", false);
			}
		}
		else
		{
			Destroy(this);	
		}
		
	}

	void OnDestroy()
	{
		if( s_Instance == this )
			s_Instance = null;

		if( m_BattleScene != null )
			Destroy( m_BattleScene.gameObject );
	}

	protected void LoadSceneFinish(GameObject iObj)
	{
		if( iObj == null )
			return;

		m_BattleScene = iObj.GetComponent<TBattleScene>();

		if( m_BattleScene != null )
		{
			m_BattleScene.Initial();
			// Set only when the loaded object carries a TBattleScene, so a prefab without one
			// leaves every forwarding call a no-op.
			m_IsLoaded = true;
		}
	}

	// start moving and change its pos
	public void Move()
	{
		if( !m_IsLoaded ) return;
		if( m_BattleScene == null ) return;
		m_BattleScene.Move();
	}

	// callback when move finish
	protected void MoveFinish()
	{

	}	

	// move finish
	public bool IsMoveFinish()
	{
		if( !m_IsLoaded ) return false;
		if( m_BattleScene == null ) return false;
		return m_BattleScene.IsMoveFinish;
	}

	public bool IsLoaded()
	{
		return m_IsLoaded;
	}
}
