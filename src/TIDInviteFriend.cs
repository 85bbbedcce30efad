/*
 * Checks a typed friend ID and, when it has the right length, sends an invite-by-ID request to the
 * server.
 */
using UnityEngine;
using Fenvelin.Network;
using Fenvelin.Network.T2048;

public class TIDInviteFriend : MonoBehaviour
{
	protected static	TIDInviteFriend		s_Instance = null;
	/// <summary>
	/// Creates an instance on first access when none is set.
	/// </summary>
	public static TIDInviteFriend Instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = new TIDInviteFriend();
				if(s_Instance == null)
					return null;
			}
			
			return s_Instance;
		}
	}
	protected	string		m_ID;
	protected int FRIEND_ID_NUM = 9;
	
	/// <summary>
	/// Returns true only when a request was sent. Empty input and input whose length differs from
	/// FRIEND_ID_NUM (9) both show the same warning and return false; the characters themselves are
	/// not checked.
	/// </summary>
	public bool InviteFriendOver(string iString)
	{
		bool iIsReturnKey = false;
		if(iString.Length == 0)
		{
				TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("INPUT_FRIEND_ID"),
											TLocalizationSystem.Instance.GetText("INPUT_FRIEND_ID_MSG"),
											TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
											TWarningUIButton.BUTTON_TYPE.NONE,
											string.Empty,
											TWarningUIButton.BUTTON_TYPE.CANCEL);	
		}
		else if(iString.Length != FRIEND_ID_NUM)
		{
			TMaskUI.Instance.EnableWarningUI(TLocalizationSystem.Instance.GetText("INPUT_FRIEND_ID"),
											TLocalizationSystem.Instance.GetText("INPUT_FRIEND_ID_MSG"),
											TLocalizationSystem.Instance.GetText("CHECK_BUTTON"),
											TWarningUIButton.BUTTON_TYPE.NONE,
											string.Empty,
											TWarningUIButton.BUTTON_TYPE.CANCEL);
		}
		else
		{
			m_ID = iString;
			TConnectServer.Instance.SendAction(new TCSend_InviteFriendByID(m_ID));
			iIsReturnKey = true;
		}
		return iIsReturnKey;
	}
}
