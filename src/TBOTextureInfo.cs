/*
 * Groups one entry's ID, title, time value and type string with its image address list and loaded
 * textures; the constructor starts both lists empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class TBOTextureInfo
{
    public string               m_ID;
    public string               m_Title;
    public long                 m_ToTime;
    public string               m_Gasha_type;
    public List<string>         m_Imgs;//img 網址
    public List<Texture>        m_Textures;//圖片
	
    public TBOTextureInfo()
    {
        m_Textures = new List<Texture>();
        m_Imgs = new List<string>();
    }
}
