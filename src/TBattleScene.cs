/*
 * Moves the battle camera forward between waves and keeps a few stage pieces placed ahead of it so
 * the track appears endless. In straight mode, Move tweens the camera one stage length and
 * MoveFinish leapfrogs the rearmost stage to the front. In curve mode, Move starts a chain: a
 * straight tween, then MoveForCurveStepOne with another straight tween, then MoveForCurveStepTwo,
 * which arms a turn that Update advances frame by frame, then MoveForCurveStepThree and finally
 * MoveFinish. Along the way, hallway and curve blocks are placed from the current heading and a
 * randomly drawn next direction. IsMoveFinish stays false from Move until MoveFinish runs.
 */
using UnityEngine;
using Holoville.HOTween;

[ExecuteInEditMode()]
public class TBattleScene : MonoBehaviour
{
	public enum SCENE_TYPE
	{
		OUTDOOR_STRAIGHT,
		INDOOR_CURVE,
	}

	// 直走的: 前進方向一直往後要移動
	// 左右玄的: 一開始移動覺得左或右
	public enum CURVE_DIR
	{
		RIGHT,
		LEFT
	}

	// 角色場景是三個hallway
	// 左右玄是兩個hallway 兩個curve
	public enum INDOOR_TYPE
	{
		/// <summary>
		/// These values 0 to 4 also serve as indices into m_StageGroup, and the code uses 0, 1 and
		/// 4 directly. Curve mode therefore needs at least five stage entries in this order.
		/// </summary>
		HALLWAY_1,
		HALLWAY_2,
		CURVE_1,
		CURVE_2,
		DEADEND,
	}

	[System.Serializable]
	public class RotateObject
	{
		public Transform m_Obj;
		public float m_Speed;
	}
	
	public bool m_IsFog;
	public Color m_FogColor;
	public float m_StageSize = 50f;
	public FogMode m_FogMode = FogMode.Exponential;
	public float m_FogDensity;
	public float m_FogStartDistance;
	public float m_FogEndDistance;

	public GameObject m_FollowCameraObj;
	public GameObject[] m_StageGroup;

	// 移動有關
	public Camera m_Camera;
	public float m_CameraFOV = 45f;
	public float m_CameraHeight = 1.75f;
	public float m_CameraPitch = 7.5f;
	public float m_StraightPartOfCurve;
	public float m_TurnStraightDuration;
	public float m_TurnCurveDuration;

	public RotateObject[] m_RotateObjects;
	public SCENE_TYPE m_SceneType;
	
	protected bool m_IsMoveFinish;
	protected Vector3 m_FollowSourcePosition; 	//遊戲內夾在camera跟著camera的東西跟camera的位置差是多少
	protected int m_CurrentIndex;
	protected Vector3 m_OffsetPosition;
	protected Vector3 m_CurHeading;
	protected CURVE_DIR m_CurveDir;
	protected CURVE_DIR m_NextCurveDir;
	protected INDOOR_TYPE m_NearCurveBlockIdx;
	protected INDOOR_TYPE m_FarCurveBlockIdx;
	protected Vector3 m_HallwayOffset;
	protected Quaternion m_HallwayRot;
	
	// 曲線轉移狀態: 直走前中後一、左右轉移、直走前中後二
	protected bool m_IsTurning;
	protected float m_ElapsedTime;
	protected float m_AngleLeft;
	protected float m_TurnAngle;
	protected Vector3 m_TurnOrigin;

	private void Awake()
	{
		m_OffsetPosition = new Vector3 (0, 0, m_StageSize);
		m_CurveDir = CURVE_DIR.LEFT;
		m_CurHeading = Vector3.forward;
		m_IsTurning = false;
		m_NearCurveBlockIdx = INDOOR_TYPE.CURVE_1;
		m_FarCurveBlockIdx = INDOOR_TYPE.CURVE_2;
		m_IsMoveFinish = true;
	}

