/*
 * Shows one assist's progress as a number, as a row of point sprites switched on one by one, and
 * as a percentage bonus. TBattleAssistButton calls Initial when it activates this widget, SetPoint
 * every frame while an assist is active, and SetPlus when the assist ends.
 */
using UnityEngine;

public class TBattleAssistPoint : MonoBehaviour {

    /// <summary>點數文字</summary>
    public UILabel m_Point;
    
    /// <summary>指示點的圖片集合</summary>
    public GameObject[] m_PointSprite;
    
    /// <summary>附加值文字</summary>
    public UILabel m_PlusValue;

    void Awake() {
        Initial();
    }

    /// <summary>初始化</summary>
    public void Initial() {

        // 沒有點數
        for (int i = 0; i < m_PointSprite.Length; ++i) {
            m_PointSprite[i].SetActive(false);
        }

        m_Point.text = "0";
        m_PlusValue.text = "+0.0%";
    }

    /// <summary>設定點數</summary>
    public void SetPoint(int iPoint) {
        m_Point.text = iPoint.ToString();

        // Sprites are only switched on, so a lower count leaves earlier ones lit until Initial is
        // called; iPoint must not exceed m_PointSprite.Length.
        for (int i = 0; i < iPoint; ++i) {
            m_PointSprite[i].SetActive(true);
        }
    }

    /// <summary>設定附加值</summary>
    public void SetPlus(float iPlus) {
        // The float is printed as is; 10 gives "+10%" and 7.5 gives "+7.5%".
        m_PlusValue.text = "+" + iPlus.ToString() + "%";
    }
}
