/*
 * Holds process-wide settings as static fields with built-in defaults, and lets Init overwrite
 * most of them from an XML file when CONFIGTYPE is "auto". Init reads each key in its own try
 * block through TSXmlParser.GetValue, so a missing or unparsable key only logs a note and leaves
 * that field at its default. Init then logs the resulting values and sets the time zone offset.
 * Other code reads the fields after Init: TSDatabase builds its connection from DBIP, DBPORT and
 * DBNAME, and GetAssembly picks an assembly by RUNTYPE. The class also offers a lookup over
 * dispatchServerList, an engine version string and a tar.gz extractor.
 */
using System;

namespace Fenvelin.Network
{
    public static class TSConfig
    {
        /// <summary>
        /// Time zone span
        /// </summary>
        public static TimeSpan s_TimeZoneSpan;
        // ERROR CODE
        public const byte RESULT_OK = 0x01;
        public const byte RESULT_FAILED = 0x00;

        /// <summary>
        /// Config type.
        /// </summary>
        public static string CONFIGTYPE = "auto";

        /// <summary>
        /// Game client/server.
        /// </summary>
        public static string RUNTYPE = "Server";

        /// <summary>
        /// Root path.
        /// </summary>
        public static string SERVERROOT = "./";

        /// <summary>
        /// PC game name.
        /// </summary>
        public static string GAMENAME = "FenvelinGame";

        /// <summary>
        /// Android game name.
        /// </summary>
        public static string ANDROID_GAMENAME = "com.Fenvelin.Game";

        /// <summary>
        /// Google App ClientId.
        /// </summary>
        public static string GOOGLEAPP_CLIENTID = string.Empty;

        /// <summary>
        /// Google App ClientSecret.
        /// </summary>
        public static string GOOGLEAPP_CLIENTSECRET = string.Empty;

        /// <summary>
        /// Google App RefreshToken.
        /// </summary>
        public static string GOOGLEAPP_REFRESHTOKEN = string.Empty;

        /// <summary>
        /// XML full path name.
        /// </summary>
        public static string ACTIONXMLNAME = "./xml/FenvelinGameConfig.xml";

        /// <summary>
        /// Server IP.
        /// </summary>
        public static string IP = "127.0.0.1";

        /// <summary>
        /// Server port.
        /// </summary>
        public static int PORT = 16803;

        /// <summary>
        /// Debug level for server
        /// </summary>
        public static int DEBUGLEVEL = 2;

        /// <summary>
        /// Enable encrypt/decrypt
        /// </summary>
        public static bool SECURITY = false;

        /// <summary>
        /// User type
        /// </summary>
        public static string USERTYPE = "TSUser";

        /// <summary>
        /// Debug log flag
        /// </summary>
        public static bool LOG = false;

        /// <summary>
        /// Database logging
        /// </summary>
        public static bool NETWORKLOGDB = true;

        /// <summary>
        /// Database name for logging
        /// </summary>
        public static string NETWORKLOGDBNAME = "FenvelinNetworkCoreActionLog";

        /// <summary>
        /// Clean Idle time in Seconds
        /// </summary>
        public static int GARBAGECOUNT = 0xFF;

        /// <summary>
        /// Maximum client connection in server.
        /// </summary>
        public static int MAXCONNECTION = 5000;

        /// <summary>
        /// Disconnect player that without response.
        /// </summary>
        public static int DISCONNECTTIMEOUT = 1800;

        /// <summary>
        /// Game keep alive cycle.
        /// </summary>
        public static int KEEPALIVECYCLE = 3000;

        /// <summary>
        /// MongoDB name.
        /// </summary>
        public static string DBNAME = "FenvelinDB";

        /// <summary>
        /// MongoDB ip.
        /// </summary>
        public static string DBIP = "127.0.0.1";

        /// <summary>
        /// MongoDB server port.
        /// </summary>
        public static int DBPORT = 16888;

        /// <summary>
        /// Using thread per core.
        /// </summary>
        public static int THREADING = 1;
        
        /// <summary>
        /// Dispatch server list.
        /// </summary>
        public static System.Collections.Generic.List<DispatchServer> dispatchServerList = new System.Collections.Generic.List<DispatchServer>();

        /// <summary>
        /// Portal.
        /// </summary>
        public static string PORTAL_DOMAIN = "portal.fenvelin.example";

        /// <summary>
        /// Portal port.
        /// </summary>
        public static int PORTAL_PORT = 16801;

        /// <summary>
        /// RDP AES password.
        /// </summary>
        internal static byte[] KEYArray = System.Text.Encoding.Default.GetBytes("KEY_PLACEHOLDER_24_BYTES");