	private void Update()
	{	
		// 遊戲內若有movieTexture要跟著相機所以所有東西都要實相機跟著動
		if (null != m_Camera && null != m_FollowCameraObj)
		{
			// Until Initial captures the offset, m_FollowSourcePosition is zero and the follow
			// object sits exactly on the camera.
			m_FollowCameraObj.transform.localPosition = m_Camera.transform.localPosition + m_FollowSourcePosition;
		}

		if (null != m_RotateObjects)
		{
			foreach (RotateObject iRotObj in m_RotateObjects)
			{
				if (null == iRotObj.m_Obj)
					continue;

				// Spins each object about its own y axis at m_Speed degrees per second, skipping
				// entries that have no transform.
				iRotObj.m_Obj.Rotate (0f, iRotObj.m_Speed * Time.deltaTime, 0f);			
			}
		}
		
		if (true == m_IsTurning)
		{
			m_ElapsedTime += Time.deltaTime;
			// Example with m_TurnCurveDuration 1 and m_TurnAngle 90: two 0.4 s frames rotate 36
			// degrees each and leave 18. The third frame reaches 1.2 s and falls to the else
			// branch, which applies the remaining 18, so the total is exactly 90 despite uneven
			// frame times.
			if (m_ElapsedTime < m_TurnCurveDuration)
			{
				float iCurTurnAngle = Time.deltaTime / m_TurnCurveDuration * m_TurnAngle;
				m_AngleLeft -= iCurTurnAngle;
				m_Camera.transform.RotateAround(m_TurnOrigin, Vector3.up, iCurTurnAngle);
			}
			else
			{
				m_Camera.transform.RotateAround(m_TurnOrigin, Vector3.up, m_AngleLeft);
				m_IsTurning = false;
				MoveForCurveStepThree();
			}
		}
	}

	public bool IsMoveFinish
	{
		get { return m_IsMoveFinish; }
	}

	public void Initial()
	{
		if (null != m_FollowCameraObj)
		{
			// m_Camera must be assigned whenever m_FollowCameraObj is, because the offset is read
			// from both transforms.
			m_FollowSourcePosition = m_FollowCameraObj.transform.localPosition - m_Camera.transform.localPosition;
		}

		InitialFog();
		InitialCamera();

		m_CurrentIndex = 0;
		if (SCENE_TYPE.INDOOR_CURVE == m_SceneType)
		{
			// m_CurHeading is not reset here, so it is forward only if no curve move has run since
			// Awake.
			m_CurveDir = DetermineCurveDir();

			// 因為逆時針90度一開始轉過一個CurveBlock就要接45度的hallway沒辦法彈性化 先用規定的 不然會先動一下
			// 若真的要彈性化就一開始也弄兩個hallway, 其中一個主動轉移到55度的這時再被隱藏


			m_StageGroup[0].transform.localPosition = Vector3.zero;
			Quaternion iCurveBlockRot = Quaternion.identity;
			iCurveBlockRot = GetCurveBlockRotation(m_CurveDir, m_CurHeading);
			m_NearCurveBlockIdx = INDOOR_TYPE.CURVE_1;
			m_FarCurveBlockIdx = INDOOR_TYPE.CURVE_2;
			// With heading forward and m_StageSize 50, the first curve block goes to (0, 0, 50),
			// one stage ahead of stage 0 at the origin.
			m_StageGroup[(int)(m_NearCurveBlockIdx)].transform.localPosition = m_CurHeading * m_StageSize;
			m_StageGroup[(int)(m_NearCurveBlockIdx)].transform.localRotation = iCurveBlockRot;
		}
	}

	public void CurrentStageToLast()	//將帶到下一個
	{
		// Example with three stages at z 0, 50 and 100 and m_CurrentIndex 0: the previous index
		// wraps to 2, stage 0 jumps to z 150 and the index becomes 1. The next call moves stage 1
		// to z 200.
		int iLastIndex = m_CurrentIndex - 1;
		if (iLastIndex < 0)
			iLastIndex = m_StageGroup.Length - 1;

		m_StageGroup[m_CurrentIndex].transform.localPosition = m_StageGroup[iLastIndex].transform.localPosition + m_OffsetPosition;
		
		m_CurrentIndex++;

		if (m_CurrentIndex >= m_StageGroup.Length)
			m_CurrentIndex = 0;
	}

	public void InitialFog()
	{
		// Fog is switched on or off on every call, but colour, density, distances and mode are
		// written only when it is enabled. Disabling it therefore leaves the earlier values in
		// RenderSettings.
		RenderSettings.fog = m_IsFog;
		if (true == m_IsFog)
		{
			RenderSettings.fogColor = m_FogColor;
			RenderSettings.fogDensity = m_FogDensity;
			RenderSettings.fogStartDistance = m_FogStartDistance;
			RenderSettings.fogEndDistance = m_FogEndDistance;
			RenderSettings.fogMode = m_FogMode;
		}
	}

