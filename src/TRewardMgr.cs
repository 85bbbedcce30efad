/*
 * Parses an encoded login reward reply. TRewardReturn.Parse decodes the text through TBOManager,
 * reads it with MiniJSON, and builds TRewardData records. Each record holds consecutive and total
 * login counts plus TRewardInfo schedules. Each schedule maps its reward_type and circulation_way
 * strings onto TGlobalEnum values and holds TRewardSet groups of TItemPack items. No platform
 * filter is applied. The ToString overrides chain down all four levels into a text dump.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//物品實際包裝
public class TItemPack
{
    public string item_id;
    public int    item_count;
    public string item_note;

    public override string ToString()
    {
        return string.Format("item id:{0},count:{1},note:{2}\n", this.item_id, this.item_count, this.item_note);
    }
}

//物品兌換組
public class TRewardSet
{
    public string type;
    public List<TItemPack> value;

    public override string ToString()
    {
        string lStr = string.Empty;
        lStr += string.Format("type:{0}\n", this.type);
        // value must be non-null; Parse gives each set it keeps an allocated list.
        for (int i = 0; i < this.value.Count; ++i)
            lStr += this.value[i].ToString();

        return lStr;
    }
}

//一筆資料
public class TRewardInfo
{
    public long                    from_date;
    public long                    to_date;
    /// <summary>
    /// Set from the reply string. A string other than the three Parse recognises leaves it at the
    /// enum's default value.
    /// </summary>
    public TGlobalEnum.LOGIN_REWARD_TYPE       reward_type;
    public List<TRewardSet>        set_reward;
    /// <summary>
    /// Parse maps any unrecognised string, or a JSON null, to REPEAT_LAST.
    /// </summary>
    public TGlobalEnum.REWARD_CIRCULATION_TYPE circulation_way;

    public override string ToString()
    {
        string lStr = string.Empty;
        lStr += string.Format("from:{0}\nto:{1}\ntype:{2}\ncir:{3}\n", this.from_date, this.to_date, this.reward_type, this.circulation_way);
        for (int i = 0; i < this.set_reward.Count; ++i)
            lStr += this.set_reward[i].ToString();
        return lStr;
    }
}

//整體資料
public class TRewardData
{
    public int             login_consecutive_times;
    public int             login_total_times;
    public List<TRewardInfo> login_reward;

    public override string ToString()
    {
        string lStr = string.Empty;
        lStr += "[consecutive]\n";
        // The two counts are printed before the schedule list, each under its own bracketed
        // header.
        lStr += "times:" + this.login_consecutive_times + "\n";

        lStr += "[total]\n";
        lStr += "times:" + this.login_total_times + "\n";

        for (int i = 0; i < this.login_reward.Count; ++i)
            lStr += this.login_reward[i].ToString();

        return lStr;
    }
}

public class TRewardReturn
{
    public int    result;
    public string error;
    public List<TRewardData> content;

    public static TRewardReturn Parse(string iContent)
    {
        string                      lTmp = TBOManager.Instance.Decode(iContent);
        Dictionary<string, object>  lTmpDic = MiniJSON.Json.Deserialize(lTmp) as Dictionary<string, object>;
        if (null == lTmpDic)
            return null;

        TRewardReturn lReturn  = new TRewardReturn();
        // result must be a numeric JSON string such as "1"; otherwise int.Parse throws.
        lReturn.result         = int.Parse((string)lTmpDic["result"]);
        lReturn.error          = (string)lTmpDic["error"];
        if (0 == lReturn.result)
            lReturn.content = null;
        else
        {
            // content is allocated before the array is read, but a JSON null content still makes
            // Parse return null for the whole reply.
            lReturn.content             = new List<TRewardData>();
            List<System.Object> lMail_ID_List = (List<System.Object>)lTmpDic["content"];
            if (null == lMail_ID_List)
                return null;

            for (int i = 0; i < lMail_ID_List.Count; ++i)
            {
                TRewardData lData = new TRewardData();
                Dictionary<string, object>  lDic = lMail_ID_List[i] as Dictionary<string, object>;
                if (null != lDic)
                {
                    // A null login_reward value gives an empty schedule list; the record is still
                    // kept.
                    List<System.Object> lRewardList = (List<System.Object>)lDic["login_reward"];
                    lData.login_reward = new List<TRewardInfo>();
                    if (null != lRewardList)
                    {
                        for (int j = 0; j < lRewardList.Count; ++j)
                        {
                            TRewardInfo                 lInfo = new TRewardInfo();
                            Dictionary<string, object>  lInfo_Dic = lRewardList[j] as Dictionary<string, object>;
                            lInfo.from_date = (long)lInfo_Dic["from_date"];
                            lInfo.to_date = (long)lInfo_Dic["to_date"];
                            // Mapping example: "day" becomes MONTHLY. An unmatched string assigns
                            // nothing, so reward_type keeps its default.
                            string lRewardType = (string)lInfo_Dic["reward_type"];

                            if("total" == lRewardType)
                                lInfo.reward_type = TGlobalEnum.LOGIN_REWARD_TYPE.TOTAL;
                            else if("day" == lRewardType)
                                lInfo.reward_type = TGlobalEnum.LOGIN_REWARD_TYPE.MONTHLY;
                            else if("consecutive" == lRewardType)
                                lInfo.reward_type = TGlobalEnum.LOGIN_REWARD_TYPE.CONSECUTIVE;

                            string lCirType = (string)lInfo_Dic["circulation_way"];
                            // "none" and "loop" map directly; anything else, including a JSON
                            // null, falls through to REPEAT_LAST.
                            if("none" == lCirType)
                                lInfo.circulation_way = TGlobalEnum.REWARD_CIRCULATION_TYPE.NONE;
                            else if("loop" == lCirType)
                                lInfo.circulation_way = TGlobalEnum.REWARD_CIRCULATION_TYPE.LOOP;
                            else
                                lInfo.circulation_way = TGlobalEnum.REWARD_CIRCULATION_TYPE.REPEAT_LAST;

                            List<System.Object> lSetRewardList = (List<System.Object>)lInfo_Dic["set_reward"];

                            // A null set_reward value leaves the schedule with an empty set list.
                            lInfo.set_reward = new List<TRewardSet>();
                            if (null != lSetRewardList)
                            {
                                for (int k = 0; k < lSetRewardList.Count; ++k)
                                {
                                    Dictionary<string, object>  lSet_Dic = lSetRewardList[k] as Dictionary<string, object>;
                                    TRewardSet                  lSet = new TRewardSet();
                                    lSet.type = (string)lSet_Dic["type"];
                            
                                    List<System.Object> lItemList = (List<System.Object>)lSet_Dic["value"];
                                    // A set with more than fourteen items (the longest table
                                    // TLoginRewardUI shows) is dropped whole, not trimmed; a set
                                    // whose value is JSON null is kept with an empty list.
                                    if(null != lItemList && lItemList.Count > 14)
                                        continue;

                                    lSet.value = new List<TItemPack>();
                                    if (null != lItemList)
                                    {
                                        for (int l = 0; l < lItemList.Count; ++l)
                                        {
                                            // Each item object must hold item_id, item_count and
                                            // item_note. item_count arrives as a string, so "3"
                                            // parses to 3.
                                            Dictionary<string, object> lItem_Dic = lItemList[l] as Dictionary<string, object>;
                                            TItemPack                  lItem = new TItemPack();
                                            lItem.item_id = (string)lItem_Dic["item_id"];
                                            lItem.item_count = int.Parse((string)lItem_Dic["item_count"]);
                                            lItem.item_note = (string)lItem_Dic["item_note"];
                                            lSet.value.Add(lItem);
                                        }
                                    }
                                    lInfo.set_reward.Add(lSet);
                                }
                            }
                            lData.login_reward.Add(lInfo);
                        }
                    }
                }
                // Both login counts are read as numeric strings after the schedules; for example,
                // "5" becomes 5.
                lData.login_consecutive_times = int.Parse((string)lDic["login_consecutive_times"]);
                lData.login_total_times = int.Parse((string)lDic["login_total_times"]);
                // Records are added in reply order, one per content element.
                lReturn.content.Add(lData);
            }
        }
        return lReturn;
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
