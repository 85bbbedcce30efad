/*
 * Turns server responses into plain data objects for buffs, bulletins, recharge buffs and client
 * config. Each Parse method deserializes the text with MiniJSON into a Dictionary<string, object>
 * and reads "result" and "error". It fills content only when result is nonzero, and drops buff,
 * recharge and bulletin entries whose platform fails TTools.BOPlatformCheck. Buff, bulletin and
 * recharge responses go through TBOManager.Instance.Decode first, while config text is
 * deserialized as received. Buff and recharge parsing refresh a static check time, config parsing
 * pushes the time zone into TSystem, and the ToString overrides build multi-line text dumps.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One entry of a buff's "buff_id" array, holding its "type" and "id" strings exactly as sent.
/// </summary>
public class TBuffID
{
    public string m_Type;
    public string m_ID;
    public TBuffID()
    {
    }
    /// <summary>
    /// Ends with a newline so TBuffInfo.ToString can append entries one after another.
    /// </summary>
    public override string ToString()
    {
        return string.Format("type:{0}, id:{1}\n", m_Type, m_ID);
    }
}
/// <summary>
/// Same shape as TBuffID but filled from the "xml_id" array; only TBuffReturn.Parse reads that key,
/// so recharge entries keep this list empty.
/// </summary>
public class TBuffXML
{
    public string m_Type;
    public string m_ID;
    public TBuffXML()
    {
    }
    public override string ToString()
    {
        return string.Format("type:{0}, id:{1}\n", m_Type, m_ID);
    }
}
/// <summary>
/// One buff or recharge entry; both lists are created here so the Parse loops can Add to them
/// directly.
/// </summary>
public class TBuffInfo
{
    /// <summary>
    /// Copied from the unboxed JSON number with no conversion, so its unit is whatever the server
    /// sends.
    /// </summary>
    public long m_From_date;
    public long m_To_date;
    public string m_Title;
    public string m_Content;
    /// <summary>
    /// Compared by TTools.BOPlatformCheck during parsing; an entry that fails is discarded before
    /// the remaining fields are read.
    /// </summary>
    public int m_Platform;
    public string m_Img;
    public List<TBuffID> m_Buff_id = new List<TBuffID>();
    public List<TBuffXML> m_XMLList = new List<TBuffXML>();
    public TBuffInfo()
    {
    }
    /// <summary>
    /// Finalizers only drop the object's own references and leave the lists as they are, so any
    /// references handed out earlier stay valid for their holders.
    /// </summary>
    ~TBuffInfo()
    {
        if (m_Buff_id != null)
        {
            m_Buff_id = null;
        }

        if (m_XMLList != null)
        {
            m_XMLList = null;
        }
    }

    /// <summary>
    /// Prints the six scalar fields first, then one line per buff ID, then one line per XML entry.
    /// </summary>
    public override string ToString()
    {
        string iContent = string.Empty;
        iContent += string.Format("From:{0}\nTo:{1}\nTitle:{2}\nContent:{3}\nPlatform:{4}\nImg:{5}\n",
            m_From_date, m_To_date, m_Title, m_Content, m_Platform, m_Img);
        for (int i = 0; i < m_Buff_id.Count; ++i)
        {
            iContent += m_Buff_id[i].ToString();
        }
        for (int i = 0; i < m_XMLList.Count; ++i)
        {
            iContent += m_XMLList[i].ToString();
        }
        return iContent;
    }
}
/// <summary>
/// Holds the entries from the "buff" array of one element of the response's "content" array.
/// </summary>
public class TBuffData
{
    /// <summary>
    /// Can end up empty when every entry in that element was filtered out by platform, since the
    /// holder is still added to the return.
    /// </summary>
    public List<TBuffInfo> m_BuffInfoList = new List<TBuffInfo>();

    public TBuffData()
    {
    }
    ~TBuffData()
    {
        if (m_BuffInfoList != null)
        {
            m_BuffInfoList = null;
        }
    }
    public override string ToString()
    {
        string iContent = string.Empty;
        // Reads Count directly, so the list must not be null when this runs.
        for (int iBuffInfo = 0; iBuffInfo < m_BuffInfoList.Count; ++iBuffInfo)
        {
            iContent += m_BuffInfoList[iBuffInfo].ToString();
        }
        return iContent;
    }
}
/// <summary>
/// Result of a buff request; m_Content is created in the constructor so Parse can add to it when
/// result is nonzero.
/// </summary>
public class TBuffReturn
{
    public int m_Result;
    public string m_Error;
    public List<TBuffData> m_Content;
    public TBuffReturn()
    {
        m_Content = new List<TBuffData>();
    }

    /// <summary>
    /// Static and shared by all instances; each Parse that reaches its end overwrites it with
    /// TTools.GetNextHour(), including when result is 0, but an early null return leaves it
    /// unchanged.
    /// </summary>
    public static long s_CheckTime = 0;
    ~TBuffReturn()
    {
        if (m_Content != null)
        {
            m_Content = null;
        }
    }
    /// <summary>
    /// Decodes the text, then deserializes it, returning null when the text is not a JSON object or
    /// a nonzero result comes with a null "content". Missing keys throw KeyNotFoundException and
    /// values of the wrong JSON type throw InvalidCastException, since every read uses the indexer
    /// and a direct cast.
    /// </summary>
    public static TBuffReturn Parse(string iContent)
    {
        // Decode runs before deserialization, so iContent is the encoded response and not JSON
        // text.
        string iJsonString = TBOManager.Instance.Decode(iContent);
        Dictionary<string, object> dicContent = Json.Deserialize(iJsonString) as Dictionary<string, object>;
        if (dicContent == null)
        {
            return null;
        }

        TBuffReturn rReturn = new TBuffReturn();
        if (rReturn == null)
        {
            return null;
        }

        // "result" must be a JSON string: "1" gives 1, while a bare number 1 arrives as a boxed
        // long and the string cast throws.
        rReturn.m_Result = int.Parse((string)dicContent["result"]);
        rReturn.m_Error = (string)dicContent["error"];

        // A result of 0 leaves m_Content null, so any caller iterating m_Content must check the
        // result first or it will throw; ToString then prints only result and error.
        if (rReturn.m_Result == 0)
        {
            rReturn.m_Content = null;
        }
        else
        {
            if (rReturn.m_Content == null)
            {
                return null;
            }

            // MiniJSON yields JSON arrays as List<object>, so "content" must be an array or JSON
            // null.
            List<object> _content = (List<object>)dicContent["content"];
            if (_content == null)
            {
                return null;
            }

            // Each array element becomes at most one TBuffData; elements that are not objects, or
            // whose "buff" is null, are skipped, so m_Content can be shorter than the input array.
            for (int iBuff = 0; iBuff < _content.Count; ++iBuff)
            {
                TBuffData _Data = new TBuffData();
                if (_Data == null)
                {
                    continue;
                }

                if (_Data.m_BuffInfoList == null)
                {
                    _Data = null;
                    continue;
                }

                Dictionary<string, object> dicData = _content[iBuff] as Dictionary<string, object>;
                if (dicData == null)
                {
                    continue;
                }

                // The "buff" key must be present even when its value is null, or the indexer
                // throws.
                List<object> _Buff = (List<object>)dicData["buff"];
                if (_Buff == null)
                {
                    continue;
                }

                for (int iBuffInfo = 0; iBuffInfo < _Buff.Count; ++iBuffInfo)
                {
                    TBuffInfo _BuffInfo = new TBuffInfo();
                    if (_BuffInfo == null)
                    {
                        continue;
                    }

                    // An element that is not a JSON object is skipped without affecting the
                    // others.
                    Dictionary<string, object> dicBuff = _Buff[iBuffInfo] as Dictionary<string, object>;
                    if (dicBuff == null)
                    {
                        continue;
                    }

                    // MiniJSON boxes integers as long, and a boxed long cannot be unboxed straight
                    // to int, so the value goes to long first: 3 becomes 3L, then 3.
                    _BuffInfo.m_Platform = (int)(long)dicBuff["platform"];

                    // The filter runs before dates and text are read, so a rejected entry never
                    // needs those keys.
                    if (!TTools.BOPlatformCheck(_BuffInfo.m_Platform))
                    {
                        _BuffInfo = null;
                        continue;
                    }

                    // Both dates must be integer JSON numbers; a value with a fraction is boxed as
                    // double and the long cast throws.
                    _BuffInfo.m_From_date = (long)dicBuff["from_date"];
                    _BuffInfo.m_To_date = (long)dicBuff["to_date"];
                    _BuffInfo.m_Title = (string)dicBuff["title"];
                    _BuffInfo.m_Content = (string)dicBuff["content"];

                    // The key is required, but a JSON null value just leaves m_Buff_id empty.
                    List<object> _BuffID = (List<object>)dicBuff["buff_id"];
                    if (_BuffID != null)
                    {
                            if (_BuffInfo.m_Buff_id != null)
                            {
                                for (int iBuffID = 0; iBuffID < _BuffID.Count; ++iBuffID)
                                {
                                    Dictionary<string, object> dicBuffID = _BuffID[iBuffID] as Dictionary<string, object>;
                                    if (dicBuffID == null)
                                    {
                                        continue;
                                    }

                                    TBuffID _ID = new TBuffID();
                                    if (_ID == null)
                                    {
                                        continue;
                                    }

                                    // Both "type" and "id" must be JSON strings; a numeric id
                                    // fails the string cast.
                                    _ID.m_Type = (string)dicBuffID["type"];
                                    _ID.m_ID = (string)dicBuffID["id"];
                                    _BuffInfo.m_Buff_id.Add(_ID);
                                }
                            }
                    }

                    // Read the same way as "buff_id", filling m_XMLList instead.
                    List<object> _BuffXML = (List<object>)dicBuff["xml_id"];
                    if (_BuffXML != null)
                    {
                            if (_BuffInfo.m_XMLList != null)
                            {
                                for (int iBuffXML = 0; iBuffXML < _BuffXML.Count; ++iBuffXML)
                                {
                                    Dictionary<string, object> dicBuffXML = _BuffXML[iBuffXML] as Dictionary<string, object>;
                                    if (dicBuffXML == null)
                                    {
                                        continue;
                                    }

                                    TBuffXML _XML = new TBuffXML();
                                    if (_XML == null)
                                    {
                                        continue;
                                    }

                                    _XML.m_Type = (string)dicBuffXML["type"];
                                    _XML.m_ID = (string)dicBuffXML["id"];
                                    _BuffInfo.m_XMLList.Add(_XML);
                                }
                            }
                    }
                    // Added only after both lists are filled, so entries in m_BuffInfoList are
                    // complete.
                    _Data.m_BuffInfoList.Add(_BuffInfo);
                }
                // Added even when its list is empty, so an element whose buffs were all filtered
                // still produces a TBuffData.
                rReturn.m_Content.Add(_Data);
            }
        }

        // Runs for both result branches once parsing has finished.
        s_CheckTime = TTools.GetNextHour();

        return rReturn;
    }
    /// <summary>
    /// When the result was 0, m_Content is null and only result and error are printed.
    /// </summary>
    public override string ToString()
    {
        string iRet = string.Empty;
        iRet += string.Format("result:{0},error:{1}\n", m_Result, m_Error);

        // The null test inside the loop condition lets a result-0 return print only its header
        // line.
        for (int iContent = 0; null != m_Content && iContent < m_Content.Count; ++iContent)
        {
            iRet += m_Content[iContent].ToString();
        }

        return iRet;
    }
}

/// <summary>
/// One bulletin entry; fields are named after the JSON keys they are read from.
/// </summary>
public class TBulletinInfo
{
    public long from_date;
    public long to_date;
    public string title;
    public string content;
    public int platform;
    public string img;
    public string link;
    public bool is_top;

    public TBulletinInfo() {}

    public override string ToString()
    {
        return string.Format(
            "From:{0}\nTo:{1}\nTitle:{2}\nContent:{3}\nPlatform:{4}\nImg:{5}\nLink:{6}\nIs Top:{7}\n",
            from_date, to_date, title, content, platform, img, link, is_top);
    }
}
/// <summary>
/// Holds the bulletins from one element of the "content" array.
/// </summary>
public class TBulletinData
{
    /// <summary>
    /// Null after the constructor; Parse assigns it, and ToString needs it set because it reads
    /// Count.
    /// </summary>
    public List<TBulletinInfo> bulletin;

    public TBulletinData() {}
    public override string ToString()
    {
        string iRet = string.Empty;
        for (int i = 0; i < bulletin.Count; i++)
        {
            iRet += bulletin[i].ToString();
        }
        return iRet;
    }
}

/// <summary>
/// Result of a bulletin request; unlike the buff types it sets no check time and leaves content
/// null until Parse assigns it.
/// </summary>
public class TBulletinReturn
{
    public int result;
    public string error;
    public List<TBulletinData> content;

    public TBulletinReturn() {}
    /// <summary>
    /// Follows the same decode, deserialize and filter path as TBuffReturn.Parse, and also reads
    /// img, link and is_top for each entry.
    /// </summary>
    public static TBulletinReturn Parse(string iContent)
    {
        string iJsonString = TBOManager.Instance.Decode(iContent);
        Dictionary<string, object> dicContent = Json.Deserialize(iJsonString) as Dictionary<string, object>;
        if (dicContent == null)
        {
            return null;
        }

        TBulletinReturn rReturn = new TBulletinReturn();
        if (rReturn == null)
        {
            return null;
        }

        rReturn.result = int.Parse((string)dicContent["result"]);
        rReturn.error = (string)dicContent["error"];

        if (rReturn.result == 0)
        {
            rReturn.content = null;
        }
        else
        {
            // Created only for a nonzero result, so a result-0 return keeps content null.
            rReturn.content = new List<TBulletinData>();
            if (rReturn.content == null)
            {
                return null;
            }

            List<object> _Content = (List<object>)dicContent["content"];
            if (_Content == null)
            {
                return null;
            }

            for (int iBulletin = 0; iBulletin < _Content.Count; iBulletin++)
            {
                TBulletinData _BulletinData = new TBulletinData();
                if (_BulletinData == null)
                    continue;

                // Assigned before the element is examined; a skipped element's empty holder is
                // simply not added.
                _BulletinData.bulletin = new List<TBulletinInfo>();
                if (_BulletinData.bulletin == null)
                {
                    continue;
                }

                Dictionary<string, object> dicData = _Content[iBulletin] as Dictionary<string, object>;
                if (dicData == null)
                {
                    continue;
                }

                // The "bulletin" key must be present; a null value skips the whole element.
                List<object> _Bulletin = (List<object>)dicData["bulletin"];
                if (_Bulletin == null)
                {
                    continue;
                }

                for (int iBulletinInfo = 0; iBulletinInfo < _Bulletin.Count; ++iBulletinInfo)
                {
                    TBulletinInfo _BulletinInfo = new TBulletinInfo();
                    if (_BulletinInfo == null)
                    {
                        continue;
                    }

                    Dictionary<string, object> dicBulletin = _Bulletin[iBulletinInfo] as Dictionary<string, object>; ;
                    if (dicBulletin == null)
                    {
                        _BulletinInfo = null;
                        continue;
                    }

                    _BulletinInfo.platform = (int)(long)dicBulletin["platform"];

                    // Entries for other platforms are dropped before their other keys are read.
                    if (!TTools.BOPlatformCheck(_BulletinInfo.platform))
                    {
                        _BulletinInfo = null;
                        continue;
                    }

                    _BulletinInfo.from_date = (long)dicBulletin["from_date"];
                    _BulletinInfo.to_date = (long)dicBulletin["to_date"];
                    _BulletinInfo.title = (string)dicBulletin["title"];
                    _BulletinInfo.content = (string)dicBulletin["content"];
                    // img and link must be JSON strings or null; a missing key throws.
                    _BulletinInfo.img = (string)dicBulletin["img"];
                    _BulletinInfo.link = (string)dicBulletin["link"];
                    // Any nonzero integer counts as true: 0 gives false, while 1 or 2 give true.
                    // The value must be an integer JSON number.
                    _BulletinInfo.is_top = (long)dicBulletin["is_top"] == 0 ? false : true;

                    _BulletinData.bulletin.Add(_BulletinInfo);
                }

                // Added even when all of its bulletins were filtered out.
                rReturn.content.Add(_BulletinData);
            }
        }
        return rReturn;
    }
    public override string ToString()
    {
        string iRet = string.Empty;
        iRet += string.Format("result:{0},error:{1}\n", result, error);

        for (int iContent = 0; null != content && iContent < content.Count; ++iContent)
        {
            iRet += content[iContent].ToString();
        }

        return iRet;
    }

}

/// <summary>
/// Holds recharge entries from one content element, reusing TBuffInfo as the entry type.
/// </summary>
public class TCashBuffData
{
    public List<TBuffInfo> m_BuffInfoList = new List<TBuffInfo>();

    public TCashBuffData()
    {
    }
    ~TCashBuffData()
    {
        if (m_BuffInfoList != null)
        {
            m_BuffInfoList = null;
        }
    }
    public override string ToString()
    {
        string iContent = string.Empty;
        for (int iBuffInfo = 0; iBuffInfo < m_BuffInfoList.Count; ++iBuffInfo)
        {
            iContent += m_BuffInfoList[iBuffInfo].ToString();
        }
        return iContent;
    }
}
/// <summary>
/// Result of a recharge request, with its own static check time kept apart from TBuffReturn's.
/// </summary>
public class TCashBuffReturn
{
    public int m_Result;
    public string m_Error;
    public List<TCashBuffData> m_Content;
    public TCashBuffReturn()
    {
        m_Content = new List<TCashBuffData>();
    }

    /// <summary>
    /// Overwritten with TTools.ActiveNextCheckTime() by each Parse that reaches its end.
    /// </summary>
    public static long s_CheckTime = 0;
    ~TCashBuffReturn()
    {
        if (m_Content != null)
        {
            m_Content = null;
        }
    }
    /// <summary>
    /// Same path as TBuffReturn.Parse, except entries come from the "recharge" array and "xml_id"
    /// is not read.
    /// </summary>
    public static TCashBuffReturn Parse(string iContent)
    {
        string iJsonString = TBOManager.Instance.Decode(iContent);
        Dictionary<string, object> dicContent = Json.Deserialize(iJsonString) as Dictionary<string, object>;
        if (dicContent == null)
        {
            return null;
        }

        TCashBuffReturn rReturn = new TCashBuffReturn();
        if (rReturn == null)
        {
            return null;
        }

        rReturn.m_Result = int.Parse((string)dicContent["result"]);
        rReturn.m_Error = (string)dicContent["error"];

        if (rReturn.m_Result == 0)
        {
            rReturn.m_Content = null;
        }
        else
        {
            if (rReturn.m_Content == null)
            {
                return null;
            }

            List<object> _content = (List<object>)dicContent["content"];
            if (_content == null)
            {
                return null;
            }

            for (int iBuff = 0; iBuff < _content.Count; ++iBuff)
            {
                TCashBuffData _Data = new TCashBuffData();

                if (_Data == null)
                {
                    continue;
                }

                if (_Data.m_BuffInfoList == null)
                {
                    _Data = null;
                    continue;
                }

                Dictionary<string, object> dicData = _content[iBuff] as Dictionary<string, object>;
                if (dicData == null)
                {
                    continue;
                }

                // Reads "recharge" instead of "buff"; the key must be present.
                List<object> _Buff = (List<object>)dicData["recharge"];
                if (_Buff == null)
                {
                    continue;
                }

                for (int iBuffInfo = 0; iBuffInfo < _Buff.Count; ++iBuffInfo)
                {
                    TBuffInfo _BuffInfo = new TBuffInfo();
                    if (_BuffInfo == null)
                    {
                        continue;
                    }

                    Dictionary<string, object> dicBuff = _Buff[iBuffInfo] as Dictionary<string, object>;
                    if (dicBuff == null)
                    {
                        continue;
                    }

                    // Unboxed to long before narrowing, for the same reason as in
                    // TBuffReturn.Parse.
                    _BuffInfo.m_Platform = (int)(long)dicBuff["platform"];

                    if (!TTools.BOPlatformCheck(_BuffInfo.m_Platform))
                    {
                        _BuffInfo = null;
                        continue;
                    }

                    _BuffInfo.m_From_date = (long)dicBuff["from_date"];
                    _BuffInfo.m_To_date = (long)dicBuff["to_date"];
                    _BuffInfo.m_Title = (string)dicBuff["title"];
                    _BuffInfo.m_Content = (string)dicBuff["content"];

                    // "buff_id" is required here as well; a JSON null leaves the ID list empty.
                    List<object> _BuffID = (List<object>)dicBuff["buff_id"];
                    if (_BuffID != null)
                    {
                        if (_BuffInfo.m_Buff_id != null)
                        {
                            for (int iBuffID = 0; iBuffID < _BuffID.Count; ++iBuffID)
                            {
                                Dictionary<string, object> dicBuffID = _BuffID[iBuffID] as Dictionary<string, object>;
                                if (dicBuffID == null)
                                {
                                    continue;
                                }

                                TBuffID _ID = new TBuffID();
                                if (_ID == null)
                                {
                                    continue;
                                }

                                _ID.m_Type = (string)dicBuffID["type"];
                                _ID.m_ID = (string)dicBuffID["id"];
                                _BuffInfo.m_Buff_id.Add(_ID);
                            }
                        }
                    }
                    _Data.m_BuffInfoList.Add(_BuffInfo);
                }
                rReturn.m_Content.Add(_Data);
            }
        }

        // Uses ActiveNextCheckTime rather than GetNextHour, so recharge and buff data are
        // re-checked on different schedules.
        s_CheckTime = TTools.ActiveNextCheckTime();

        return rReturn;
    }
    public override string ToString()
    {
        string iRet = string.Empty;
        iRet += string.Format("result:{0},error:{1}\n", m_Result, m_Error);

        for (int iContent = 0; null != m_Content && iContent < m_Content.Count; ++iContent)
        {
            iRet += m_Content[iContent].ToString();
        }

        return iRet;
    }
}

/// <summary>
/// One server address from a config entry; the constants name two type strings, but parsing copies
/// "type" without comparing it to them.
/// </summary>
public class TServerInfo
{
    public const string GAMESERVER_TYPE = "game";
    public const string FILESERVER_TYPE = "FileServer";

    public string type;
    public string IP;
    public TServerInfo() {}
    public override string ToString()
    {
        return string.Format("type:{0}, IP:{1}\n", type, IP);
    }
}
/// <summary>
/// One config entry; ToString prints only part of it and skips player_status, m_iOSReviewCode,
/// m_Encrypt and m_CouponLink.
/// </summary>
public class TConfigInfo
{
    public string bundle_id;
    public List<TServerInfo> server_info;
    public string ios_version;
    public string ios_app_store_link;
    public string ios_asset_bundle_url;
    public string android_version;
    public string android_google_play_link;
    public string android_asset_bundle_url;
    public string android_refresh_token;
    public string android_client_id;
    public string android_client_secret;
    public int is_open;
    public int login_times;
    public int time_zone;
    public int player_status;
    public string m_iOSReviewCode;
    public string m_Encrypt;
    public string m_CouponLink;

    public TConfigInfo() {}
    public override string ToString()
    {
        string ret = string.Empty;
        ret += string.Format("bundle id:{0}\n", bundle_id);
        // server_info must be non-null here; Parse sets it on every entry it adds.
        for (int i = 0; i < server_info.Count; i++)
        {
            ret += server_info[i].ToString();
        }
        ret += string.Format(
            "iOS version:{0}\nApp store link:{1}\niOS asset URL:{2}\nAndroid version:{3}\nGoogle play link:{4}\nAndroid asset URL:{5}\nAndroid refresh token:{6}\nAndroid client id:{7}\nAndroid client secret:{8}\nIs Open:{9}\nLogin Times:{10}\nTime Zone:{11}\n",
            ios_version, ios_app_store_link, ios_asset_bundle_url,
            android_version, android_google_play_link, android_asset_bundle_url, android_refresh_token, android_client_id, android_client_secret,
            is_open, login_times, time_zone);
            return ret;
    }
}
public class TConfigData
{
    /// <summary>
    /// Null after the constructor, and ToString reads its Count.
    /// </summary>
    public List<TConfigInfo> config;

    public TConfigData() {}
    public override string ToString()
    {
        string iRet = string.Empty;
        for (int i = 0; i < config.Count; i++)
        {
            iRet += config[i].ToString();
        }
        return iRet;
    }
}
/// <summary>
/// Result of a config request; content is a flat list of TConfigInfo with no grouping layer.
/// </summary>
public class TConfigReturn
{
    public int result;
    public string error;
    public string id;
    public List<TConfigInfo> content;

    public TConfigReturn() {}
    /// <summary>
    /// Deserializes the text as received, with no Decode step, returning null when it is not a JSON
    /// object; missing keys or wrong types throw.
    /// </summary>
    public static TConfigReturn Parse(string iContent)
    {
        //BO resource does not need encode
        Dictionary<string, object> dicContent = Json.Deserialize(iContent) as Dictionary<string, object>;
        if (dicContent == null)
        {
            return null;
        }

        TConfigReturn rReturn = new TConfigReturn();
        if (rReturn == null)
        {
            return null;
        }

        rReturn.result = int.Parse((string)dicContent["result"]);
        rReturn.error = (string)dicContent["error"];
        // "id" must be a JSON string or null.
        rReturn.id = (string)dicContent["id"];
        rReturn.error = (string)dicContent["error"];

        if (rReturn.result == 0)
        {
            rReturn.content = null;
        }
        else
        {
            rReturn.content = new List<TConfigInfo>();
            if (rReturn.content == null)
            {
                return null;
            }

            List<object> _Content = (List<object>)dicContent["content"];
            if (_Content == null)
            {
                return null;
            }

            // Each object in "content" becomes one TConfigInfo; non-object elements are skipped.
            for (int i = 0; i < _Content.Count; i++)
            {
                TConfigInfo _Info = new TConfigInfo();

                Dictionary<string, object> dicInfo = _Content[i] as Dictionary<string, object>;
                if (dicInfo == null)
                {
                    continue;
                }

                _Info.bundle_id = (string)dicInfo["bundle_id"];
                _Info.ios_version = (string)dicInfo["ios_version"];
                _Info.ios_app_store_link = (string)dicInfo["ios_app_store_link"];
                _Info.ios_asset_bundle_url = (string)dicInfo["ios_asset_bundle_url"];
                _Info.android_version = (string)dicInfo["android_version"];
                _Info.android_google_play_link = (string)dicInfo["android_google_play_link"];
                _Info.android_asset_bundle_url = (string)dicInfo["android_asset_bundle_url"];
                _Info.android_refresh_token = (string)dicInfo["android_refresh_token"];
                _Info.android_client_id = (string)dicInfo["android_client_id"];
                _Info.android_client_secret = (string)dicInfo["android_client_secret"];
                // is_open is an integer JSON number, while login_times and time_zone must be JSON
                // strings holding integers, such as "8".
                _Info.is_open = (int)(long)dicInfo["is_open"];
                _Info.login_times = int.Parse((string)dicInfo["login_times"]);
                _Info.time_zone = int.Parse((string)dicInfo["time_zone"]);
				// Converting through ToString accepts a string or a number: "3" or 3L both give 3.
				_Info.player_status = int.Parse(dicInfo["player_status"].ToString());
                _Info.m_iOSReviewCode = (string)dicInfo["ios_approval_ver"];
                _Info.m_Encrypt = (string)dicInfo["encrypt"];
                _Info.m_CouponLink = (string)dicInfo["coupon_link"];
                // Runs for each entry before its server list is read, so with several entries the
                // last one processed sets the global time zone.
                if (TSystem.Instance != null)
                {
                    TSystem.Instance.m_TimeZone = _Info.time_zone;
                    // time_zone is taken as whole hours: 8 gives a span of +8:00 and -5 gives
                    // -5:00.
                    TSystem.s_TimeZoneSpan = new System.TimeSpan(_Info.time_zone, 0, 0);
                }
                // Created before the key is read, so an entry that is added always has a non-null
                // list.
                _Info.server_info = new List<TServerInfo>();
                List<object> _ServerInfos = (List<object>)dicInfo["server_info"];
                // A null "server_info" skips the rest, so that entry is left out of content,
                // though its time zone has already been applied.
                if (_ServerInfos == null)
                {
                    continue;
                }

                for (int countSI = 0; countSI < _ServerInfos.Count; countSI++)
                {
                    Dictionary<string, object> dicSI = _ServerInfos[countSI] as Dictionary<string, object>;
                    if (dicSI == null)
                    {
                        continue;
                    }

                    TServerInfo _SI = new TServerInfo();

                    _SI.type = (string)dicSI["type"];
                    // The key is lowercase "ip" even though the field is IP.
                    _SI.IP = (string)dicSI["ip"];
                    _Info.server_info.Add(_SI);
                }

                rReturn.content.Add(_Info);
            }
        }
        return rReturn;
    }
    public override string ToString()
    {
        string iRet = string.Empty;
        iRet += string.Format("result:{0},error:{1}\n", result, error);

        for (int iContent = 0; null != content && iContent < content.Count; ++iContent)
        {
            iRet += content[iContent].ToString();
        }

        return iRet;
    }

    /// <summary>
    /// Sets the same login count on every config entry; content must be non-null, which holds only
    /// when result was nonzero.
    /// </summary>
    public void ResetLoginTimes(string iLoginTimes)
    {
        // Convert.ToInt32 turns a null string into 0 and throws FormatException for non-numeric
        // text such as "abc".
        int login_times = System.Convert.ToInt32(iLoginTimes);

        for (int iContent = 0; iContent < content.Count; ++iContent)
        {
            content[iContent].login_times = login_times;
        }
    }
}

/// <summary>
/// Pairs a version code with a file name; nothing in this file fills or reads it.
/// </summary>
public class TLocalizationDataDownloadInfo
{
    public string m_VersionCode;
    public string m_FileName;

    public TLocalizationDataDownloadInfo() {}
}
