// Client and server sessions of Fenvelin.Network over 127.0.0.1: dispatch by action name, message framing,
// unknown actions, keep-alive and disconnect.
extern alias server;

using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Fenvelin.Network.NetTestClient;
using Xunit;
using ServerHandler = server::Fenvelin.Network.TSServerHandlerEx;

namespace Fenvelin.Network.Tests
{
    [Collection("Fenvelin.Network")]
    public class SessionTests
    {
        private static byte[] Echo(int n, string s)
        {
            // Builds an encoded SSend_Echo carrying n once as a byte and once as an int, plus the
            // string, so a bare socket can play the server's reply.
            TSMessage msg = new TSMessage("SSend_Echo");
            msg.AddByte((byte)n);
            msg.AddInt(n);
            msg.AddString(s);
            return TSMessage.Encode(msg);
        }

        private static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        // A client handler connected to a bare socket that plays the server's part byte by byte.
        private static TSClientHandlerEx ConnectToFake(out TcpListener fake, out Socket peer, RecordingSocketEvent events = null)
        {
            int port = NetTestSetup.NextPort();
            // The listener is started before Connect. The incoming connection waits in its queue,
            // and AcceptSocket returns it afterwards.
            fake = new TcpListener(IPAddress.Parse(NetTestSetup.IP), port);
            fake.Start();
            TSClientHandlerEx client = NetTestSetup.Connect(port, events);
            peer = fake.AcceptSocket();
            lock (SSend_Echo.Received) SSend_Echo.Received.Clear();
            return client;
        }

        [Fact]
        public void ClientActionReachesServerActionAndReplyComesBackIntact()
        {
            int port = NetTestSetup.NextPort();
            ServerHandler srv = NetTestSetup.StartServer(port);
            TSClientHandlerEx client = NetTestSetup.Connect(port);
            try
            {
                using (NetTestSetup.Pump(srv))
                {
                    // The pump thread already drives the server, so the pump passed here does
                    // nothing.
                    Assert.True(NetTestSetup.Until(() => srv.GetClientCount() == 1, () => { }));
                    lock (SSend_Echo.Received) SSend_Echo.Received.Clear();
                    // The bytes cover both sides of the sign boundary (127 and 128) and the
                    // extremes, and the ints include MinValue and MaxValue; the empty string
                    // checks a zero-length value.
                    byte[] bytes = { 0, 1, 127, 128, 255 };
                    int[] ints = { int.MinValue, -1, 0, 5001, int.MaxValue };
                    // About 2 MB of UTF-8: more than one receive, so both ends rebuild it from parts.
                    string[] strings = { "", "rune board", "符文 ✓", new string('符', 700000) };

                    client.GetSession().SendAction(new CSend_Echo(bytes, ints, strings));

                    Assert.True(NetTestSetup.Until(() => SSend_Echo.Received.Count == 1, client.DoAction));
                    SSend_Echo reply = SSend_Echo.Received[0];
                    Assert.Equal(bytes, reply.Bytes);
                    Assert.Equal(ints, reply.Ints);
                    Assert.Equal(strings, reply.Strings);
                    // One client is still registered, so the large message did not cost the
                    // connection.
                    Assert.Equal(1, srv.GetClientCount());
                }
            }
            finally
            {
                client.Disconnect();
                srv.Stop();
            }
        }

        [Fact]
        public void MessagesSplitOrJoinedOnTheWireAreDispatchedWhole()
        {
            TcpListener fake;
            Socket peer;
            TSClientHandlerEx client = ConnectToFake(out fake, out peer);
            try
            {
                byte[] first = Echo(1, "first");
                // Only the first 10 bytes are sent. Until the rest arrives, no number of DoAction
                // calls may dispatch anything.
                peer.Send(first, 0, 10, SocketFlags.None);
                Thread.Sleep(100);
                for (int i = 0; i < 5; i++) client.DoAction();
                Assert.Empty(SSend_Echo.Received);

                // The rest of the first message and two whole ones in a single send.
                peer.Send(Join(first.Skip(10).ToArray(), Echo(2, "second"), Echo(3, "third")));

                Assert.True(NetTestSetup.Until(() => SSend_Echo.Received.Count == 3, client.DoAction));
                // Messages are dispatched in arrival order, and each keeps its own values.
                Assert.Equal(new[] { "first", "second", "third" }, SSend_Echo.Received.Select(r => r.Strings.Single()));
                Assert.Equal(new[] { 1, 2, 3 }, SSend_Echo.Received.Select(r => r.Ints.Single()));
                Assert.Equal(new byte[] { 1, 2, 3 }, SSend_Echo.Received.Select(r => r.Bytes.Single()));
            }
            finally
            {
                client.Disconnect();
                peer.Close();
                fake.Stop();
            }
        }

