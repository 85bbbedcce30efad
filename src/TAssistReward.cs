/*
 * Previews the reward for the next assist, chosen by the given count modulo 10. Remainders 0 to 8
 * show a character head with a count of 1, 2 or 3, and remainder 9 shows the item picture instead.
 * Start switches the portrait atlas once. Initial picks the data ID and count, then looks up the
 * role data and hides the head if the lookup fails, and finally sizes the count background.
 */
using UnityEngine;

public class TAssistReward : MonoBehaviour
{

    public UILabel m_Count;
    public UISprite m_HeadFrame;
    public UISprite m_HeadPic;
    public UISprite m_ItemPic;
    public UISprite m_CountBG;
    public GameObject m_HeadRoot;

    void Start()
    {
		// The portrait atlas is always the one returned for the value 3, whatever the rarity of
		// the role being shown.
		UIAtlas HeadAtlas = TGameInitial.GetHeadAtlas(3);
		if (HeadAtlas != null)
		{
			m_HeadPic.atlas = HeadAtlas;
		}
    }

    void Update()
    {

    }

    public void Initial(int iCount)
    {
        // Default count is 1. Only remainders 2 and 4 raise it, to 2 and 3.
        int count = 1;
        string tDataID = string.Empty;
        // Example: a count of 12 gives remainder 2, so the head with count 2 is shown, and 19
        // gives remainder 9, so the item picture is shown. A negative count gives a negative
        // remainder in C#, which matches no branch, leaving both visibility states unchanged.
        int tModValue = iCount % 10;
        if (tModValue == 0)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M04030155";
        }
        else if (tModValue == 1)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M01030131";
        }
        else if (tModValue == 2)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            count = 2;
            tDataID = "M04030155";
        }
        else if (tModValue == 3)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M05040159";
        }
        else if (tModValue == 4)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            count = 3;
            tDataID = "M04030155";
        }
        else if (tModValue == 5)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M02040135";
        }
        else if (tModValue == 6)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M04040156";
        }
        else if (tModValue == 7)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M05050160";
        }
        else if (tModValue == 8)
        {
            m_ItemPic.gameObject.SetActive(false);
            m_HeadRoot.gameObject.SetActive(true);
            tDataID = "M04050157";
        }
        else if (tModValue == 9)
        {
            // This is the only branch that leaves tDataID empty and shows the item picture instead
            // of the head.
            m_ItemPic.gameObject.SetActive(true);
            m_HeadRoot.gameObject.SetActive(false);
        }

        m_Count.text = count.ToString();
        
        // activeSelf reflects the branch taken above, so the role lookup is skipped for remainder
        // 9.
        if( m_HeadRoot.activeSelf )
        {
            // An ID with no role data hides the whole head root, while the count label still
            // shows.
            TRoleDataCenter.TRoleData tData = TRoleDataCenter.Instance.GetData(tDataID);
            if (tData == null)
            {
                m_HeadRoot.SetActive(false);
            }
            else
            {
                m_HeadPic.spriteName = tData.DataID;
                m_HeadFrame.spriteName = TTools.AttributeToFrameSpriteName(tData.Property1);
            }
        }

        // Three or more characters widen the background to the label width plus 10. The count here
        // is always 1 to 3, so the fixed width of 40 applies.
        if (m_Count.text.Length > 2)
        {
            m_CountBG.width = m_Count.width + 10;
        }
        else
        {
            m_CountBG.width = 40;
        }
    }
}
