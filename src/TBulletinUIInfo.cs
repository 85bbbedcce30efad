/*
 * Lays out one bulletin list entry: bracketed title, body text, network images, a split line and
 * an optional link collider. Each Initial overload places the entry at a start position and
 * returns m_LastPos, the point just below the entry, so the caller can stack the next entry there.
 * GetImg queues image names, and SetImgInfo starts one SetTexture coroutine at a time. Each placed
 * image moves the split line and m_LastPos down, asks TBulletinUI to refresh, then starts the next
 * download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

public class TBulletinUIInfo : MonoBehaviour
{
	//H:每個UIWidget的高度；I:物件之間的距離
	protected const int FIXED_HEIGHT = 30;
	protected const int INTERVAL = 30;
	//UI欄位
	public UILabel m_Title;
	public UILabel m_Content;
	public UITexture m_Img;
	public UILabel m_Date;
    //prefab物件
	public UISprite m_SpiltLine;
	[HideInInspector]public UISprite m_TextureBG;
	public Collider m_URLCollider;
	//參數
	protected int m_ImgHeight;
	/// <summary>
	/// Image widgets placed so far, from top to bottom; slot 0 is m_Img itself and later slots are
	/// clones of it.
	/// </summary>
	protected List<UITexture> m_List = new List<UITexture>();
	protected int m_LabelHight;
	protected List<string> m_ImgIDList = new List<string>();

	public TBulletinInfo m_BulletinInfo;
	protected Vector3 m_LastPos;

	/// <summary>
	/// Handoff from LoadTexture to SetTexture: LoadTexture stores the downloaded bytes and sets
	/// m_IsResultOK, and SetTexture reads both once the download has finished.
	/// </summary>
	protected byte[] m_ByteAry = null;
	protected int m_Index = 0;
	protected bool m_IsResultOK = false;

	public Vector3 Initial(TBulletinInfo iBulletinInfo, Vector3 iStartPos)
	{
		if(iBulletinInfo == null){
			gameObject.SetActive(false);
			return Vector3.zero;
		}
		m_BulletinInfo = iBulletinInfo;
		m_Date.color = Color.red;
		m_Title.text = "[ " + m_BulletinInfo.title + " ]";
		m_Date.gameObject.SetActive(false);
		m_Content.text = m_BulletinInfo.content;
		transform.localPosition = iStartPos;
		// Images arrive later through coroutines, so the split line below is first placed for a
		// text-only entry and SetTexture moves it down as each image lands.
		if(!string.IsNullOrEmpty(m_BulletinInfo.img)){
			GetImg(m_BulletinInfo.img);
		}
		m_SpiltLine.transform.localPosition = new Vector3(0, m_Content.transform.localPosition.y - m_Content.height - INTERVAL, 0);
		// m_LastPos sits INTERVAL below the split line: with the entry at y=0 and content at y=-40
		// with height 100, the split line goes to y=-170 and m_LastPos to y=-200.
		m_LastPos = iStartPos + m_SpiltLine.transform.localPosition + new Vector3(0, -INTERVAL, 0);
		if(string.IsNullOrEmpty(m_BulletinInfo.link)){
			m_URLCollider.enabled = false;
		}else{
			m_URLCollider.enabled = true;
		}
		return m_LastPos;
	}
    /// <summary>
    /// Store feedback variant: after the content comes one coloured line per feedback item, pairing
    /// its price with its count.
    /// </summary>
    public Vector3 Initial(TStoreFeedbackDataInfo iStoreFeedbackInfo, Vector3 iStartPos)
    {
        if (iStoreFeedbackInfo == null)
        {
            gameObject.SetActive(false);
            return Vector3.zero;
        }
        m_Date.color = Color.red;
        m_Title.text = "[ " + iStoreFeedbackInfo.title + " ]";
        m_Date.gameObject.SetActive(false);
        m_Content.text = iStoreFeedbackInfo.content + "\n";
        for (int i = 0; i < iStoreFeedbackInfo.feedback.Count; i++)
        {
            string str = "\n" + "[00CC99]" + iStoreFeedbackInfo.feedback[i].price.ToString() + TLocalizationSystem.Instance.GetText("PRICE") +" -> "
                        + iStoreFeedbackInfo.feedback[i].count.ToString() + TLocalizationSystem.Instance.GetText("GRAIN_GEM") +"[00CC99]";
            m_Content.text += str;
        }
        // No split line is placed here, so the returned position is the start position itself.
        transform.localPosition = iStartPos;
        m_LastPos = iStartPos;
        return m_LastPos;
    }
	/// <summary>
	/// Welcome entry with no bulletin data: m_Date shows friend points, invite count and mail
	/// count, and the split line is placed under m_Date instead of the content.
	/// </summary>
	public Vector3 Initial(Vector3 iStartPos)
	{
		m_BulletinInfo = null;
		m_Title.text = "[ " + TLocalizationSystem.Instance.GetText("BULLETIN_WELCOME") + " ]";
		m_Date.color = Color.white;
		int _NumOfMail = TPlayer.Instance.PlayerData.m_MailList.Count;
        if (TPlayer.Instance.PlayerData.m_SysMailInfoList != null)
        {
            _NumOfMail = _NumOfMail + TPlayer.Instance.PlayerData.m_SysMailInfoList.Count;
        }
		m_Date.text = "[00CC99]" + TLocalizationSystem.Instance.GetText("BULLETIN_GET_FRIEND_POINT") + "[-]" + TPlayer.Instance.PlayerData.m_FeedbackFriendPoint.ToString() + "\n"
					  + "[00CC99]" + TLocalizationSystem.Instance.GetText("BULLETIN_INVITE_FRIEND") + "[-]" + TPlayer.Instance.PlayerData.m_FriendInviteList.Count.ToString() + "\n"
					  + "[00CC99]" + TLocalizationSystem.Instance.GetText("BULLETIN_MAIL") + "[-]" + _NumOfMail.ToString();
		m_Content.text = string.Empty;
		transform.localPosition = iStartPos;
		m_SpiltLine.transform.localPosition = new Vector3(0, m_Date.transform.localPosition.y - m_Date.height - INTERVAL, 0);
		m_LastPos = iStartPos + m_SpiltLine.transform.localPosition + new Vector3(0, -INTERVAL, 0);
		return m_LastPos;
	}
	
	public void ResetPos()
	{
		m_LabelHight = m_Title.height + m_Content.height + m_SpiltLine.height + m_ImgHeight;
	}
	
	/// <summary>
	/// Moves an already laid-out entry while keeping its height: with the entry at y=0 and
	/// m_LastPos at y=-200, Refresh at y=-500 returns y=-700.
	/// </summary>
	public Vector3 Refresh(Vector3 iStartPos)
	{
		float _HoldOffsetY;
		_HoldOffsetY = m_LastPos.y - transform.localPosition.y;
		transform.localPosition = iStartPos;
		m_LastPos = iStartPos + new Vector3(0, _HoldOffsetY, 0);
		return m_LastPos;
	}

	protected void GetImg(string iFilePath)
	{
		m_Index = 0;
		m_ImgIDList.Clear();
		string[] _SplitAry = iFilePath.Split('/');
		foreach(string _Type in _SplitAry)
		{
			if(string.IsNullOrEmpty(_Type)){
				continue;
			}
			m_ImgIDList.Add(_Type);
		}
		SetImgInfo();
	}
	
	/// <summary>
	/// Drops the previous bytes and result flag before the next download, so an earlier success is
	/// never reused; once every queued name has been started it just returns.
	/// </summary>
	protected void SetImgInfo()
	{
		if(m_ByteAry != null){
			Array.Clear(m_ByteAry, 0, m_ByteAry.Length);
			m_ByteAry = null;
		}
		m_IsResultOK = false;
		if(m_Index > m_ImgIDList.Count - 1){
			return;
		}
		StartCoroutine(SetTexture(m_ImgIDList[m_Index]));
		m_Index ++;
	}

    IEnumerator SetTexture(string iFileName)
	{
		yield return StartCoroutine(LoadTexture(iFileName));
		// A failed download leaves m_IsResultOK false, so nothing is placed and SetImgInfo is not
		// called again, and the remaining names are not fetched.
		if(m_IsResultOK && m_ByteAry != null)
		{
			// _LastY is the bottom of the image placed in this call; an extra image is placed under
			// the previous one.
			float _LastY = 0;
			Texture2D _Texture2D = new Texture2D(1, 1);
			_Texture2D.LoadImage(m_ByteAry);
			if(m_List.Count == 0)
			{
				m_Img.gameObject.SetActive(true);
				m_Img.mainTexture = _Texture2D;
				// The first image takes the spot INTERVAL below the content where the split line
				// was; later images go INTERVAL below the bottom of the last image in m_List.
				m_Img.transform.localPosition = new Vector3(0, m_Content.transform.localPosition.y - m_Content.height - INTERVAL, 0);
				_LastY = m_Img.transform.localPosition.y - m_Img.height;
				m_TextureBG.width = m_Img.width;
				m_TextureBG.height = m_Img.height;
				m_List.Add(m_Img);
			}else{
				GameObject _New = (GameObject)Instantiate(m_Img.gameObject);
				TCoreTools.AddChild(m_Img.transform.parent, _New.transform);
				UITexture _Texture = _New.GetComponent<UITexture>();
				_Texture.mainTexture = _Texture2D;
				m_TextureBG.width = _Texture.width;
				m_TextureBG.height = _Texture.height;
				_LastY = m_List[m_List.Count - 1].transform.localPosition.y - m_List[m_List.Count - 1].height;
				_New.transform.localPosition = new Vector3(0, _LastY - INTERVAL, 0);
				_LastY = _New.transform.localPosition.y - _Texture.height;
				m_List.Add(_Texture);
			}
			if(m_List.Count == 0 || m_List == null)
			{
				m_Img.gameObject.SetActive(false);
			}else{
				m_SpiltLine.transform.localPosition = new Vector3(0, _LastY - INTERVAL, 0);
				m_LastPos = transform.localPosition + m_SpiltLine.transform.localPosition + new Vector3(0, -INTERVAL, 0);
				TBulletinUI.Instance.Refresh();
			}
			// Chaining only after placement makes images download one at a time, in path order.
			SetImgInfo();
		}
	}
	
	IEnumerator LoadTexture(string iFileName)
	{
		string _URL = TBOManager.Instance.m_Img_URL;
		_URL = _URL + iFileName;
		WWW _WWW = new WWW(_URL);
		yield return _WWW;
		if(string.IsNullOrEmpty(_WWW.error))
		{
			m_ByteAry = _WWW.bytes;
			m_IsResultOK = true;
		}
	}
	
	public void StopLoadTexture()
	{
		StopCoroutine("LoadTexture");
		StopCoroutine("SetTexture");
	}
	
	/// <summary>
	/// m_Img is the prefab's own widget and is reused, so it is only emptied and hidden; the clones
	/// in later slots are destroyed.
	/// </summary>
	public void Clear()
	{
		if(m_List != null)
		{
			for(int i=0; i<m_List.Count; i++)
			{
				if(i == 0){
					m_Img.mainTexture = null;
					m_Img.gameObject.SetActive(false);
				}else{
					Destroy(m_List[i].gameObject);
				}
			}
			m_List.Clear();
		}
	}
	
	public void OnURL()
	{
		if(string.IsNullOrEmpty(m_BulletinInfo.link)){
			return;
		}
		Application.OpenURL(m_BulletinInfo.link);
	}
	
	void OnDestroy()
	{
		StopLoadTexture();
	}
}
