using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class TDownloadManager : MonoBehaviour
{
	protected static TDownloadManager s_Instance;
	public static System.Action <int> m_OnCheckFileFinished;
	public static System.Action <GameObject> m_OnPrefabLoaded;
	public static System.Action m_OnLocalizationLoaded;
	public string m_ListFilename;
	public string m_LocalizationListFileName;
	protected string m_FileListURL;
	protected string m_PlatformPath;
	public string m_BuildType; // Release, Beta, Preview
	protected DL_RETURN m_DL_Return;
	protected bool m_DL_FailReported;
	protected List <TAudioData> m_AudioList;
	protected List <TBundleData> m_BundleList;
	protected List <TLocalizationDataDownloadInfo> m_LocalizationList;
	protected List <TLoadRequest> m_LoadPrefabReqList;
	protected DL_STATUS[] m_DL_Status;
	public bool m_IsLocalizationFileLoadFinish; // localization data should be processed first

	public static TDownloadManager Instance
	{
		get {return s_Instance;}
	}

	void Awake ()
	{
		if(s_Instance == null)
		{
			s_Instance = this;
			m_AudioList = new List <TAudioData>();
			m_BundleList = new List <TBundleData>();
			m_LocalizationList = new List <TLocalizationDataDownloadInfo>();
			m_LoadPrefabReqList = new List <TLoadRequest>();
			m_DL_Status = new DL_STATUS[7];
			for(int i=0; i<m_DL_Status.Length; i++)
				m_DL_Status[i] = DL_STATUS.NOT_YET;
			m_IsLocalizationFileLoadFinish = false;

			#if UNITY_ANDROID
			m_PlatformPath = "Android";
			#else
			m_PlatformPath = "IOS";
			#endif
			m_BuildType = "Release";
			enabled = false;
		}
		else
		{
			Destroy(this);
		}
	}

	void OnDestroy ()
	{
		if(s_Instance == this)
			s_Instance = null;
		m_AudioList.Clear();
		m_BundleList.Clear();
		m_LocalizationList.Clear();
		m_LoadPrefabReqList.Clear();
		m_DL_Status = null;
		StopAllCoroutines();
	}

	void Update ()
	{
		// Load Prefab from Bundle because it can NOT be called in Coroutine
		if(m_LoadPrefabReqList.Count > 0)
		{
			TDebug.Log("start load "+m_LoadPrefabReqList[0].m_Name);
			StartCoroutine(GetPrefab(m_LoadPrefabReqList[0].m_Name, m_LoadPrefabReqList[0].m_Callback));
			enabled = false;
		}
	}
	
	public void CheckDownloadFiles (string iURL)
	{
		m_BuildType = "Release";
		
		try
		{
			m_FileListURL = iURL;
		}
		catch(Exception e)
		{
			if(m_OnCheckFileFinished != null)
				m_OnCheckFileFinished(2);
			TDebug.Log(e.Message);
			return;
		}
		
		m_AudioList.Clear();
		m_BundleList.Clear();
		// m_LocalizationList is left to the texts' download (LoadLocalizationFiles), which may still be going through it.
		
		// load saved data from file
		TSavedDataManager.Instance.LoadSavedData();

		m_DL_FailReported = false;
		m_DL_Return  = DL_RETURN.SUCCESS; // should be fast to start
		StartCoroutine(GetXMLGroup1());
		StartCoroutine(GetXMLGroup2());
		StartCoroutine(GetXMLGroup3());
		StartCoroutine(GetXMLGroup4());
		StartCoroutine(GetXMLGroup5());
		StartCoroutine(GetHeadAtlas());
		StartCoroutine(CheckFiles());
	}

	public void DownloadTest (string iURL)
	{
		m_BuildType = "Release";
		
		try
		{
			m_FileListURL = iURL;
		}
		catch(Exception e)
		{
			if(m_OnCheckFileFinished != null)
				m_OnCheckFileFinished(2);
			TDebug.Log(e.Message);
			return;
		}
		
		StartCoroutine(DownloadTestCheckFiles());
	}

	// this will download localization files ONLY
	private IEnumerator DownloadTestCheckFiles ()
	{
		yield return StartCoroutine(GetLocalizationFileList());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			if(m_OnCheckFileFinished != null)
				m_OnCheckFileFinished(2);
			yield break;
		}
		
		yield return StartCoroutine(GetLocalizationFiles());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			if(m_OnCheckFileFinished != null)
				m_OnCheckFileFinished(2);
			yield break;
		}
		
		m_DL_Status[6] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	private IEnumerator GetXMLGroup1 ()
	{
		Debug.Log("GetXMLGroup1");
		m_DL_Status[0] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(XMLGroup1());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[0] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	private IEnumerator GetXMLGroup2 ()
	{
		Debug.Log("GetXMLGroup2");
		m_DL_Status[1] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(XMLGroup2());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[1] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	private IEnumerator GetXMLGroup3 ()
	{
		Debug.Log("GetXMLGroup3");
		m_DL_Status[2] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(XMLGroup3());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[2] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	private IEnumerator GetXMLGroup4 ()
	{
		Debug.Log("GetXMLGroup4");
		m_DL_Status[3] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(XMLGroup4());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[3] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	private IEnumerator GetXMLGroup5 ()
	{
		Debug.Log("GetXMLGroup5");
		m_DL_Status[4] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(XMLGroup5());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[4] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	// Atlas of role header icon
	private IEnumerator GetHeadAtlas ()
	{
		Debug.Log("GetHeadAtlas");
		m_DL_Status[5] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(GetHeadAtlasFile());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[5] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}

	private void DownLoadFinish ()
	{
		for(int i=0; i<m_DL_Status.Length; i++)
		{
			if(m_DL_Status[i] != DL_STATUS.SUCCESS)
				return;
		}
		
		// localization data should be processed first
		if(!m_IsLocalizationFileLoadFinish)
		{
			return;
		}
		
		if(m_OnCheckFileFinished != null)
			m_OnCheckFileFinished(0);
	}
	
	private void DownLoadFail ()
	{
		if(m_DL_FailReported)
			return;
		m_DL_FailReported = true;
		if(m_OnCheckFileFinished != null)
			m_OnCheckFileFinished(2);
	}
	
	private IEnumerator CheckFiles ()
	{
		m_DL_Status[6] = DL_STATUS.DOWNLOADING;
		yield return StartCoroutine(GetFileList());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		yield return StartCoroutine(GetFiles());
		if(m_DL_Return != DL_RETURN.SUCCESS)
		{
			DownLoadFail();
			yield break;
		}
		
		m_DL_Status[6] = DL_STATUS.SUCCESS;
		DownLoadFinish();
	}
	
	private IEnumerator XMLGroup1 () // details data
	{
		string _Prefix = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/DATA/";
		string _Path;

		//monster
		_Path = _Prefix+"monster.tp";
		TDebug.Log("[GetXMLGroup1] load "+_Path);
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("monster") as TextAsset;
			TBattleMonsterDataCenter.Initial(_Txt.text, true);
			TDebug.Log("battle monster parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//monstergroup
		_Path = _Prefix+"monstergroup.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("monstergroup") as TextAsset;
			TMonsterGroupDataCenter.Initial(_Txt.text, true);
			TDebug.Log("monster group parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);

		// drop
		_Path = _Prefix+"drop.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("drop") as TextAsset;
			TDropDataCenter.Initial(_Txt.text, true);
			TDebug.Log("drop parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//evolution
		_Path = _Prefix+"evolution.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("evolution") as TextAsset;
			TEvolutionDataCenter.Initial(_Txt.text, true);
			TDebug.Log("evolution parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//upgrade
		_Path = _Prefix+"upgrade.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("upgrade") as TextAsset;
			TUpgradeDataCenter.Initial(_Txt.text, true);
			TDebug.Log("role upgrade parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		_WWW = null;
	}
	
	private IEnumerator XMLGroup2 () // main data 1
	{
		string _Prefix = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/DATA/";
		string _Path;
		
		//overfulfil
		_Path = _Prefix+"overfulfil.tp";
		TDebug.Log("[GetXMLGroup2] load "+_Path);
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("overfulfil") as TextAsset;
			TOverfulfilDataCenter.Initial(_Txt.text, true);
			TDebug.Log("overfulfill parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);

		//role
		_Path = _Prefix+"role.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("role") as TextAsset;
			TRoleDataCenter.Initial(_Txt.text, true);
			TDebug.Log("role parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//skill
		_Path = _Prefix+"skill.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("skill") as TextAsset;
			TSkillDataCenter.Initial(_Txt.text, true);
			TDebug.Log("skill parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//state
		_Path = _Prefix+"state.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("state") as TextAsset;
			TSkillStateDataCenter.Initial(_Txt.text, true);
			TDebug.Log("skill state parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//condition
		_Path = _Prefix+"condition.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("condition") as TextAsset;
			TConditionDataCenter.Initial(_Txt.text, true);
			TDebug.Log("skill condition parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		_WWW = null;
	}
	
	private IEnumerator XMLGroup3 () // main data 2
	{
		string _Prefix = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/DATA/";
		string _Path;
		
		//normalstage
		_Path = _Prefix+"normalstage.tp";
		TDebug.Log("[GetXMLGroup3] load "+_Path);
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("normalstage") as TextAsset;
			TStageDataCenter.Initial(_Txt.text, true);
			TDebug.Log("normal stage parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//specialstage
		_Path = _Prefix+"specialstage.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("specialstage") as TextAsset;
			TSpecialStageDataCenter.Initial(_Txt.text, true);
			TDebug.Log("Special stage parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//friend
		_Path = _Prefix+"systemfriend.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("systemfriend") as TextAsset;
			TFriendDataCenter.Initial(_Txt.text, true);
			TDebug.Log("system friend parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//scenariorole
		_Path = _Prefix+"scenariorole.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("scenariorole") as TextAsset;
			TScenarioRoleDataCenter.Initial(_Txt.text, true);
			TDebug.Log("scenario role parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//scenario
		_Path = _Prefix+"scenario.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("scenario") as TextAsset;
			TScenarioDataCenter.Initial(_Txt.text, true);
			TDebug.Log("scenario parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);

		_WWW = null;
	}
	
	private IEnumerator XMLGroup4 () // other
	{
		string _Prefix = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/DATA/";
		string _Path;
		
		//creditlist
		_Path = _Prefix+"creditlist.tp";
		TDebug.Log("[GetXMLGroup4] load "+_Path);
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("creditlist") as TextAsset;
			TCreditListDataCenter.Initial(_Txt.text, true);
			TDebug.Log("credit parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);

		//achievement
		_Path = _Prefix+"achievement.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("achievement") as TextAsset;
			TAchievementDataCenter.Initial(_Txt.text, true);
			TDebug.Log("achievement parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//playerupgrade
		_Path = _Prefix+"playerupgrade.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("playerupgrade") as TextAsset;
			TPlayerUpgradeDataCenter.Initial(_Txt.text, true);
			TDebug.Log("player upgrade parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//playerpreset
		_Path = _Prefix+"playerpreset.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("playerpreset") as TextAsset;
			TPlayerPresetDataCenter.Initial(_Txt.text, true);
			TDebug.Log("player preset parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//rolevoice
		_Path = _Prefix+"rolevoice.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("rolevoice") as TextAsset;
			TRoleVoiceDataCenter.Initial(_Txt.text, true);
			TDebug.Log("role voice parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		_WWW = null;
	}
	
	private IEnumerator XMLGroup5 () // add deal
	{
		string _Prefix = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/DATA/";
		string _Path;
		
		//skillgroup
		_Path = _Prefix+"skillgroup.tp";
		TDebug.Log("[GetXMLGroup5] load "+_Path);
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("skillgroup") as TextAsset;
			TSkillGroupDataCenter.Initial(_Txt.text, true);
			TDebug.Log("skill group parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//buffstage
		_Path = _Prefix+"buffstage.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("buffstage") as TextAsset;
			TBuffStageDataCenter.Initial(_Txt.text, true);
			TDebug.Log("buff stage parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);

		//hardstage
		_Path = _Prefix+"hardstage.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("hardstage") as TextAsset;
			THardStageDataCenter.Initial(_Txt.text, true);
			TDebug.Log("battle monster parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//buffitem
		_Path = _Prefix+"buffitem.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("buffitem") as TextAsset;
			TBuffItemDataCenter.Initial(_Txt.text, true);
			TDebug.Log("buff item parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//rankexchange
		_Path = _Prefix+"rankexchange.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("rankexchange") as TextAsset;
			TRankExchangeDataCenter.Initial(_Txt.text, true);
			TDebug.Log("RankExchange parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//rankreward
		_Path = _Prefix+"rankreward.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("rankreward") as TextAsset;
			TRankRewardDataCenter.Initial(_Txt.text, true);
			TDebug.Log("RankReward parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		//skillcompatibility
		_Path = _Prefix+"skillcompatibility.tp";
		_WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{	
			TextAsset _Txt = _WWW.assetBundle.LoadAsset("skillcompatibility") as TextAsset;
			TSkillCompatibilityDataCenter.Initial(_Txt.text, true);
			TDebug.Log("skillcompatibility parsed");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		_WWW.assetBundle.Unload(true);
		
		_WWW = null;
	}
	
	private IEnumerator GetFileList ()
	{
		string _Path = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/"+m_ListFilename;
		
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			string _Str = TCoreTools.GetTextWithoutBOM(_WWW.text);
			ParseFileList(_Str);
		}
		else
		{
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
		}
		_WWW = null;
	}
	
	private void ParseFileList (string iContent)
	{
		try
		{
			XmlDocument _xmlDoc = new XmlDocument();
			_xmlDoc.XmlResolver = null;
			_xmlDoc.LoadXml(iContent);

			XmlNodeList _RootList = _xmlDoc.GetElementsByTagName("root");
			for(int i=0; i<_RootList.Count; i++)
			{
				if(_RootList[i].HasChildNodes)
				{
					XmlNodeList _VersionList = _RootList[i].ChildNodes;
					for(int j=0; j<_VersionList.Count; j++)
					{
						XmlAttributeCollection _Attr = _VersionList[j].Attributes ;
						string _CategoryType = _Attr.GetNamedItem("category").Value;
						if(_CategoryType.Equals("audio"))
						{
							int _TryValue = 0;
							if(int.TryParse(_Attr.GetNamedItem("must").Value, out _TryValue))
							{
								if(_TryValue != 1)
									continue;
							}
							else
							{
								continue;
							}
						
							TAudioData _Data = ScriptableObject.CreateInstance<TAudioData>();
							if(_Attr.GetNamedItem("type").Value.Equals("bgm"))
								_Data.m_Type = TAudioData.AUDIO_TYPE.BGM;
							else if(_Attr.GetNamedItem("type").Value.Equals("sfx"))
								_Data.m_Type = TAudioData.AUDIO_TYPE.SFX;
							else // voice
								_Data.m_Type = TAudioData.AUDIO_TYPE.VOICE;
							_Data.m_Name = _Attr.GetNamedItem("name").Value;
							_Data.m_Version = _Attr.GetNamedItem("version").Value;
							if(!IsInsideFolder(TGlobal.s_DataPath+"/"+_Data.m_Type.ToString(), _Data.m_Name))
							{
								TDebug.Error("ParseFileList invalid name : "+_Data.m_Name);
								continue;
							}
							m_AudioList.Add(_Data);
						}
						else if(_CategoryType.Equals("assetbundle"))
						{
							int _TryValue = 0;
							if(int.TryParse(_Attr.GetNamedItem("must").Value, out _TryValue))
							{
								if(_TryValue != 1)
									continue;
							}
							else
							{
								continue;
							}
						
							TBundleData _Data = ScriptableObject.CreateInstance<TBundleData>();
							if(_Attr.GetNamedItem("type").Value.Equals("resource"))
								_Data.m_Type = TBundleData.BUNDLE_TYPE.RESOURCE;
							else
								_Data.m_Type = TBundleData.BUNDLE_TYPE.PREFAB;
							_Data.m_Name = _Attr.GetNamedItem("name").Value;
							_Data.m_Version = _Attr.GetNamedItem("version").Value;
							_Data.m_DependOn = "none";
							if(!IsInsideFolder(TGlobal.s_DataPath+"/"+_Data.m_Type.ToString(), _Data.m_Name))
							{
								TDebug.Error("ParseFileList invalid name : "+_Data.m_Name);
								continue;
							}
							m_BundleList.Add(_Data);
						}
					}
				}
			}

			_xmlDoc.RemoveAll();
			_xmlDoc = null;
		}
		catch (Exception e)
		{
			TDebug.Error ("ParseFileList EXCEPTION! : " + e.Message);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
		}
	}

	private IEnumerator GetFiles ()
	{
		// check dl list and finding total count
		int _FilesToDL = 0;
		for(int i=0; i<m_AudioList.Count; i++)
		{
			string _Path = TGlobal.s_DataPath+"/"+m_AudioList[i].m_Type.ToString()+"/"+m_AudioList[i].m_Name;
			if(File.Exists(_Path))
			{
				TAudioData _Data = TSavedDataManager.Instance.GetAudioData(m_AudioList[i].m_Name);
				if(_Data == null)
				{
					File.Delete(_Path);
					m_AudioList[i].m_IsNeedDL = true;
					_FilesToDL++;
					TDebug.Log(m_AudioList[i].m_Name+": missing data...download again");
				}
				else if(_Data.m_Version != m_AudioList[i].m_Version)
				{
					m_AudioList[i].m_IsNeedDL = true;
					_FilesToDL++;
					TDebug.Log(m_AudioList[i].m_Name+": server ver "+m_AudioList[i].m_Version+",client ver "+_Data.m_Version);
				}
				else
				{
					m_AudioList[i].m_IsNeedDL = false;
					TDebug.Log(m_AudioList[i].m_Name+": same version");
				}
			}
			else
			{
				m_AudioList[i].m_IsNeedDL = true;
				_FilesToDL++;
				TDebug.Log(m_AudioList[i].m_Name+": file not exist");
			}
		}
		// avoid frozen
		yield return null;
		for(int i=0; i<m_BundleList.Count; i++)
		{
			string _Path = TGlobal.s_DataPath+"/"+m_BundleList[i].m_Type.ToString()+"/"+m_BundleList[i].m_Name;
			if(File.Exists(_Path))
			{
				TBundleData _Data = TSavedDataManager.Instance.GetBundleData(m_BundleList[i].m_Name);
				if(_Data == null)
				{
					File.Delete(_Path);
					m_BundleList[i].m_IsNeedDL = true;
					_FilesToDL++;
				}
				else if(_Data.m_Version != m_BundleList[i].m_Version)
				{
					m_BundleList[i].m_IsNeedDL = true;
					_FilesToDL++;
				}
				else
				{
					m_BundleList[i].m_IsNeedDL = false;
				}
			}
			else
			{
				m_BundleList[i].m_IsNeedDL = true;
				_FilesToDL++;
			}
		}
		// avoid frozen
		yield return null;
		TDebug.Log("Files to dl:"+_FilesToDL);
		int _FileDownloaded = 0;
		
		// check audio type folder
		CheckDirectory(TAudioData.AUDIO_TYPE.BGM.ToString());
		CheckDirectory(TAudioData.AUDIO_TYPE.SFX.ToString());
		CheckDirectory(TAudioData.AUDIO_TYPE.VOICE.ToString());

		// download files
		WWW _DL_WWW = null;
		for(int i=0; i<m_AudioList.Count; i++)
		{
			if(m_AudioList[i].m_IsNeedDL)
			{
				_DL_WWW = new WWW("https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_AudioList[i].m_Type.ToString()+"/"+m_AudioList[i].m_Name);
				yield return _DL_WWW;
				
				if(string.IsNullOrEmpty(_DL_WWW.error))
				{
					File.WriteAllBytes(TGlobal.s_DataPath+"/"+m_AudioList[i].m_Type.ToString()+"/"+m_AudioList[i].m_Name, _DL_WWW.bytes);
					TSavedDataManager.Instance.AddAudioData(m_AudioList[i].m_Type, m_AudioList[i].m_Name, m_AudioList[i].m_Version);
					TSavedDataManager.Instance.SaveToFile();
					_FileDownloaded++;
					//progress
					if(TInitialUI.Instance != null)
						TInitialUI.Instance.ShowProgress((float)_FileDownloaded/(float)_FilesToDL);
				}
				else
				{
					m_DL_Return = DL_RETURN.NETWORK_ERROR;
					TDebug.Error("error dl "+m_AudioList[i].m_Name+"..."+_DL_WWW.error);
					_DL_WWW = null;
					yield break;
				}
			}
		}

		// avoid frozen
		yield return null;
		CheckDirectory(TBundleData.BUNDLE_TYPE.RESOURCE.ToString());
		CheckDirectory(TBundleData.BUNDLE_TYPE.PREFAB.ToString());
		
		string _Prefix = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/";
		for(int i=0; i<m_BundleList.Count; i++)
		{
			if(m_BundleList[i].m_IsNeedDL)
			{
				_DL_WWW = new WWW(_Prefix+m_BundleList[i].m_Type.ToString()+"/"+m_BundleList[i].m_Name);
				yield return _DL_WWW;
				if(string.IsNullOrEmpty(_DL_WWW.error))
				{
					File.WriteAllBytes(TGlobal.s_DataPath+"/"+m_BundleList[i].m_Type.ToString()+"/"+m_BundleList[i].m_Name, _DL_WWW.bytes);
					TSavedDataManager.Instance.AddBundleData(m_BundleList[i].m_Type, m_BundleList[i].m_Name, m_BundleList[i].m_Version, m_BundleList[i].m_DependOn);
					TSavedDataManager.Instance.SaveToFile();
					_FileDownloaded++;
					//progress
					if(TInitialUI.Instance != null)
						TInitialUI.Instance.ShowProgress((float)_FileDownloaded/(float)_FilesToDL);
				}
				else
				{
					m_DL_Return = DL_RETURN.NETWORK_ERROR;
					TDebug.Error("error dl "+m_BundleList[i].m_Name+"..."+_DL_WWW.error);
					_DL_WWW = null;
					yield break;
				}
			}
		}

		// avoid frozen
		yield return null;
		_DL_WWW = null;
	}

	protected void CheckDirectory (string iName)
	{
		DirectoryInfo _Dir = new DirectoryInfo(TGlobal.s_DataPath+"/"+iName);
		if(!_Dir.Exists)
		{
			_Dir.Create();
			TDebug.Log("create "+TGlobal.s_DataPath+"/"+iName);
		}
	}

	private static bool IsInsideFolder (string iFolder, string iName)
	{
		if(string.IsNullOrEmpty(iName))
			return false;
		try
		{
			string _Base = Path.GetFullPath(iFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string _Full = Path.GetFullPath(iFolder+"/"+iName);
			return _Full.StartsWith(_Base, StringComparison.Ordinal);
		}
		catch(Exception)
		{
			return false;
		}
	}

	public void RegisterGetPrefab (string iName, Action <GameObject> iCallback)
	{
		TLoadRequest _Req = new TLoadRequest();
		_Req.m_Name = iName;
		_Req.m_Callback = iCallback;
		m_LoadPrefabReqList.Add(_Req);
		
		if(m_LoadPrefabReqList.Count == 1)
			enabled = true;
	}

	public IEnumerator GetPrefab (string iName, Action <GameObject> iCallback)
	{
		string _Path = string.Empty;
		for(int i=0; i<m_BundleList.Count; i++)
		{
			if(m_BundleList[i].m_Name.Contains(iName))
			{
				_Path = "file://"+TGlobal.s_DataPath+"/"+m_BundleList[i].m_Type.ToString()+"/"+m_BundleList[i].m_Name;
				break;
			}
		}
		
		if(string.IsNullOrEmpty(_Path))
		{
			if(iCallback != null)
			{
				iCallback(null);
				m_LoadPrefabReqList.RemoveAt(0);
				TDebug.Warning(iName+" not found");
				if(m_LoadPrefabReqList.Count > 0)
					enabled = true;
				yield break;
			}
		}
		
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		
		if(!string.IsNullOrEmpty(_WWW.error))
		{
			TDebug.Error(_WWW.error);
			if(iCallback != null)
			{
				iCallback(null);
				m_LoadPrefabReqList.RemoveAt(0);
				if(m_LoadPrefabReqList.Count > 0)
					enabled = true;
				yield break;
			}
		}
		GameObject _Obj = _WWW.assetBundle.LoadAsset(iName) as GameObject;
		_WWW.assetBundle.Unload(false);
		_WWW = null;
		Resources.UnloadUnusedAssets(); // clear unused asset
		if(iCallback != null)
		{
			iCallback(_Obj);
			m_LoadPrefabReqList.RemoveAt(0);
			TDebug.Log("finish load mainAsset of "+iName);
			if(m_LoadPrefabReqList.Count > 0)
				enabled = true;
		}
	}

	protected class TLoadRequest
	{
		public string m_Name;
		public Action <GameObject> m_Callback;
	}
	
	private IEnumerator GetHeadAtlasFile ()
	{
		string _Path = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/"+m_PlatformPath+"/rolehead.tp";
		TDebug.Log("[GetHeadAtlasFile] load "+_Path);
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{
			UnityEngine.Object _GO = _WWW.assetBundle.LoadAsset("Head");
			GameObject _Cloned = Instantiate(_GO) as GameObject;
			_Cloned.transform.parent = TSystem.Instance.GameUISystem.transform;
			_Cloned.transform.localPosition = new Vector3(10000,0,0);
			_Cloned.transform.localRotation = Quaternion.identity;
			_Cloned.transform.localScale = Vector3.one;
			TDebug.Log("head atlas loaded");
		}
		else
		{
			TDebug.Error(_WWW.error);
			m_DL_Return = DL_RETURN.NETWORK_ERROR;
			_WWW = null;
			yield break;
		}
		
		_WWW.assetBundle.Unload(false);
	}

	// this will ONLY download localization text
	public void LoadLocalizationFiles (string iURL, Action iCallback)
	{
		// not before the version check has given the file server's address
		if(m_IsLocalizationFileLoadFinish || string.IsNullOrEmpty(iURL))
			return;

		// function callback
		if(iCallback != null)
			m_OnLocalizationLoaded = iCallback;

		m_FileListURL = iURL;
		StartCoroutine(CheckLocalizationFiles());
	}

	// this will ONLY download localization text
	private IEnumerator CheckLocalizationFiles ()
	{
		yield return StartCoroutine(GetLocalizationFileList());
		yield return StartCoroutine(GetLocalizationFiles());
		if(m_OnLocalizationLoaded != null)
		{
			m_OnLocalizationLoaded();
			m_OnLocalizationLoaded = null;
		}
		// a data download that ended while the texts were loading waited for them
		DownLoadFinish();
	}

	private IEnumerator GetLocalizationFileList ()
	{
		string _Path = "https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/Localization/"+m_LocalizationListFileName;
		WWW _WWW = new WWW(_Path);
		yield return _WWW;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			string _Str = TCoreTools.GetTextWithoutBOM(_WWW.text);
			ParseLocalizationFileList(_Str);
		}
		else
		{
			// do nothing, load localization from local file instead
		}
		_WWW = null;
	}
	
	private void ParseLocalizationFileList (string iContent)
	{
		try
		{
			XmlDocument _xmlDoc = new XmlDocument();
			_xmlDoc.XmlResolver = null;
			_xmlDoc.LoadXml(iContent);
			m_LocalizationList.Clear();

			XmlNodeList _RootList = _xmlDoc.GetElementsByTagName("root");
			for(int i=0; i<_RootList.Count; i++)
			{
				if(_RootList[i].HasChildNodes)
				{
					XmlNodeList _VersionList = _RootList[i].ChildNodes;
					for(int j=0; j<_VersionList.Count; j++)
					{
						XmlAttributeCollection _Attr = _VersionList[j].Attributes ;
						string _CategoryType = _Attr.GetNamedItem("category").Value;
						if(_CategoryType.Equals("localization"))
						{
							int _TryValue = 0;
							if(int.TryParse(_Attr.GetNamedItem("must").Value, out _TryValue) && _TryValue == 1)
							{}
							else
								continue;
							
							string _Name = _Attr.GetNamedItem("name").Value;
							string _Version = _Attr.GetNamedItem("version").Value;
							string _ClientVersion = PlayerPrefs.GetString(_Name);
							if(!_ClientVersion.Equals(_Version))
							{
								TLocalizationDataDownloadInfo _Info = new TLocalizationDataDownloadInfo();
								if(_Info != null)
								{
									_Info.m_VersionCode = _Version;
									_Info.m_FileName = _Name;
									m_LocalizationList.Add(_Info);
								}
							}
						}
					}
				}
			}

			_xmlDoc.RemoveAll();
			_xmlDoc = null;
		}
		catch (Exception e)
		{
			TDebug.Error ("ParseFileList EXCEPTION! : " + e.Message);
		}
	}
	
	private IEnumerator GetLocalizationFiles ()
	{
		WWW _DL_WWW = null;
		for(int i=0; i<m_LocalizationList.Count; i++)
		{
			string _Key = m_LocalizationList[i].m_FileName+"_File";
			_DL_WWW = new WWW("https://"+m_FileListURL+"/"+TBOManager.Instance.m_GameName+"/"+m_BuildType+"/Localization/"+m_LocalizationList[i].m_FileName);
			yield return _DL_WWW;
			
			if(string.IsNullOrEmpty(_DL_WWW.error))
			{
				PlayerPrefs.SetString(_Key, _DL_WWW.text);
				PlayerPrefs.SetString(m_LocalizationList[i].m_FileName, m_LocalizationList[i].m_VersionCode);
			}
			else
			{
				TDebug.Error("Can't load localization data : "+m_LocalizationList[i].m_FileName);
			}
			yield return null;
		}
		// just to make sure
		yield return null;
	}
}
