/*
 * Static logger that keeps three text buffers for info, warnings and errors, with the newest line
 * first and each buffer capped at STRING_LENGTH characters. DoMsg stamps every message and raises
 * it through OnDebugMessage. While TSConfig.LOG is set, it also queues the message in
 * s_LogMSGList, and Err then flushes that queue to an hourly file under SERVERROOT/log. All buffer
 * and queue changes run under m_Lock, and info output is filtered by TSConfig.DEBUGLEVEL.
 */
using UnityEngine; 
using System; 
using System.Collections.Generic; 
using System.IO;

namespace Fenvelin.Network 
{ 
	public class TSDebug {
		public const int STRING_LENGTH = 50000;
		/// <summary>
		/// Lines waiting for WriteLogFile; filled only while TSConfig.LOG is true and emptied on
		/// each flush.
		/// </summary>
		public static List<string> s_LogMSGList = new List<string>();

		
		public enum DEBUG_LEVEL {
			LEVEL_0,
			LEVEL_1,
			LEVEL_2,
			LEVEL_3,

			MAX
		}
 
		public static event TSHandler.DebugEventHandler OnDebugMessage = null;
 
		static string m_Info = string.Empty;
		static string m_Err = string.Empty;
		static string m_Warning = string.Empty;
 
		public static void ClearInfo() { m_Info = string.Empty; }
		public static void ClearErr() { m_Err = string.Empty; }
		public static void ClearWarning() { m_Warning = string.Empty; }

 		static object m_Lock = new object();
 
		public TSDebug() {
			
		}
 
		/// <summary>
		/// Requires DEBUGLEVEL of at least 3; with DEBUGLEVEL 2, Info2 and Info pass but Info3 is
		/// dropped.
		/// </summary>
		internal static void Info3(string iMsg) {
			if (TSConfig.DEBUGLEVEL < 3) return;
			Info("<3>" + iMsg);
		}
 
		internal static void Info2(string iMsg) {
			if (TSConfig.DEBUGLEVEL < 2) return;
			Info("<2>" + iMsg);
		}
 
		public static void Info(string iMsg) {
			if (TSConfig.DEBUGLEVEL < 1) return;
 
			lock (m_Lock)
			{
				m_Info = DoMsg(iMsg, m_Info, string.Empty);
			}
		}
 
		/// <summary>
		/// Warnings and errors bypass DEBUGLEVEL and are always recorded.
		/// </summary>
		public static void Warning(string iMsg)
		{
			lock (m_Lock)
				m_Warning = DoMsg(iMsg, m_Warning, "@Warning ");
		}
 
		public static void Err(string iMsg) {
			lock (m_Lock)
			{
				m_Err = DoMsg(iMsg, m_Err, "!!!ERROR!!! ");
				// m_Lock is already held here; Monitor locks are re-entrant, so the lock inside
				// WriteLogFile does not block.
				WriteLogFile();
			}
		}

		protected static string DoMsg(string iMsg, string iFullMsg, string iMark) {
			// Local time is UTC ticks plus TSConfig.TimeZoneSpan, giving lines such as "03/07
			// 14:05:09 message".
			long ltime = DateTime.UtcNow.Ticks + TSConfig.TimeZoneSpan.Ticks;
			DateTime dt = new DateTime(ltime);
			
			iMsg = iMark + string.Format("{0:00}/{1:00} {2:00}:{3:00}:{4:00} ", dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second)
				+ iMsg;

			if (OnDebugMessage != null) OnDebugMessage(iMsg);

			
			if(TSConfig.LOG == true) {
                if (s_LogMSGList == null)
                    s_LogMSGList = new List<string>();
            
				s_LogMSGList.Add(iMsg);
			}
					

			iMsg += '\n';
			string retStr = iMsg + iFullMsg;
			// The new line is prepended, so the cut drops the oldest tail: 49990 buffered
			// characters plus a 30-character line give 50020, trimmed to 50000.
			if (retStr.Length > STRING_LENGTH) retStr = retStr.Substring(0, STRING_LENGTH);
			
			return retStr;
		}




		public static void WriteLogFile() {
			lock (m_Lock) {
				if( TSConfig.LOG == false) return;
				
				if (s_LogMSGList == null) return;
				if (s_LogMSGList.Count == 0) return;

				string OutTemp = string.Empty;
				foreach (string OutStr in s_LogMSGList) {
					OutTemp += OutStr + "\n";
				}
				
				// Clearing under the same lock right after joining means each queued line is taken
				// by one flush only.
				s_LogMSGList.Clear();
				 
				long ltime = DateTime.UtcNow.Ticks + TSConfig.TimeZoneSpan.Ticks;
				DateTime dt = new DateTime(ltime);
		
				Directory.CreateDirectory(TSConfig.SERVERROOT + "log");
				// One file per game and hour, e.g. March 7 at hour 14 gives GAMENAME_030714.txt,
				// so flushes in the same hour append to it.
				string GAMELOG = TSConfig.SERVERROOT + "log/" + TSConfig.GAMENAME + "_" + dt.Month.ToString("D2") + dt.Day.ToString("D2") + dt.Hour.ToString("D2") + ".txt";
				
				StreamWriter sw = null;
		
				if (File.Exists(GAMELOG)) {
					sw = File.AppendText(GAMELOG);
				} else {
					sw = File.CreateText(GAMELOG);
				}
				sw.WriteLine(OutTemp);
				sw.Close();
				sw = null;
			}
		}



		public static string GetAllInfo() { return m_Info; }
		public static string GetAllErr() { return m_Err; }
		public static string GetAllWarning() { return m_Warning; }

		private static void WriteToFile(string iMsg) {
			lock (m_Lock) {
				DateTime dt = System.DateTime.Now;
			
				Directory.CreateDirectory(TSConfig.SERVERROOT + "log");
				string ERRORLOG = TSConfig.SERVERROOT + "log/" + TSConfig.GAMENAME + "_" + dt.Month.ToString("D2")+ dt.Day.ToString("D2") + dt.Hour.ToString("D2") + ".txt";
				
				StreamWriter sw = null;
				if (File.Exists(ERRORLOG))
					sw = File.AppendText(ERRORLOG);
				else
					sw = File.CreateText(ERRORLOG);
				sw.WriteLine(iMsg);
				sw.Close();
			}
		}
		
		
		protected internal void LogDb(string msg) {
 
		}
		
	} 
} 
