namespace MyP2P
{
    /// <summary>
    /// NAT类型
    /// </summary>
    public enum NetWorkTypeEnum : int
    {
        /// <summary>
        /// 公网IP
        /// </summary>
        PUBLIC = 1,

        /// <summary>
        /// 锥型NAT
        /// </summary>
        CONE = 2,

        /// <summary>
        /// 对称型NAT
        /// </summary>
        SYMMETRIC = 3,

        /// <summary>
        /// 混合型NAT
        /// </summary>
        UNSYMMETRIC = 4
    }

    /// <summary>
    /// P2P打洞连接方式
    /// </summary>
    public enum P2PNetworkTypeEnum : int
    {
        /// <summary>
        /// Each of the sixteen members is one ordered pair of NetWorkTypeEnum kinds, and every pair
        /// appears exactly once. The numbers are not derived from NetWorkTypeEnum values by a
        /// formula: CONE_PUBLIC is 1, while (2-1)*4+(1-1) would give 4.
        /// </summary>
        PUBLIC_PUBLIC = 0,
        CONE_PUBLIC = 1,
        SYMMETRIC_PUBLIC = 2,
        UNSYMMETRIC_PUBLIC = 3,
        PUBLIC_CONE = 4,
        CONE_CONE = 5,
        /// <summary>
        /// Reversed pairs are separate members with different numbers, e.g. CONE_SYMMETRIC is 6 and
        /// SYMMETRIC_CONE is 8, so the order of the two kinds in a name matters.
        /// </summary>
        CONE_SYMMETRIC = 6,
        CONE_UNSYMMETRIC = 7,
        SYMMETRIC_CONE = 8,
        UNSYMMETRIC_CONE = 9,
        PUBLIC_SYMMETRIC = 10,
        PUBLIC_UNSYMMETRIC = 11,
        SYMMETRIC_SYMMETRIC = 12,
        UNSYMMETRIC_SYMMETRIC = 13,
        SYMMETRIC_UNSYMMETRIC = 14,
        UNSYMMETRIC_UNSYMMETRIC = 15
    }

    /// <summary>
    /// DLL错误码
    /// </summary>
    public enum ErrCodeEnum : int
    {
        /// <summary>
        /// 成功
        /// </summary>
        OK = 0,

        /// <summary>
        /// UDP网络超时
        /// </summary>
        UDPTimeout = 1,

        /// <summary>
        /// 对端服务器主机关闭远程连接
        /// </summary>
        RemoteHostClose = 2,

        /// <summary>
        /// 注册网络类型错误
        /// </summary>
        RegisterNetworkType = 3,

        /// <summary>
        /// 登陆P2P服务器1错误
        /// </summary>
        LoginServer1 = 4,

        /// <summary>
        /// 登陆P2P服务器2错误
        /// </summary>
        LoginServer2 = 5,

        /// <summary>
        /// 从P2P服务器2获取下一台服务器信息错误
        /// </summary>
        GetNextServerInfo = 6,

        /// <summary>
        /// 从P2P服务器2获取远程设备的信息错误
        /// </summary>
        GetDeviceInfoFromServer = 7,

        /// <summary>
        /// NAT穿透错误
        /// </summary>
        NATTraversing = 8,

        /// <summary>
        /// 发送信息出错
        /// </summary>
        TransmitCmd = 9,

        /// <summary>
        /// 发送打洞信息错误
        /// </summary>
        PunchHole = 10
    }
}
