/*
 * Format strings for AI log lines, each with three placeholders.
 */
using UnityEngine;

public class TCoreString
{
    public static string AI_InitStr = "[ AI: {0} 編號 = {1} ] Init {2}";
    public static string AI_RunStr = "[ AI: {0} 編號 = {1} ] {2} Running";
}
