// The portal's system actions over 127.0.0.1: dispatch info, action list, remote xml and asset download fill TSPortal.
extern alias server;

using System.IO;
using System.Linq;
using Fenvelin.Network.SysAction;
using Xunit;
using ServerConfig = server::Fenvelin.Network.TSConfig;
using ServerHandler = server::Fenvelin.Network.TSServerHandlerEx;

namespace Fenvelin.Network.Tests
{
    [Collection("Fenvelin.Network")]
    public class PortalTests
    {
        [Fact]
        public void PortalSystemActionsFillPortalInfo()
        {
            int port = NetTestSetup.NextPort();
            string root = NetTestSetup.Root;
            // The dispatch list holds one entry, so only the Rune/Battle pair can be found.
            ServerConfig.dispatchServerList.Clear();
            ServerConfig.dispatchServerList.Add(new server::Fenvelin.Network.DispatchServer
            {
                GameName = "Rune", CoreName = "Battle", IP = "127.0.0.2", Port = 9527, AssetsUrl = "http://127.0.0.1/assets"
            });
            // i * 7 is truncated to a byte and wraps around, so any shifted, lost or doubled byte
            // changes the comparison below.
            byte[] asset = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            Directory.CreateDirectory(Path.Combine(root, "assets", "pkg"));
            File.WriteAllBytes(Path.Combine(root, "assets", "pkg", "rune.tar.gz"), asset);
            // The file ends in a newline, and serverMD5 is expected without it.
            File.WriteAllText(Path.Combine(root, "assets", "pkg", "rune.md5"), "5d41402abc4b2a76\n");
            string download = Path.Combine(root, "download");
            Directory.CreateDirectory(download);

            ServerHandler srv = NetTestSetup.StartServer(port);
            TSClientHandlerEx client = null;
            try
            {
                using (NetTestSetup.Pump(srv))
                {
                    NetTestSetup.ClientConfig();
                    // Retrive asks the given server for the entry that matches the game and core
                    // names; an unknown core gives null.
                    TSPortalInfo pi = TSPortal.Retrive("Rune", "Battle", NetTestSetup.IP, port);
                    Assert.NotNull(pi);
                    Assert.Equal(TSConfig.RESULT_OK, pi.resultCode);
                    Assert.Equal(new object[] { "Rune", "Battle", "127.0.0.2", 9527, "http://127.0.0.1/assets" },
                        new object[] { pi.gameName, pi.coreName, pi.ip, pi.port, pi.extraInfo });
                    Assert.Null(TSPortal.Retrive("Rune", "NoSuchCore", NetTestSetup.IP, port));

                    client = NetTestSetup.Connect(port);
                    TSClient session = client.GetSession();
                    session.SendAction(new CSend_GetRemoteActionList());
                    // Each system action sets a wait handle when its reply has run. WaitOne(0)
                    // polls without blocking, and client.DoAction runs the replies.
                    Assert.True(NetTestSetup.Until(() => TSPortal.getActionDone.WaitOne(0), client.DoAction));
                    Assert.Equal(5001, TSPortal.pi.remoteActions["CSend_Echo"]);
                    Assert.Equal(5002, TSPortal.pi.remoteActions["SSend_Echo"]);

                    session.SendAction(new CSend_GetRemoteXml("NetTest.xml"));
                    Assert.True(NetTestSetup.Until(() => TSPortal.getXmlDone.WaitOne(0), client.DoAction));
                    // The XML that comes back equals the file with each tab written as four
                    // spaces.
                    string xml = File.ReadAllText(Path.Combine(root, "xml", "NetTest.xml")).Replace("\t", "    ");
                    Assert.Equal(xml, TSPortal.pi.remoteXmls["NetTest.xml"]);

                    // The downloaded asset is written into this directory as "<name>.tar.gz".
                    TSPortal.updateTargetTemp = download;
                    session.SendAction(new CSend_GetAssetMD5Internal("pkg", "rune"));
                    Assert.True(NetTestSetup.Until(() => TSPortal.updateGameAssetEvent1.WaitOne(0), client.DoAction));
                    Assert.Equal("5d41402abc4b2a76", TSPortal.serverMD5);
                    // The MD5 request goes first, and the asset is asked for only after its handle
                    // is set.
                    session.SendAction(new CSend_GetAssetInternal("pkg", "rune"));
                    Assert.True(NetTestSetup.Until(() => TSPortal.updateGameAssetEvent2.WaitOne(0), client.DoAction));
                    Assert.Equal(asset, File.ReadAllBytes(Path.Combine(download, "rune.tar.gz")));
                }
            }
            finally
            {
                // The pump was already stopped when the using block ended; the client and the
                // server are closed even when an assertion fails.
                if (client != null) client.Disconnect();
                srv.Stop();
            }
        }
    }
}
