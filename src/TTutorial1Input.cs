/*
 * Turns taps and swipes on tutorial colliders into tutorial progress. A component set to INPUT_1
 * advances on any click. An INPUT_2 component measures the drag between press and release. On the
 * steps that expect a swipe, it pushes the matching move into the T2048 board and the battle state
 * before advancing. Other INPUT values do nothing here.
 */
using UnityEngine;


public class TTutorial1Input : MonoBehaviour
{

    private const float SHORTEST_DISTANCE_RATIO = 0.12f;

    public enum TUTORIAL_INPUT
    {
        NONE,
        INPUT_1,
        INPUT_2,
        INPUT_3,
        INPUT_4,
        INPUT_5,
        INPUT_6,
        INPUT_7,
        INPUT_8,
        INPUT_9,
        INPUT_10,
        INPUT_11,
        INPUT_12,
        INPUT_13,
        INPUT_14,
        INPUT_15,
        MAX
    }

    public TUTORIAL_INPUT e_InputType;


    protected Vector2 m_Offset;
    protected Vector3 m_TouchPosition;
    protected float m_ShortestDistanceSwiped;


    void Awake()
    {
        // The swipe threshold scales with screen width; at 1080 pixels it is 129.6 pixels.
        m_ShortestDistanceSwiped = Screen.width * SHORTEST_DISTANCE_RATIO;
    }


    /// <summary>
    /// Receives press and release from the UI event system; the press position is stored and
    /// compared on release.
    /// </summary>
    private void OnPress(bool iIsPress)
    {
        if (e_InputType == TUTORIAL_INPUT.INPUT_2)
        {
            if (iIsPress == true)
            {
                m_TouchPosition = Input.mousePosition;
            }
            else
            {
                // Press minus release points opposite the finger's movement, which is why a
                // rightward swipe shows up as a negative x.
                Vector3 CalculateDistance = m_TouchPosition - Input.mousePosition;
                // A drag shorter than the threshold on both axes is treated as a tap and ignored.
                if (CalculateDistance.x < m_ShortestDistanceSwiped
                    && CalculateDistance.x > -m_ShortestDistanceSwiped
                    && CalculateDistance.y < m_ShortestDistanceSwiped
                    && CalculateDistance.y > -m_ShortestDistanceSwiped)
                {
                    return;
                }

                // After normalising, each dot product is the cosine to that axis; 0.707 is about
                // cos 45 degrees, so the swipe must lie within 45 degrees of the expected
                // direction.
                CalculateDistance.Normalize();
                float UnitVectorRight = Vector2.Dot(CalculateDistance, Vector2.right);
                float UnitVectorUp = Vector2.Dot(CalculateDistance, Vector2.up);

                if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_5
                    || TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_19)
                {
                    // Example: dragging from (100, 500) to (400, 520) gives (-300, -20), with
                    // normalised x about -0.998, so the move counts as right.
                    if (UnitVectorRight < -0.707f)
                    {
                        T2048.Instance.SetOrderType(T2048.ORDER_TYPE.RIGHT);
                        T2048.Instance.e_InputDir = T2048.INPUTDIR_TYPE.RIGHT;

                        // The board order and battle state are set before Next advances the step.
                        TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.SLIDER.ToString());
                        TTutorial1.Instance.Next(null);
                    }
                }
                else if (TTutorial1.Instance.e_Step == TTutorial1.STEP_TYPE.TUTORIAL_12)
                {
                    // A positive up component means the press was above the release, so the finger
                    // moved down.
                    if (UnitVectorUp > 0.707f)
                    {
                        T2048.Instance.SetOrderType(T2048.ORDER_TYPE.BOTTOM);
                        T2048.Instance.e_InputDir = T2048.INPUTDIR_TYPE.DOWN;

                        TBattle.Instance.BattleController.ChangeState(TBattle.BATTLE_STATE.SLIDER.ToString());
                        TTutorial1.Instance.Next(null);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Called by the UI event system on a click; only an INPUT_1 collider advances here.
    /// </summary>
    private void OnClick()
    {
        if (e_InputType == TUTORIAL_INPUT.INPUT_1)
        {
            TTutorial1.Instance.Next(null);
        }
    }
}
