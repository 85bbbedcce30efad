// Shared set-up of the network tests: the server side is the library built as Fenvelin.Network (alias
// "server"), the client side is Fenvelin.Network.Client; each has its own TSConfig and action manager.
extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Fenvelin.Network;
using Xunit;
using ServerConfig = server::Fenvelin.Network.TSConfig;
using ServerHandler = server::Fenvelin.Network.TSServerHandlerEx;

namespace Fenvelin.Network.Tests
{
    [CollectionDefinition("Fenvelin.Network")]
    public class NetCollection
    {
    }

    public static class NetTestSetup
    {
        public const string IP = "127.0.0.1";
        public static readonly string Root;
        private static int s_NextPort;

        static NetTestSetup()
        {
            // The default lies below the system's ephemeral ports (32768 and up), which the start tests' free ports and every
            // outgoing connection take, so a test's port is never one of theirs.
            string setting = Environment.GetEnvironmentVariable("FENVELIN_TEST_PORT");
            s_NextPort = string.IsNullOrEmpty(setting) ? 27310 : int.Parse(setting);

            // The game's action classes live in its own assemblies (TSConfig.GetAssembly); here they
            // are the classes of this test assembly.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string name = new AssemblyName(e.Name).Name;
                return name == "Fenvelin-Network-Server" || name == "Fenvelin-Network-Client" ? typeof(NetTestSetup).Assembly : null;
            };

            Root = Path.Combine(Path.GetTempPath(), "fenvelin-net-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Root, "xml"));
            File.WriteAllText(Path.Combine(Root, "xml", "NetTest.xml"),
                "<?xml version=\"1.0\"?>\n<ActionList>\n\t<Action name=\"CSend_Echo\" value=\"5001\"/>\n\t<Action name=\"SSend_Echo\" value=\"5002\"/>\n</ActionList>\n");

            ServerConfig.RUNTYPE = "Server";
            ServerConfig.GAMENAME = "NetTestServer";
            ServerConfig.SERVERROOT = Root + "/";
            ServerConfig.ACTIONXMLNAME = Path.Combine(Root, "xml", "NetTest.xml");
            ServerConfig.DEBUGLEVEL = 0;
        }

        public static int NextPort()
        {
            return Interlocked.Increment(ref s_NextPort) - 1;
        }

        /// <summary>
        /// Sets the client side's config; call before making a client handler.
        /// </summary>
        public static void ClientConfig()
        {
            TSConfig.RUNTYPE = "Client";
            TSConfig.GAMENAME = "NetTestClient";
            TSConfig.DEBUGLEVEL = 0;
        }

        public static Dictionary<string, ushort> Actions()
        {
            return new Dictionary<string, ushort> { { "CSend_Echo", 5001 }, { "SSend_Echo", 5002 } };
        }

        public static ServerHandler StartServer(int port)
        {
            ServerHandler srv = new ServerHandler(IP, port, ServerConfig.ACTIONXMLNAME);
            srv.Start();
            return srv;
        }

        public static TSClientHandlerEx Connect(int port, ISocketEvent socketEvent = null)
        {
            ClientConfig();
            TSClientHandlerEx client;
            if (socketEvent == null)
            {
                client = new TSClientHandlerEx(IP, port, Actions());
            }
            else
            {
                // This constructor takes the address from TSConfig.
                TSConfig.IP = IP;
                TSConfig.PORT = port;
                client = new TSClientHandlerEx(Actions(), socketEvent);
            }
            Assert.True(client.Connect());
            return client;
        }

        /// <summary>
        /// Calls pump until done() holds; false after the timeout.
        /// </summary>
        public static bool Until(Func<bool> done, Action pump, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                pump();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// Runs srv.DoAction on a thread of its own until the returned handle is disposed.
        /// </summary>
        public static IDisposable Pump(ServerHandler srv)
        {
            return new ServerPump(srv);
        }

        private sealed class ServerPump : IDisposable
        {
            private volatile bool m_Stop;
            private readonly Thread m_Thread;

            public ServerPump(ServerHandler srv)
            {
                m_Thread = new Thread(() =>
                {
                    while (!m_Stop)
                    {
                        srv.DoAction();
                        Thread.Sleep(1);
                    }
                });
                m_Thread.IsBackground = true;
                m_Thread.Start();
            }

            public void Dispose()
            {
                m_Stop = true;
                m_Thread.Join();
            }
        }
    }

    public class RecordingSocketEvent : ISocketEvent
    {
        public int Connected;
        public int Disconnected;

        public void OnConnected()
        {
            Interlocked.Increment(ref Connected);
        }

        public void OnDisconnected()
        {
            Interlocked.Increment(ref Disconnected);
        }
    }
}

// The game actions the tests send: each side's classes sit where its TSActionManager looks for them,
// Fenvelin.Network.<GAMENAME>.<action name>.
namespace Fenvelin.Network.NetTestClient
{
    public class CSend_Echo : Fenvelin.Network.TSActionBase
    {
        public CSend_Echo()
        {
        }

        public CSend_Echo(byte[] bytes, int[] ints, string[] strings)
        {
            foreach (byte b in bytes) AddByte(b);
            foreach (int i in ints) AddInt(i);
            foreach (string s in strings) AddString(s);
        }
    }

    public class SSend_Echo : Fenvelin.Network.TSActionBase
    {
        public static readonly List<SSend_Echo> Received = new List<SSend_Echo>();
        public readonly List<byte> Bytes = new List<byte>();
        public readonly List<int> Ints = new List<int>();
        public readonly List<string> Strings = new List<string>();

        public override void run(Fenvelin.Network.TSClient session)
        {
            for (int i = 0; i < GetByteCount(); i++) Bytes.Add(GetByte(i));
            for (int i = 0; i < GetIntCount(); i++) Ints.Add(GetInt(i));
            for (int i = 0; i < GetStringCount(); i++) Strings.Add(GetString(i));
            lock (Received) Received.Add(this);
        }
    }
}

namespace Fenvelin.Network.NetTestServer
{
    public class CSend_Echo : server::Fenvelin.Network.TSActionBase
    {
        public override void run(server::Fenvelin.Network.TSClient session)
        {
            SSend_Echo reply = new SSend_Echo();
            for (int i = 0; i < GetByteCount(); i++) reply.Byte(GetByte(i));
            for (int i = 0; i < GetIntCount(); i++) reply.Int(GetInt(i));
            for (int i = 0; i < GetStringCount(); i++) reply.String(GetString(i));
            session.SendAction(reply);
        }
    }

    public class SSend_Echo : server::Fenvelin.Network.TSActionBase
    {
        public void Byte(byte b) { AddByte(b); }
        public void Int(int i) { AddInt(i); }
        public void String(string s) { AddString(s); }
    }
}