        /// <summary>
        /// RDP AES IV.
        /// </summary>
        internal static byte[] IVArray = System.Text.Encoding.Default.GetBytes("IV_PLACEHOLDER16");

        /// <summary>
        /// RDP public RSA key.
        /// </summary>
        internal static string publicKey =
            @"<RSAKeyValue><Modulus>jG0a/V0R6mri/CCrsoNk6xZfNQlBtak55baKjd0lcCrB7pXHf8/0vCyRi3CUlzalADj7cdRqBe+Ox3FaB5uGPo8xiWq5rd5lPpTs9WSJm5GzCVJseUakC4ygEh4kaVE/oITuEf999wqbFUXfG9ycwunpwOS67X/BeVN8evK9L90=</Modulus><Exponent>EQ==</Exponent></RSAKeyValue>";
        /// <summary>
        /// RDP private RSA key.
        /// </summary>
        internal static string privateKey =
            @"<RSAKeyValue>RSA_PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>";

        /// <summary>
        /// Time Zone.
        /// </summary>
        public static TimeSpan TimeZoneSpan
        {
            // Stays at the default TimeSpan (zero) until Init reaches its last step, so reading it
            // before Init, or after Init returned false, gives no offset.
            get { return s_TimeZoneSpan; }
        }

        /**
         * @brief Init core ndk by config xml.
         * 
         * Init core ndk by config xml.
         * 
         * @param iXMLFullPath XML full path.
         * @return true for success, else false.
         **/
        public static bool Init(string iXMLFullPath)
        {
            //------------------------------------------------------
            // Auto mode
            //------------------------------------------------------
            if (CONFIGTYPE == "auto")
            {
                //------------------------------------------------------
                // No file exist, cancel it
                //------------------------------------------------------
                if (!System.IO.File.Exists(iXMLFullPath))
                {
                    // Returning here happens before any field is touched, so every default stays
                    // and the time zone offset is never set.
                    TSDebug.Info2("[TSConfig] " + iXMLFullPath + " doesn't existing.");
                    return false;
                }

                // Run type
                try { RUNTYPE = TSXmlParser.GetValue(iXMLFullPath, "RunType"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No RunType configured, use default."); }

                // Server root
                try
                {
                    // Keeps everything up to and including the last '/'. For example,
                    // "./conf/Config.xml" has its last '/' at index 6, so SERVERROOT becomes
                    // "./conf/".
                    SERVERROOT = iXMLFullPath.Substring(0, iXMLFullPath.LastIndexOf("/") + 1);
                    // With no '/' the index is -1, so Substring(0, 0) gives an empty string and
                    // the path is cut at the last '\' instead. "C:\game\Config.xml" gives
                    // "C:\game\". If the path has neither separator, SERVERROOT ends up empty
                    // rather than "./".
                    if (String.IsNullOrEmpty(SERVERROOT))
                        SERVERROOT = iXMLFullPath.Substring(0,
                            iXMLFullPath.LastIndexOf("\\") + 1);
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No ServerRoot configured, use default."); }

                // Game name
                try { GAMENAME = TSXmlParser.GetValue(iXMLFullPath, "GameName"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No GameName configured, use default."); }

                // Android game name
                try { ANDROID_GAMENAME = TSXmlParser.GetValue(iXMLFullPath, "AndroidGameName"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No AndroidGameName configured, use default."); }

                // Google App ClientId
                try { GOOGLEAPP_CLIENTID = TSXmlParser.GetValue(iXMLFullPath, "GoogleAppClientId"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No GoogleAppClientId configured, use default."); }

                // Google App ClientSecret
                try { GOOGLEAPP_CLIENTSECRET = TSXmlParser.GetValue(iXMLFullPath, "GoogleAppClientSecret"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No GoogleAppClientSecret configured, use default."); }

                // Google App RefreshToken
                try { GOOGLEAPP_REFRESHTOKEN = TSXmlParser.GetValue(iXMLFullPath, "GoogleAppRefreshToken"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No GoogleAppRefreshToken configured, use default."); }

                // XML full path name
                try
                {
                    // The action XML is looked up in an "xml" folder under SERVERROOT. If GetValue
                    // throws here, ACTIONXMLNAME keeps its default.
                    var _name1 = System.IO.Path.Combine(SERVERROOT, "xml/");
                    ACTIONXMLNAME = _name1 + TSXmlParser.GetValue(iXMLFullPath, "ActionXmlName");

                    // Only when the '/'-style path doesn't exist is the '\' form tried. That
                    // second path is kept even if it doesn't exist either.
                    if (!System.IO.File.Exists(ACTIONXMLNAME))
                    {
                        var _name2 = System.IO.Path.Combine(SERVERROOT, "xml\\");
                        ACTIONXMLNAME = _name2 + TSXmlParser.GetValue(iXMLFullPath, "ActionXmlName");
                    }
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No ActionXmlName configured, use default."); }

                // Portal IP/Port
                try
                {
                    // The domain is assigned before the port is parsed. If PortalPort is missing
                    // or not a number, the new domain stays while the port keeps its default. The
                    // IP/Port and DBIP/DBPort pairs below behave the same way.
                    PORTAL_DOMAIN = TSXmlParser.GetValue(iXMLFullPath, "PortalDomain");
                    PORTAL_PORT = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "PortalPort"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No Portal IP/Port configured, use default."); }
                // Server IP/Port
                try
                {
                    IP = TSXmlParser.GetValue(iXMLFullPath, "IP");
                    PORT = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "Port"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No IP/Port configured, use default."); }

                // Database IP/Port
                try
                {
                    DBIP = TSXmlParser.GetValue(iXMLFullPath, "DBIP");
                    DBPORT = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "DBPort"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No DBIP/DBPort configured, use default."); }

                // Debug level
                try
                {
                    // Int32.Parse throws on a non-numeric value such as "high". The catch below
                    // then keeps the default, as it does for every parsed number in Init.
                    DEBUGLEVEL = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "DebugLevel"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No DebugLevel configured, use default."); }

                // Security
                try
                {
                    // Any value other than exactly "no" turns security on, so "No", "off" or an
                    // empty value all give true. If the key is missing, the default false stays.
                    SECURITY = (TSXmlParser.GetValue(iXMLFullPath, "Security") != "no");
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No Security configured, use default."); }

                // User type
                try { USERTYPE = TSXmlParser.GetValue(iXMLFullPath, "UserType"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No UserType configured, use default."); }

                // TCP logging
                try
                {
                    // The reverse rule from Security: only exactly "on" enables logging, and any
                    // other present value gives false.
                    LOG = (TSXmlParser.GetValue(iXMLFullPath, "Log") == "on");
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No Log configured, use default."); }

                // Database name
                try { DBNAME = TSXmlParser.GetValue(iXMLFullPath, "DBName"); }
                catch (Exception) { TSDebug.Info2("[TSConfig] No DBName configured, use default."); }

                // Max connection
                try
                {
                    MAXCONNECTION = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "MaxConnection"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No MaxConnection configured, use default."); }

                // Disconnect timeout
                try
                {
                    DISCONNECTTIMEOUT = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "DisconnectTimeout"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No DisconnectTimeout configured, use default."); }

                // Threading
                try
                {
                    THREADING = Int32.Parse(TSXmlParser.GetValue(iXMLFullPath, "Threading"));
                }
                catch (Exception) { TSDebug.Info2("[TSConfig] No Threading configured, use default."); }
            }

            // The log covers only the fields Init can set. GARBAGECOUNT, NETWORKLOGDB,
            // NETWORKLOGDBNAME and KEEPALIVECYCLE are neither read nor logged here and keep their
            // defaults unless other code assigns them. When CONFIGTYPE isn't "auto", the loading
            // block is skipped and this logs the defaults.
            TSDebug.Info2("[TSConfig] ConfigType=" + CONFIGTYPE);
            TSDebug.Info2("[TSConfig] RunType=" + RUNTYPE);
            TSDebug.Info2("[TSConfig] ServerRoot=" + SERVERROOT);
            TSDebug.Info2("[TSConfig] GameName=" + GAMENAME);
            TSDebug.Info2("[TSConfig] AndroidGameName=" + ANDROID_GAMENAME);
            TSDebug.Info2("[TSConfig] GoogleAppClientId=" + GOOGLEAPP_CLIENTID);
            // The secret and the refresh token are written as a fixed mask whenever set, so their
            // values never reach the log. An empty value logs as empty.
            TSDebug.Info2("[TSConfig] GoogleAppClientSecret=" + (String.IsNullOrEmpty(GOOGLEAPP_CLIENTSECRET) ? String.Empty : "******"));
            TSDebug.Info2("[TSConfig] GoogleAppRefreshToken=" + (String.IsNullOrEmpty(GOOGLEAPP_REFRESHTOKEN) ? String.Empty : "******"));
            TSDebug.Info2("[TSConfig] DBName=" + DBNAME);
            TSDebug.Info2("[TSConfig] ActionXmlPath=" + ACTIONXMLNAME);
            TSDebug.Info2("[TSConfig] PortalDomain=" + PORTAL_DOMAIN);
            TSDebug.Info2("[TSConfig] PortalPort=" + PORTAL_PORT);
            TSDebug.Info2("[TSConfig] IP=" + IP);
            TSDebug.Info2("[TSConfig] Port=" + PORT);
            TSDebug.Info2("[TSConfig] DBIP=" + DBIP);
            TSDebug.Info2("[TSConfig] DBPort=" + DBPORT);
            TSDebug.Info2("[TSConfig] DebugLevel=" + DEBUGLEVEL);
            TSDebug.Info2("[TSConfig] Security=" + SECURITY);
            TSDebug.Info2("[TSConfig] UserType=" + USERTYPE);
            TSDebug.Info2("[TSConfig] Log=" + LOG);
            TSDebug.Info2("[TSConfig] MaxConnection=" + MAXCONNECTION);
            TSDebug.Info2("[TSConfig] DisconnectTimeout=" + DISCONNECTTIMEOUT);
            TSDebug.Info2("[TSCONFIG] Threading=" + THREADING);
            // The offset is fixed at eight hours on every successful Init, whatever CONFIGTYPE or
            // the XML says.
            s_TimeZoneSpan = new TimeSpan(8, 0, 0);

            // True only means the file existed, or that auto mode was off. Individual keys that
            // failed to load do not change the result.
            return true;
        }

        public static System.Reflection.Assembly GetAssembly()
        {
            // Matching is exact and case-sensitive against RUNTYPE as loaded from the "RunType"
            // key. Each case loads the assembly by name, so that assembly must be resolvable at
            // runtime.
            switch (RUNTYPE)
            {
                case "Server":
                    return System.Reflection.Assembly.Load("Fenvelin-Network-Server");
                case "Unity-Client":
                    return System.Reflection.Assembly.Load("Assembly-CSharp");
                case "Client":
                    return System.Reflection.Assembly.Load("Fenvelin-Network-Client");
                default:
                    // Any other RUNTYPE, including a misspelled or differently cased one, throws
                    // here instead of returning null.
                    throw new System.Exception("Invalid run type(Run type must be one of Server/Unity-Client/Clinet in Config.xml");
            }
        }

        /**
         * @brief Checker for necessary setting.
         * @note call this after Init
         * 
         * @return true for config is OK, else false.
         **/
        public static bool IsConfigOK()
        {
            // Returns true unconditionally, whatever Init loaded.
            return true;
        }

        public static string GetEngineVersion()
        {
            try
            {
                // The version of the assembly that contains this class, not of the calling
                // program.
                System.Version _V = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                string _T = string.Format("{0:00}.{1:00}.{2:00}.{3:0000}",
                    _V.Major, _V.Minor, _V.Build, _V.Revision);
                return _T;
            }
            catch (Exception _DEx)
            {
                TSDebug.Err("[TSInfomration] GetEngineVersion failed:" + _DEx.Message);
                TSDebug.Err("[TSInfomration] " + _DEx.StackTrace);
                // On failure the error is logged and this fixed placeholder is returned instead of
                // throwing.
                return "??:??:????";
            }
        }
        
        /// <summary>
        /// Get server list.
        /// </summary>
        /// <param name="iGameName">Game name.</param>
        /// <param name="iCoreName">Core name.</param>
        public static DispatchServer GetDispatchServerInfo(string iGameName, string iCoreName)
        {
            // The list starts non-null, but it is a public field that can be reassigned, so null
            // is still handled.
            if (dispatchServerList == null)  return null;
            
            DispatchServer _T = null;

            // Scans the whole list without stopping, so if several entries match, the last one in
            // list order is returned. Each entry is also logged at Info level. With no match, _T
            // stays null.
            TSTools.ForEach<DispatchServer>(dispatchServerList, iDS => {
                TSDebug.Info("Game Name=" + iGameName + ", Core Name=" + iCoreName + ", ds.gameName=[" + iDS.GameName + "], ds.coreName=[" + iDS.CoreName + "]");
                if (iDS.GameName == iGameName && iDS.CoreName == iCoreName)
                    _T = iDS;
            });

            return _T;
        }
        
        /// <summary>
        /// Extract travelball with gzip compress method.
        /// </summary>
        /// <param name="iArchiveName">Travel ball name.</param>
        /// <param name="iDestFolder">Extract destination folder.</param>
        public static void ExtractTGZ(string iArchiveName, string iDestFolder)
        {
            // Opening fails with an exception to the caller if the archive doesn't exist. Data
            // flows file, then gzip decompression, then tar reader.
            System.IO.Stream inStream = System.IO.File.OpenRead(iArchiveName);
            System.IO.Stream gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(inStream);

            ICSharpCode.SharpZipLib.Tar.TarArchive _TA = ICSharpCode.SharpZipLib.Tar.TarArchive.CreateInputTarArchive(gzipStream);
            _TA.ExtractContents(iDestFolder);
            // Closed in the reverse order of opening: tar reader, gzip stream, then the file.
            _TA.Close();

            gzipStream.Close();
            inStream.Close();
        }
    }
}
