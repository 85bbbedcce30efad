/*
 * Static geometry helpers for 3D line segments and axis-aligned boxes: a direction test, a side
 * test, a straddle check, a segment intersection that reports the hit point, and a point-in-box
 * test.
 */
using UnityEngine;

public class TCollideDetect : MonoBehaviour
{
    /// <summary>
    /// Tolerance for IsZero, above the rounding of a float near 1.
    /// </summary>
    protected static float EPS = 1e-5f;

    protected static bool IsZero(float iValue)
    {
        float _Value = Mathf.Abs(iValue);
        if (_Value < EPS)
        {
            return true;
        }
        return false;
    }

    public static bool IsParallel_LTL(Vector3 iP1Start, Vector3 iP1End, Vector3 iP2Start, Vector3 iP2End)
    {
        Vector3 _Dir1 = iP1End - iP1Start;
        _Dir1.Normalize();
        Vector3 _Dir2 = iP2End - iP2Start;
        _Dir2.Normalize();
        float _Parallel = Vector3.Dot(_Dir1, _Dir2);
        // Only segments pointing the same way count as parallel; opposite directions give a dot of
        // -1 and return false.
        if (Mathf.Approximately(_Parallel, 1.0f))
        {
            return true;
        }
        return false;
    }
    public static bool IsSameSide_LTL(Vector3 iP1Start, Vector3 iP1End, Vector3 iP2Start, Vector3 iP2End)
    {
        Vector3 iP1Dir = iP1End - iP1Start;
        iP1Dir.Normalize();
        Vector3 iP2StartDir = iP2Start - iP1Start;
        Vector3 iP2EndDir = iP2End - iP1Start;

        // Projects both P2 endpoints onto P1's unit direction from P1Start. The result is true
        // only when both lie strictly ahead of, or strictly behind, P1Start; a zero projection
        // gives false.
        float _Result1 = Vector3.Dot(iP2StartDir, iP1Dir);
        float _Result2 = Vector3.Dot(iP2EndDir, iP1Dir);

        if ((_Result1 > 0 && _Result2 > 0) || (_Result1 < 0 && _Result2 < 0))
        {
            return true;

        }
        return false;
    }

    private static bool IsStraddle_LTL(Vector3 iP1Start, Vector3 iP1End, Vector3 iP2Start, Vector3 iP2End)
    {
        Vector3 _Dir = iP1End - iP1Start;
        Vector3 _C1 = Vector3.Cross(_Dir, iP2Start - iP1Start);
        Vector3 _C2 = Vector3.Cross(_Dir, iP2End - iP1Start);
        // The cross products point the same way when both P2 endpoints lie on one side of P1's
        // line. A non-positive dot means they are on opposite sides or one touches the line.
        return Vector3.Dot(_C1, _C2) <= 0;
    }

    public static Vector3 LineToLine(Vector3 iP1Start, Vector3 iP1End, Vector3 iP2Start, Vector3 iP2End)
    {
        if (IsParallel_LTL(iP1Start, iP1End, iP2Start, iP2End))
        {
            return Vector3.zero;
        }

        if (!IsStraddle_LTL(iP1Start, iP1End, iP2Start, iP2End))
        {
            return Vector3.zero;
        }

        // Vector3.one marks a hit and is not a position; Vector3.zero means no hit.
        return Vector3.one;
    }

    public static bool IsLineToLine(Vector3 iP1Start, Vector3 iP1End, Vector3 iP2Start, Vector3 iP2End, out Vector3 oCollidePoint)
    {
        oCollidePoint = Vector3.zero;
        Vector3 _P21 = iP1End - iP1Start; // P1 Direction
        Vector3 _P43 = iP2End - iP2Start; // P2 Direction
        Vector3 _P31 = iP2Start - iP1Start; // P1s --> P2s

        // Coplanarity test on unit vectors within EPS, so rounding of the coordinates does not
        // reject a hit.
        if (!IsZero(Vector3.Dot(_P31.normalized, Vector3.Cross(_P21, _P43).normalized)))
        {
            return false;
        }

        // Parameter along P1: for P1 (0,0,0)-(2,0,0) and P2 (1,-1,0)-(1,1,0), the crosses are
        // (0,0,2) and (0,0,4), so Ta = 8/16 = 0.5 and the point is (1,0,0). Only Ta is bounded, so
        // P2 is treated as an unbounded line.
        float _Ta = Vector3.Dot(Vector3.Cross(_P31, _P43), Vector3.Cross(_P21, _P43)) / Mathf.Pow(Vector3.Cross(_P21, _P43).magnitude, 2);

        if (_Ta >= 0.0f && _Ta <= 1.0f)
        {
            oCollidePoint = iP1Start + new Vector3(_P21.x * _Ta, _P21.y * _Ta, _P21.z * _Ta);
            return true;
        }

        return false;
    }

    public static bool IsPointInAABB(Vector3 iMin, Vector3 iMax, Vector3 iPoint)
    {
        // Bounds are inclusive on every axis and assume iMin is no larger than iMax on any axis.
        if (iPoint.x >= iMin.x && iPoint.x <= iMax.x &&
            iPoint.y >= iMin.y && iPoint.y <= iMax.y &&
            iPoint.z >= iMin.z && iPoint.z <= iMax.z)
        {
            return true;
        }
        return false;
    }
}
