// Test helper for the reply tests: the game's own connection (TConnectServer, set up as the inspector sets it)
// connected to a bare socket on 127.0.0.1 that plays the game server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Fenvelin.Network;
using Fenvelin.Network.T2048;
using Fenvelin.Network.Tests;
using UnityEngine;
using Xunit;

namespace Replies.Tests
{
    public abstract class GameServerPeer : IDisposable
    {
        private readonly TcpListener m_Listener;
        /// <summary>
        /// The server side of the client's connection, accepted once the subclass's connect step
        /// returns.
        /// </summary>
        private readonly Socket m_Peer;
        /// <summary>
        /// Bytes read from the socket but not yet decoded; a partial packet stays here across
        /// Receive calls.
        /// </summary>
        private readonly List<byte> m_Received = new List<byte>();

        protected GameServerPeer(Action<TConnectServer, int> iConnect)
        {
            EngineLoop.Reset();
            EngineLoop.RethrowExceptions = true;
            // CallerFilePath gives this file's compile-time path, so tests/Replies/../../Resources
            // resolves to the Resources folder beside tests whatever the working directory is.
            UnityEngine.Resources.RootPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "Resources"));

            int port = NetTestSetup.NextPort();
            m_Listener = new TcpListener(IPAddress.Parse(NetTestSetup.IP), port);
            // Started before the client connects, so the connection waits in the backlog and
            // AcceptSocket below returns it.
            m_Listener.Start();

            TConnectServer connect = new GameObject("TConnectServer").AddComponent<TConnectServer>();
            connect.m_IsConnectToPortal = false;
            connect.m_GameName = "T2048";
            connect.m_IP = NetTestSetup.IP;
            connect.m_Port = port;
            // Must leave the client connected, because AcceptSocket blocks until a connection
            // arrives.
            iConnect(connect, port);
            m_Peer = m_Listener.AcceptSocket();
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            m_Peer.Close();
            m_Listener.Stop();
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        // Runs frames (with a little wall time for the socket) until done() holds.
        protected static void Frames(Func<bool> done)
        {
            // A ten-second wall-clock limit. Each pass steps the engine 0.1 seconds and sleeps 2
            // ms so socket traffic can arrive between frames.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                EngineLoop.Step(0.1f);
                Thread.Sleep(2);
            }
        }

        // The next game action the client sent (keep-alives skipped), checked to be the named one.
        protected TSMessage Receive(string name)
        {
            byte[] buffer = new byte[65536];
            DateTime end = DateTime.Now.AddSeconds(10);
            while (true)
            {
                // The first four bytes are enough for GetPacketSize, and a packet is decoded only
                // once all its bytes are buffered.
                if (m_Received.Count >= 4 && m_Received.Count >= TSMessage.GetPacketSize(m_Received.ToArray(), 0))
                {
                    int size = TSMessage.GetPacketSize(m_Received.ToArray(), 0);
                    TSMessage msg = TSMessage.Decode(m_Received.ToArray(), 0, size);
                    // Consumed bytes are dropped so the next packet starts at offset 0; anything
                    // after it stays for the next pass or call.
                    m_Received.RemoveRange(0, size);
                    if (msg.GetAction() != 65000)
                    {
                        // ActionDic maps the name to its action number, so a message of another
                        // kind fails here instead of being returned.
                        Assert.Equal(TConnectServer.Instance.ActionDic[name], msg.GetAction());
                        return msg;
                    }
                    continue;
                }
                Assert.True(DateTime.Now < end, "timed out waiting for " + name);
                // Nothing whole is buffered yet, so a frame lets the client send, then every
                // available byte is drained into the buffer.
                EngineLoop.Step(0.1f);
                Thread.Sleep(2);
                while (m_Peer.Available > 0)
                {
                    int n = m_Peer.Receive(buffer);
                    for (int i = 0; i < n; i++) m_Received.Add(buffer[i]);
                }
            }
        }

        protected void Send(string name, byte[] bytes, int[] ints, string[] strings)
        {
            // Values are added by type, and TSMessage keeps a separate index per type, as
            // GetInt(0) and GetByte(0) on the requests show.
            TSMessage msg = new TSMessage(name);
            foreach (byte b in bytes) msg.AddByte(b);
            foreach (int i in ints) msg.AddInt(i);
            foreach (string s in strings) msg.AddString(s);
            m_Peer.Send(TSMessage.Encode(msg));
        }
    }
}
