// 替身：代替P2P服务器1、2与远程设备(电梯控制盒)
namespace MyP2P.Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public static class StubServer
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            var devices = new Dictionary<string, IPEndPoint>();
            for (int n = 1; n < args.Length - 1; n++)
            {
                var device = new UdpClient(devices[args[n + 1]] = new IPEndPoint(IPAddress.Loopback, port + n));
                new Thread(() => Serve(device, (data, from) => data)) { IsBackground = true }.Start();
            }
            Serve(new UdpClient(new IPEndPoint(IPAddress.Loopback, port)), (data, from) =>
            {
                string[] words = Encoding.UTF8.GetString(data).Split(' ');
                string key = string.Join(":", words[1..]);
                return Encoding.UTF8.GetBytes(words[0] == "LOGIN" && key == args[1] ? "OK " + from
                    : words[0] == "TYPE" ? "OK"
                    : words[0] == "FIND" && devices.TryGetValue(key, out IPEndPoint found) ? "OK " + found
                    : "ERR");
            });
        }

        private static void Serve(UdpClient udp, Func<byte[], IPEndPoint, byte[]> answer)
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] data = udp.Receive(ref from);
                udp.Send(answer(data, from), from);
            }
        }
    }
}
