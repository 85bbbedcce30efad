// Debug switches of the game set on the debug object, and the start-up helpers that make sure the player's lists exist for a test run.
using System.Collections.Generic;
using UnityEngine;

public class TGameDebug : MonoBehaviour
{
    protected static TGameDebug s_Instance;

    /// <summary>
    /// Made on first use, with every switch off, when the scene has no debug object.
    /// </summary>
    public static TGameDebug Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject _Obj = new GameObject("TGameDebug");
                DontDestroyOnLoad(_Obj);
                s_Instance = _Obj.AddComponent<TGameDebug>();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Turns on the battle's debug functions and messages.
    /// </summary>
    public bool m_IsDebug = false;
    /// <summary>
    /// Skips the title and story and goes straight into the game with the test lists.
    /// </summary>
    public bool m_IWantPlayAGame = false;

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
    }

    void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void AddMemberForTest()
    {
        TPlayerData _Data = TPlayer.Instance.PlayerData;
        if (_Data.m_MemberList == null)
        {
            _Data.m_MemberList = new List<TPlayerData.TMember>();
        }
    }

    public void AddFriendListForTest()
    {
        TPlayerData _Data = TPlayer.Instance.PlayerData;
        if (_Data.m_FriendList == null)
        {
            _Data.m_FriendList = new List<TPlayerData.TFriendData>();
        }
    }

    public void AddFriendInviteForTest()
    {
        TPlayerData _Data = TPlayer.Instance.PlayerData;
        if (_Data.m_FriendInviteList == null)
        {
            _Data.m_FriendInviteList = new List<TPlayerData.TFriendData>();
        }
    }

    public void AddRewardForTest()
    {
        TPlayerData _Data = TPlayer.Instance.PlayerData;
        if (_Data.m_MailList == null)
        {
            _Data.m_MailList = new List<TPlayerData.TMailInfo>();
        }
    }
}
