/*
 * Routes a click on a village function icon, chosen by its FUNCTION_TYPE, after playing a fixed
 * click sound. Gacha, store and event go to main-menu destinations, while picture and social
 * switch the village status.
 */
using UnityEngine;

public class TVillageFunction : MonoBehaviour
{
    public enum FUNCTION_TYPE
    {
        GACHA = 0, 
        PICTURE, 
        SOCIAL, 
        STORE,
        GUILD,
        EVENT,
        BATTLE,
        MAX
    }

    public FUNCTION_TYPE e_Function;
    
    private void OnClick()
    {
        // The sound plays for every type, including BATTLE and MAX, which have no branch below.
        TAudioManager.Instance.PlaySound(TGlobalEnum.SE_TYPE.SE01003.ToString(), 1);
        if (e_Function == FUNCTION_TYPE.GACHA)
        {
            TMainMenuUI.Instance.DirectToGacha();
        }
        else if (e_Function == FUNCTION_TYPE.PICTURE)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.PICTURE_CENTER);
        }
        else if (e_Function == FUNCTION_TYPE.SOCIAL)
        {
            TVillage.Instance.ChangeStatus(TVillage.STATUS_TYPE.SOCIAL_CENTER);
        }
        else if (e_Function == FUNCTION_TYPE.STORE)
        {
            TMainMenuUI.Instance.DirectToStore();
        }
        else if (e_Function == FUNCTION_TYPE.GUILD)
        {
            //跳轉公會
        }
        else if (e_Function == FUNCTION_TYPE.EVENT)
        {
            TMainMenuUI.Instance.DirectToEvent();
        }
    }
}
