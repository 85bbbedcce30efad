/*
 * Turns touch events on a tutorial collider into tutorial actions. An INPUT_1 object advances
 * TTutorial3 on click. An INPUT_2 object measures a press-release swipe and, at TUTORIAL_10,
 * orders a rightward move, switches the battle to SLIDER and advances.
 */
using UnityEngine;
using System;

public class TTutorial3Input : MonoBehaviour
{
	public enum TUTORIAL_INPUT
	{
		NONE = 0,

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

		MAX,
	}

	public TUTORIAL_INPUT 	e_InputType;
	protected Vector2		m_Offset;
	protected Vector3		m_TouchPosition;

	/// <summary>
	/// Set in Awake from the screen width. For example, on a 1280 px wide screen the threshold is
	/// 153.6 px.
	/// </summary>
	protected float m_ShortestDistanceSwiped;		// 手指最短劃動距離

	private const float SHORTEST_DISTANCE_RATIO = 0.12f;		// 手指劃動最短距離 = 螢幕寬度 x 0.12

	private void Awake()
	{
		m_ShortestDistanceSwiped = Screen.width * SHORTEST_DISTANCE_RATIO;
	}

	private void OnPress( bool iIsPress )
	{
		if ( TUTORIAL_INPUT.INPUT_2 == e_InputType )
		{
			if ( true == iIsPress )
			{
				m_TouchPosition = Input.mousePosition;
			}
			else
			{
				// Press position minus release position, so a finger moving right gives a negative
				// x.
				Vector3 TempPosition = m_TouchPosition - Input.mousePosition;

				// A movement under the threshold on both axes counts as a tap and is ignored.
				if ( TempPosition.x < m_ShortestDistanceSwiped && TempPosition.x > -m_ShortestDistanceSwiped
					&& TempPosition.y < m_ShortestDistanceSwiped && TempPosition.y > -m_ShortestDistanceSwiped )
				{
					return;
				}

				TempPosition.Normalize();

				// A dot product below -0.707 means the finger moved within 45 degrees of straight
				// right. For example, a 200 px rightward move gives (-200, 0), which normalizes to
				// (-1, 0) with a dot of -1.
				float Result = Vector2.Dot( (Vector2)TempPosition , Vector2.right );

				if ( TTutorial3.STEP_TYPE.TUTORIAL_10 == TTutorial3.Instance.e_Step 
					&& Result < -0.707f )
				{
					T2048.Instance.SetOrderType( T2048.ORDER_TYPE.RIGHT );
					T2048.Instance.e_InputDir				= T2048.INPUTDIR_TYPE.RIGHT;
					TBattle.Instance.BattleController.ChangeState( TBattle.BATTLE_STATE.SLIDER.ToString() );
					TTutorial3.Instance.Next();
				}
			}
		}
	}
	
	private void OnClick()
	{
		if ( TUTORIAL_INPUT.INPUT_1 == e_InputType )
		{
			TTutorial3.Instance.Next();
		}
		
	}
}
