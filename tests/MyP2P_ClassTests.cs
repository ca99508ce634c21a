/*
 * Tests the client against the stub server on loopback port 19000, which has a login key and echo
 * devices BOX1 and BOX2 on the next two ports. Console output goes to one shared writer, so checks
 * read the accumulated text.
 */
namespace MyP2P.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using MyP2P.Stubs;
    using Xunit;
    using static MyP2P.ErrCodeEnum;

    public class MyP2P_ClassTests
    {
        static MyP2P_ClassTests()
        {
            new Thread(() => StubServer.Main(new[] { "19000", "admin:123", "BOX1:0001", "BOX2:0002" })) { IsBackground = true }.Start();
            Console.SetOut(Output);
            // Gives the stub time to bind before any test sends.
            Thread.Sleep(500);
        }

        private static StringWriter Output = new StringWriter();

        [Fact]
        public void LoginFindsNetworkType()
        {
            var p2p = new MyP2P_Class { Server1IP = "127.0.0.1", Server2Name = "localhost", Server1Point = 19000 };
            // A wrong password makes server 1 answer ERR, reported as LoginServer1.
            Assert.Equal(LoginServer1, p2p.LoginServer("admin", "bad"));
            Assert.Equal(OK, p2p.LoginServer("admin", "123"));
            p2p.GetStepInfo();
            // Both servers are on loopback and see the socket's own endpoint, so the type is
            // PUBLIC.
            Assert.Contains("PUBLIC", Output.ToString());
            p2p.Server1Point = 19009;
            // Nothing listens on 19009, so the receive times out.
            Assert.Equal(UDPTimeout, p2p.LoginServer("admin", "123"));
        }

        [Fact]
        public async Task ConnectedStationsEchoDataUntilDisconnect()
        {
            // Server1IP is left unset because connecting only asks server 2.
            var p2p = new MyP2P_Class { Server2Name = "localhost", Server1Point = 19000 };
            Assert.Equal(OK, p2p.ConnectRemoteDevice("BOX1", "0001"));
            Assert.Equal(OK, p2p.ConnectRemoteDevice("BOX2", "0002"));
            Assert.Equal(GetDeviceInfoFromServer, p2p.ConnectRemoteDevice("BOX9", "0001"));
            p2p.IPDevicePoint = IPEndPoint.Parse("127.0.0.1:19009");
            // Nothing answers on 19009, so the five punch rounds take about five seconds, and the
            // check half a second in sees the flag still set.
            var connect = Task.Run(() => p2p.ConnectRemoteDevice("BOX9", "0009"));
            await Task.Delay(500);
            Assert.True(p2p.IsTravering);
            Assert.Equal(NATTraversing, await connect);
            Assert.False(p2p.IsTravering);
            p2p.IPDevicePoint = IPEndPoint.Parse("127.0.0.1:19001");
            // Connecting BOX1 again adds a third station with the same endpoint as station 0.
            Assert.Equal(OK, p2p.ConnectRemoteDevice("BOX1", "0001"));
            for (byte n = 0; n < 3; n++)
            {
                Assert.Equal(OK, p2p.SendData(n, new[] { n }));
                Assert.Equal(OK, p2p.RecvData(out byte[] data));
                Assert.Equal(new[] { n }, data);
            }
            Assert.Equal(TransmitCmd, p2p.SendData(3, new byte[1]));
            Assert.Equal(UDPTimeout, p2p.RecvData(out _));
            p2p.GetConnStatus();
            Assert.EndsWith("0 127.0.0.1:19001\n1 127.0.0.1:19002\n2 127.0.0.1:19001\n", Output.ToString());
            Assert.True(p2p.IsConnectToBOX);
            p2p.Disconnect();
            Assert.False(p2p.IsConnectToBOX);
            Assert.Equal(TransmitCmd, p2p.SendData(0, new byte[1]));
        }
    }
}
