// Stand-in for the outside CommLibrary assembly (no registry serves it): the TCP client through
// which the program talks to the CL-4, and the one shared instance of it.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CommLibrary
{
    public enum Device_AccesType
    {
        Device_Com
    }

    public class NetCilent
    {
        public static Cilent netCilent = new Cilent();
    }

    public class Cilent
    {
        public int connectPort = 5000;
        private TcpClient client;

        public delegate void ReceiveHandle(byte[] data);
        /// <summary>
        /// Raised on the receiving thread with the bytes of each read, as they arrived.
        /// </summary>
        public event ReceiveHandle receiveData;

        /// <summary>
        /// Closes any earlier connection, then connects; throws when it can't connect.
        /// </summary>
        public void connect(string ip)
        {
            close();
            TcpClient c = new TcpClient();
            c.Connect(ip, connectPort);
            client = c;
            Thread receiver = new Thread(() => receive(c));
            receiver.IsBackground = true;
            receiver.Start();
        }

        public bool isConnected()
        {
            TcpClient c = client;
            return c != null && c.Connected;
        }

        /// <summary>
        /// Sends while connected; a failed send closes the connection.
        /// </summary>
        public void sendByte(byte[] data)
        {
            TcpClient c = client;
            if (c == null || !c.Connected)
                return;
            try
            {
                c.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                drop(c);
            }
        }

        public void close()
        {
            drop(client);
        }

        private void drop(TcpClient c)
        {
            if (c == null)
                return;
            Interlocked.CompareExchange(ref client, null, c);
            c.Close();
        }

        private void receive(TcpClient c)
        {
            byte[] buffer = new byte[4096];
            try
            {
                NetworkStream stream = c.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    byte[] data = new byte[n];
                    Array.Copy(buffer, data, n);
                    receiveData?.Invoke(data);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            drop(c);
        }
    }
}
