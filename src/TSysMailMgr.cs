/*
 * Parses an encoded system mail reply. TSysMailReturn.Parse decodes the text with TBOManager,
 * reads it with MiniJSON, and builds TSysMailData lists of TSysMailInfo mails. Each mail has
 * dates, title, text, image, mail id and at most five TItems attachments. Mails that fail
 * TTools.BOPlatformCheck, have a null item list or carry more than five items are dropped whole.
 * The ToString overrides chain from the reply down to each attachment for a text dump.
 */
using System;
using System.Collections.Generic;

// 系統郵件物品
public class TItems
{
    // 物品ID和數量
    public int item_id;
    public int item_count;
    public string item_note;

    public override string ToString()
    {
        // The dump prints id and count; item_note is not printed.
        return string.Format("ItemId:{0}\nItemCount:{1}\n", this.item_id, this.item_count);
    }
}

// 系統郵件資訊
public class TSysMailInfo
{
    // 開始時間與結束時間
    public long from_date;
    public long to_date;

    // 適用平台
    public int platform;

    // 郵件標題
    public string title;

    // 郵件內容
    public string content;

    // 郵件夾檔
    public string img;

    // 郵件ID
    public string mail_id;

    // 物品清單
    public List<TItems> item;

    public override string ToString()
    {
        string lStr = string.Format("From:{0}\nTo:{1}\nPlatform:{2}\nTitle:{3}\nContent:{4}\n",
                                     this.from_date,
                                     this.to_date,
                                     this.platform,
                                     this.title,
                                     this.content);
        // item must be non-null; Parse gives every mail it keeps an allocated list.
        for (int i = 0; i < this.item.Count; ++i)
            lStr += this.item[i].ToString();
        return lStr;
    }
}


// 系統郵件資料
public class TSysMailData
{
    // 系統郵件列表
    public List<TSysMailInfo> system_mail;

    public override string ToString()
    {
        string lStr = string.Empty;
        // Requires system_mail, which Parse sets for each group it adds.
        for (int i = 0; i < this.system_mail.Count; ++i)
            lStr += this.system_mail[i].ToString();
        return lStr;
    }
}

// 系統郵件資料合集
public class TSysMailReturn
{
    // 回傳結果與錯誤訊息
    public int    result;
    public string error;

    // 系統郵件物品資料
    public List<TSysMailData> content;

    // 解析函式
    public static TSysMailReturn Parse(string iContent)
    {
        //解密
        string                             lTmpStr = null;
        Dictionary<string, object>         lTmpDic = null;
        TSysMailReturn                     lRetVal = null;
        
        lTmpStr = TBOManager.Instance.Decode(iContent);

        lTmpDic = MiniJSON.Json.Deserialize(lTmpStr) as Dictionary<string, object>;
        if(null == lTmpDic)
        {
            return null;
        }

        lRetVal = new TSysMailReturn();
        if(null == lRetVal)
        {
            return null;
        }

        // result arrives as a numeric string such as "1". Zero leaves content null, and ToString
        // then prints only result and error.
        lRetVal.result = int.Parse((string)lTmpDic["result"]);
        lRetVal.error  = (string)lTmpDic["error"];

        if (0 == lRetVal.result)
            lRetVal.content = null;
        else
        {
            lRetVal.content = new List<TSysMailData>();
            if (null == lRetVal.content)
            {
                return null;
            }

            // A null content array returns null for the whole reply.
            List<System.Object> lMailList = (List<System.Object>)lTmpDic["content"];
            if(null == lMailList)
            {
                return null;
            }

            for(int i = 0; i < lMailList.Count; ++i)
            {
                TSysMailData lMaiData = new TSysMailData();
                if(null == lMaiData)
                {
                    continue;
                }
                
                lMaiData.system_mail = new List<TSysMailInfo>();
                if(null == lMaiData.system_mail)
                {
                    continue;
                }

                // Non-object elements, and groups whose system_mail is null, are skipped.
                Dictionary<string, object> lSysMailDic = lMailList[i] as Dictionary<string, object>;
                if(null == lSysMailDic)
                {
                    continue;
                }

                List<System.Object> lSysMailDetailList = (List<System.Object>)lSysMailDic["system_mail"];
                if(null == lSysMailDetailList)
                {
                    continue;
                }
                for(int j = 0; j < lSysMailDetailList.Count; ++j)
                {
                    TSysMailInfo lSysMailInfo = new TSysMailInfo();
                    if(null == lSysMailInfo)
                    {
                        continue;
                    }
                    Dictionary<string, object> lSysMailContentDic = lSysMailDetailList[j] as Dictionary<string, object>;
                    if(null == lSysMailContentDic)
                    {
                        continue;
                    }
                    
                    //先檢查平台
					lSysMailInfo.platform = (int)((long)lSysMailContentDic["platform"]);
					// Platform is checked before any other field is read, so a rejected mail never
					// reaches the item checks.
					if (false == TTools.BOPlatformCheck(lSysMailInfo.platform))
					{
                        lSysMailInfo = null;
						continue;
					}
                    lSysMailInfo.from_date = (long)lSysMailContentDic["from_date"];
                    lSysMailInfo.to_date   = (long)lSysMailContentDic["to_date"];
                    lSysMailInfo.title     = (string)lSysMailContentDic["title"];
                    lSysMailInfo.content   = (string)lSysMailContentDic["content"];
                    lSysMailInfo.img       = (string)lSysMailContentDic["img"];
                    lSysMailInfo.mail_id   = (string)lSysMailContentDic["mail_id"];
                    List<System.Object> lSysMailItemList = (List<System.Object>)lSysMailContentDic["item"];
                    // A mail whose item value is JSON null is dropped, not kept with no
                    // attachments.
                    if(null == lSysMailItemList)
                    {
                        continue;
                    }
                    // A mail with more than five items is dropped whole, not trimmed: six items
                    // drop the mail, while five are kept.
                    if(lSysMailItemList.Count > 5)
                    {
                        continue;
                    }
                    lSysMailInfo.item      = new List<TItems>();
                    if (null == lSysMailInfo.item)
                    {
                        continue;
                    }

                    for(int k = 0; k < lSysMailItemList.Count; ++k)
                    {
                        // Non-object item entries are skipped, so a mail can end up with fewer
                        // attachments than its list held.
                        Dictionary<string, object> lSysMailItemDic = lSysMailItemList[k] as Dictionary<string, object>;
                        if(null == lSysMailItemDic)
                        {
                            continue;
                        }
                        TItems lSysMailItem = new TItems();
                        if(null == lSysMailItem)
                        {
                            continue;
                        }
                        // item_id and item_count arrive as numeric strings and are parsed to int.
                        // For example, "1001" becomes 1001, while non-numeric text throws.
                        lSysMailItem.item_id    = int.Parse((string)lSysMailItemDic["item_id"]);
                        lSysMailItem.item_count = int.Parse((string)lSysMailItemDic["item_count"]);
                        lSysMailItem.item_note = (string)lSysMailItemDic["item_note"];
                        lSysMailInfo.item.Add(lSysMailItem);
                    }
                    lMaiData.system_mail.Add(lSysMailInfo);
                }
                // A group is added even when all its mails were filtered out.
                lRetVal.content.Add(lMaiData);
            }
        }
        return lRetVal;
    }

    public override string ToString()
    {
        string lStr = string.Empty;
        lStr += string.Format("result:{0},error:{1}\n", this.result, this.error);
        for (int i = 0; null != this.content && i < this.content.Count; ++i)
            lStr += this.content[i].ToString();

        return lStr;
    }
}
