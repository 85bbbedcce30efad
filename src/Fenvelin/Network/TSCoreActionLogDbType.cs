/*
 * Each network message is logged as one database record. Add copies the message's action id and
 * its byte, int and string counts, then flattens each group into comma-separated text. It stamps
 * the local time and appends the record to the collection named by NETWORKLOGDBNAME.
 * DispatchServer is a plain holder for one server's name, address, port and assets URL.
 */
namespace Fenvelin.Network
{
	public class TSCoreActionLogDbType : TSActionBase
	{
		//For db log
		public string ip { get; set; }

		public int byteCount { get; set; }

		public int intCount { get; set; }

		public int strCount { get; set; }

		public string name		{ get; set; }

		public ushort id		{ get; set; }

		public string byteContent { get; set; }

		public string intContent  { get; set; }

		public string strContent  { get; set; }

		bool status				{ get; set; }

		System.DateTime dateTime { get; set; }

		public TSCoreActionLogDbType() : base() {}

		public static void Add(string ip, TSMessage a, bool status)
		{
			// Logging is skipped when the database name is shorter than 8 characters or the port
			// is below 1000.
			if (TSConfig.DBNAME.Length < 8 || TSConfig.DBPORT < 1000)
			{
				TSDebug.Info2("[TSCoreActionLogDbType] No DB Configured.");
				return;
			}

			TSDatabase mDB = TSDatabase.Instance;

			if (mDB != null)
			{
				TSCoreActionLogDbType b = new TSCoreActionLogDbType ();

				b.ip = ip;
				b.id = a.GetAction ();
				b.byteCount = a.GetByteCount ();
				b.intCount = a.GetIntCount ();
				b.strCount = a.GetStringCount ();
				
				for (int i=0; i<b.byteCount; i++) {
					// Each value is followed by ", ", so bytes 3 and 7 give "3, 7, ". A message
					// with no bytes leaves the field null.
					b.byteContent += string.Empty + a.GetByte (i) + ", "; 
				}

				for (int i=0; i<b.intCount; i++) {
					b.intContent += string.Empty + a.GetInt (i) + ", "; 
				}
				
				for (int i=0; i<b.strCount; i++) {
					b.strContent += a.GetString (i) + ", "; 
				}

				b.dateTime = System.DateTime.Now.ToLocalTime ();

				mDB.Collection<TSCoreActionLogDbType>(TSConfig.NETWORKLOGDBNAME).Add (b);
			}
		}
	}

	public class DispatchServer
	{
		public int ID {get;set;}
		public string GameName {get;set;}
		public string CoreName {get;set;}
		public string IP { get; set; }
		public int Port {get;set;}
		public string AssetsUrl { get; set; }
	}


}
