/*
 * Turns an encoded activity response into objects. TActivityReturn.Parse passes the text through
 * TBOManager.Instance.Decode and deserializes it with MiniJSON. It then builds a tree:
 * TActivityReturn holds TActivityData items, each data item holds TActivityInfo entries, and each
 * entry can carry TActivityXML items and a TActivityPlaytimes. Entries whose platform fails
 * TTools.BOPlatformCheck are dropped, and list items that are not JSON objects are skipped. A
 * completed parse also sets the shared static s_CheckTime from TTools.GetNextHour. The ToString
 * overrides nest the same way, so printing the root dumps every level.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class TActivityXML
{
    public string type;
    public string id;

    public TActivityXML()
    { 
	return;
    }

    public override string ToString()
    {
	return string.Format("type:{0}, id:{1}\n", type, id);
    }
}

// 重玩次数
public class TActivityPlaytimes
{
    public int m_Times;     // 次数
    public int m_Interval;  // 间隔: [ d--天 h--小时 m--分钟 ]

    public TActivityPlaytimes()
    { 
	return;
    }

    public override string ToString()
    {
	return string.Format("times:{0}, interval:{1}\n", m_Times, m_Interval);
    }
}

public class TActivityInfo
{
	public long from_date;  // 起始时间
	public long to_date;    // 终止时间
	public List<TActivityXML> xml_id;
	public string title;    // 标题
	public string content;  // 内容
	public int platform;    // 0:all, 1:WP8, 2:IOS, 3:Android
	public string img;      // 图片URL

	// 重玩次数
	public TActivityPlaytimes m_PlayTimes;

	public TActivityInfo()
	{
		return;
	}

	~TActivityInfo()
	{
		if (xml_id != null)
		{
			xml_id.Clear();
			xml_id = null;
		}
		
		m_PlayTimes = null;
	}

	public override string ToString()
	{
		// Builds the header line first, then appends each xml entry and the play-times line, so
		// the output follows the same order as the fields.
		string str = string.Empty;
		str += string.Format("From:{0}\nTo:{1}\nTitle:{2}\nContent:{3}\nPlatform:{4}\nImg:{5}\n",
			from_date, to_date, title, content, platform, img);

		if (xml_id != null)
		{
			for (int i = 0; i < xml_id.Count; ++i)
			{
				str += xml_id[i].ToString();
			}
		}

		if (m_PlayTimes != null)
		{
			str += m_PlayTimes.ToString();
		}

		return str;
	}
}

public class TActivityData
{
	public List<TActivityInfo> activity;

	public TActivityData()
	{
		return;
	}

	~TActivityData()
	{
		if (activity != null)
		{
			activity.Clear();
			activity = null;
		}
	}

	public override string ToString()
	{
		string str = string.Empty;

		for (int i = 0; i < activity.Count; ++i)
		{
			str += activity[i].ToString();
		}

		return str;
	}
}

public class TActivityReturn
{
	public int result;              // 结果
	public string error;            // 错误信息
	public List<TActivityData> content;
	/// <summary>
	/// Shared by all instances and set only at the end of Parse, so it keeps its old value when
	/// Parse returns null or throws.
	/// </summary>
	public static long s_CheckTime = 0;

	public TActivityReturn()
	{
		return;
	}

	~TActivityReturn()
	{
		if (content != null)
		{
			content.Clear();
			content = null;
		}
	}

	/// <summary>
	/// Returns null when the decoded text is not a JSON object or content is JSON null. A missing
	/// key throws KeyNotFoundException, and a value of the wrong type throws InvalidCastException
	/// or FormatException.
	/// </summary>
	public static TActivityReturn Parse(string iContent)
	{
		string str = TBOManager.Instance.Decode(iContent);

		Dictionary<string, object> dic = Json.Deserialize(str) as Dictionary<string, object>;
		if (dic == null)
		{
			return null;
		}

		TActivityReturn lRetVal = new TActivityReturn();
		if (lRetVal == null)
		{
			return null;
		}
		// result must arrive as a JSON string: "0" gives 0, while a JSON number fails the string
		// cast.
		lRetVal.result = Int32.Parse((string)dic["result"]);
		lRetVal.error = (string)dic["error"];

		// A result of 0 leaves content null; any other value, such as 1, makes the code read the
		// content array.
		if (lRetVal.result == 0)
		{
			lRetVal.content = null;
		}
		else
		{
			lRetVal.content = new List<TActivityData>();
			if (lRetVal.content == null)
			{
				return null;
			}

			List<object> list = (List<object>) dic["content"];
			if (list == null)
			{
				return null;
			}

			for (int i = 0; i < list.Count; ++i)
			{
				TActivityData data = new TActivityData();
				if (data == null)
				{
					continue;
				}

				data.activity = new List<TActivityInfo>();
				if (data.activity == null)
				{
					continue;
				}

				Dictionary<string, object> dataDic = list[i] as Dictionary<string, object>;
				if (dataDic == null)
				{
					continue;
				}

				// An activity value of JSON null skips this item, but a missing key throws.
				List<object> activityList = (List<object>)dataDic["activity"];
				if (activityList == null)
				{
					continue;
				}

				for (int j = 0; j < activityList.Count; ++j)
				{
					TActivityInfo info = new TActivityInfo();
					if (info == null)
					{
						continue;
					}

					Dictionary<string, object> tmp = activityList[j] as Dictionary<string, object>;
					if (tmp == null)
					{
						continue;
					}

					// MiniJSON returns integers as long, so the value is unboxed as long before
					// narrowing to int; a fractional number would be a double and fail the cast.
					info.platform = (int)(long)tmp["platform"];
					// The platform is checked before any other field is read, so a rejected entry
					// never reaches data.activity.
					if (!TTools.BOPlatformCheck(info.platform))
					{
						info = null;
						continue;
					}

					info.from_date = (long)tmp["from_date"];
					info.to_date = (long)tmp["to_date"];
					info.title = (string)tmp["title"];
					info.content = (string)tmp["content"];
					info.img = (string)tmp["img"];

					// If xml_id is JSON null, info.xml_id stays null, and ToString then prints no
					// xml lines.
					List<object> xml = (List<object>)tmp["xml_id"];
					if (xml != null)
					{
						info.xml_id = new List<TActivityXML>();
						if (info.xml_id != null)
						{
                            for (int k = 0; k < xml.Count; ++k)
                            {
                                Dictionary<string, object> xmlDic = xml[k] as Dictionary<string, object>;
                                if(xmlDic == null)
                                {
                                    continue;
                                }
								
								TActivityXML xmlInfo = new TActivityXML();
								if (xmlInfo == null)
								{
									continue;
								}

								xmlInfo.type = (string)xmlDic["type"];
								xmlInfo.id = (string)xmlDic["id"];
								info.xml_id.Add(xmlInfo);
							}
						}
					}

					// playtimes
					Dictionary<string, object> playtimes = (Dictionary<string, object>)tmp["play_times"];
					if (playtimes != null)
					{
						info.m_PlayTimes = new TActivityPlaytimes();
						if (info.m_PlayTimes != null)
						{
							info.m_PlayTimes.m_Times = Int32.Parse(playtimes["times"].ToString());
							info.m_PlayTimes.m_Interval = Int32.Parse(playtimes["interval"].ToString());
						}
					}

					data.activity.Add(info);
				}

				// An item whose activities were all filtered out is still added, with an empty
				// list.
				lRetVal.content.Add(data);
			}
		}

		// 更新下次检测时间点
		s_CheckTime = TTools.GetNextHour();
        return lRetVal;
	}

	public override string ToString()
	{
		string str = string.Empty;
		str += string.Format("result:{0},error:{1}\n", result, error);
		if (content != null)
		{
			for (int i = 0; i < content.Count; ++i)
			{
				str += content[i].ToString();
			}
		}

		return str;
	}
}
