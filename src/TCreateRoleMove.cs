/*
 * Animates one role portrait among three slots (center, right, left) on the role creation screen.
 * Move picks its tweens from the pair of current and target slots. Leaving the center greys the
 * picture, shrinks it to 0.7 and sends it behind, while arriving at the center restores white,
 * full scale and the front depth. A swap between the two sides only moves the portrait. The new
 * slot is stored at once, before the tweens end, so later reads by the caller already see it.
 */
using UnityEngine;


using Holoville.HOTween;

public class TCreateRoleMove : MonoBehaviour {

	public enum ROLE_POSITION_TYPE {
		CENTER,
		RIGHT,
		LEFT,
		MAX
	}

	/// <summary>
	/// The center picture is drawn at depth 10 and the side pictures at 9, so the center one
	/// overlaps them.
	/// </summary>
	protected const int BACK_LAYER = 9;
	protected const int FRONT_LAYER = 10;
	protected const float BLENDING_TIME = 0.5f;

	public TCreateRoleUI.ROLE_TYPE	e_RoleType;
	public ROLE_POSITION_TYPE				e_PositionType;
	public UITexture				m_Picture;
	
	/// <summary>
	/// Side slots show the portrait at 70% of full size.
	/// </summary>
	protected Vector3				SCALE_SIZE = Vector3.one * 0.7f;

	public void Move( Vector3 iPosition, ROLE_POSITION_TYPE iePosition ) {
		if ( e_PositionType == ROLE_POSITION_TYPE.CENTER && iePosition == ROLE_POSITION_TYPE.RIGHT ) {
			gameObject.transform.LocalPositionTo( iPosition, 
												  BLENDING_TIME,
												  EaseType.EaseOutSine, 
												  0.0f, 
												  1, 
												  true, 
												  null, 
												  null );

			m_Picture.ColorTo( Color.gray,
							   BLENDING_TIME,
							   EaseType.Linear, 
							   0.0f, 
							   1, 
							   true, 
							   null, 
							   null );

			gameObject.transform.LocalScaleTo( SCALE_SIZE,
											   BLENDING_TIME,
											   EaseType.EaseOutSine, 
											   0.0f, 
											   1, 
											   true, 
											   null, 
											   null );

			m_Picture.depth = BACK_LAYER;
		}
		else if ( e_PositionType == ROLE_POSITION_TYPE.CENTER && iePosition == ROLE_POSITION_TYPE.LEFT ) {					
			gameObject.transform.LocalPositionTo( iPosition, 
												  BLENDING_TIME,
												  EaseType.EaseOutSine, 
												  0.0f, 
												  1, 
												  true, 
												  null, 
												  null );
			
			m_Picture.ColorTo( Color.gray,
							   BLENDING_TIME,
							   EaseType.Linear, 
							   0.0f, 
							   1, 
							   true, 
							   null, 
							   null );
			
			gameObject.transform.LocalScaleTo( SCALE_SIZE,
											   BLENDING_TIME,
											   EaseType.EaseOutSine, 
											   0.0f, 
											   1, 
											   true, 
											   null, 
											   null );
			
			m_Picture.depth = BACK_LAYER;
		}
		else if ( e_PositionType == ROLE_POSITION_TYPE.LEFT && iePosition == ROLE_POSITION_TYPE.RIGHT || 
				  e_PositionType == ROLE_POSITION_TYPE.RIGHT && iePosition == ROLE_POSITION_TYPE.LEFT  ) {
			gameObject.transform.LocalPositionTo( iPosition, 
												  BLENDING_TIME,
												  EaseType.EaseOutSine, 
												  0.0f, 
												  1, 
												  true, 
												  null, 
												  null );
		}
		else if ( e_PositionType == ROLE_POSITION_TYPE.LEFT && iePosition == ROLE_POSITION_TYPE.CENTER || 
				  e_PositionType == ROLE_POSITION_TYPE.RIGHT && iePosition == ROLE_POSITION_TYPE.CENTER  ) {
			// Only the move into the center has a completion callback. Input is blocked here, and
			// Finish reopens it after the 0.5 s position tween, so each rotation blocks input
			// while the new center role arrives.
			gameObject.transform.LocalPositionTo( iPosition, 
												  BLENDING_TIME,
												  EaseType.EaseOutSine, 
												  0.0f, 
												  1, 
												  true, 
												  Finish, 
												  null );

			m_Picture.ColorTo( Color.white,
							   BLENDING_TIME,
							   EaseType.Linear, 
							   0.0f, 
							   1, 
							   true, 
							   null, 
							   null );
			
			gameObject.transform.LocalScaleTo( Vector3.one,
											   BLENDING_TIME,
											   EaseType.EaseInOutBack, 
											   0.0f, 
											   1, 
											   true, 
											   null, 
											   null );
			
			m_Picture.depth = FRONT_LAYER;
			
			TCreateRoleUI.s_IsCanInput = false;
		}
		
		// Requests for the same slot, and pairs involving MAX, run no tween but still store the
		// target.
		e_PositionType = iePosition;
	}

	protected void Finish() {
		TCreateRoleUI.s_IsCanInput = true;
	}
}
