/*
 * Maps action names to numeric IDs and dispatches received messages. DoAction finds the action
 * name for a message's ID, loads the class of that name by reflection from the system or game
 * assembly, hands it the message and runs it. The table comes from the action XML file or from a
 * caller's dictionary, and the built-in system actions are always added to it. One shared instance
 * is kept in a static field and reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fenvelin.Network
{
    class TSActionManager
    {
        /// <summary>
        /// Name-to-ID table; lookups by ID scan it, so when two names share an ID the first one
        /// found wins.
        /// </summary>
        private Dictionary<string, ushort> m_ActionDictionary;
        private static TSActionManager s_Instance = null;

        /// <summary>
        /// A null table becomes an empty one, so the built-in actions are always present.
        /// </summary>
        public TSActionManager(Dictionary<string, ushort> iActions)
        {
            if (iActions == null)
            {
                m_ActionDictionary = new Dictionary<string, ushort>();
            }
            else
            {
                m_ActionDictionary = iActions;
            }
            InitBuildinAction();
        }

        /// <summary>
        /// Used by Instance(), which reads the table from TSConfig.ACTIONXMLNAME.
        /// </summary>
        private TSActionManager()
        {
            m_ActionDictionary = TSXmlParser.ParseAction(TSConfig.ACTIONXMLNAME);
            InitBuildinAction();
        }

        /// <summary>
        /// Dictionary.Add throws on an existing key, so a table that already contains one of these
        /// names makes construction or Instance fail.
        /// </summary>
        private void InitBuildinAction()
        {
            // When ParseAction returned null the table stays null and no built-ins are added.
            if (m_ActionDictionary == null)
            {
                return;
            }

            m_ActionDictionary.Add("CSend_GetConnectionCount", 100);
            m_ActionDictionary.Add("SSend_GetConnectionCount", 101);
            m_ActionDictionary.Add("CSend_PingPong", 800);
            m_ActionDictionary.Add("SSend_PingPong", 801);
            m_ActionDictionary.Add("CSend_GetRemoteXml", 802);
            m_ActionDictionary.Add("SSend_GetRemoteXmlResult", 803);
            m_ActionDictionary.Add("CSend_GetRemoteActionList", 804);
            m_ActionDictionary.Add("SSend_GetRemoteActionListResult", 805);
            m_ActionDictionary.Add("CSend_GetDispatchServerInfoInternal", 806);
            m_ActionDictionary.Add("SSend_DispatchServerResultInternal", 807);
            m_ActionDictionary.Add("CSend_GetAssetInternal", 808);
            m_ActionDictionary.Add("SSend_AssetInternal", 809);
            m_ActionDictionary.Add("CSend_GetAssetMD5Internal", 810);
            m_ActionDictionary.Add("SSend_AssetMD5ResultInternal", 811);
            m_ActionDictionary.Add("CSend_BadAction", 900);
            m_ActionDictionary.Add("SSend_BadAction", 901);
            m_ActionDictionary.Add("Socket_KeepAlive", 65000);
        }

        /// <summary>
        /// The instance is created on the first call and reused afterwards; later calls do not read
        /// the XML file again.
        /// </summary>
        public static TSActionManager Instance()
        {
            if (s_Instance == null)
            {
                s_Instance = new TSActionManager();
            }
            return s_Instance;
        }

        /// <summary>
        /// Unlike Instance(), this replaces the table of an existing instance on every call. A
        /// non-null dictionary is used as given and gets the built-ins added into it; null gives a
        /// fresh table holding only the built-ins.
        /// </summary>
        public static TSActionManager Instance(Dictionary<string, ushort> iActions)
        {
            if (s_Instance == null)
            {
                s_Instance = new TSActionManager(iActions);
            }
            else if (iActions != null)
            {
                s_Instance.m_ActionDictionary = iActions;
                s_Instance.InitBuildinAction();
            }
            else
            {
                s_Instance.m_ActionDictionary = new Dictionary<string, ushort>();
                s_Instance.InitBuildinAction();
            }
            return s_Instance;
        }

        /// <summary>
        /// An unknown name is logged and gives 0.
        /// </summary>
        public ushort GetActionValue(string iActionName)
        {
            if (m_ActionDictionary.ContainsKey(iActionName))
            {
                return m_ActionDictionary[iActionName];
            }
            TSDebug.Err("[TSACtionManager] No Action By Name : " + iActionName);
            return 0;
        }

        /// <summary>
        /// Linear scan of the table; an unknown ID is logged and yields the text [Action NOT
        /// FOUND!].
        /// </summary>
        public string GetActionName(ushort iActionID)
        {
            string actionName = "[Action NOT FOUND!]";
            foreach (KeyValuePair<string, ushort> kv in m_ActionDictionary)
            {
                if (kv.Value == iActionID)
                {
                    actionName = kv.Key;
                    return actionName;
                }
            }
            TSDebug.Err("[TSACtionManager] No Action By ID : " + iActionID);
            return actionName;
        }

        /// <summary>
        /// Always false, so in DoAction every ID below 1000 is looked up among the system actions.
        /// </summary>
        private bool IsReplaced(string action)
        {
            TSDebug.Info2("[TSActionManager] Enter: IsReplaced(" + action + ")");
            return false;
        }

        /// <summary>
        /// Returns true once the action's run has finished without throwing; null input, an ID
        /// missing from the table, a missing assembly or type, and any exception all give false.
        /// </summary>
        public bool DoAction(TSMessage iMsg, TSClient iClient)
        {
            try
            {
                if (iMsg == null || iClient == null)
                {
                    return false;
                }

                if (!m_ActionDictionary.ContainsValue(iMsg.GetAction()))
                {
                    return false;
                }

                // A message that carries no name gets the first name in the table with its ID.
                string actionName = iMsg.GetActionName();
                if (string.IsNullOrEmpty(actionName))
                {
                    foreach (KeyValuePair<string, ushort> kv in m_ActionDictionary)
                    {
                        if (kv.Value == iMsg.GetAction())
                        {
                            actionName = kv.Key;
                            break;
                        }
                    }
                }

                Assembly assembly = null;
                Type actionType = null;
                // IDs below 1000 are system actions. For example, 806 resolves to
                // Fenvelin.Network.SysAction.CSend_GetDispatchServerInfoInternal, loaded from
                // Fenvelin.Network when RUNTYPE is Server and from Fenvelin.Network.Client
                // otherwise; 65000, Socket_KeepAlive, is looked up as
                // Fenvelin.Network.<GAMENAME>.Socket_KeepAlive in the game assembly.
                if (iMsg.GetAction() < 1000 && !IsReplaced(actionName))
                {
                    if (TSConfig.RUNTYPE.Equals("Server"))
                    {
                        assembly = Assembly.Load("Fenvelin.Network");
                    }
                    else
                    {
                        assembly = Assembly.Load("Fenvelin.Network.Client");
                    }

                    if (assembly == null)
                    {
                        return false;
                    }
                    actionType = assembly.GetType("Fenvelin.Network.SysAction." + actionName);
                }
                else
                {
                    assembly = TSConfig.GetAssembly();
                    if (assembly == null)
                    {
                        return false;
                    }
                    actionType = assembly.GetType("Fenvelin.Network." + TSConfig.GAMENAME + "." + actionName);
                }

                if (actionType == null)
                {
                    return false;
                }

                // The type needs a public parameterless constructor; the base constructor builds
                // an empty message that parse then replaces.
                TSActionBase action = (TSActionBase)Activator.CreateInstance(actionType);
                if (action != null)
                {
                    action.parse(iMsg);
                    action.run(iClient);
                }
            }
            catch (KeyNotFoundException)
            {
                // Every exception ends in false; nothing is rethrown to the caller.
                TSDebug.Err("[TSActionManager] Action not found: " + iMsg.GetAction());
                return false;
            }
            catch (ArgumentNullException)
            {
                TSDebug.Err("[TSActionManager] Null argument, make sure you have class Fenvelin.Network." + TSConfig.GAMENAME + "." + GetActionName(iMsg.GetAction()) + " existing.");
                return false;
            }
            catch (Exception ex)
            {
                TSDebug.Err("[TSActionManager] DoAction failed: " + ex.Message);
                TSDebug.Err("[TSActionManager] " + ex.StackTrace);
                return false;
            }
            return true;
        }
    }
}