	public void InitialCamera()
	{
		if (null == m_Camera) return;

		m_Camera.fieldOfView = m_CameraFOV;
		m_Camera.transform.localPosition = new Vector3(m_Camera.transform.localPosition.x, m_CameraHeight, m_Camera.transform.localPosition.z);
		m_Camera.transform.localRotation = Quaternion.Euler(m_CameraPitch, 0f, 0f);
	}

	public void Move()
	{
		// This is cleared before any tween starts and set again only in MoveFinish, at the end of
		// the straight tween or of the last curve step.
		m_IsMoveFinish = false;

		// 角色場景直走模式
		if (SCENE_TYPE.OUTDOOR_STRAIGHT == m_SceneType)
		{
			TCoreTools.LocalPositionTo(m_Camera.transform,
			                           m_Camera.transform.localPosition + m_OffsetPosition,
			                           2f, EaseType.EaseOutSine, 
			                           0.0f, 
			                           1,
			                           true,
			                           MoveFinish,
			                           null,
			                           false,
			                           false);
		}
		// 左右轉場景直走模式
		// 決定方向走直線後並轉場景+ 接45度的場景
		// 一邊轉方向+建下個場景準備
		// 轉方向完走直線前積+建下個場景準備
		else if (SCENE_TYPE.INDOOR_CURVE == m_SceneType)
		{
			// The direction after the coming turn is drawn now so the block beyond the turn can be
			// placed in advance. m_CurveDir still holds the turn being taken.
			m_NextCurveDir = DetermineCurveDir();
			// The hallway goes one stage length sideways in the turn direction from the near curve
			// block, rotated to face the new heading. For example, a right turn while heading
			// forward puts it 50 along +x with a 90-degree yaw.
			if (CURVE_DIR.RIGHT == m_CurveDir)
			{
				if (m_CurHeading == Vector3.forward)
				{
					m_HallwayOffset = Vector3.right * m_StageSize;
					m_HallwayRot = Quaternion.AngleAxis(90f, Vector3.up);
				}
				else if (m_CurHeading == Vector3.right)
				{
					m_HallwayOffset = Vector3.back * m_StageSize;
					m_HallwayRot = Quaternion.AngleAxis(180f, Vector3.up);
				}
				else if (m_CurHeading == Vector3.back)
				{
					m_HallwayOffset = Vector3.left * m_StageSize;
					m_HallwayRot = Quaternion.AngleAxis(-90f, Vector3.up);
				}
				else
				{
					m_HallwayOffset = Vector3.forward * m_StageSize;
					m_HallwayRot = Quaternion.identity;
				}
			}
			else
			{
				if (m_CurHeading == Vector3.forward)
				{
					m_HallwayOffset = Vector3.left * m_StageSize;
					m_HallwayRot = Quaternion.AngleAxis(-90f, Vector3.up);
				}
				else if (m_CurHeading == Vector3.left)
				{
					m_HallwayOffset = Vector3.back * m_StageSize;
					m_HallwayRot = Quaternion.AngleAxis(180f, Vector3.up);
				}
				else if (m_CurHeading == Vector3.back)
				{
					m_HallwayOffset = Vector3.right * m_StageSize;
					m_HallwayRot = Quaternion.AngleAxis(90f, Vector3.up);
				}
				else
				{	
					m_HallwayOffset = Vector3.forward * m_StageSize;
					m_HallwayRot = Quaternion.identity;
				}
			}		

			m_StageGroup[1].transform.localPosition = m_StageGroup[(int)m_NearCurveBlockIdx].transform.localPosition + m_HallwayOffset;
			m_StageGroup[1].transform.localRotation = m_HallwayRot;

			// 把接在轉後的畫面做出來
			if (false == TWaveManager.Instance.IsBossWave())
			{
				// This is reached only outside boss waves. On a boss wave, MoveForCurveStepOne
				// instead shows stage 4 and hides the far curve block.
				Vector3 iHeadingAfterTurn = GetHeadingAfterTurning(m_CurveDir, m_CurHeading);
				Quaternion iNewCurveBlockRot = GetCurveBlockRotation(m_NextCurveDir, iHeadingAfterTurn);
				// The far curve block lands two hallway offsets past the hallway, and its rotation
				// is chosen for the next direction relative to the heading after this turn.
				m_StageGroup[(int)m_FarCurveBlockIdx].transform.localPosition 
					= m_StageGroup[1].transform.localPosition + m_HallwayOffset * 2;
				m_StageGroup[(int)m_FarCurveBlockIdx].transform.localRotation = iNewCurveBlockRot;
			}

			// Replaces the straight-mode offset with one stage length along the current heading,
			// then tweens the camera onto the near curve block over 0.75 s.
			m_OffsetPosition = Vector3.zero + m_CurHeading * m_StageSize;
			TCoreTools.LocalPositionTo(	m_Camera.transform,
			                           	m_Camera.transform.localPosition + m_OffsetPosition,
										0.75f, 
			                           	EaseType.Linear,
			                           	0.0f, 
			                           	1,
			                           	true,
			                           	MoveForCurveStepOne,
			                           	null,
			                           	false,
			                           	false);
		}

	}

