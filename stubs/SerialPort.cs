// Stand-in for System.IO.Ports.SerialPort under Mono (compiled in on non-Windows only). Mono 6.8's
// SerialPort never raises DataReceived, and it cannot open a pseudo-terminal on current Linux kernels
// (its modem-line ioctls fail there), so COM mode could not reach the device stand-in
// (stubs/device_standin.py --pty). This one opens the port name through libc, keeps the line
// settings the terminal already has, and raises DataReceived from a reader thread. Only the members
// CyveVoPorter uses.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    internal class SerialPort : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern int tcflush(int fd, int queue);

        int _fd = -1;
        Thread _reader;
        readonly List<byte> _received = new List<byte>();

        /// <summary>
        /// Raised from the reader thread with null event arguments, where SerialPort passes a
        /// SerialDataReceivedEventArgs.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived;
        public event SerialErrorReceivedEventHandler ErrorReceived { add { } remove { } } // never raised
        string _portName;
        public string PortName
        {
            get { return _portName; }
            set { if (IsOpen) throw new InvalidOperationException("The port is already open."); _portName = value; } // as SerialPort
        }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        /// <summary>
        /// Starts as null here, so WriteLine adds nothing until it is set; SerialPort defaults to a
        /// line feed.
        /// </summary>
        public string NewLine { get; set; }
        public int WriteBufferSize { get; set; }
        public int ReadBufferSize { get; set; }
        public Handshake Handshake { get; set; }
        public bool IsOpen { get { return _fd >= 0; } }
        /// <summary>
        /// Always Stream.Null in this stub, unlike SerialPort, whose BaseStream reads and writes
        /// the port.
        /// </summary>
        public Stream BaseStream { get { return Stream.Null; } }
        public int BytesToRead { get { lock (_received) return _received.Count; } }

        /// <summary>The serial devices Mono lists on Linux.</summary>
        public static string[] GetPortNames()
        {
            List<string> ports = new List<string>();
            foreach (string dev in Directory.GetFiles("/dev/", "tty*"))
                if (dev.StartsWith("/dev/ttyS") || dev.StartsWith("/dev/ttyUSB") || dev.StartsWith("/dev/ttyACM"))
                    ports.Add(dev);
            return ports.ToArray();
        }

        /// <summary>
        /// Opening an open port opens it again here, where SerialPort throws
        /// InvalidOperationException.
        /// </summary>
        public void Open()
        {
            int fd = open(PortName, 2 | 0x100 | 0x800); // O_RDWR | O_NOCTTY | O_NONBLOCK
            if (fd < 0)
                throw new IOException("Cannot open " + PortName + ", errno " + Marshal.GetLastWin32Error());
            _fd = fd;
            _reader = new Thread(() => Receive(fd));
            _reader.IsBackground = true;
            _reader.Start();
        }

        void Receive(int fd)
        {
            byte[] buffer = new byte[2048];
            while (_fd == fd)
            {
                long n = (long)read(fd, buffer, (IntPtr)buffer.Length);
                if (n <= 0)
                {
                    Thread.Sleep(20);
                    continue;
                }
                lock (_received)
                    for (int i = 0; i < n; i++)
                        _received.Add(buffer[i]);
                if (DataReceived != null)
                    DataReceived(this, null);
            }
        }

        /// <summary>
        /// Never waits and ignores ReadTimeout: it returns 0 when nothing has arrived, where
        /// SerialPort blocks and then throws TimeoutException.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (_received)
            {
                count = Math.Min(count, _received.Count);
                _received.CopyTo(0, buffer, offset, count);
                _received.RemoveRange(0, count);
            }
            return count;
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            for (int sent = 0; sent < bytes.Length; )
            {
                byte[] rest = new byte[bytes.Length - sent];
                Array.Copy(bytes, sent, rest, 0, rest.Length);
                long n = (long)write(_fd, rest, (IntPtr)rest.Length);
                if (n > 0) sent += (int)n; else Thread.Sleep(10);
            }
        }

        public void WriteLine(string text)
        {
            Write(text + NewLine);
        }

        public void DiscardInBuffer()
        {
            tcflush(_fd, 0); // TCIFLUSH
            lock (_received) _received.Clear();
        }

        public void DiscardOutBuffer()
        {
            tcflush(_fd, 1); // TCOFLUSH
        }

        public void Close()
        {
            int fd = _fd;
            if (fd < 0)
                return;
            _fd = -1;
            _reader.Join();
            close(fd);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
