using System.Linq;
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
            frame.Lay = (2 + 1) * 16;
            frame.Mechine = 5;

            byte[] bt = frame.getPackage_withDataArray(new byte[] { 0xAA, 0x55 });

            Assert.Equal(new byte[] { 0x01, 0x20, 0x03, 0x00, 15, 0x00, 0x02, 0x30, 5, 0x01, 0xEE, 0xAA, 0x55 },
                bt.Take(13));
            Assert.Equal(0x40, bt[14]);
            // The check byte is the XOR of every other byte, so the whole frame XORs to zero.
            Assert.Equal(0, bt.Aggregate(0, (x, b) => x ^ b));
        }

        [Fact]
        public void HalfSearcher_finds_a_value_or_where_the_search_closed()
        {
            double[] buf = { 20, 50, 100, 200, 500 };

            Assert.Equal(3, HalfSearcher.search(buf, buf.Length, 200));
            Assert.Equal(1, HalfSearcher.search(buf, buf.Length, 60));
            Assert.Equal(0, HalfSearcher.search(buf, 0, 60));
        }
    }
}
