/*
 * Command-line run of the client: logs in with the first five arguments, connects each later
 * name:id argument, greets stations in turn and prints each reply, then prints state and
 * disconnects.
 */
#:project ../src/MyP2P/MyP2P_DLL.csproj
using System.Text;
using MyP2P;

var p2p = new MyP2P_Class { Server1IP = args[0], Server1Point = int.Parse(args[1]), Server2Name = args[2] };
var login = p2p.LoginServer(args[3], args[4]);
Console.WriteLine("LoginServer " + login);
if (login != ErrCodeEnum.OK)
{
    return;
}
for (int i = 5; i < args.Length; i++)
{
    string[] device = args[i].Split(':');
    Console.WriteLine(args[i] + " " + p2p.ConnectRemoteDevice(device[0], device[1]));
}
// Ends at the first station number with no connected device.
for (byte n = 0; p2p.SendData(n, Encoding.UTF8.GetBytes("hello " + n)) == ErrCodeEnum.OK; n++)
{
    Console.WriteLine($"SendData {n} OK, RecvData {p2p.RecvData(out byte[] data)} {Encoding.UTF8.GetString(data ?? [])}");
}
p2p.GetStepInfo();
p2p.GetConnStatus();
p2p.Disconnect();
Console.WriteLine("IsConnectToBOX " + p2p.IsConnectToBOX);
