/*
 * Fills one credits entry, places it at a given position and returns where the next entry should
 * go.
 */
using UnityEngine;

public class TCreditList : MonoBehaviour {
    // ----- Define -----
    protected const int		FIXED_HEIGHT	                            = 30;
    protected const int     INTERVAL                                    = 50;

    // ----- Variables -----
    public UILabel			m_TitleLabel;
    public UILabel			m_NameLabel;

    protected int			m_LabelHight;

    // ----- Interface -----
    public Vector3 Initial(string iTitle, string iName, Vector3 iPos) {
        m_TitleLabel.text = iTitle;
        m_NameLabel.text = iName.Replace(@"\n", "\n");
        transform.localPosition = iPos;

        m_LabelHight = m_TitleLabel.height + m_NameLabel.height;

        // The next position is below this one by both label heights plus INTERVAL. For example, y
        // -400 with heights 30 and 60 gives -540.
        return transform.localPosition - new Vector3(0, m_LabelHight + INTERVAL, 0);
    }
}
