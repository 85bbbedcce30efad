/*
 * Routes clicks on the top banner buttons. The back button steps the adventure UI one status back,
 * from battle check to friend, friend to stage, and stage to island.
 */
using UnityEngine;

public class TTopBanerButton : MonoBehaviour
{

    public enum BUTTON_TYPE
    {
        BACK,
        SORT,
        MAX,
    }

    public BUTTON_TYPE e_ButtonType;

    void OnClick()
    {
        switch( e_ButtonType )
        {
            case BUTTON_TYPE.BACK:
            {
                // Other statuses are ignored. The sort button case does nothing in this method.
                if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.STAGE)
                {
                    TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.ISLAND);
                }
                else if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.FRIEND)
                {
                    TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.STAGE);
                }
                else if (TAdventureUI.Instance.Status == TAdventureUI.STATUS_TYPE.BATTLECHECK)
                {
                    TAdventureUI.Instance.ChangeStatus(TAdventureUI.STATUS_TYPE.FRIEND);
                }

                break;
            }
            case BUTTON_TYPE.SORT:
            {
                break;
            }
        }
    }
}
