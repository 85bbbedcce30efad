/*
 * Turns an encoded server reply into a three-level gashapon schedule. TGashaponReturn.Parse
 * decodes the text through TBOManager, reads it with MiniJSON, and builds a list of TGashaponData
 * groups. Each group holds TGashaponInfo entries, and each entry carries its TBuffID gifts.
 * Entries are filtered with TTools.BOPlatformCheck while parsing, so callers only get entries that
 * pass the check. The ToString overrides chain down the same levels to give a plain-text dump of
 * the whole reply.
 */
using System.Collections.Generic;

/// <summary>
/// 轉蛋資料
/// </summary>
public class TGashaponInfo
{
    /// <summary>
    /// 轉蛋類別常數
    /// </summary>
    public const string FRIEND_TYPE   = "FriendGasha";
    /// <summary>
    /// Parse copies gasha_type from the reply as it is and does not compare it against these
    /// constants.
    /// </summary>
    public const string HIGHRARE_TYPE = "HighRareGasha";
    public const string SPECIAL_TYPE  = "SpecialGasha";

    /// <summary>
    /// 開始時間與結束時間
    /// </summary>
    public long   from_date;
    /// <summary>
    /// Both dates are copied from JSON integers, which MiniJSON reads as long, with no check that
    /// from_date comes before to_date.
    /// </summary>
    public long   to_date;

    /// <summary>
    /// 轉蛋表面文字
    /// </summary>
    public string title;

    /// <summary>
    /// 適用平台
    /// </summary>
    public int platform;

    /// <summary>
    /// 轉蛋類別
    /// </summary>
    public string gasha_type;

    /// <summary>
    /// 轉蛋檔名
    /// </summary>
    public string gasha_file;
    
    /// <summary>
    /// 奉送品
    /// </summary>
    public List<TBuffID> buff_id;
    
    /// <summary>
    /// 廣告圖片連結
    /// </summary>
    public string img;

    public override string ToString()
    {
        // Formats the scalar fields one per line, then appends each gift's dump. buff_id must be
        // non-null here, which Parse ensures for every entry it keeps.
        string lStr = string.Format("From:{0}\nTo:{1}\nTitle:{2}\nPlatform:{3}\nType:{4}\nFile:{5}\nImg:{6}\n",
                                     this.from_date,
                                     this.to_date,
                                     this.title,
                                     this.platform,
                                     this.gasha_type,
                                     this.gasha_file,
                                     this.img);
        for (int i = 0; i < this.buff_id.Count; ++i)
            lStr += this.buff_id[i].ToString();
        return lStr;
    }
}

/// <summary>
/// 轉蛋
/// </summary>
public class TGashaponData
{
    /// <summary>
    /// 轉蛋列表
    /// </summary>
    public List<TGashaponInfo> gashapon;

    public override string ToString()
    {
        string lStr = string.Empty;
        // Concatenates each entry's dump in list order. gashapon must be non-null, which Parse
        // ensures for every group it adds.
        for (int i = 0; i < this.gashapon.Count; ++i)
            lStr += this.gashapon[i].ToString();
        return lStr;
    }
}

/// <summary>
/// 轉蛋資料合集
/// </summary>
public class TGashaponReturn
{
    /// <summary>
    /// 回傳結果與錯誤訊息
    /// </summary>
    public int    result;
    public string error;

    /// <summary>
    /// 跟伺服器要求到的檔名
    /// </summary>
    public string id;

    /// <summary>
    /// 轉蛋列表
    /// </summary>
    public List<TGashaponData> content;

