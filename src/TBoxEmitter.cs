/*
 * Declares box-emitter settings as two enums for spawn and direction types plus a size vector;
 * Start and Update have empty bodies.
 */
using UnityEngine;

public class TBoxEmitter : MonoBehaviour
{
    public enum BORN_TYPE
    {
        BOARD = 0,
        AREA = 1,              //面积
        MAX = 2,
    }

    public enum DIR_TYPE
    {
        USERDEFINE = 0,
        INNER = 1,                  //盒子内顺时针
        OUTER = 2,                  //盒子外逆时针
        RANDOM = 3,                 //随机
        MAX = 4,
    }

    public Vector3 m_Size;
	void Start ()
    {

    }
	
	void Update () 
    {
	
	}
}
