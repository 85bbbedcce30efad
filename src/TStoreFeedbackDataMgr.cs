/*
 * Parses an encoded stored-value feedback reply. TStoreFeedbackDataReturn.Parse decodes the text
 * with TBOManager, reads it with MiniJSON, and builds TStoreFeedbackData lists of
 * TStoreFeedbackDataInfo events. Each event has a date range, title, text and TFeedback
 * price-count tiers. Events that fail TTools.BOPlatformCheck are dropped. When Parse reaches its
 * final return, it sets the shared static s_CheckTime to whatever TTools.ActiveNextCheckTime
 * returns.
 */
using System;
using System.Collections.Generic;

// 儲值回饋
public class TFeedback
{
    // 價格與次數
    public int price;
    public int count;

    public override string ToString()
    {
        return string.Format("price:{0}, count:{1}\n", this.price, this.count);
    }
}

// 儲值回饋詳細資料
public class TStoreFeedbackDataInfo
{
    // 開始時間與結束時間
    public long from_date;
    public long to_date;

    // 適用平台
    public int platform;

    // 活動標題
    public string title;

    // 活動內容
    public string content;

    // 儲值回饋列表
    public List<TFeedback> feedback;
	

    public override string ToString()
    {
        string lStr = string.Format("From:{0}\nTo:{1}\nTitle:{2}\nPlatform:{3}\n",
                                     this.from_date,
                                     this.to_date,
                                     this.title,
                                     this.platform);

        // feedback must be non-null; Parse allocates it for every event it keeps.
        for (int i = 0; i < this.feedback.Count; ++i)
            lStr += this.feedback[i].ToString();
        return lStr;
    }
}



// 儲值回饋清單
public class TStoreFeedbackData
{
    // 儲值贈送列表
    public List<TStoreFeedbackDataInfo> m_StoreFeedbackList;

    public TStoreFeedbackData()
    {

    }

    ~TStoreFeedbackData()
    {
        // The null check is needed because the constructor does not create the list.
        if (null != m_StoreFeedbackList)
        {
            m_StoreFeedbackList.Clear();
            m_StoreFeedbackList = null;
        }
    }

    public override string ToString()
    {
        string lStr = string.Empty;
        // Requires the list that Parse sets on every group it adds.
        for (int i = 0; i < this.m_StoreFeedbackList.Count; ++i)
            lStr += this.m_StoreFeedbackList[i].ToString();

        return lStr;
    }
}

// 儲值回饋資料合集
public class TStoreFeedbackDataReturn
{
    // 回傳結果與錯誤訊息
    public int    result;
    public string error;

    // 儲值回饋資料
    public List<TStoreFeedbackData> content;

    // 伺服器檢查時間
    public static System.Int64 s_CheckTime = 0;

    // 解析函式
    public static TStoreFeedbackDataReturn Parse(string iContent)
    {
        //解密
        string                             lTmpStr = null;
        Dictionary<string, object>         lTmpDic = null;
        TStoreFeedbackDataReturn           lRetVal = null;
        
        lTmpStr = TBOManager.Instance.Decode(iContent);

        lTmpDic = MiniJSON.Json.Deserialize(lTmpStr) as Dictionary<string, object>;
        if(null == lTmpDic)
        {
            return null;
        }

        lRetVal = new TStoreFeedbackDataReturn();
        if(null == lRetVal)
        {
            return null;
        }

        // result is a numeric JSON string. Zero skips the list but still reaches the s_CheckTime
        // update below.
        lRetVal.result = int.Parse((string)lTmpDic["result"]);
        lRetVal.error  = (string)lTmpDic["error"];

        if (0 == lRetVal.result)
            lRetVal.content = null;
        else
        {
            // A null content array returns null before s_CheckTime is updated.
            List<System.Object> lSFBList = (List<System.Object>)lTmpDic["content"];
            if(null == lSFBList)
            {
                return null;
            }

            lRetVal.content = new List<TStoreFeedbackData>();
            for(int i = 0; i < lSFBList.Count; ++i)
            {
                Dictionary<string, object> lTableDic = lSFBList[i] as Dictionary<string, object>;
                if(null == lTableDic)
                {
                    continue;
                }

                TStoreFeedbackData lSFB = new TStoreFeedbackData();

                lSFB.m_StoreFeedbackList = new List<TStoreFeedbackDataInfo>();
                // The group-level key and the event-level key are both named feedback. A group
                // whose feedback value is null is skipped and not added.
                List<System.Object> lSFBSubList = (List<System.Object>)lTableDic["feedback"];
                if (null == lSFBSubList)
                {
                    continue;
                }
                for(int j = 0; j < lSFBSubList.Count; ++j)
                {
                    TStoreFeedbackDataInfo lInfo = new TStoreFeedbackDataInfo();

                    Dictionary<string, object> lSFBSubDic = lSFBSubList[j] as Dictionary<string, object>;
                    if(null == lSFBSubDic)
                    {
                        continue;
                    }

                    // 先檢查平台
					lInfo.platform = (int)((long)lSFBSubDic["platform"]);
					// Platform is checked first, so a rejected event is dropped before its dates,
					// title and text are read.
					if (false == TTools.BOPlatformCheck(lInfo.platform))
					{
                        lInfo = null;
						continue;
					}
                    lInfo.from_date = (long) lSFBSubDic["from_date"];
                    lInfo.to_date   = (long) lSFBSubDic["to_date"];
                    lInfo.title     = (string) lSFBSubDic["title"];
                    lInfo.content   = (string) lSFBSubDic["content"];

                    List<System.Object> lSFBFinalList = (List<System.Object>)lSFBSubDic["feedback"];
                    
                    lInfo.feedback = new List<TFeedback>();
                    if(null == lInfo.feedback)
                    {
                        continue;
                    }

                    for(int k = 0; k < lSFBFinalList.Count; ++k)
                    {
                        Dictionary<string, object> lSFBFinalDic = lSFBFinalList[k] as Dictionary<string, object>;

                        TFeedback lFeedback = new TFeedback();
                        // Price and count arrive as numeric strings; for example, "300" and "2"
                        // give a tier of 300 and 2.
                        lFeedback.price = int.Parse((string)lSFBFinalDic["price"]);
                        lFeedback.count = int.Parse((string)lSFBFinalDic["count"]);
                        lInfo.feedback.Add(lFeedback);
                    }

                    lSFB.m_StoreFeedbackList.Add(lInfo);
                }
                lRetVal.content.Add(lSFB);
            }
        }
        // Refreshed on every parse that reaches this point, including zero-result replies. As a
        // static, the value is shared by all callers.
        s_CheckTime = TTools.ActiveNextCheckTime();
        return lRetVal;
    }
}