    /// <summary>
    /// 解析函式
    /// </summary>
    /// <param name="iContent"></param>
    /// <returns></returns>
    public static TGashaponReturn Parse(string iContent)
    {
        //解密
        string                          lTmpStr = null;
        Dictionary<string, object>      lTmpDic = null;
        TGashaponReturn                 lRetVal = null;

        // The reply text is decoded by TBOManager first, and only the decoded string is handed to
        // MiniJSON.
        lTmpStr = TBOManager.Instance.Decode(iContent);

        // MiniJSON yields a Dictionary for a JSON object. Anything else, such as an array, a bare
        // value or unparseable text, makes the as-cast give null, so Parse returns null.
        lTmpDic = MiniJSON.Json.Deserialize(lTmpStr) as Dictionary<string, object>;
        if(null == lTmpDic)
        {
            return null;
        }
        lRetVal = new TGashaponReturn();
        if(null == lRetVal)
        {
            return null;
        }

        // The result arrives as a JSON string such as "1", so it is cast to string and then parsed
        // to 1. A numeric JSON value, a missing key or non-numeric text throws instead of
        // returning null.
        lRetVal.result = int.Parse((string)lTmpDic["result"]);
        lRetVal.error  = (string)lTmpDic["error"];

        // A zero result leaves content null, so callers must check result before walking content;
        // ToString then prints only result and error.
        if(0 == lRetVal.result)
            lRetVal.content = null;
        else
        {
            lRetVal.content = new List<TGashaponData>();
            if(null == lRetVal.content)
            {
                return null;
            }

            // A missing content key throws. A JSON null content makes Parse return null for the
            // whole reply, not a reply with empty content.
            List<System.Object> lGashaponList = (List<System.Object>)lTmpDic["content"];
            if(null == lGashaponList)
            {
                return null;
            }

            // Each element of content becomes one TGashaponData. Elements that are not objects, or
            // whose gashapon value is null, are skipped, so content can end up shorter than the
            // JSON list.
            for(int i = 0; i < lGashaponList.Count; ++i)
            {
                TGashaponData lGashaponData = new TGashaponData();
                if(null == lGashaponData)
                {
                    continue;
                }
                
                lGashaponData.gashapon = new List<TGashaponInfo>();
                if(null == lGashaponData.gashapon)
                {
                    continue;
                }

                Dictionary<string, object> lTableDic = lGashaponList[i] as Dictionary<string, object>;
                if(null == lTableDic)
                {
                    continue;
                }

                List<System.Object> lGashaponDetailList = (List<System.Object>)lTableDic["gashapon"];
                if(null == lGashaponDetailList)
                {
                    continue;
                }

                for(int j = 0; j < lGashaponDetailList.Count; ++j)
                {
                    TGashaponInfo lGashaponDetailInfo = new TGashaponInfo();
                    if(null == lGashaponDetailInfo)
                    {
                        continue;
                    }

                    Dictionary<string, object> lDetailDic = lGashaponDetailList[j] as Dictionary<string, object>;
                    if(null == lDetailDic)
                    {
                        continue;
                    }

                    //先檢查平台
                    lGashaponDetailInfo.platform = (int)((long)lDetailDic["platform"]);
                    // Platform is read before any other field so that entries rejected by
                    // TTools.BOPlatformCheck are dropped early. For example, a JSON platform 2
                    // comes in as long 2, is narrowed to int 2 and passed to the check.
                    if(false == TTools.BOPlatformCheck(lGashaponDetailInfo.platform))
                    {
                        lGashaponDetailInfo = null;
                        continue;
                    }

                    lGashaponDetailInfo.from_date   = (long)lDetailDic["from_date"];
                    lGashaponDetailInfo.to_date     = (long)lDetailDic["to_date"];
                    lGashaponDetailInfo.title       = (string)lDetailDic["title"];
                    lGashaponDetailInfo.gasha_type  = (string)lDetailDic["gasha_type"];
                    lGashaponDetailInfo.gasha_file  = (string)lDetailDic["gasha_file"];
                    lGashaponDetailInfo.buff_id     = new List<TBuffID>();
                    if(null == lGashaponDetailInfo.buff_id)
                    {
                        continue;
                    }
                    // An entry whose buff_id is JSON null is left out of its group entirely, so
                    // every kept entry has a non-null gift list.
                    List<System.Object> lBuffIdList = (List<System.Object>)lDetailDic["buff_id"];
                    if(null == lBuffIdList)
                    {
                        continue;
                    }
                    for(int k = 0; k < lBuffIdList.Count; ++k)
                    {
                        // Each gift object gives its type and id strings to a new TBuffID, added
                        // in the order sent.
                        Dictionary<string,object> lTmp = lBuffIdList[k] as Dictionary<string, object>;
                        TBuffID                   lItem = new TBuffID();
                        if(null == lItem)
                        {
                            continue;
                        }
                        lItem.m_Type = (string)lTmp["type"];
                        lItem.m_ID   = (string)lTmp["id"];
                        lGashaponDetailInfo.buff_id.Add(lItem);
                    }
                    // img is read after the gifts, so a missing img key throws even though the
                    // entry already passed the platform check.
                    lGashaponDetailInfo.img = (string)lDetailDic["img"];

                    lGashaponData.gashapon.Add(lGashaponDetailInfo);
                }

                // A group is added even when every entry was filtered out, leaving it with an
                // empty gashapon list.
                lRetVal.content.Add(lGashaponData);
            }
        }

        return lRetVal;
    }

    public override string ToString()
    {
        string lStr = string.Empty;
        // The null test in the loop condition below lets this run safely for zero-result replies.
        lStr += string.Format("result:{0},error:{1}\n", this.result, this.error);
        for (int i = 0; null != this.content && i < this.content.Count; ++i)
            lStr += this.content[i].ToString();

        return lStr;
    }
}
