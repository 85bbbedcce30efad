/*
 * Runs the full-screen evolution sequence for the role selected in the backpack. LoadData
 * instantiates the prefab, and LoadFinish calls Initial, which tints the ring and background by
 * the role's attribute and loads the role's monster prefab. LoadRoleFinish then sets up the main
 * role, the holy lights and up to five consumed-role icons, and fades the black mask out. Each
 * icon's flight ends in PlayHolyLight, which counts m_EatCount down and spawns a magic ring copy.
 * When RoleUp's bloom tween ends, or OnSkip is pressed, Evolution swaps the member's ID and opens
 * the role info screen, and the effect fades out and destroys itself.
 */
using UnityEngine;

public class TEvolutionEffect : MonoBehaviour
{
	public enum STATUS_TYPE
	{
		EFFECT,
		SHOW_ROLE,
		MAX
	}
	/// <summary>
	/// Awake sets this for the first instance; OnDestroy clears it only while it still points at
	/// the object being destroyed.
	/// </summary>
	protected static TEvolutionEffect s_Instance;
	public UISprite m_Mask;
	public TEvolutionRole m_MainRole;
	public TEvolutionEatRole[] m_EatRoles;
	public TEvolutonHolyLight[] m_HolyLight;

	public UITexture m_MagicRing;

	public TMobileBloom m_Bloom;

	public UIPanel m_Panel1;
	public UIPanel m_Panel2;
	public UIPanel m_Panel3;

	public GameObject m_Effect;

	public TEvolutionMaginRing m_MagicRingEffect;

	public GameObject m_FireBGEffect;
	public GameObject m_WaterBGEffect;
	public GameObject m_WoodBGEffect;
	public GameObject m_LightBGEffect;
	public GameObject m_DarkBGEffect;
	
	protected TRoleDataCenter.TRoleData m_RoleData;
	private TEvolutionDataCenter.TEvolutionData m_EvoData = null;

	/// <summary>
	/// Number of consumed-role slots that EatRoleInitial filled. FadeInFinish uses it to cap how
	/// many icons it plays, and PlayHolyLight counts it down.
	/// </summary>
	protected int m_EatCount = 0;
	/// <summary>
	/// Tweens drive these two values through the property names BloomIntensity and BloomThreshhold,
	/// and Update copies them into m_Bloom each frame while the bloom is enabled.
	/// </summary>
	protected float m_BloomIntensity = 0.0f;
	public float BloomIntensity
	{
		get{ return m_BloomIntensity; }
		set{
			m_BloomIntensity = value;
		}
	}

	protected float m_BloomThreshhold = 0.0f;
	public float BloomThreshhold
	{
		get{ return m_BloomThreshhold; }
		set{
			m_BloomThreshhold = value;
		}
	}

	/// <summary>
	/// Width of the main role's texture; PlayHolyLight passes it on to size each magic ring.
	/// </summary>
	protected int m_TextureWidth = 0;

	/// <summary>
	/// Lets OnSkip act only once.
	/// </summary>
	protected bool m_IsSkipOpen = false;
	/// <summary>
	/// Starts at MAX and becomes SHOW_ROLE on the first Evolution call that gets past its null
	/// checks, so later calls from the bloom tween end or from OnSkip return at once.
	/// </summary>
	protected STATUS_TYPE e_Type = STATUS_TYPE.MAX;

	public static TEvolutionEffect Instance
	{
		get{
			return s_Instance;
		}
	}

	public static void LoadData()
	{
		TPrefabLoader.LoadPrefabWithInstance( "EvolutionEffect", "UI", LoadFinish, "Load EvolutionEffect", true );
	}

