namespace ValnoLio.Frameworks.Communications.Sockets
{
    /// <summary>
    /// Tcp客户端数据接收事件参数
    /// </summary>
    public class TcpClientDataEventArgs : TcpClientEventArgs
    {
        /// <summary>
        /// Tcp客户端数据接收事件参数构造函数
        /// </summary>
        /// <param name="client">Tcp客户端</param>
        /// <param name="data">接收数据</param>
        public TcpClientDataEventArgs(ITcpClient client, byte[] data)
            : base(client)
        {
            // The array is stored by reference, not copied, so any later writes to it by the
            // caller show through Data.
            this.Data = data;
        }

        private byte[] data;
        /// <summary>
        /// 接收到的数据
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
