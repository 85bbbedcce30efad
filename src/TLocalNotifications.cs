/*
 * Schedules Android local notifications through AndroidNotificationManager for energy recovery,
 * upcoming activities and a three-day return reminder. The class is a lazily created singleton,
 * and Release only drops the reference. The check methods store their results in fields that the
 * matching notification methods read. So IsRecoverEnergy must run before
 * NotificationsRecoverEnergy, and IsMissionStart before the mission notifications, or they use
 * stale or default values.
 */
using UnityEngine;
using System.Collections.Generic;

public class TLocalNotifications 
{
	protected static TLocalNotifications s_Instance;
    protected int m_RecoverEnergySecond;
    protected int m_MissionStartSecond;
    protected int m_MissionTime;
    protected string m_MissionTitle;
    protected string m_MissionContent1;
	protected System.DateTime m_ActivityDateFrom;
	protected System.DateTime m_ActivityDateTo;

    protected TLocalNotifications() 
    {
        Initial();
	}

	public static TLocalNotifications Instance
	{
		get
		{
			// Instance creates the singleton on first access; after Release, the next access
			// builds a new one.
			Create();
			return s_Instance;
		}
	}
	public static void Create()
	{
		if (s_Instance == null)
		{
			s_Instance = new TLocalNotifications();
		}
	}
	~TLocalNotifications()
	{
	}
	public static void Release()
	{
		if(s_Instance != null)
		{
			s_Instance = null;
		}
	}
	public void Initial()
    {
	}

    protected void Notifications(string iTitle, string iMsg, int iSecond)
    {
        // Each call schedules one notification through the plugin's singleton manager, passing
        // iSecond through unchanged as its time in seconds.
        SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(iTitle, iMsg, iSecond);
    }

    public void CancelAllLocalNotifications()
    {
        TDebug.Log("Cancel All Local Notifications");
        SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
    }
		
	/// <summary>
	/// 能量恢復的通知設定
	/// 以TPlayer當作靜態資料的存放結構
	/// 無法給多人使用
	/// </summary>	
	public bool IsRecoverEnergy()
	{
		TPlayerData playerData   	= TPlayer.Instance.PlayerData;
		// Seconds until energy is full: the points left after the one in progress at 360 seconds
		// each, plus the seconds left on the current point. Max 50, current 45 and s_RecoverSecond
		// 120 give 4 * 360 + 120 = 1560.
		m_RecoverEnergySecond	   	= (playerData.m_MaxEnergyPoint - (playerData.m_CurrentEnergyPoint + 1)) * 360 + TPlayer.s_RecoverSecond;

		// At full energy the value is zero or negative, and the method returns false.
		return  (m_RecoverEnergySecond > 0) ? true : false;
	}
	public void NotificationsRecoverEnergy()
	{
		string title	= TLocalizationSystem.Instance.GetText("HOLY_STONE");
		string message	= TLocalizationSystem.Instance.GetText("ENERGY_FULL");
		TDebug.Log("Recover Energy Second : " + m_RecoverEnergySecond);
		Notifications(title, message, m_RecoverEnergySecond);
	}
    
