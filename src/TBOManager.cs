/*
 * Fetches game settings and content lists from one remote endpoint and exposes them to the rest of
 * the game through a single shared component. Each fetch coroutine posts a form with a "type"
 * field to m_FinalURL, parses the reply into one of the m_*Return fields, and records failure in
 * m_BO_Return. GetDataFromBO and GetMailRewardBO reset that status, then run their fetches in a
 * fixed order, stopping at the first failure and reporting 0 or 2 through a static callback. The
 * getters further down read only from the stored replies, so they return null, empty or 0 until
 * the matching fetch has succeeded. Decode and GetPlayerID depend on the config reply, so the
 * config fetch has to finish before the mail chain or the account calls give meaningful results.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
//*********************
// TBOManager
//*********************
public class TBOManager : MonoBehaviour
{
	/// <summary>
	/// Holds the first component that ran Awake; Instance hands it out, and later copies remove
	/// themselves.
	/// </summary>
	protected static TBOManager s_Instance;
	public string m_BO_Release_URL;
	public string m_BO_Test_URL;
	public string m_BO_PHP;
	public string m_GameName;
	public string m_PublishCode;
	public string m_Img_URL;
	/// <summary>
	/// Invoked once per GetData run with 0 when every step succeeded or 2 when a step failed; null
	/// means nobody is told.
	/// </summary>
	static public System.Action<int> m_OnGetDataFinished;
	/// <summary>
	/// Same 0/2 contract as m_OnGetDataFinished, but for the GetMailReward chain only.
	/// </summary>
	static public System.Action<int> m_OnGetDataFinishedForMail;
	/// <summary>
	/// Shared status for whichever chain is running: the starters set SUCCESS, and each fetch
	/// coroutine may only lower it to NETWORK_ERROR (transport failure) or BO_ERROR (reply parsed
	/// with result 0).
	/// </summary>
	protected BO_RETURN m_BO_Return;

	/// <summary>
	/// Parsed config reply; most getters, GetPlayerID and Decode read its content[0], so it stays
	/// null until GetConfigE has completed at least once.
	/// </summary>
	protected TConfigReturn m_ConfigReturn;
	protected TBulletinReturn m_BulletinReturn;
	protected TItemReturn m_ItemReturn;
	protected TSysMailReturn m_SysMailReturn;
	protected TActivityReturn m_ActivityReturn;
	protected TGashaponReturn m_GashaponReturn;
	protected TRewardReturn m_RewardReturn;
	protected TBuffReturn m_BuffReturn;
	protected TCashBuffReturn m_CashBuffReturn;
	protected TStoreFeedbackDataReturn m_StoreFeedbackDataReturn;
	protected TMarqueeBOReturn m_MarqueeBOReturn;
	protected TLeaderboardAndPointReturn m_LeaderboardAndPointReturn;

	/// <summary>
	/// Set once in Awake from the release URL plus the script path; every request in this class
	/// posts here.
	/// </summary>
	protected string m_FinalURL;


	public static TBOManager Instance
	{
		get{ return s_Instance; }
	}

	public BO_RETURN BO_Return{ get{ return m_BO_Return; } }

	public string FinalURL{get{ return m_FinalURL;}}
	// Use this for initialization
	void Awake ()
	{
		// The first instance to wake claims the singleton and builds the request URL; a second
		// copy removes only this component, not its GameObject.
		if(s_Instance == null)
		{
			s_Instance = this;
			m_FinalURL = m_BO_Release_URL + m_BO_PHP;
		}
		else
		{
			Destroy(this);
		}
	}

	public void GetDataFromBO()
	{
		// Fetches only ever write error values, never SUCCESS, so this reset is what lets a new
		// run begin clean; without it a failure from an earlier run would stop the chain at its
		// first check.
		m_BO_Return = BO_RETURN.SUCCESS;
		StartCoroutine(GetData());
	}

	public IEnumerator GetData()
	{
		// Steps run strictly one after another because each yield waits for the nested coroutine
		// to end; config comes first since later readers such as Decode and GetPlayerID depend on
		// it.
		yield return StartCoroutine(GetConfigE());
		// Any failure reports 2 and ends the chain, so later fetches keep whatever reply they held
		// from an earlier run.
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetBulletinE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetItemE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetActivityE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetGashaponE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetBuffE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetCashBuffE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetStoreFeedback());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetMarquee());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		yield return StartCoroutine(GetLeaderboardAndPointE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinished != null)
				m_OnGetDataFinished(2);
			yield break;
		}

		// Reached only when all ten fetches left the status at SUCCESS.
		if(m_OnGetDataFinished != null)
			m_OnGetDataFinished(0);

	}

	public void GetMailRewardBO()
	{
		// Same reset reason as in GetDataFromBO; the mail chain shares m_BO_Return with the main
		// chain, so two overlapping runs would see each other's failures.
		m_BO_Return = BO_RETURN.SUCCESS;
		StartCoroutine(GetMailReward());
	}

	protected IEnumerator GetMailReward()
	{
		// Order is login count, then login reward, then system mail; the latter two send
		// GetPlayerID, which is empty unless the config reply has result 1.
		yield return StartCoroutine(GetLoginTimes());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinishedForMail != null)
				m_OnGetDataFinishedForMail(2);
			yield break;
		}
		
		yield return StartCoroutine(GetRewardE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinishedForMail != null)
				m_OnGetDataFinishedForMail(2);
			yield break;
		}
		
		yield return StartCoroutine(GetSysMailE());
		if(m_BO_Return != BO_RETURN.SUCCESS)
		{
			if(m_OnGetDataFinishedForMail != null)
				m_OnGetDataFinishedForMail(2);
			yield break;
		}
		
		if(m_OnGetDataFinishedForMail != null)
			m_OnGetDataFinishedForMail(0);
	}

	IEnumerator GetLoginTimes()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","login");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		// Unlike the other fetches, this one takes the player id from TPlayer rather than from the
		// config reply.
		_Form.AddField("id",TPlayer.Instance.PlayerData.m_PlayerID);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			// The body passes through Decode, chosen by the config's encrypt setting, and is then
			// expected to deserialize to a JSON string, not an object.
			string _Content = TBOManager.Instance.Decode(_Result);
			_Result = (string)MiniJSON.Json.Deserialize(_Content);
			// A plain substring test: any decoded reply containing "error" counts as a failure,
			// and anything else is handed to the config reply as the new login count.
			if(_Result.Contains("error"))
			{
				TDebug.Log("LoginTime error:" + _Result);
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			else
			{
				// Writes into the config reply, so this needs GetConfigE to have stored one first.
				m_ConfigReturn.ResetLoginTimes(_Result);
			}
			
		}
		else
		{
			TDebug.Log("config error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}
	
	
	IEnumerator GetConfigE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","config");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		// The config request identifies the device by UDID; the player id used by later requests
		// comes back in this reply's id.
		_Form.AddField("udid",TGlobal.s_UDID);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;

		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			// Stored even when result is 0, so getters see a failed reply and fall back to their
			// defaults rather than serving older data.
			m_ConfigReturn = TConfigReturn.Parse(_Result);
			// result 0 means the server answered but refused or failed; transport errors are
			// handled in the else branch instead.
			if(m_ConfigReturn.result == 0)
			{
				TDebug.Log("config error:" + m_ConfigReturn.error);
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("config error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	IEnumerator GetBulletinE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","bulletin");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_BulletinReturn = TBulletinReturn.Parse(_Result);
			if(m_BulletinReturn.result == 0)
			{
				TDebug.Log("bulletin error:" + m_BulletinReturn.error);
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("bulletin error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	IEnumerator GetItemE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","item_list");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			// As with the other list fetches, the new parse replaces the old reply before result
			// is checked.
			m_ItemReturn = TItemReturn.Parse(_Result);
			if(m_ItemReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("item error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	IEnumerator GetSysMailE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","system_mail");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		// GetPlayerID returns an empty string when the config reply is missing or failed, so the
		// request is still sent, with an empty id.
		_Form.AddField("id",GetPlayerID());
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_SysMailReturn = TSysMailReturn.Parse(_Result);
			if(m_SysMailReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("mail error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}
	
	public IEnumerator GetActivityE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","activity");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_ActivityReturn = TActivityReturn.Parse(_Result);
			if(m_ActivityReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("activity error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	IEnumerator GetGashaponE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","gashapon");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_GashaponReturn = TGashaponReturn.Parse(_Result);
			if(m_GashaponReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("gashapon error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	IEnumerator GetRewardE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","login_reward");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		// Sends the same player id source as the system mail fetch.
		_Form.AddField("id",GetPlayerID());
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			TDebug.Log (_Result);
			// The raw body is logged first, so the unparsed text is visible even when parsing
			// yields result 0.
			m_RewardReturn = TRewardReturn.Parse(_Result);
			// This log reads content[0], so it runs only when result is not 0.
			if(m_RewardReturn.result != 0)
				TDebug.Log (m_RewardReturn.content[0].ToString ());
			if(m_RewardReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("reward error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	public IEnumerator GetBuffE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","buff");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_BuffReturn = TBuffReturn.Parse(_Result);
			// The buff reply types expose m_Result and m_Content rather than result and content,
			// but the success rule is the same: 0 is a failure.
			if(m_BuffReturn.m_Result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("activity error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	public IEnumerator GetCashBuffE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","recharge");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			// The "recharge" reply is parsed into the same buff shape and read later by
			// GetCashBuff and IsHaveCashBuff.
			m_CashBuffReturn = TCashBuffReturn.Parse(_Result);
			if(m_CashBuffReturn.m_Result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("activity error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	public IEnumerator GetStoreFeedback()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","feedback");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_StoreFeedbackDataReturn = TStoreFeedbackDataReturn.Parse(_Result);
			if(m_StoreFeedbackDataReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("activity error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	public IEnumerator GetMarquee()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","marquee");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_MarqueeBOReturn = TMarqueeBOReturn.Parse(_Result);
			if(m_MarqueeBOReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("activity error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	public IEnumerator GetLeaderboardAndPointE()
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","leaderboard");
		_Form.AddField("game",m_GameName);
		_Form.AddField("publish_code",m_PublishCode);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;
		
		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			m_LeaderboardAndPointReturn = TLeaderboardAndPointReturn.Parse(_Result);
			if(m_LeaderboardAndPointReturn.result == 0)
			{
				m_BO_Return = BO_RETURN.BO_ERROR;
			}
			
		}
		else
		{
			TDebug.Log("activity error:" + _WWW.error);
			m_BO_Return = BO_RETURN.NETWORK_ERROR;
		}
		
		_WWW = null;
	}

	public string GetVersion()
	{
		// Config getters all share this gate: a reply must exist and have result 1, and then only
		// its first content entry is read.
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].android_version;
		}
		return string.Empty;
	}

	public string GetAppStoreURL()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].android_google_play_link;
		}
		return string.Empty;
	}

	public int IsOpen()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].is_open;
		}
		return 0;
	}

	public string GetGameServerIP()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			// Returns the IP of the first server entry whose type is exactly "game"; if none
			// matches, the result is an empty string.
			foreach(TServerInfo server_info in m_ConfigReturn.content[0].server_info)
			{
				if(server_info.type.Equals("game"))
				{
					return server_info.IP;
				}
			}
		}
		return string.Empty;
	}

	public string GetFileServerIP()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].android_asset_bundle_url;
		}
		return string.Empty;
	}
	
	public string GetPlayerID()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.id;
		}
		return string.Empty;
	}

	public string GetiOSReviewCode()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].m_iOSReviewCode;
		}
		return string.Empty;
	}	

	public bool IsiOSReview()
	{
		// False when config is not ready or the TSystem singleton is absent; otherwise true only
		// when the local examine code equals the server's review code.
		if(m_ConfigReturn == null || m_ConfigReturn.result != 1 || TSystem.Instance == null)
			return false;
		if(TSystem.Instance.m_iOSExamineCode.Equals(m_ConfigReturn.content[0].m_iOSReviewCode))
			return true;
		
		return false;
	}
	
	public List<TServerInfo> GetServerList()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].server_info;
		}
		return null;
	}

	public bool IsGameOperating()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			// Only is_open equal to 1 counts as operating; IsOpen above returns the raw value, so
			// 2 would be open there but not here.
			return m_ConfigReturn.content[0].is_open == 1 ? true : false;
		}
		return false;
	}

	public int GetLoginTimesToday()
	{
		if(m_ConfigReturn != null && m_ConfigReturn.result == 1)
		{
			return m_ConfigReturn.content[0].login_times;
		}
		return 0;
	}

	public List<TBulletinInfo> GetBulletin()
	{
		if(m_BulletinReturn != null && m_BulletinReturn.result == 1)
		{
			return m_BulletinReturn.content[0].bulletin;
		}
		return null;
	}
	
	public List<TItemInfo> GetItemData()
	{
		if(m_ItemReturn != null && m_ItemReturn.result == 1)
		{
			return m_ItemReturn.content[0].item_list;
		}
		return null;
	}

	public List<TSysMailInfo> GetSysMail()
	{
		if(m_SysMailReturn != null && m_SysMailReturn.result == 1)
		{
			return m_SysMailReturn.content[0].system_mail;
		}
		return null;
	}
	
	public List<TGashaponInfo> GetGashapon()
	{
		if(m_GashaponReturn != null && m_GashaponReturn.result == 1)
		{
			return m_GashaponReturn.content[0].gashapon;
		}
		return null;
	}

	public bool IsGashaHaveBuff()
	{
		// The entry list must be non-null and non-empty before the loop walks it.
		if(m_GashaponReturn != null && m_GashaponReturn.result == 1 && m_GashaponReturn.content[0].gashapon != null
		   && m_GashaponReturn.content[0].gashapon.Count > 0)
		{
			for(int i = 0; i < m_GashaponReturn.content[0].gashapon.Count; i ++)
			{
				// A to_date of 0 means the entry has no end and skips the time check; otherwise
				// TTools.IsTimeOK decides using the system time zone.
				if(m_GashaponReturn.content[0].gashapon[i].to_date == 0
				   || TTools.IsTimeOK(m_GashaponReturn.content[0].gashapon[i].from_date, m_GashaponReturn.content[0].gashapon[i].to_date, TSystem.Instance.m_TimeZone)
				   )
				{
					// Returns true at the first entry that is in its window and has at least one
					// buff id; out-of-window entries are ignored even if they carry buffs.
					if(m_GashaponReturn.content[0].gashapon[i].buff_id != null
					   && m_GashaponReturn.content[0].gashapon[i].buff_id.Count > 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public List<TActivityInfo> GetActivity()
	{
		if(m_ActivityReturn != null && m_ActivityReturn.result == 1)
		{
			return m_ActivityReturn.content[0].activity;
		}
		return null;
	}

	public TActivityInfo GetActivityInfo(string iID)
	{
		if(m_ActivityReturn != null && m_ActivityReturn.result == 1 && m_ActivityReturn.content[0].activity != null
		   && m_ActivityReturn.content[0].activity.Count != 0)
		{
			for(int i = 0; i < m_ActivityReturn.content[0].activity.Count; i ++)
			{

				// Matches on the first xml_id only; an entry whose list is null or empty can never
				// match.
				if(m_ActivityReturn.content[0].activity[i].xml_id != null && m_ActivityReturn.content[0].activity[i].xml_id.Count > 0
				&& m_ActivityReturn.content[0].activity[i].xml_id[0].id.Equals(iID)
				)
				{
					// A matching entry outside its time window does not end the search, so a later
					// entry with the same id that is active can still be returned.
					if(m_ActivityReturn.content[0].activity[i].to_date == 0 ||
					   TTools.IsTimeOK(m_ActivityReturn.content[0].activity[i].from_date, m_ActivityReturn.content[0].activity[i].to_date, TSystem.Instance.m_TimeZone))
					   return m_ActivityReturn.content[0].activity[i];
				}
			}
		}
		return null;
	}

	public List<TBuffInfo> GetBuff()
	{
		if(m_BuffReturn != null && m_BuffReturn.m_Result == 1)
		{
			return m_BuffReturn.m_Content[0].m_BuffInfoList;
		}
		return null;
	}

	public List<TBuffInfo> GetCashBuff()
	{
		if(m_CashBuffReturn != null && m_CashBuffReturn.m_Result == 1 && m_CashBuffReturn.m_Content[0].m_BuffInfoList != null
		   && m_CashBuffReturn.m_Content[0].m_BuffInfoList.Count > 0)
		{
			// Keeps only active entries; for example, with three entries where the second has
			// to_date 0 and the others are out of window, the result holds just the second.
			List<TBuffInfo> _List = new List<TBuffInfo>();
			for(int i = 0; i < m_CashBuffReturn.m_Content[0].m_BuffInfoList.Count; i ++)
			{
				if(m_CashBuffReturn.m_Content[0].m_BuffInfoList[i].m_To_date == 0 ||
					   TTools.IsTimeOK(m_CashBuffReturn.m_Content[0].m_BuffInfoList[i].m_From_date, m_CashBuffReturn.m_Content[0].m_BuffInfoList[i].m_To_date, TSystem.Instance.m_TimeZone))
					   _List.Add(m_CashBuffReturn.m_Content[0].m_BuffInfoList[i]);
			}
			// May return an empty list when no entry is active, whereas null means there was no
			// usable reply or no entries at all.
			return _List;
		}
		return null;
	}

	public TRewardInfo GetRewardList(TGlobalEnum.LOGIN_REWARD_TYPE iType)
	{
		if(m_RewardReturn != null && m_RewardReturn.result == 1)
		{
			// Returns the first login reward entry whose reward_type equals iType, or null when
			// none matches.
			for(int i = 0; i < m_RewardReturn.content[0].login_reward.Count; i ++)
			{
				if(m_RewardReturn.content[0].login_reward[i].reward_type == iType)
				{
					return m_RewardReturn.content[0].login_reward[i];
				}
			}
		}
		return null;
	}

	public int GetLoginTimes(TGlobalEnum.LOGIN_REWARD_TYPE iType)
	{
		if(m_RewardReturn != null && m_RewardReturn.result == 1)
		{
			// CONSECUTIVE and TOTAL map to their own counters; any other type yields 0, the same
			// as a missing reply.
			if(iType == TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE)
			{
				return m_RewardReturn.content[0].login_consecutive_times;
			}
			else if(iType == TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL)
			{
				return m_RewardReturn.content[0].login_total_times;
			}
			else
				return 0;
		}
		return 0;
	}

	public PLAYER_ACCUNT_STATUS GetPlayerAccuntStatus()
	{
		// With no config reply this reports STOP_RIGHT; otherwise the server's integer status is
		// cast straight to the enum without a result check.
		if(m_ConfigReturn == null)
			return PLAYER_ACCUNT_STATUS.STOP_RIGHT;
		return (PLAYER_ACCUNT_STATUS)m_ConfigReturn.content[0].player_status;
	}

	public bool IsActivityTimeRefresh()
	{
		long _NowTimeTick = TTools.GetNowTimeTick();
		// Compares the current tick with a static check time kept on TActivityReturn; true once
		// now has passed it.
		if(_NowTimeTick > TActivityReturn.s_CheckTime)
		{
			return true;
		}
		return false;

	}

	public bool IsBuffTimeRefresh()
	{
		long _NowTimeTick = TTools.GetNowTimeTick();
		// Same test as for activities, against TBuffReturn's check time.
		if(_NowTimeTick > TBuffReturn.s_CheckTime)
		{
			return true;
		}
		return false;
	}

	public List<TStoreFeedbackDataInfo> GetStoreFeedbackData()
	{
		if(m_StoreFeedbackDataReturn != null && m_StoreFeedbackDataReturn.result == 1)
		{
			return m_StoreFeedbackDataReturn.content[0].m_StoreFeedbackList;
		}
		return null;
	}

	public bool IsStoreFeedbackRefresh()
	{
		long _NowTimeTick = TTools.GetNowTimeTick();
		// Same test again, against TStoreFeedbackDataReturn's check time.
		if(_NowTimeTick > TStoreFeedbackDataReturn.s_CheckTime)
		{
			return true;
		}
		return false;
	}

	public bool IsHaveStoreFeedbackData()
	{
		if(m_StoreFeedbackDataReturn != null && m_StoreFeedbackDataReturn.result == 1
		   && m_StoreFeedbackDataReturn.content[0].m_StoreFeedbackList != null 
		   && m_StoreFeedbackDataReturn.content[0].m_StoreFeedbackList.Count > 0)
		{
			// Only the first feedback entry is tested for its time window; later entries do not
			// affect the answer.
			if(m_StoreFeedbackDataReturn.content[0].m_StoreFeedbackList[0].to_date == 0 ||
			   TTools.IsTimeOK(m_StoreFeedbackDataReturn.content[0].m_StoreFeedbackList[0].from_date, m_StoreFeedbackDataReturn.content[0].m_StoreFeedbackList[0].to_date, TSystem.Instance.m_TimeZone))
			   return true;
		}
		return false;
	}

	public List<TMarqueeDataInfo> GetMarqueeData()
	{
		if(m_MarqueeBOReturn != null && m_MarqueeBOReturn.result == 1
		   && m_MarqueeBOReturn.content[0].m_MarqueeList != null && m_MarqueeBOReturn.content[0].m_MarqueeList.Count > 0)
		{
			List<TMarqueeDataInfo> _List = new List<TMarqueeDataInfo>();
			for(int i = 0; i < m_MarqueeBOReturn.content[0].m_MarqueeList.Count; i ++)
			{
				// Filters by the same to_date-0-or-in-window rule used for cash buffs.
				if(m_MarqueeBOReturn.content[0].m_MarqueeList[i].to_date == 0 ||
				   TTools.IsTimeOK(m_MarqueeBOReturn.content[0].m_MarqueeList[i].from_date, m_MarqueeBOReturn.content[0].m_MarqueeList[i].to_date, TSystem.Instance.m_TimeZone))
				   _List.Add(m_MarqueeBOReturn.content[0].m_MarqueeList[i]);
			}
			// Unlike GetCashBuff, an all-expired list becomes null, so callers need only a null
			// check.
			if(_List.Count > 0)
			{
				return _List;
			}
		}
		return null;
	}
	
	public List<TLeaderboardAndPointInfo> GetTLeaderboardAndPointData()
	{
		if(m_LeaderboardAndPointReturn != null && m_LeaderboardAndPointReturn.result == 1
		   && m_LeaderboardAndPointReturn.content[0].m_InfoList != null 
		   && m_LeaderboardAndPointReturn.content[0].m_InfoList.Count > 0)
		{
			List<TLeaderboardAndPointInfo> _List = new List<TLeaderboardAndPointInfo>();
			for(int i = 0; i < m_LeaderboardAndPointReturn.content[0].m_InfoList.Count; i ++)
			{
				// Same filter and same null-when-empty rule as GetMarqueeData.
				if(m_LeaderboardAndPointReturn.content[0].m_InfoList[i].to_date == 0 ||
				   TTools.IsTimeOK(m_LeaderboardAndPointReturn.content[0].m_InfoList[i].from_date, m_LeaderboardAndPointReturn.content[0].m_InfoList[i].to_date, TSystem.Instance.m_TimeZone))
				   _List.Add(m_LeaderboardAndPointReturn.content[0].m_InfoList[i]);
			}
			if(_List.Count > 0)
			{
				return _List;
			}
		}
		return null;
	}

	public bool IsHaveCashBuff()
	{
		if(m_CashBuffReturn != null && m_CashBuffReturn.m_Result == 1
		   && m_CashBuffReturn.m_Content[0].m_BuffInfoList != null && m_CashBuffReturn.m_Content[0].m_BuffInfoList.Count > 0)
		{
			// Like IsHaveStoreFeedbackData, only the first cash buff entry decides the result.
			if(m_CashBuffReturn.m_Content[0].m_BuffInfoList[0].m_To_date == 0 ||
			   TTools.IsTimeOK(m_CashBuffReturn.m_Content[0].m_BuffInfoList[0].m_From_date, m_CashBuffReturn.m_Content[0].m_BuffInfoList[0].m_To_date, TSystem.Instance.m_TimeZone))
			   return true;
		}
		return false;
	}

	/// <summary>
	/// Has no starting wrapper, so the caller must run it with StartCoroutine; the player id is
	/// posted in the "udid" field.
	/// </summary>
	public IEnumerator GetPlayerStatus(System.Action iCallback, string iGameName, string iPublishCode, string iPlayerID)
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","player_status");
		_Form.AddField("game", iGameName);
		_Form.AddField("publish_code",  iPublishCode);
		_Form.AddField("udid", iPlayerID);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		
		
		// The reply is only logged and not stored; nothing in this class changes state from it.
		if(string.IsNullOrEmpty(_WWW.error))
		{
			string _Result = _WWW.text;
			TDebug.Log(_Result);
		}

		// The callback runs whether or not the request failed, so it signals completion, not
		// success.
		if(iCallback != null)
			iCallback();
		_WWW = null;
	}

	public void CheckIDExist(System.Action<string> iCallback, string iGameName, string iPublishCode, string iUDID)
	{
		StartCoroutine(CheckIDExistE(iCallback, iGameName, iPublishCode, iUDID));
	}

	/// <summary>
	/// Runs the has_id request for the given game, publish code and UDID, then hands the result
	/// string to the callback.
	/// </summary>
	public IEnumerator CheckIDExistE(System.Action<string> iCallback, string iGameName, string iPublishCode, string iUDID)
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","has_id");
		_Form.AddField("game", iGameName);
		_Form.AddField("publish_code",  iPublishCode);
		_Form.AddField("udid", iUDID);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;
		string _Result = string.Empty;

		if(string.IsNullOrEmpty(_WWW.error))
		{
			_Result = _WWW.text;
			// Decoded and deserialized the same way as the login count reply; a reply containing
			// "error" is logged but still passed to the callback.
			string _Content = TBOManager.Instance.Decode(_Result);
			_Result = (string)MiniJSON.Json.Deserialize(_Content);
			if(_Result.Contains("error"))
			{
				TDebug.Log("CheckIDExist error:" + _Result);
			}
		}
		
		

		// On a transport error the callback receives an empty string, which is how callers can
		// tell it apart from a server reply.
		if(iCallback != null)
			iCallback(_Result);
		_WWW = null;
	}

	public void AccuntExchange(System.Action<string, string> iCallback, 
	                           string iTargetGameName, string iTargetPublishCode, 
	                           string iSourceGameName, string iSourcePublishCode, 
	                           string iPlayerID)
	{
		StartCoroutine(AccuntExchangeE(iCallback, iTargetGameName, iTargetPublishCode, iSourceGameName, iSourcePublishCode, iPlayerID));
	}

	/// <summary>
	/// Posts an inherit request naming a target game and a source game, then reports the old and
	/// new player ids.
	/// </summary>
	public IEnumerator AccuntExchangeE(System.Action<string, string> iCallback, 
	                                   string iTargetGameName, string iTargetPublishCode, 
	                                   string iSourceGameName, string iSourcePublishCode, 
	                                   string iPlayerID)
	{
		WWWForm _Form = new WWWForm();
		_Form.AddField("type","inherit");
		_Form.AddField("game", iTargetGameName);
		_Form.AddField("publish_code",  iTargetPublishCode);
		_Form.AddField("inherited_game", iSourceGameName);
		_Form.AddField("inherited_publish_code",  iSourcePublishCode);
		_Form.AddField("id", iPlayerID);
		WWW _WWW = new WWW(m_FinalURL,_Form);
		yield return _WWW;


		string _SourceID = string.Empty;
		string _NewID = string.Empty;
		if(string.IsNullOrEmpty(_WWW.error))
		{
			// Expects the decoded body to be a JSON object; anything else leaves both ids empty.
			string _Content = TBOManager.Instance.Decode(_WWW.text);
			Dictionary<string, object> _Dict = MiniJSON.Json.Deserialize(_Content) as Dictionary<string, object>;
			// Both keys must be present; if either is missing, neither id is filled in.
			if(_Dict != null && _Dict.ContainsKey("inherited_id") && _Dict.ContainsKey("new_id"))
			{
				_SourceID = (string)_Dict["inherited_id"];
				_NewID = (string)_Dict["new_id"];
			}
		}

		// The callback always runs, with two empty strings on any failure, so callers should check
		// for empty ids.
		if(iCallback != null)
			iCallback(_SourceID, _NewID);
		_WWW = null;
	}

	/// <summary>
	/// Returns the input unchanged unless the config reply asks for Base64; for example "aGk="
	/// decodes to the bytes 0x68 0x69, which read as UTF-8 give "hi".
	/// </summary>
	public string Decode(string iString)
	{
		// Before any config reply is stored, replies are treated as plain text.
		if(m_ConfigReturn == null)
			return iString;
		// "none" or an empty setting both mean no encoding; an unknown setting also falls through
		// to the unchanged input in the final branch.
		if(m_ConfigReturn.content[0].m_Encrypt.Equals("none") || string.IsNullOrEmpty(m_ConfigReturn.content[0].m_Encrypt))
			return iString;
		else if(m_ConfigReturn.content[0].m_Encrypt.Equals("Base64"))
		{
			byte[] _Bytes = System.Convert.FromBase64String(iString); 
			return System.Text.Encoding.UTF8.GetString(_Bytes);
		}
		else
		{
			return iString;
		}
	}
}
