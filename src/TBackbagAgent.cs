/*
 * Holds only static fields, so each value is shared by the whole process and lasts until some code
 * writes it. Nothing in this class sets or resets them.
 */
using UnityEngine;


public class TBackbagAgent
{
    public static int s_SerialNumber = 0;
    public static int s_EXP = 0;
    public static int s_AddExp = 0;
    public static int s_EvolutionSN = 0;
    public static bool s_IsPowerUpStart = false;
    public static bool s_IsReceiveData = false;
    public static bool s_IsSellStart = false;
    public static bool s_IsEvolution = false;
    public static int s_SkillLevel = 0;
    public static int s_TargetLevel = 0;
    public static TGlobalEnum.POWERUP_RESULT_TYPE se_ResultType = TGlobalEnum.POWERUP_RESULT_TYPE.NORMAL;
}
