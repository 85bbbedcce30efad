/*
 * Handles a button click: it either opens the account-transfer mask in password mode or returns to
 * the title module. The return path locks the button, so later clicks do nothing.
 */
using UnityEngine;

public class TAccountTransferInfo : MonoBehaviour
{
    public enum STATUS_TYPE
    {
        ACCONUT_TRANSFER,
        BACK_HOME,
        MAX
    }

    ////  Reference parameters

    public STATUS_TYPE e_Type;

    protected bool m_IsLock;

    public void OnClick()
    {
        if (m_IsLock == true)
        {
            return;
        }

        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01002.ToString(), 1);
        switch (e_Type)
        {
            case STATUS_TYPE.ACCONUT_TRANSFER:
                {
                    // Passes the input board's mode as the mask argument, so the board opens in
                    // password-setting mode.
                    TMaskUI.Instance.EnableMaskUI(TMaskUI.MASK_TYPE.ACCOUNT_TRANSFER, TAccountTansferInputUI.STATUS_TYPE.PASSWORD);
                    break;
                }
            case STATUS_TYPE.BACK_HOME:
                {
                    // Locked before requesting the module change, so the change is requested once.
                    m_IsLock = true;
                    TGameManager.Instance.InitialType = TGlobalEnum.GAME_INITIAL_TYPE.GAME_TITLE;
                    TModuleSystem.Instance.ReadyChangeModule(TGlobalEnum.MODULE_TYPE.TITLE, 2.0f, null);
                    break;
                }
        }
       
    }
}
