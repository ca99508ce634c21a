/*
 * UDP peer-to-peer client that sends short space-separated text commands to two servers and raw
 * datagrams to devices, all through one socket. LoginServer works out the NAT type by comparing
 * the endpoint each server reports seeing. ConnectRemoteDevice looks up or takes a device
 * endpoint, punches through, and appends it to the station list that SendData indexes. Every
 * receive overwrites the remote field, which the punch check reads. Server refusals leave Ask as
 * exceptions, and Run turns them into return codes.
 */
namespace MyP2P
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Text;
    using static ErrCodeEnum;

    /// <summary>
    /// P2P客户端
    /// </summary>
    public class MyP2P_Class : MyP2P_Interface
    {
        /// <summary>
        /// Port 0 takes a free local port. The one-second timeout makes Receive throw
        /// SocketException, which Run and RecvData report as UDPTimeout.
        /// </summary>
        private UdpClient udp = new UdpClient(0) { Client = { ReceiveTimeout = 1000 } };
        /// <summary>
        /// The index in this list is the station number, and a device connected twice appears
        /// twice.
        /// </summary>
        private List<IPEndPoint> stations = new();
        private IPEndPoint remote;
        private string step;
        private NetWorkTypeEnum netType;

        public string Server2Name { get; set; }

        public string Server1IP { get; set; }

        public int Server1Point { get; set; }

        public bool IsTravering { get; private set; }

        public IPEndPoint IPDevicePoint { get; set; }

        public bool IsConnectToBOX => stations.Count > 0;

        private IPEndPoint Server1 => new IPEndPoint(IPAddress.Parse(Server1IP), Server1Point);

        private IPEndPoint Server2 => new IPEndPoint(Dns.GetHostAddresses(Server2Name, AddressFamily.InterNetwork)[0], Server1Point);

        public ErrCodeEnum LoginServer(string userName, string userPsw)
        {
            return Run(() =>
            {
                string login = "LOGIN " + userName + " " + userPsw;
                step = "登陆P2P服务器1";
                // The last word of the reply is parsed as the address and port that server saw
                // this socket send from.
                IPEndPoint seen1 = IPEndPoint.Parse(Ask(Server1, login, LoginServer1));
                step = "登陆P2P服务器2";
                IPEndPoint seen2 = IPEndPoint.Parse(Ask(Server2, login, LoginServer2));
                // Different endpoints mean the NAT maps per destination (SYMMETRIC). The same
                // endpoint, carrying the socket's own port and an address on a local interface,
                // means no translation (PUBLIC). Anything else is CONE.
                netType = !seen1.Equals(seen2) ? NetWorkTypeEnum.SYMMETRIC
                    : seen1.Port == ((IPEndPoint)udp.Client.LocalEndPoint).Port
                        && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(seen1.Address)))
                    ? NetWorkTypeEnum.PUBLIC : NetWorkTypeEnum.CONE;
                step = "注册网络类型";
                Ask(Server1, "TYPE " + netType, RegisterNetworkType);
                return OK;
            });
        }

        public ErrCodeEnum ConnectRemoteDevice(string remoteDeviceName, string remoteDeviceID)
        {
            return Run(() =>
            {
                // A set IPDevicePoint skips the FIND lookup on server 2.
                IPEndPoint device = IPDevicePoint
                    ?? IPEndPoint.Parse(Ask(Server2, "FIND " + remoteDeviceName + " " + remoteDeviceID, GetDeviceInfoFromServer));
                step = "NAT穿透 " + remoteDeviceName;
                bool punched = false;
                IsTravering = true;
                // Up to five rounds, each waiting up to one second, so a silent device takes about
                // five seconds. A round counts only if the reply came from the device itself.
                for (int i = 0; i < 5 && !punched; i++)
                {
                    udp.Send("PUNCH"u8, device);
                    punched = RecvData(out _) == OK && device.Equals(remote);
                }
                IsTravering = false;
                if (!punched)
                {
                    return NATTraversing;
                }
                stations.Add(device);
                step = "连接成功";
                return OK;
            });
        }

        /// <summary>
        /// Sends without waiting for an answer. A station number at or past the list size gives
        /// TransmitCmd.
        /// </summary>
        public ErrCodeEnum SendData(byte stationNum, byte[] sendData)
        {
            if (stationNum >= stations.Count)
            {
                return TransmitCmd;
            }
            udp.Send(sendData, stations[stationNum]);
            return OK;
        }

        /// <summary>
        /// Waits up to one second. On a timeout or other socket error, the data is null.
        /// </summary>
        public ErrCodeEnum RecvData(out byte[] recvData)
        {
            try
            {
                recvData = udp.Receive(ref remote);
                return OK;
            }
            catch (SocketException)
            {
                recvData = null;
                return UDPTimeout;
            }
        }

        public void GetStepInfo()
        {
            Console.WriteLine(step + " " + netType);
        }

        public void GetConnStatus()
        {
            for (int i = 0; i < stations.Count; i++)
            {
                Console.WriteLine(i + " " + stations[i]);
            }
        }

        /// <summary>
        /// Forgets the stations but keeps the socket and its local port.
        /// </summary>
        public void Disconnect()
        {
            stations.Clear();
            step = "断开P2P连接";
        }

        /// <summary>
        /// Takes the next datagram received as the answer. A first word other than OK throws with
        /// the given error code, so this must run inside Run.
        /// </summary>
        private string Ask(IPEndPoint server, string cmd, ErrCodeEnum err)
        {
            udp.Send(Encoding.UTF8.GetBytes(cmd), server);
            string[] answer = Encoding.UTF8.GetString(udp.Receive(ref remote)).Split(' ');
            if (answer[0] != "OK")
            {
                throw new ExternalException(cmd, (int)err);
            }
            return answer[^1];
        }

        /// <summary>
        /// SocketException derives from ExternalException, so timeouts land here too. Other
        /// exceptions, such as a reply that fails to parse, are not caught.
        /// </summary>
        private static ErrCodeEnum Run(Func<ErrCodeEnum> job)
        {
            try
            {
                return job();
            }
            catch (ExternalException e)
            {
                return e is SocketException ? UDPTimeout : (ErrCodeEnum)e.ErrorCode;
            }
        }
    }
}
