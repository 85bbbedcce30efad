/*
 * Serializable audio data: a named setting holds SE groups, each with a play mode, lists of SE
 * names and clips, and an index selecting which SE to play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TSEGroup
{
    public string m_GroupName;                              // 組名
    public eSEPlayMode m_PlayMode;                          // 播放模式

    public List<string> m_SENameList;                       // SE名字列表
    public List<AudioClip> m_AudioClipList;                 // 音訊資料列表

    public int m_PlayIndex;                                 // 播放指引 根據此決定該播放哪個SE音訊

    public TSEGroup()
    {
        m_SENameList = new List<string>();
        m_AudioClipList = new List<AudioClip>();
        // A new group starts at index 0 with empty lists.
        m_PlayIndex = 0;
    }
}

// 音訊設置資料
[Serializable]
public class TAudioSetting
{
    public string m_SettingName;                            // 名字
    public List<TSEGroup> m_GroupList;                      // 組列表

    public TAudioSetting()
    {

    }
}
