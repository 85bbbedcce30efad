/*
 * Draws straight lines with IMGUI: each overload fills in defaults (GUI.contentColor, width 1) or
 * turns its input into two GUI-space points and ends in the Vector2 version, which stretches a
 * shared 1x1 texture into a rotated rectangle. Because it uses GUI drawing it must be called from
 * OnGUI.
 */
using UnityEngine;

public class TDrawLine
{
    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    public static Texture s_LineTexture;

    /***************************************/
    /***             PUBLIC              ***/
    /***************************************/
    public static void DrawLine(Camera iCam, Vector3 iPointA, Vector3 iPointB)
    {
        DrawLine(iCam, iPointA, iPointB, GUI.contentColor, 1f);
    }

    public static void DrawLine(Camera iCam, Vector3 iPointA, Vector3 iPointB, Color iColor)
    {
        DrawLine(iCam, iPointA, iPointB, iColor, 1f);
    }

    public static void DrawLine(Camera iCam, Vector3 iPointA, Vector3 iPointB, float iWidth)
    {
        DrawLine(iCam, iPointA, iPointB, GUI.contentColor, iWidth);
    }

    public static void DrawLine(Camera iCam, Vector3 iPointA, Vector3 iPointB, Color iColor, float iWidth)
    {
        Vector2 pA = Vector2.zero;
        // Screen y points up while GUI y points down, so y is flipped here.
        pA.x = iCam.WorldToScreenPoint(iPointA).x;
        pA.y = Screen.height - iCam.WorldToScreenPoint(iPointA).y;
        Vector2 pB = Vector2.zero;
        pB.x = iCam.WorldToScreenPoint(iPointB).x;
        pB.y = Screen.height - iCam.WorldToScreenPoint(iPointB).y;
        DrawLine(pA, pB, iColor, iWidth);
    }

    public static void DrawLine(Rect iRect)
    {
        DrawLine(iRect, GUI.contentColor, 1f);
    }

    public static void DrawLine(Rect iRect, Color iColor)
    {
        DrawLine(iRect, iColor, 1f);
    }

    public static void DrawLine(Rect iRect, float iWidth)
    {
        DrawLine(iRect, GUI.contentColor, iWidth);
    }

    public static void DrawLine(Rect iRect, Color iColor, float iWidth)
    {
        // Draws the rect's diagonal from (x, y) to (x + width, y + height), not its outline.
        DrawLine(new Vector2(iRect.x, iRect.y), new Vector2(iRect.x + iRect.width, iRect.y + iRect.height), iColor, iWidth);
    }

    public static void DrawLine(Vector2 iPointA, Vector2 iPointB)
    {
        DrawLine(iPointA, iPointB, GUI.contentColor, 1f);
    }

    public static void DrawLine(Vector2 iPointA, Vector2 iPointB, Color iColor)
    {
        DrawLine(iPointA, iPointB, iColor, 1f);
    }

    public static void DrawLine(Vector2 iPointA, Vector2 iPointB, float iWidth)
    {
        DrawLine(iPointA, iPointB, GUI.contentColor, iWidth);
    }

    public static void DrawLine(Vector2 iPointA, Vector2 iPointB, Color iColor, float iWidth)
    {
        //Snap to screen space
        iPointA.x = (int)iPointA.x;
        iPointA.y = (int)iPointA.y;
        iPointB.x = (int)iPointB.x;
        iPointB.y = (int)iPointB.y;
        if (!s_LineTexture)
        {
            s_LineTexture = new Texture2D(1, 1);
        }

        Color tOriColor = GUI.color;
        GUI.color = iColor;
        Matrix4x4 tOriMatrix = GUI.matrix;
        // For A (0,0) and B (30,40) the angle is about 53.13 degrees and the length 50.
        float angle = Mathf.Atan2(iPointB.y - iPointA.y, iPointB.x - iPointA.x) * 180.0f / 3.1415927f;
        float length = (iPointA - iPointB).magnitude;
        // Rotating the GUI matrix about A lets an axis-aligned rect starting at A lie along AB;
        // its thickness lies on one side of the line rather than centred on it.
        GUIUtility.RotateAroundPivot(angle, iPointA);
        GUI.DrawTexture(new Rect(iPointA.x, iPointA.y, length, iWidth), s_LineTexture);
        // Matrix and colour are restored so later GUI calls are unaffected.
        GUI.matrix = tOriMatrix;
        GUI.color = tOriColor;
    }
}