        [Fact]
        public void UnknownActionIdIsRefusedAndSessionGoesOn()
        {
            TcpListener fake;
            Socket peer;
            TSClientHandlerEx client = ConnectToFake(out fake, out peer);
            try
            {
                byte[] unknown = Echo(9, "unknown");
                // Bytes 4 and 5 hold the action id, high byte first: 0x17 · 256 + 0x71 = 6001.
                unknown[4] = 0x17;
                unknown[5] = 0x71; // action 6001, in no action list
                peer.Send(Join(unknown, Echo(1, "known")));

                Assert.True(NetTestSetup.Until(() => SSend_Echo.Received.Count == 1, client.DoAction));
                // Extra DoAction calls show that nothing else arrives, the refused message
                // included.
                for (int i = 0; i < 5; i++) client.DoAction();
                Assert.Equal("known", SSend_Echo.Received.Single().Strings.Single());
                Assert.True(client.IsConnected());
            }
            finally
            {
                client.Disconnect();
                peer.Close();
                fake.Stop();
            }
        }

        [Fact]
        public void KeepAliveGoesOutOnEvery3001stCall()
        {
            int port = NetTestSetup.NextPort();
            ServerHandler srv = NetTestSetup.StartServer(port);
            TSClientHandlerEx client = NetTestSetup.Connect(port);
            try
            {
                // No pump thread is used here. After accepting, the server side is read by hand
                // with DoReceive and GetMessage, so the keep-alive shows up as a raw message.
                Assert.True(NetTestSetup.Until(() => srv.GetClientCount() == 1, srv.DoAction));
                var serverSide = srv.GetAllClient()[0];
                TSClient session = client.GetSession();

                // 3000 calls send nothing; the sleep gives anything sent time to arrive before the
                // queue is checked.
                for (int i = 0; i < 3000; i++) session.KeepAlive();
                Thread.Sleep(200);
                serverSide.DoReceive();
                Assert.Null(serverSide.GetMessage());

                session.KeepAlive();
                server::Fenvelin.Network.TSMessage msg = null;
                Assert.True(NetTestSetup.Until(() => (msg = serverSide.GetMessage()) != null, serverSide.DoReceive));
                // The keep-alive is action 65000, carrying byte 0, int 0 and the string "0".
                Assert.Equal(65000, msg.GetAction());
                Assert.Equal(0, msg.GetByte(0));
                Assert.Equal(0, msg.GetInt(0));
                Assert.Equal("0", msg.GetString(0));
            }
            finally
            {
                client.Disconnect();
                srv.Stop();
            }
        }

        [Fact]
        public void DisconnectDropsPendingMessagesAndTellsTheSocketEvent()
        {
            RecordingSocketEvent events = new RecordingSocketEvent();
            TcpListener fake;
            Socket peer;
            TSClientHandlerEx client = ConnectToFake(out fake, out peer, events);
            // OnConnected has fired exactly once.
            Assert.True(NetTestSetup.Until(() => events.Connected == 1, () => { }));

            peer.Send(Join(Echo(1, "a"), Echo(2, "b")));
            // Both messages are sent before the close, so the client reads them and the close
            // together.
            peer.Shutdown(SocketShutdown.Both);
            peer.Close();
            fake.Stop();
            Thread.Sleep(200);

            client.DoAction(); // reads both, runs the first
            Assert.Single(SSend_Echo.Received);
            client.DoAction(); // finds the link closed
            Assert.Single(SSend_Echo.Received);
            Assert.Equal(1, events.Disconnected);
            Assert.False(client.IsConnected());
            // One more DoAction after the disconnect drops the session.
            client.DoAction();
            Assert.Null(client.GetSession());
        }

        [Fact]
        public void QueueRebuildsMessagesFedByteByByteAndRefusesABrokenStream()
        {
            NetTestSetup.ClientConfig();
            // Connect is never called, so nothing is opened on port 1.
            new TSClientHandlerEx(NetTestSetup.IP, 1, NetTestSetup.Actions()); // sets the action list
            TSMessageQueue queue = new TSMessageQueue();
            foreach (byte b in Echo(7, "x"))
            {
                // Every one-byte feed is accepted, and the message becomes available only after
                // its last byte.
                Assert.True(queue.OnSocketReceived(new[] { b }, 1));
            }
            TSMessage msg = queue.GetMessage();
            Assert.Equal(5002, msg.GetAction());
            Assert.Equal("x", msg.GetString(0));
            Assert.Null(queue.GetMessage());

            byte[] broken = Echo(7, "x");
            // Bytes 0 to 3 hold the packet size, high byte first, so this stream claims a size of
            // 2.
            broken[0] = broken[1] = broken[2] = 0;
            broken[3] = 2; // a packet size smaller than a header
            Assert.False(queue.OnSocketReceived(broken, broken.Length));
            // After refusing the stream, the queue hands out no message.
            Assert.Null(queue.GetMessage());
        }
    }
}
