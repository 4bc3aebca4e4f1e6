/*
 * Wraps a SerialPort so callers can open, write to and close a serial line, be notified around
 * opening and closing, and receive incoming bytes through the DataAvailable event. The port's
 * DataReceived event, raised on a thread the SerialPort owns, is handled by reading all bytes then
 * available into a new array and passing it on. IsOpen, Open, Close, Send, Dispose and the receive
 * handler all lock on the ComPort instance, so they do not touch the port at the same time. A
 * Stopwatch is reset on open, on each non-empty send and on each receive, so IdleTime reports
 * milliseconds since the last activity.
 */
using System;
using System.IO.Ports;
using ValnoLio.Frameworks.Commons.Utility;
using ValnoLio.Frameworks.Commons.Delegates;

namespace ValnoLio.Frameworks.Communications.Serial
{
    public class ComPort : IDisposable
    {
        #region Field Definition
        private SerialPort serialPort;
        Stopwatch freetime = new Stopwatch();
        #endregion

        #region Event Handles
        /// <summary>
        /// Raised before the port is opened and outside the lock; an exception from a handler stops
        /// Open and is wrapped in FrameworksException.
        /// </summary>
        public event EventHandler ByOpen;
        public event EventHandler OnOpened;
        public event EventHandler OnClosed;
        /// <summary>
        /// Raised on the serial port's receive thread, not the caller's; each argument holds only
        /// the bytes from one read.
        /// </summary>
        public event DataAvailableEventHandler<byte[]> DataAvailable;
        #endregion

        #region Constructor
        public ComPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            serialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
            serialPort.DataReceived += new SerialDataReceivedEventHandler(this.SerialPort_DataReceived);
        }
        public ComPort(string portName, int baudRate)
        {
            serialPort = new SerialPort(portName, baudRate);
            serialPort.DataReceived += new SerialDataReceivedEventHandler(this.SerialPort_DataReceived);
        }
        /// <summary>
        /// Swallows anything Dispose throws, including exceptions from OnClosed handlers, because
        /// an exception escaping a finalizer ends the process.
        /// </summary>
        ~ComPort()
        {
            try
            {
                this.Dispose();
            }
            catch { }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Checks if the port is open
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // The lock is reentrant, so calling IsOpen from inside the locked regions of Open
                // and Send does not deadlock.
                lock (this)
                {
                    if (serialPort != null)
                    {
                        return serialPort.IsOpen;
                    }
                    return false;
                }
            }
        }
        public bool DiscardNull
        {
            get { return serialPort.DiscardNull; }
            set { serialPort.DiscardNull = value; }
        }
        public long IdleTime
        {
            // Milliseconds since construction or the last open, send or receive; -1 if the
            // Stopwatch could not compute it.
            get { return freetime.GetTimeSpan(); }
        }
        public int ReceiveBufferSize
        {
            get { return this.serialPort.ReadBufferSize; }
            set { this.serialPort.ReadBufferSize = value; }
        }
        public int SendBufferSize
        {
            get { return this.serialPort.WriteBufferSize; }
            set { this.serialPort.WriteBufferSize = value; }
        }
        public string PortName
        {
            get { return this.serialPort.PortName; }
            set { this.serialPort.PortName = value; }
        }

        public Parity Parity
        {
            get { return this.serialPort.Parity; }
            set { this.serialPort.Parity = value; }
        }
        public int BaudRate
        {
            get { return this.serialPort.BaudRate; }
            set { this.serialPort.BaudRate = value; }
        }
        public int DataBits
        {
            get { return this.serialPort.DataBits; }
            set { this.serialPort.DataBits = value; }
        }
        public StopBits StopBits
        {
            get { return this.serialPort.StopBits; }
            set { this.serialPort.StopBits = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Attempts to open the port
        /// </summary>
        public void Open()
        {
            // The open check is repeated inside the lock, so a port opened by another thread in
            // between is not opened twice; ByOpen fires whenever this first check sees a closed
            // port.
            if (serialPort != null && !IsOpen)
            {
                try
                {
                    if (ByOpen != null) ByOpen(this, new EventArgs());
                    lock (this)
                    {
                        if (serialPort != null && !IsOpen)
                        {
                            serialPort.Open();
                        }
                    }
                    freetime.Update();
                    if (OnOpened != null) OnOpened(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    throw new FrameworksException("指定串口不存在、正在被使用或激活事件时引发异常：", ex);
                }
            }
        }

        public void Close()
        {
            if (serialPort != null)
            {
                try
                {
                    lock (this)
                    {
                        if (serialPort != null)
                        {
                            // Closing is skipped for a port that is already closed, but OnClosed
                            // is still raised whenever the port object exists.
                            if (serialPort.IsOpen) serialPort.Close();
                        }
                    }
                    if (OnClosed != null) OnClosed(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    throw new FrameworksException("关闭串口时，或激活OnClosed事件时引发异常", ex);
                }
            }
        }

        public void Dispose()
        {
            // Close runs first so OnClosed fires before the port is disposed. With the field null
            // afterwards, Open, Close and Send do nothing, IsOpen returns false, and a second
            // Dispose has no effect.
            if (IsOpen) Close();
            lock (this)
            {
                if (serialPort != null)
                    serialPort.Dispose();
            }
            serialPort = null;

        }

        /// <summary>
        /// Send binary data
        /// </summary>
        public void Send(byte[] message)
        {
            if ((serialPort != null) && (this.IsOpen))
            {
                try
                {
                    // Empty messages are ignored and do not reset the idle timer; a null message
                    // throws inside the try and is wrapped.
                    if (message.Length > 0)
                    {
                        lock (this)
                        {
                            // Rechecked inside the lock because another thread may have closed the
                            // port after the outer check.
                            if (this.IsOpen)
                            {
                                this.serialPort.Write(message, 0, message.Length);
                            }
                        }
                        freetime.Update();
                    }
                }
                catch (Exception ex)
                {
                    throw new FrameworksException("向串口发送数据时：", ex);
                }
            }
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = sender as SerialPort;
            if (sp != null)
            {
                // BytesToRead is sampled once; bytes arriving after this stay in the receive
                // buffer for a later read.
                int n = sp.BytesToRead;
                if (n > 0)
                {
                    try
                    {
                        byte[] buf = new byte[n];
                        lock (this)
                        {
                            // Read may return fewer bytes than requested, so the array is shrunk
                            // to the count actually read before it is passed on.
                            n = sp.Read(buf, 0, buf.Length);
                        }
                        Array.Resize(ref buf, n);
                        freetime.Update();
                        // Because this call sits inside the try, an exception from a DataAvailable
                        // subscriber is swallowed along with read errors.
                        if (DataAvailable != null) DataAvailable(this, new DataEventArgs<byte[]>(buf));
                    }
                    catch (Exception)
                    {
                        //在串口的事件线程上，异常无人接住，会终止进程
                    }
                }
            }
        }
        #endregion
    }
}