	protected void MoveFinish()
	{
		m_IsMoveFinish = true;
		if (SCENE_TYPE.OUTDOOR_STRAIGHT == m_SceneType)
		{
			CurrentStageToLast();
		}
	}

	protected void MoveForCurveStepOne()
	{
		// 相機移到劇情關卡的快樂場景時slot部怕被擋在角色看不到
		// 再硬移這個角色場景到快樂場景位置 (在現在這個關卡相同方格子下)
		if (false == TWaveManager.Instance.IsBossWave())
		{
			m_StageGroup[0].transform.localPosition = m_StageGroup[1].transform.localPosition + m_HallwayOffset;
			m_StageGroup[0].transform.localRotation = m_HallwayRot;
		}
		else
		{
			m_StageGroup[4].SetActive(true);
			m_StageGroup[4].transform.localPosition = m_StageGroup[1].transform.localPosition + m_HallwayOffset;
			m_StageGroup[4].transform.localRotation = m_HallwayRot;
			m_StageGroup[(int)m_FarCurveBlockIdx].SetActive(false);
		}

		TCoreTools.LocalPositionTo(m_Camera.transform,
		                           m_Camera.transform.localPosition + m_CurHeading * m_StraightPartOfCurve, 
		                           m_TurnStraightDuration, 
		                           EaseType.Linear, 
		                           0.0f, 
		                           1,
		                           true,
		                           MoveForCurveStepTwo,
		                           null,
		                           false,
		                           false);
	}

	protected void MoveForCurveStepTwo()
	{
		m_ElapsedTime = 0;
		// The pivot starts at the near curve block's position and shifts 5 units on both x and z
		// according to heading and direction. For example, a right turn heading forward with the
		// block at (0, 0, 50) gives a pivot of (5, 0, 45).
		m_TurnOrigin = m_StageGroup[(int)m_NearCurveBlockIdx].transform.localPosition;
		//因為camera跟角色單位不一樣的轉軸偏移20/8後來試暈出還會偏覺得再人為各5
		float iShiftMeter = 5f;	
		if (CURVE_DIR.RIGHT == m_CurveDir)
		{
			// In Unity, a positive angle about Vector3.up turns clockwise seen from above, which
			// matches the right-turn heading order; left turns use -90.
			m_TurnAngle = 90f;

			// 依照curveblock一開始的方向決定轉軸中心 一開始往前/右就右移後轉向
			// 一開始往後/左移左就左移後轉向
			if (m_CurHeading == Vector3.forward)
			{
				m_TurnOrigin.x += iShiftMeter;
				m_TurnOrigin.z -= iShiftMeter;
			}
			else if (m_CurHeading == Vector3.right)
			{
				m_TurnOrigin.x -= iShiftMeter;
				m_TurnOrigin.z -= iShiftMeter;
			}
			else if (m_CurHeading == Vector3.back)
			{
				m_TurnOrigin.x -= iShiftMeter;
				m_TurnOrigin.z += iShiftMeter;
			}
			else
			{
				m_TurnOrigin.x += iShiftMeter;
				m_TurnOrigin.z += iShiftMeter;
			}
		}
		else	//CURVE_DIR.LEFT
		{
			m_TurnAngle = -90f;
			
			if (m_CurHeading == Vector3.forward)
			{
				m_TurnOrigin.x -= iShiftMeter;
				m_TurnOrigin.z -= iShiftMeter;
			}
			else if (m_CurHeading == Vector3.right)
			{
				m_TurnOrigin.x -= iShiftMeter;
				m_TurnOrigin.z += iShiftMeter;
			}
			else if (m_CurHeading == Vector3.back)
			{
				m_TurnOrigin.x += iShiftMeter;
				m_TurnOrigin.z += iShiftMeter;
			}
			else
			{
				m_TurnOrigin.x += iShiftMeter;
				m_TurnOrigin.z -= iShiftMeter;
			}
		}
		m_AngleLeft = m_TurnAngle;
		// From here Update owns the rotation, and the chain pauses until Update has applied the
		// whole angle and calls MoveForCurveStepThree.
		m_IsTurning = true;
	}

