/*
 * Holds a frame number and the SE names recorded for that frame; a new record starts at frame 0
 * with an empty list.
 */
using System.Collections.Generic;

/// <summary>
///     一幀內播放SE
public class TSEInFrame
{
    public int m_FrameCount;                            // 幀數

    public List<string> m_SEPlayedList;                 // 此幀已播放SE列表

    public TSEInFrame()
    {
        m_FrameCount = 0;
        m_SEPlayedList = new List<string>();
    }
}
