/*
 * A singleton confirmation dialog for the first gacha pull. EnableUI shows it with a title, a
 * message, a button type, an optional role ID and a callback. OnConfirm shows the synchronize
 * mask, sends a TCSend_FirstGacha built with true and no ID for the cancel type, or with false and
 * the stored role ID for the OK type. It then plays a sound, hides the dialog and runs the
 * callback once. The static s_IsCanInput blocks repeated confirms; EnableUI and TGachaEffect2 set
 * it true again.
 */
using System;
using Fenvelin.Network.T2048;
using UnityEngine;

public class TFirstGachaCheckUI : MonoBehaviour
{
	public static TFirstGachaCheckUI Instance
	{
		get
		{
			return TFirstGachaCheckUI.s_Instance;
		}
	}

	private void Awake()
	{
		// Only the first instance keeps the static slot; a later duplicate destroys its whole
		// GameObject.
		if (TFirstGachaCheckUI.s_Instance == null)
		{
			TFirstGachaCheckUI.s_Instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		// Starts hidden; Awake has already registered the instance, so Instance works while the
		// dialog is inactive.
		base.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		this.m_IsEnable = true;
	}

	private void OnDisable()
	{
		this.m_IsEnable = false;
	}

	public void EnableUI(string iTitle, string iInfo, TFirstGachaCheckUI.BUTTON_TYPE ieType, Action iCallback, string iRoleID = "")
	{
		base.gameObject.SetActive(true);
		this.e_Type = ieType;
		this.m_Title.text = iTitle;
		this.m_Info.text = iInfo;
		// An empty role ID keeps the previous one, so the OK request sends whatever ID an earlier
		// call stored.
		if (!string.IsNullOrEmpty(iRoleID))
		{
			this.m_RoleID = iRoleID;
		}
		if (iCallback != null)
		{
			// A new callback replaces the stored one, so a dialog reopened before confirming
			// runs its callback only once.
			this.m_Callback = iCallback;
		}
		TFirstGachaCheckUI.s_IsCanInput = true;
	}

	public void DisableUI()
	{
		base.gameObject.SetActive(false);
	}

	public void OnConfirm()
	{
		if (!TFirstGachaCheckUI.s_IsCanInput)
		{
			return;
		}
		// Cleared before sending so a second tap while the request is pending is ignored.
		TFirstGachaCheckUI.s_IsCanInput = false;
		if (this.e_Type == TFirstGachaCheckUI.BUTTON_TYPE.FIRST_GACHA_CANCEL)
		{
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);
			// Cleared before each send of the first-gacha request.
			TSSend_FirstGacha.s_IsRecevieData = false;
			TConnectServer.Instance.SendAction(new TCSend_FirstGacha(true, null));
		}
		else if (this.e_Type == TFirstGachaCheckUI.BUTTON_TYPE.FIRST_GACHA_OK)
		{
			TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.SYNCHRONIZE_UI, null);
			TSSend_FirstGacha.s_IsRecevieData = false;
			TConnectServer.Instance.SendAction(new TCSend_FirstGacha(false, this.m_RoleID));
		}
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
		this.ConfirmFinish();
	}

	public void ConfirmFinish()
	{
		this.DisableUI();
		if (this.m_Callback != null)
		{
			this.m_Callback();
			this.m_Callback = null;
		}
	}

	public void OnCancel()
	{
		// Cancel leaves s_IsCanInput as it is and never runs or clears the stored callback.
		if (!TFirstGachaCheckUI.s_IsCanInput)
		{
			return;
		}
		this.DisableUI();
		TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01004.ToString(), 1);
	}

	public static bool s_IsCanInput = true;

	protected static TFirstGachaCheckUI s_Instance;

	public UILabel m_Title;

	public UILabel m_Info;

	protected string m_RoleID;

	public bool m_IsEnable;

	protected TFirstGachaCheckUI.BUTTON_TYPE e_Type;

	protected event Action m_Callback;

	public enum BUTTON_TYPE
	{
		FIRST_GACHA_CANCEL,
		FIRST_GACHA_OK,
		MAX
	}
}