	protected void MoveForCurveStepThree()
	{
		// The camera then covers the rest of the curve piece plus one stage length along the new
		// heading, taking 0.75 s longer than the first straight part.
		m_CurHeading = GetHeadingAfterTurning(m_CurveDir, m_CurHeading);
		TCoreTools.LocalPositionTo(m_Camera.transform,
		                           m_Camera.transform.localPosition + m_CurHeading * (m_StraightPartOfCurve + m_StageSize), 
		                           m_TurnStraightDuration + 0.75f, 
		                           EaseType.Linear, 
		                           0.0f, 
		                           1,
		                           true,
		                           MoveFinish,
		                           null,
		                           false,
		                           false);
		
		// 讓前往下個方格的場景變成目前的狀態
		INDOOR_TYPE iSwitchCurveType = m_NearCurveBlockIdx;
		// After the swap, the block placed ahead in Move becomes the one the next Move turns at,
		// and the direction drawn earlier becomes the current turn.
		m_NearCurveBlockIdx = m_FarCurveBlockIdx;
		m_FarCurveBlockIdx = iSwitchCurveType;
		m_CurveDir = m_NextCurveDir;
	}

	protected CURVE_DIR DetermineCurveDir()	//拿來隨機diceide是左右
	{
		// Random.Range with integer bounds excludes the upper bound, so this returns 0 or 1 and
		// each direction has an even chance.
		int iLeftRight = Random.Range(0, 2);
		if (0 == iLeftRight)
		{
			return CURVE_DIR.RIGHT;
		}

		return CURVE_DIR.LEFT;
	}

	protected Quaternion GetCurveBlockRotation(CURVE_DIR iCurveDir, Vector3 iHeading)
	{
		Quaternion iRet = Quaternion.identity;
		if (CURVE_DIR.RIGHT == iCurveDir)
		{
			if (iHeading == Vector3.forward)
			{
				iRet = Quaternion.AngleAxis(-90f, Vector3.up);
			}
			else if (iHeading == Vector3.right)
			{
				iRet = Quaternion.identity;
			}
			else if (iHeading == Vector3.back)
			{
				iRet = Quaternion.AngleAxis(90f, Vector3.up);
			}
			else
			{
				iRet = Quaternion.AngleAxis(180f, Vector3.up);
			}
		}
		else
		{
			if (iHeading == Vector3.forward)
			{
				iRet = Quaternion.identity;
			}
			else if (iHeading == Vector3.left)
			{
				iRet = Quaternion.AngleAxis(-90f, Vector3.up);
			}
			else if (iHeading == Vector3.back)
			{
				iRet = Quaternion.AngleAxis(180f, Vector3.up);
			}
			else
			{
				iRet = Quaternion.AngleAxis(90f, Vector3.up);
			}
		}

		return iRet;
	}

	protected Vector3 GetHeadingAfterTurning(CURVE_DIR iCurveDir, Vector3 iHeading)
	{
		Vector3 iRet = Vector3.zero;
		// Right turns cycle forward, right, back, left and forward again; left turns go the
		// opposite way. A heading outside these four ends in the final branch and gives forward.
		if (CURVE_DIR.RIGHT == iCurveDir)
		{
			if (iHeading == Vector3.forward)
			{
				iRet = Vector3.right;
			}
			else if (iHeading == Vector3.right)
			{
				iRet = Vector3.back;
			}
			else if (iHeading == Vector3.back)
			{
				iRet = Vector3.left;
			}
			else
			{
				iRet = Vector3.forward;
			}
		}
		else
		{
			if (iHeading == Vector3.forward)
			{
				iRet = Vector3.left;
			}
			else if (iHeading == Vector3.left)
			{
				iRet = Vector3.back;
			}
			else if (iHeading == Vector3.back)
			{
				iRet = Vector3.right;
			}
			else
			{
				iRet = Vector3.forward;
			}
		}
		return iRet;
	}
}