	void Awake()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			gameObject.SetActive(false);
		}
		else
		{
			Destroy(this);
		}		
	}

	void OnDestroy()
	{
		if(s_Instance == this)
		{
			s_Instance = null;
		}
	}

	void Update()
	{
		// Spins the ring 30 degrees per second, scaled by frame time.
		m_MagicRing.transform.Rotate( 0.0f, 0.0f, 30.0f * Time.deltaTime );
		if(m_Bloom.enabled)
		{
			m_Bloom.m_Intensity = m_BloomIntensity;
			m_Bloom.m_Threshhold = m_BloomThreshhold;
		}
	}

	public void Initial()
	{
		gameObject.SetActive(true);
		m_Panel1.gameObject.SetActive(true);
		m_Panel2.gameObject.SetActive(true);
		m_Effect.SetActive(true);
		m_Mask.gameObject.SetActive(true);
		m_MagicRingEffect.SetActive(false);
		m_Mask.color = Color.black;

		// TBackbagUI.s_SelectMember must already be set, because the role data is read from it
		// here.
		m_RoleData = TRoleDataCenter.Instance.GetData(TBackbagUI.s_SelectMember.m_DataIndex);
		// Attribute codes 1 to 5 pick the ring tint and the background effect; any other value
		// leaves both as they were.
		if(m_RoleData.Property1 == 1)
		{
			m_MagicRing.color = new Color(193.0f/255.0f, 39.0f/255.0f, 39.0f/255.0f);//fire
			m_FireBGEffect.SetActive(true);
		}
		else if(m_RoleData.Property1 == 2)
		{
			m_MagicRing.color = new Color(42.0f/255.0f, 208.0f/255.0f, 238.0f/255.0f);//water
			m_WaterBGEffect.SetActive(true);
		}
		else if(m_RoleData.Property1 == 3)
		{
			m_MagicRing.color = new Color(64.0f/255.0f, 235.0f/255.0f, 55.0f/255.0f);//wood
			m_WoodBGEffect.SetActive(true);
		}
		else if(m_RoleData.Property1 == 5)
		{
			m_MagicRing.color = new Color(178.0f/255.0f, 78.0f/255.0f, 241.0f/255.0f);//dark
			m_DarkBGEffect.SetActive(true);
		}
		else if(m_RoleData.Property1 == 4)
		{
			m_MagicRing.color = new Color(255.0f/255.0f, 238.0f/255.0f, 96.0f/255.0f);//light
			m_LightBGEffect.SetActive(true);
		}

		// Setup continues in LoadRoleFinish once the monster prefab arrives.
		TPrefabLoader.LoadPrefabWithInstance(m_RoleData.DataID, "Monster", LoadRoleFinish, "load monster" );

		// Reset here because EatRoleInitial, which runs later from LoadRoleFinish, adds to it.
		m_EatCount = 0;
		m_BloomIntensity = 0.1f;
		// The threshold tween later starts from the bloom component's current threshold.
		m_BloomThreshhold = m_Bloom.m_Threshhold;
	}
	
	private void LoadRoleFinish(GameObject iObject)
	{
		if(null == iObject)
		{
			return;
		}
		// Only the texture of the RoleSprite child is used. The loaded prefab is destroyed below
		// whether or not that child was found, and unused assets are then unloaded.
		Transform iModle = TCoreTools.GetChildByEquals(iObject.transform, "RoleSprite");
		if(null != iModle)
		{
			tk2dSpriteFromTexture iSprite = iModle.GetComponent<tk2dSpriteFromTexture>();
			if(null != iSprite)
			{	
				m_TextureWidth = iSprite.texture.width;
				m_MainRole.Initial( iSprite.texture );
				foreach(TEvolutonHolyLight iTemp in m_HolyLight)
				{
					iTemp.Initial();
				}
				EatRoleInitial();

				// Fades the black mask out over 0.5 s; FadeInFinish then starts the consumed-role
				// icons.
				TCoreTools.BlendingToZero(m_Mask, "alpha", 0.5f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true, FadeInFinish);
			}
		}
		Object.Destroy(iObject);
		Resources.UnloadUnusedAssets();
	}

	private void FadeInFinish()
	{
		m_Mask.gameObject.SetActive(false);
		int iPlayed = 0;
		// Walks the five slots, skips the empty ones and staggers each played icon by 0.25 s. For
		// example, with slots 0, 2 and 3 filled, the icons start at 0, 0.25 and 0.5 s.
		for(int i = 0; i < 5 && iPlayed < m_EatCount; i++)
		{
			if(!IsEatSlotFilled(i))
			{
				continue;
			}
			m_EatRoles[i].Play( iPlayed * 0.25f );
			iPlayed++;
		}
	}

	private bool IsEatSlotFilled(int iIndex)
	{
		if(null == m_EvoData)
		{
			return false;
		}
		// Maps index 0 to 3 onto RoleID1 to RoleID4, and any other index reads RoleID5; an ID of
		// "0" marks an empty slot.
		string iID = iIndex == 0 ? m_EvoData.RoleID1 : iIndex == 1 ? m_EvoData.RoleID2 : iIndex == 2 ? m_EvoData.RoleID3 : iIndex == 3 ? m_EvoData.RoleID4 : m_EvoData.RoleID5;
		return !iID.Equals("0");
	}

	public void PlayHolyLight()
	{
		// Each finished icon lands here. While icons remain, the lights play with false; the last
		// icon, which brings the count to zero or below, plays them with true.
		m_EatCount--;
		foreach(TEvolutonHolyLight iTemp in m_HolyLight)
		{
			if(m_EatCount <= 0)
			{
				iTemp.Play(true);
			}
			else
			{
				iTemp.Play(false);
			}
		}
		// Clones the hidden template ring and places the clone at the template's spot under the
		// same parent, tilted 60 degrees about X. The clone then animates and destroys itself.
		GameObject iObject = Object.Instantiate(m_MagicRingEffect.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		if(iObject != null)
		{
			iObject.SetActive(true);
			TCoreTools.AddChild(m_MagicRingEffect.transform.parent, iObject.transform);
			iObject.transform.localPosition = m_MagicRingEffect.transform.localPosition;
			iObject.transform.localRotation = Quaternion.Euler( 60.0f, 0.0f, 0.0f );
			TEvolutionMaginRing ringObj = iObject.GetComponent<TEvolutionMaginRing>();
			if(ringObj != null)
			{
				ringObj.Play( m_TextureWidth, (TGlobalEnum.ATTRIBUTE_TYPE)m_RoleData.Property1 );
			}
		}
	}

	protected void EatRoleInitial()
	{
		// Consumed roles come from the evolution record named by the role's EvolutionID1. Each
		// RoleID other than "0" fills the matching icon slot and adds one to m_EatCount.
		m_EvoData = TEvolutionDataCenter.Instance.GetData(m_RoleData.EvolutionID1);
		if(null == m_EvoData)
		{
			return;
		}
		
		if( !m_EvoData.RoleID1.Equals("0") )
		{
			TRoleDataCenter.TRoleData iData = TRoleDataCenter.Instance.GetData(m_EvoData.RoleID1);
			m_EatRoles[0].Initial(iData);
			m_EatCount++;
		}
		
		if( !m_EvoData.RoleID2.Equals("0") )
		{
			TRoleDataCenter.TRoleData iData = TRoleDataCenter.Instance.GetData(m_EvoData.RoleID2);
			m_EatRoles[1].Initial(iData);
			m_EatCount++;
		}
		
		if( !m_EvoData.RoleID3.Equals("0") )
		{
			TRoleDataCenter.TRoleData iData = TRoleDataCenter.Instance.GetData(m_EvoData.RoleID3);
			m_EatRoles[2].Initial(iData);
			m_EatCount++;
		}
		
		if( !m_EvoData.RoleID4.Equals("0") )
		{
			TRoleDataCenter.TRoleData iData = TRoleDataCenter.Instance.GetData(m_EvoData.RoleID4);
			m_EatRoles[3].Initial(iData);
			m_EatCount++;
		}
		
		if( !m_EvoData.RoleID5.Equals("0") )
		{
			TRoleDataCenter.TRoleData iData = TRoleDataCenter.Instance.GetData(m_EvoData.RoleID5);
			m_EatRoles[4].Initial(iData);
			m_EatCount++;
		}
	}

	public void RoleUp()
	{
		m_MainRole.Play();
		// Over 1 s, raises bloom intensity to 5 and lowers the threshold to zero, while the white
		// mask fades in over 2 s. The end of the intensity tween calls EffectFinish, which starts
		// Evolution.
		TCoreTools.BlendingTo(this, "BloomIntensity", 5.0f, 1.0f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, EffectFinish);
		TCoreTools.BlendingToZero(this, "BloomThreshhold", 1.0f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
		m_Mask.gameObject.SetActive(true);
		m_Mask.color = Color.white;
		m_Mask.alpha = 0.0f;
		TCoreTools.BlendingToOne(m_Mask, "alpha", 2.0f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true);

		TAudioManager.Instance.PlaySound( "SE01007", 1 );
	}

	public void Evolution()
	{
		if(null == m_EvoData)
		{
			return;
		}
		if(null == TBackbagUI.s_SelectMember)
		{
			return;
		}
		if(e_Type == STATUS_TYPE.SHOW_ROLE)
		{
			return;
		}
		e_Type = STATUS_TYPE.SHOW_ROLE;

		// Replaces the member's ID with its EvolutionRole1 and resets its experience to 0, unless
		// that ID is "0".
		TRoleDataCenter.TRoleData iBaseEvo = TBackbagUI.s_SelectMember.RoleData;
		if(null != iBaseEvo)
		{
			if(!iBaseEvo.EvolutionRole1.Equals("0"))
			{
				TBackbagUI.s_SelectMember.SetID(iBaseEvo.EvolutionRole1);
				TBackbagUI.s_SelectMember.ResetByExp(0);
			}
		}
		// LoadEvoRoleFinish shows the result screen once this prefab loads.
		TPrefabLoader.LoadPrefabWithInstance("UI/RoleInfo", string.Empty, LoadEvoRoleFinish, "Load Prefab", true);
	}

	private void LoadEvoRoleFinish(GameObject iObject)
	{
		if(null == iObject)
		{
			return;
		}
		TRoleInfoUI iRoleInfo = iObject.GetComponent<TRoleInfoUI>();
		if(null != iRoleInfo)
		{
			// Parents the info screen under the game UI instead of this effect. It then fades
			// bloom intensity to 0 and the threshold to 0.25 over 1 s and clears the mask. Close
			// runs when the intensity tween ends and destroys the effect.
			TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObject.transform);
			iRoleInfo.InitialForEvo(TBackbagUI.s_SelectMember);

			TCoreTools.BlendingToZero(this, "BloomIntensity", 1.0f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true, Close);
			TCoreTools.BlendingTo(this, "BloomThreshhold", 0.25f, 1.0f, Holoville.HOTween.EaseType.EaseOutSine, 0.0f, 1, true);
			m_Mask.color = Color.white;
			TCoreTools.BlendingToZero(m_Mask, "alpha", 1.0f, Holoville.HOTween.EaseType.Linear, 0.0f, 1, true);
			m_Panel1.gameObject.SetActive(false);
			m_Panel2.gameObject.SetActive(false);
			m_Effect.SetActive(false);
		}
		else{
			Object.Destroy(iObject);
		}
		// The backpack views refresh even when the loaded prefab had no TRoleInfoUI.
		TBackbagUI.Instance.UpdateEvolutionUI();
		TBackbagUI.Instance.MemberRefresh();
	}

	/// <summary>
	/// Shows and refreshes the same way as LoadEvoRoleFinish, without the bloom and mask fade-out.
	/// </summary>
	protected void CloseAndShowRole(GameObject iObject)
	{
		if(null == iObject)
		{
			return;
		}
		TRoleInfoUI iRoleInfo = iObject.GetComponent<TRoleInfoUI>();
		if(null != iRoleInfo)
		{
			TCoreTools.AddChild(TSystem.Instance.GameUISystem.transform, iObject.transform);
			iRoleInfo.InitialForEvo(TBackbagUI.s_SelectMember);
		}
		else{
			Object.Destroy(iObject);
		}
		TBackbagUI.Instance.UpdateEvolutionUI();
		TBackbagUI.Instance.MemberRefresh();
	}
	
	private void EffectFinish()
	{
		Evolution();
	}
	
	private void Close()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Callback for LoadData; it relies on the loaded prefab's Awake having set Instance.
	/// </summary>
	protected static void LoadFinish(GameObject iObject)
	{
		if(null == iObject)
			return;
		
		Instance.Initial();
	}

	public void OnSkip()
	{
		// The flag keeps a second skip from stopping the sounds and calling Evolution again.
		if(!m_IsSkipOpen)
		{
			m_IsSkipOpen = true;
			TAudioManager.Instance.StopSound("SE02003");
			TAudioManager.Instance.StopSound("SE02034");
			Evolution();
		}
	}
}
