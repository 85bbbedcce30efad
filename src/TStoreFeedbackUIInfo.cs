/*
 * Fills one feedback row. Given null, it hides the row; otherwise it shows the price with a
 * localized suffix, the count after "X ", and a check or empty-circle sprite for the claimed
 * state.
 */
using UnityEngine;

public class TStoreFeedbackUIInfo : MonoBehaviour {

    [SerializeField]
    public UILabel m_Price;
    [SerializeField]
    public UILabel m_FeedbackStone;
    [SerializeField]
    public UISprite m_CheckSprite;
    protected int m_ImgHeight;
    protected Vector3 m_LastPos;
    protected const int FIXED_HEIGHT = 30;
    protected const int INTERVAL = 30;

    public void Initial(TFeedback iFeedbackInfo, bool iIsGetFeedback)
    {
        if (iFeedbackInfo == null)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            m_Price.text = iFeedbackInfo.price.ToString() + TLocalizationSystem.Instance.GetText("PRICE");
            m_FeedbackStone.text = "X " + iFeedbackInfo.count.ToString();
            // A true flag shows the check sprite; false shows the empty circle frame.
            if (iIsGetFeedback)
            {
                m_CheckSprite.spriteName = "Common_Button_ok";
            }
            else
            {
                m_CheckSprite.spriteName = "Common_CircleFrame4";
            }
        }
    }
}
