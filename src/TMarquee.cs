/*
 * Parses an encoded marquee reply. TMarqueeBOReturn.Parse decodes the text through TBOManager,
 * reads it with MiniJSON, and builds TMarqueeBOData groups of TMarqueeDataInfo entries. Each entry
 * holds a date range, a platform and message text. Entries that fail TTools.BOPlatformCheck are
 * dropped during parsing. Parse creates each group's list, because the TMarqueeBOData constructor
 * leaves it null.
 */
using System.Collections.Generic;

// 跑馬燈資料
public class TMarqueeDataInfo
{
    // 開始時間與結束時間
    public long from_date;
	public long to_date;

    // 適用平台
    public int platform;
	public string content;

    public override string ToString()
    {
        // The dump lists dates and platform only; the message text is not included.
        string lStr = string.Format("From:{0}\nTo:{1}\nPlatform:{2}\n",
                                     this.from_date,
                                     this.to_date,
                                     this.platform);
        return lStr;
    }
}

// 跑馬燈資料合集
public class TMarqueeBOReturn
{
    // 回傳結果與錯誤訊息
    public int result;
    public string error;

    // 跑馬燈列表
    public List<TMarqueeBOData> content;
    public static long s_CheckTime = 0;

    // 解析函式
    public static TMarqueeBOReturn Parse(string iContent)
    {
        // 解密
        string lTmpStr = null;
        Dictionary<string, object> lTmpDic = null;
        TMarqueeBOReturn lRetVal = null;

        lTmpStr = TBOManager.Instance.Decode(iContent);

        lTmpDic = MiniJSON.Json.Deserialize(lTmpStr) as Dictionary<string, object>;
        if (null == lTmpDic)
        {
            return null;
        }

        lRetVal = new TMarqueeBOReturn();
        if (null == lRetVal)
        {
            return null;
        }

        // result must be a numeric JSON string such as "1". Zero makes content null and skips the
        // list entirely.
        lRetVal.result = int.Parse((string)lTmpDic["result"]);
        lRetVal.error = (string)lTmpDic["error"];

        if (0 == lRetVal.result)
            lRetVal.content = null;
        else
        {
            // A null content array returns null for the whole reply.
            List<System.Object> lMarqueeList = (List<System.Object>)lTmpDic["content"];
            if (null == lMarqueeList)
            {
                return null;
            }

            lRetVal.content = new List<TMarqueeBOData>();
            for (int i = 0; i < lMarqueeList.Count; ++i)
            {
                Dictionary<string, object> lTableDic = lMarqueeList[i] as Dictionary<string, object>;
                TMarqueeBOData lBOData = new TMarqueeBOData();
                if (null == lBOData)
                {
                    continue;
                }

                // Parse creates the list here because the TMarqueeBOData constructor leaves it
                // null.
                lBOData.m_MarqueeList = new List<TMarqueeDataInfo>();
                if (null == lBOData.m_MarqueeList)
                {
                    continue;
                }

                // A group whose marquee value is null is skipped and not added.
                List<System.Object> lMarqueeSubList = (List<System.Object>)lTableDic["marquee"];
                if (null == lMarqueeSubList)
                {
                    continue;
                }

                for (int j = 0; j < lMarqueeSubList.Count; ++j)
                {
                    Dictionary<string, object> lMarqueeSubDic = lMarqueeSubList[j] as Dictionary<string, object>;
                    TMarqueeDataInfo lInfo = new TMarqueeDataInfo();
                    if (null == lInfo)
                    {
                        continue;
                    }

                    //先檢查平台
                    lInfo.platform = (int)((long)lMarqueeSubDic["platform"]);
                    // Platform is checked before the dates and text are read, so a rejected entry
                    // is dropped without touching those keys.
                    if (false == TTools.BOPlatformCheck(lInfo.platform))
                    {
                        lInfo = null;
                        continue;
                    }

                    lInfo.from_date = (long)lMarqueeSubDic["from_date"];
                    lInfo.to_date = (long)lMarqueeSubDic["to_date"];
                    lInfo.content = (string)lMarqueeSubDic["content"];

                    lBOData.m_MarqueeList.Add(lInfo);
                }
                // Groups whose entries were all filtered out are still added, with an empty list.
                lRetVal.content.Add(lBOData);
            }
        }

        return lRetVal;
    }
}

public class TMarqueeBOData
{
    // 跑馬燈列表
    public List<TMarqueeDataInfo> m_MarqueeList;

    public TMarqueeBOData()
    {

    }

    ~TMarqueeBOData()
    {
        // The null guard is needed because the constructor never creates the list.
        if (null != m_MarqueeList)
        {
            m_MarqueeList.Clear();
            m_MarqueeList = null;
        }
    }

    public override string ToString()
    {
        string lStr = string.Empty;
        // Requires m_MarqueeList to be set, as Parse does for each group it adds.
        for (int i = 0; i < this.m_MarqueeList.Count; ++i)
            lStr += this.m_MarqueeList[i].ToString();

        return lStr;
    }
}
