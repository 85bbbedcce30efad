/*
 * Parses an encoded leaderboard and point schedule reply into a list of TLeaderboardAndPointData.
 * Each holds TLeaderboardAndPointInfo entries with a date range, two xml ids and a platform. Parse
 * decodes with TBOManager, reads the JSON with MiniJSON and drops entries that fail
 * TTools.BOPlatformCheck. None of these types overrides ToString.
 */
using UnityEngine;
using System.Collections.Generic;

// 排行榜與積分資料
public class TLeaderboardAndPointInfo
{
    // 開始時間與結束時間
    public long from_date;
    public long to_date;

    // 排行榜對應檔名
    public string xml_id_1;
    public string xml_id_2;

    // 適用平台
    public int platform;
}

public class TLeaderboardAndPointData
{
    // 排行榜列表
    public List<TLeaderboardAndPointInfo> m_InfoList;

    public TLeaderboardAndPointData()
    {
        // The list is created here, so Parse can add to m_InfoList without allocating it.
        m_InfoList = new List<TLeaderboardAndPointInfo>();
    }

    /// <summary>
    /// Runs only when the garbage collector finalizes the object; it empties the list and drops the
    /// reference.
    /// </summary>
    ~TLeaderboardAndPointData()
    {
        m_InfoList.Clear();
        m_InfoList = null;
    }
}

// 排行榜資料合集
public class TLeaderboardAndPointReturn
{
    // 回傳結果與錯誤訊息
    public int result;
    public string error;

    // 排行榜列表
    public List<TLeaderboardAndPointData> content;

    // 解析函式
	public static TLeaderboardAndPointReturn Parse(string iContent)
	{
		// 解密
		string lTmpStr = null;
		Dictionary<string, object> lTmpDic = null;
		TLeaderboardAndPointReturn lRetVal = null;

		lTmpStr = TBOManager.Instance.Decode(iContent);

		lTmpDic = MiniJSON.Json.Deserialize(lTmpStr) as Dictionary<string, object>;
		if (null == lTmpDic)
		{
			return null;
		}

		lRetVal = new TLeaderboardAndPointReturn();
		if (null == lRetVal)
		{
			return null;
		}

		lRetVal.result = int.Parse((string)lTmpDic["result"]);
		lRetVal.error = (string)lTmpDic["error"];

		if (0 == lRetVal.result)
			lRetVal.content = null;
		else 
		{
			List<System.Object> lLeaderBoardList = (List<System.Object>)lTmpDic["content"];
			if (null == lLeaderBoardList)
			{
				return null;
			}

			// content is allocated only after the content array is found non-null, so a JSON null
			// content makes Parse return null.
			lRetVal.content = new List<TLeaderboardAndPointData>();
			for (int i = 0; i < lLeaderBoardList.Count; ++i)
			{
				Dictionary<string, object> lLeaderBoardDic = lLeaderBoardList[i] as Dictionary<string, object>;
				if (null == lLeaderBoardDic)
				{
					continue;
				}

                TLeaderboardAndPointData lData = new TLeaderboardAndPointData();
			    // A group whose leaderboard value is null is skipped and not added.
			    List<System.Object>      lInfoTmpDic = (List<System.Object>)lLeaderBoardDic["leaderboard"];
			    if (null == lInfoTmpDic)
			    {
				    continue;
			    }

				for (int j = 0; j < lInfoTmpDic.Count; ++j)
				{
                    TLeaderboardAndPointInfo lInfo = null;           

					Dictionary<string, object> lLeaderBoardSubDic = lInfoTmpDic[j] as Dictionary<string, object>;
					lInfo                                         = new TLeaderboardAndPointInfo();
					
					//先檢查平台
					lInfo.platform = (int)((long)lLeaderBoardSubDic["platform"]);
					// Platform is read before the other fields, so an entry rejected by
					// TTools.BOPlatformCheck is never added to the group.
					if (false == TTools.BOPlatformCheck(lInfo.platform))
					{
                        lInfo = null;
						continue;
					}

					lInfo.from_date  = (long)lLeaderBoardSubDic["from_date"];
					lInfo.to_date    = (long)lLeaderBoardSubDic["to_date"];
					lInfo.xml_id_1   = (string)lLeaderBoardSubDic["xml_id_1"];
					lInfo.xml_id_2   = (string)lLeaderBoardSubDic["xml_id_2"];
                    
                    lData.m_InfoList.Add(lInfo);
				}
                // A group is added even if every one of its entries was filtered out.
                lRetVal.content.Add(lData);
			}       
		}		

		return lRetVal;
	}
}
