/*
 * Walks a queue of symbol names paired with frame positions, kept in static lists. This class
 * reads and pops these lists, and clears them when the live instance is destroyed. FadeIn frames
 * the head position and loads that name's texture; after at most one server retry, the load
 * callback fades the overlay in and FadeInFinish enables the next collider. Each Next pops the
 * head, marks its name in PlayerPrefs, then shows the new head or, if that name is already marked,
 * recurses to skip it. Emptying the queue disables the mask UI.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class TTutorial5 : MonoBehaviour
{
	protected static TTutorial5		s_Instance					= null;

	/// <summary>
	/// Kept in step with m_GridPosList: entry i of each describes the same symbol, and Next removes
	/// both heads together.
	/// </summary>
	public static List< string >	m_TypeStringList			= null;
	public static List< Vector3 >	m_GridPosList				= null;
	public static string			m_TypeString				= null;
	public static Vector3			m_GridPos					= new Vector3();

	public UIWidget					m_Mask						= null;
	public UIWidget					m_Slayer					= null;
	public UILabel					m_TutorialText				= null;
	public GameObject				m_NextCollide				= null;
	public TTutorialButtonFrame	m_ButtonFrame				= null;
	public UITexture				m_TutorialBoard				= null;

	protected string				m_LoadTextureName			= null;
	private bool					m_ServerLoadTried			= false;
	protected int					m_MsgCount					= 1;

	public static TTutorial5 Instance
	{
		get{ return s_Instance; }
	}
	
	private void Awake()
	{
		if( s_Instance == null )
		{
			s_Instance = this;

			m_NextCollide.SetActive(false);
			m_Slayer.alpha = 0.0f;
			m_Mask.alpha = 0.0f;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	private void OnDestroy()
	{
		if( s_Instance == this )
		{
			s_Instance = null;

			m_TypeStringList = null;
			m_GridPosList = null;
		}
	}

	/// <summary>
	/// Both lists must hold at least one entry. Example: names A, B, C with B already marked: A is
	/// popped and marked, B is seen as marked, Next recurses, pops and marks B, and C (still 0) is
	/// shown by FadeIn.
	/// </summary>
	public void Next()
	{
		m_TypeString = m_TypeStringList[0];
		m_GridPos	 = m_GridPosList[0];

		m_TypeStringList.RemoveAt(0);
		m_GridPosList.RemoveAt(0);
		
		if( m_TypeStringList.Count <= 0 )
		{
			PlayerPrefs.SetInt( m_TypeString, 1 );

			m_NextCollide.SetActive(false);
			TMaskUI.Instance.DisableMaskUI( TMaskUI.MASK_TYPE.TUTORIAL_5 );
		}
		else
		{
			PlayerPrefs.SetInt( m_TypeString, 1 );

			// A missing key reads as 0, meaning the symbol has not been shown yet.
			int iValue = PlayerPrefs.GetInt( m_TypeStringList[0], 0 );
			if( iValue == 0 )
			{
				FadeIn();
			}
			else
			{
				Next();
			}
		}
	}

	public void FadeIn()
	{
		// Every symbol frame has the same 128 by 128 size; only its position comes from the queue.
		m_ButtonFrame.Resize( m_GridPosList[0], new Vector2( 128.0f, 128.0f ) );
		GetSymbolStatusTexture( m_TypeStringList[0] );
	}

	protected void FadeInFinish()
	{
		m_NextCollide.SetActive(true);
	}

	public void FadeOut()
	{
		TCoreTools.BlendingToZero( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, FadeOutFinish );
	}
	
	protected void FadeOutFinish()
	{
		TMaskUI.Instance.DeleteMaskUI( TMaskUI.MASK_TYPE.TUTORIAL_5 );
	}

	protected void GetSymbolStatusTexture( string iStatusName )
	{
		m_LoadTextureName = iStatusName;
		// The flag is reset for each new name, so every symbol gets its own single server attempt.
		m_ServerLoadTried = false;
		TTextureLoader.LoadTexture( iStatusName, "Texture/SymbolStatus", LoadSkillNameTextureFinish, "LoadTexture" );
	}

	protected void LoadSkillNameTextureFinish( Texture iTexture )
	{
		// A missing local texture falls back to the file server as <name>.png once; if that also
		// fails, the tutorial continues and the board keeps the texture it had.
		if( iTexture == null && !m_ServerLoadTried )
		{
			m_ServerLoadTried = true;
			TTextureLoader.LoadTexture(	"https://" +
										TBOManager.Instance.GetFileServerIP() + "/" +
										TBOManager.Instance.m_GameName + "/" +
										TDownloadManager.Instance.m_BuildType + "/TEX/" +
										m_LoadTextureName + ".png",
										LoadSkillNameTextureFinish,
										"LoadTexture" );

			return;
		}

		if( iTexture != null )
		{
			m_TutorialBoard.mainTexture = iTexture;
			m_TutorialBoard.MakePixelPerfect();
			Resources.UnloadUnusedAssets();
		}
		
		// This runs whether or not a texture arrived, so the tutorial never stalls on a failed
		// load.
		TCoreTools.BlendingToOne( m_Slayer, "alpha", 0.25f, EaseType.Linear, 0.0f, 1, true, FadeInFinish );
	}
}