    /// <summary>
    /// 活動開始與活動結束的通知設定
    /// </summary>
    public bool IsMissionStart()
    {
        // Scans activities for the first one whose island's first stage has type 2 or 7 and whose
        // start is still in the future. It stores that activity's title key, island id, dates and
        // durations and returns true. Matches that have already started still overwrite those
        // fields before the search continues.
        List<TActivityInfo> ActivityList = TBOManager.Instance.GetActivity();

        if (ActivityList == null)
        {
            TDebug.Warning("NO Activity");
            return false;
        }

        for (int i = 0; i < ActivityList.Count; i++)
        {
            for (int j = 0; j < ActivityList[i].xml_id.Count; j++)
            {
				// A missing stage data centre ends the search with false.
				if(TSpecialStageDataCenter.Instance == null)
				{
					return false;
				}
				
				List<TSpecialStageDataCenter.TStageData> xmlDataList = TSpecialStageDataCenter.Instance.GetIslandStage(ActivityList[i].xml_id[j].id);
                  
                if (xmlDataList != null)
                {
                    if (xmlDataList.Count > 0)
                    {
                        if (xmlDataList[0].StageType == 2 || xmlDataList[0].StageType == 7)
                        {
                            long fromActivity = ActivityList[i].from_date;
                            long toActivity = ActivityList[i].to_date;
                            m_MissionTitle = "StageType_" + xmlDataList[0].StageType.ToString();
                            m_MissionContent1 = xmlDataList[0].IslandID;
							m_ActivityDateFrom = TCoreTools.PHPTimeToCSharpTime(fromActivity, TSystem.Instance.m_TimeZone);
                   			m_ActivityDateTo = TCoreTools.PHPTimeToCSharpTime(toActivity, TSystem.Instance.m_TimeZone);
							
                            System.TimeSpan spanFirstStart = new System.TimeSpan(m_ActivityDateFrom.Ticks - TTools.GetNowTimeTick());
                            // Negative spans are clamped to 0, and a start two hours away gives
                            // 7200 seconds.
                            m_MissionStartSecond = Mathf.Max((int)spanFirstStart.TotalSeconds, 0);

                            System.TimeSpan spanActivity = new System.TimeSpan(m_ActivityDateTo.Ticks - m_ActivityDateFrom.Ticks);
                            m_MissionTime = Mathf.Max((int)spanActivity.TotalSeconds, 0);

                            if (m_MissionStartSecond > 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    protected void NotificationsMissionComingSoon()
    {
        string title	= TLocalizationSystem.Instance.GetText(m_MissionTitle);
        string content	= TLocalizationSystem.Instance.GetText(m_MissionContent1);
        string status	= TLocalizationSystem.Instance.GetText("ACTIVITY_COMING_SOON");
        // Fires ten minutes before the start: 7200 seconds to the start gives 6600.
        int    second	= m_MissionStartSecond - 600;

        TDebug.Log(m_MissionContent1 + " Activity 10Min Second : " + second.ToString());
        Notifications(title, "〝" + content + "〞 " + status, second);
    }

    public void NotificationsMissionStart()
    {
        string title	= TLocalizationSystem.Instance.GetText(m_MissionTitle);
        string content	= TLocalizationSystem.Instance.GetText(m_MissionContent1);
        string status	= TLocalizationSystem.Instance.GetText("ACTIVITY_IN_PROGRESS");

        // Dates are written as year/month/day followed by the time of day, with no zero padding on
        // the date parts.
        string dateFrom	= m_ActivityDateFrom.Year.ToString() + "/" + m_ActivityDateFrom.Month.ToString() + "/" + m_ActivityDateFrom.Day.ToString() + " " + m_ActivityDateFrom.TimeOfDay.ToString();
        string dateTo	= m_ActivityDateTo.Year.ToString() + "/" + m_ActivityDateTo.Month.ToString() + "/" + m_ActivityDateTo.Day.ToString() + " " + m_ActivityDateTo.TimeOfDay.ToString();
        string period	= "(" + dateFrom + " ~ " + dateTo + ")";

        TDebug.Log("ID : " + m_MissionContent1 + period + " Activity Start Second : " + m_MissionStartSecond.ToString());
        Notifications(title + period, "〝" + content + "〞 " + status, m_MissionStartSecond);
    }

    protected void NotificationsMissionLeftOver10Min(int iTime)
    {
        string title	= TLocalizationSystem.Instance.GetText(m_MissionTitle);
        string content	= TLocalizationSystem.Instance.GetText(m_MissionContent1);
        string status	= TLocalizationSystem.Instance.GetText("ACTIVITY_FINISH_IN_10_MIN");

        TDebug.Log(m_MissionContent1 + " Activity Back 10Min Second : " + iTime.ToString());
        // Unlike the other mission notifications, the delay comes from the caller rather than a
        // stored field.
        Notifications(title, "〝" + content + "〞 " + status, iTime);
    }

	/// <summary>
	/// 三天沒登入
	/// </summary>
    public void NotificationsThreeDaysComeBack()
    {
        int    messageIndex	= 0;
        // 259200 seconds is three days.
        int    comeBackSecond	= 259200;
        string messageID		= string.Empty;

        // Random.Range with integers excludes the upper bound, so after the increment the index
        // lies from 1 to 90.
        messageIndex = Random.Range(0, 91);
        messageIndex++;

        // The index is zero-padded into a five-digit id that starts with 1: 7 becomes 10007 and 45
        // becomes 10045.
        if (messageIndex < 1000 && messageIndex >= 100)
        {
            messageID = "10" + messageIndex.ToString();
        }
        else if (messageIndex < 100 && messageIndex >= 10)
        {
            messageID = "100" + messageIndex.ToString();
        }
        else if (messageIndex < 10 && messageIndex > 0)
        {
            messageID = "1000" + messageIndex.ToString();
        }
        else
        {
            TDebug.Error("Notifications ComeBack Massage ERROR!!!");
        }

        string title	= TLocalizationSystem.Instance.GetText("HOLY_STONE");
        string message	= TLocalizationSystem.Instance.GetText("OpVo" + messageID);

        // An empty localised text skips scheduling.
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        TDebug.Log("3天沒登入了唷 : " + comeBackSecond.ToString() + " 口語 : " + message);
        Notifications(title, message, comeBackSecond);
    }
}
