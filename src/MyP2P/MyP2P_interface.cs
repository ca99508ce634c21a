namespace MyP2P
{
    using System;
    using System.Net;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This GUID and the DispId on each member identify the interface and its members to COM
    /// late-bound callers. Changing either, or giving two members the same DispId, breaks clients
    /// built against the current values. Every ErrCodeEnum result means success only when it is OK
    /// (0). LoginServer also determines the network type, and SendData requires hole punching to
    /// have succeeded first.
    /// </summary>
    [Guid("6B79F6EF-EEF6-491b-987E-1459BA8490D1")]
    public interface MyP2P_Interface
    {
        /// <summary>
        /// 连接P2P服务器，这个方法调用后会隐式的完成网络类型的判断
        /// </summary>
        /// <param name="userName">服务器登陆用户名</param>
        /// <param name="userPsw">登陆密码</param>
        /// <returns>登陆服务器的结果(如果返回0则表示成功)</returns>
        [DispId(1)]
        ErrCodeEnum LoginServer(string userName, string userPsw);

        /// <summary>
        /// 这个方法将调用轮询算法，每次链接一个远程设备并对其进行NAT穿透
        /// </summary>
        /// <param name="remoteDeviceName">远程设备名</param>
        /// <param name="remoteDeviceID">远程设备唯一ID标示</param>
        /// <returns>返回值表明打洞的成功与否</returns>
        [DispId(2)]
        ErrCodeEnum ConnectRemoteDevice(string remoteDeviceName, string remoteDeviceID);

        /// <summary>
        /// 向远程设备发送数据，打洞必须成功
        /// </summary>
        /// <param name="stationNum">打洞成功远程设备的编号</param>
        /// <param name="sendData">发送数据</param>
        /// <returns>是否发送成功</returns>
        [DispId(3)]
        ErrCodeEnum SendData(byte stationNum, byte[] sendData);

        /// <summary>
        /// 接受远程打洞成功设备的数据
        /// </summary>
        /// <param name="recvData">接受的数据</param>
        /// <returns>接受的数据是否合法并可用</returns>
        [DispId(4)]
        ErrCodeEnum RecvData(out byte[] recvData);

        /// <summary>
        /// 返回近端客户当前的运行状态
        /// </summary>
        [DispId(5)]
        void GetStepInfo();

        /// <summary>
        /// 返回打洞成功的设备连接状态
        /// </summary>
        [DispId(6)]
        void GetConnStatus();

        /// <summary>
        /// 断开P2P连接
        /// </summary>
        [DispId(7)]
        void Disconnect();

        /// <summary>
        /// P2P服务器地址名
        /// </summary>
        [DispId(8)]
        string Server2Name { get; set; }

        /// <summary>
        /// P2P服务器IP地址
        /// </summary>
        [DispId(9)]
        string Server1IP { get; set; }

        /// <summary>
        /// P2P服务器端口
        /// </summary>
        [DispId(10)]
        int Server1Point { get; set; }

        /// <summary>
        /// 表明当前B客户是否正在尝试去连接对应的A客户端,如果返回值为true，则表示正在等待连接
        /// 否则表明连接成功或连接发生错误
        /// </summary>
        [DispId(11)]
        bool IsTravering { get; }

        /// <summary>
        /// 指示电梯控制系统的IP地址以及UDP端口，用于单独连接电梯控制系统
        /// </summary>
        [DispId(12)]
        IPEndPoint IPDevicePoint { get; set; }

        /// <summary>
        /// 指示与组网系统的连接状态
        /// </summary>
        [DispId(13)]
        bool IsConnectToBOX { get; }
    }
}
