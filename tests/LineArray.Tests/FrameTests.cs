/*
 * Tests the outgoing command frame and a sorted-array search: ByteX is built and read back
 * directly, sendCMD_PowerMeter is caught by a loopback listener that NetCilent's shared client
 * connects to, and HalfSearcher runs on a fixed sorted array.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CommLibrary;
using LineArray.FFTControl;
using Xunit;

namespace LineArray.Tests
{
    public class FrameTests
    {
        [Fact]
        public void ByteX_builds_the_frame_with_length_command_payload_check_byte_and_tail()
        {
            ByteX frame = new ByteX(15, 0x01EE);
            // 48 is 0x30, which the expected frame carries at index 7, with Mechine's 5 right
            // after it.
            frame.Lay = (2 + 1) * 16;
            frame.Mechine = 5;

            byte[] bt = frame.getPackage_withDataArray(new byte[] { 0xAA, 0x55 });

            // The command 0x01EE appears high byte first at indices 9 and 10 and the two payload
            // bytes at 11 and 12; index 13, the check byte, is left to the XOR assertion below.
            Assert.Equal(new byte[] { 0x01, 0x20, 0x03, 0x00, 15, 0x00, 0x02, 0x30, 5, 0x01, 0xEE, 0xAA, 0x55 },
                bt.Take(13));
            Assert.Equal(0x40, bt[14]);
            // The check byte is the XOR of every other byte, so the whole frame XORs to zero.
            Assert.Equal(0, bt.Aggregate(0, (x, b) => x ^ b));
        }

        [Fact]
        public void sendCMD_PowerMeter_sends_the_requested_status_with_its_check_byte()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, which has to be set on the shared client
            // before connect is called.
            NetCilent.netCilent.connectPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            NetCilent.netCilent.connect("127.0.0.1");
            using (TcpClient device = listener.AcceptTcpClient())
            {
                CMDSender.sendCMD_PowerMeter(1);
                byte[] bt = new byte[14];
                // A stream read may return fewer bytes than asked, so this loops until all 14
                // bytes are in; with one status byte the frame is 14 long.
                for (int n = 0; n < bt.Length; )
                    n += device.GetStream().Read(bt, n, bt.Length - n);
                NetCilent.netCilent.close();
                listener.Stop();

                Assert.Equal(1, bt[11]);
                Assert.Equal(0, bt.Aggregate(0, (x, b) => x ^ b));
            }
        }

        [Fact]
        public void HalfSearcher_finds_a_value_or_where_the_search_closed()
        {
            double[] buf = { 20, 50, 100, 200, 500 };

            Assert.Equal(3, HalfSearcher.search(buf, buf.Length, 200));
            // 60 lies between 50 and 100, and the search reports index 1, the 50.
            Assert.Equal(1, HalfSearcher.search(buf, buf.Length, 60));
            Assert.Equal(0, HalfSearcher.search(buf, 0, 60));
        }
    }
}
