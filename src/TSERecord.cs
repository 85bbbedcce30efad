using UnityEngine;

// 播放音效記錄資訊
public class TSERecord
{
    /// <summary>
    /// Tracks one playing sound effect and its group.
    /// </summary>
    public string m_GroupName;                  // 播放音效的群

    public int m_PlayCount;                     // 播放數量

    // 記錄實體資訊
    public AudioSource m_AudioSource;           // 播放音效的音訊來源元件
}
