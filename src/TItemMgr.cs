/*
 * Turns an encoded server reply into item lists. TItemReturn.Parse decodes the text with
 * TBOManager, reads the JSON with MiniJSON, and fills a list of TItemData, each holding TItemInfo
 * records with id, type and name. No platform filtering is done, so every well-formed item object
 * is kept. The ToString overrides chain down the levels into a text dump.
 */
using System.Collections.Generic;

/// <summary>
/// 道具資訊
/// </summary>
public class TItemInfo
{
	/// <summary>
	/// 道具 ID
	/// </summary>
	public int    itemid;

	/// <summary>
	/// 道具類型
	/// </summary>
	public string type;

	/// <summary>
	/// 道具名稱
	/// </summary>
	public string name;

	public override string ToString()
	{
		// The dump shows only id and name; type is not printed.
		return string.Format("Id:{0}, Name:{1}\n", this.itemid, this.name);
	}
}

/// <summary>
/// 道具列表
/// </summary>
public class TItemData
{
    /// <summary>
    /// 道具列表
    /// </summary>
    public List<TItemInfo> item_list;

    public override string ToString()
    {
        string lStr = string.Empty;
        // Relies on item_list being non-null, which Parse ensures for every TItemData it adds.
        for (int i = 0; i < this.item_list.Count; ++i)
            lStr += this.item_list[i].ToString();
        return lStr;
    }
}

/// <summary>
/// 道具詳盡資料
/// </summary>
public class TItemReturn
{
    /// <summary>
    /// 查詢結果
    /// </summary>
    public int    result;

    /// <summary>
    /// 錯誤訊息
    /// </summary>
    public string error;

    /// <summary>
    /// 回傳道具列表
    /// </summary>
    public List<TItemData> content;

    /// <summary>
    /// 解析回傳道具列表資料
    /// </summary>
    /// <param name="iContent"></param>
    /// <returns></returns>
    public static TItemReturn Parse(string iContent)
    {
        //解密
        string                          lTmpStr = null;
        Dictionary<string, object>      lTmpDic = null;
        TItemReturn                     lRetVal = null;

        lTmpStr = TBOManager.Instance.Decode(iContent);
        // A decoded reply that is not a JSON object gives a null return rather than an exception.
        lTmpDic = MiniJSON.Json.Deserialize(lTmpStr) as Dictionary<string, object>;

        if (null == lTmpDic)
        {
            return null;
        }

        lRetVal = new TItemReturn();
        if (null == lRetVal)
        {
            return null;
        }

        // result and itemid are sent as JSON strings and parsed with int.Parse, so "12" becomes
        // 12, while non-numeric text throws FormatException.
        lRetVal.result = int.Parse((string)lTmpDic["result"]);
        lRetVal.error = (string)lTmpDic["error"];

        // Zero leaves content null; ToString then prints only result and error.
        if (0 == lRetVal.result)
            lRetVal.content = null;
        else
        {
            lRetVal.content = new List<TItemData>();
            if (null == lRetVal.content)
            {
                return null;
            }

            // A JSON null content makes the whole Parse return null, even though result and error
            // were already read.
            List<System.Object> lItemDataList = (List<System.Object>)lTmpDic["content"];
            if (null == lItemDataList)
            {
                return null;
            }

            for (int i = 0; i < lItemDataList.Count; ++i)
            {
                TItemData lItemData = new TItemData();
                if (null == lItemData)
                {
                    continue;
                }

                lItemData.item_list = new List<TItemInfo>();
                if (null == lItemData.item_list)
                {
                    continue;
                }

                // Elements that are not objects, or whose item_list is null, are skipped without
                // adding a TItemData.
                Dictionary<string, object> lItemInfoDic = lItemDataList[i] as Dictionary<string, object>;
                if (null == lItemInfoDic)
                {
                    continue;
                }

                List<System.Object> lItemList = (List<System.Object>)lItemInfoDic["item_list"];
                if (null == lItemList)
                {
                    continue;
                }

                for (int j = 0; j < lItemList.Count; ++j)
                {
                    TItemInfo lItemInfo = new TItemInfo();
                    if (null == lItemInfo)
                    {
                        continue;
                    }

                    Dictionary<string, object> lDetailDic = lItemList[j] as Dictionary<string, object>;
                    if (null == lDetailDic)
                    {
                        continue;
                    }

                    // All three keys are required; a missing one throws KeyNotFoundException out
                    // of Parse.
                    lItemInfo.itemid = int.Parse((string)lDetailDic["itemid"]);
                    lItemInfo.name = (string)lDetailDic["name"];
                    lItemInfo.type = (string)lDetailDic["type"];

                    lItemData.item_list.Add(lItemInfo);
                }

                // An empty item_list still produces a TItemData, with an empty list.
                lRetVal.content.Add(lItemData);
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
