/*
 * Tests Load_preset_parameter.PresetrFace, which decodes the byte array given to setDATA into
 * caller-allocated layout arrays of five rows by fourteen, and Update's firmware file reading:
 * splitting a file into 1024-byte blocks and failing on a missing file.
 */
using System.IO;
using System.Linq;
using System.Text;
using LineArray.Tool;
using Xunit;

namespace LineArray.Tests
{
    public class LayoutAndFirmwareFileTests
    {
        [Fact]
        public void PresetrFace_reads_the_drawing_records_into_the_callers_structs()
        {
            byte[] data = new byte[3000];
            // Drawing records are 32 bytes each from offset 1210, so record 2 starts at 1274.
            int line2 = 1210 + 2 * 32;
            data[line2] = 7;          // Number
            // The two parts combine as high times 100 plus low: 12 * 100 + 34 gives the asserted
            // MainX of 1234, and 3 * 100 + 56 gives centerX 356.
            data[line2 + 1] = 34;     // MainX, low part
            data[line2 + 2] = 12;     // MainX, high part
            data[line2 + 16] = 56;    // centerX, low part
            data[line2 + 17] = 3;     // centerX, high part
            data[line2 + 29] = 1;     // rmsg.create
            Load_preset_parameter layout = new Load_preset_parameter();
            layout.setDATA(data);
            LineMCStatus[][] types = Enumerable.Range(0, 5).Select(i => new LineMCStatus[14]).ToArray();
            Mechine_Cg[][] status = Enumerable.Range(0, 5).Select(i => Enumerable.Range(0, 14).Select(j => new Mechine_Cg()).ToArray()).ToArray();
            LBRectMSG[] msg = new LBRectMSG[5];
            CenterMSG[] cmsg = new CenterMSG[5];
            TerminalMSG[] rmsg = new TerminalMSG[5];

            layout.PresetrFace(new int[6], out int[] counts, types, status, msg, cmsg, rmsg, new byte[5][]);

            Assert.Equal(7, msg[2].Number);
            Assert.Equal(1234, msg[2].MainX);
            Assert.Equal(356, cmsg[2].centerX);
            Assert.True(rmsg[2].create);
        }

        [Fact]
        public void PresetrFace_reads_each_cabinets_whole_version()
        {
            byte[] data = new byte[3000];
            byte[] first = Encoding.Default.GetBytes("V1.0.0.0.1");
            byte[] second = Encoding.Default.GetBytes("V2.0.0.0.2");
            for (int i = 0; i < 10; i++)
            {
                // Each version character sits every fourth byte from offset 1441, ten characters
                // per cabinet, and the next cabinet's version starts 40 bytes later.
                data[1441 + i * 4] = first[i];
                data[1441 + 40 + i * 4] = second[i];
            }
            Load_preset_parameter layout = new Load_preset_parameter();
            layout.setDATA(data);
            Mechine_Cg[][] status = Enumerable.Range(0, 5).Select(i => Enumerable.Range(0, 14).Select(j => new Mechine_Cg()).ToArray()).ToArray();

            layout.PresetrFace(new int[6], out int[] counts, Enumerable.Range(0, 5).Select(i => new LineMCStatus[14]).ToArray(),
                status, new LBRectMSG[5], new CenterMSG[5], new TerminalMSG[5], new byte[5][]);

            // Both versions land in row 1 of status, in columns 0 and 1.
            Assert.Equal("V1.0.0.0.1", status[1][0].version);
            Assert.Equal("V2.0.0.0.2", status[1][1].version);
        }

        [Fact]
        public void File2Bytes_makes_whole_blocks_rounded_up()
        {
            string path = Path.GetTempFileName();
            // Byte i holds i / 1024 + 1, so the first 1024 bytes are 1 and the next 1024 are 2;
            // the last byte of each block shows which half of the file it came from.
            File.WriteAllBytes(path, Enumerable.Range(0, 2048).Select(i => (byte)(i / 1024 + 1)).ToArray());

            byte[][] blocks = new Update().File2Bytes(path, out int count);
            File.Delete(path);

            Assert.Equal(2, count);
            Assert.Equal(2, blocks.Length);
            Assert.Equal(1, blocks[0][1023]);
            Assert.Equal(2, blocks[1][1023]);
        }

        [Fact]
        public void UploadFile1_reports_a_missing_file_as_a_failure()
        {
            string path = Path.Combine(Path.GetTempPath(), "missing-firmware.LMCU");

            string log = new Update().UploadFile1(path, out byte[][] blocks, out int count, out bool ready);

            Assert.False(ready);
            Assert.Null(blocks);
            Assert.Equal(0, count);
            // The returned text is only checked to differ from the path.
            Assert.NotEqual(path, log);
        }
    }
}
