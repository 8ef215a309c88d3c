/*
 * Builds byte payloads for tool commands, sends them through CMDSender with the matching
 * FinalConst command code, and parses mute replies from received byte lists. The machine and CL4
 * paths each have reset, ready, firmware-chunk and stop senders. These differ only in command
 * code, except the CL4 reset, which uses a different sender method. The machine mute reader also
 * writes into the shared FinalConst.mechine_cg table.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace LineArray.Tool
{
    class Tool_XCoreData
    {
        public static void sendCMD_GoToReset_Mechine()
        {
            CMDSender.Send_CMD(FinalConst.CMD_MECHINE_TOOL_UPDATE_RESET);
        }

        public static void sendCMD_UpdateStop_Mechine()
        {
            CMDSender.Send_CMD(FinalConst.CMD_MECHINE_TOOL_UPDATE_STOP);
        }

        /// <summary>
        /// The length goes out as a single byte, so values above 255 wrap: 300 is sent as 44.
        /// </summary>
        public static void sendCMD_ReadyToProgram_Mechine(int len)
        {
            byte[] data = new byte[1];
            data[0] = (byte)len;
            CMDSender.Send_Data(data, FinalConst.CMD_MECHINE_TOOL_UPDATE_READY);
        }

        public static void sendCMD_UpdateFirmware_Mechine(byte[] data, int sindex)
        {
            // Each chunk is prefixed with a one-based index and its complement to 255, so the two
            // bytes always sum to 255: sindex 0 gives 1 and 254, and sindex 9 gives 10 and 245.
            byte[] sent = new byte[data.Length + 2];
            data.CopyTo(sent, 2);
            sent[0] = (byte)(sindex + 1);
            sent[1] = (byte)(255 - sindex - 1);
            CMDSender.Send_Data(sent, FinalConst.CMD_MECHINE_TOOL_DO_PROGRAM);
        }

        public static void sendCMD_GoToReset_CL4()
        {
            CMDSender.Send_CMD_0_LAY_MECHINE(FinalConst.CMD_CL4_TOOL_UPDATE_RESET);
        }

        public static void sendCMD_ReadyToProgram_CL4(int len)
        {
            byte[] data = new byte[1];
            data[0] = (byte)len;
            CMDSender.Send_Data(data, FinalConst.CMD_CL4_TOOL_UPDATE_READY);
        }

        public static void sendCMD_UpdateStop_CL4()
        {
            CMDSender.Send_CMD(FinalConst.CMD_CL4_TOOL_UPDATE_STOP);
        }

        public static void sendCMD_UpdateFirmware_CL4(byte[] data, int sindex)
        {
            byte[] sent = new byte[data.Length + 2];
            data.CopyTo(sent, 2);
            sent[0] = (byte)(sindex + 1);
            sent[1] = (byte)(255 - sindex - 1);
            CMDSender.Send_Data(sent, FinalConst.CMD_CL4_TOOL_DO_PROGRAM);
        }

        public static void sendCMD_Rename(byte[] data)
        {
            // The name bytes are followed by one FinalConst.GroupValue byte, so a 5-byte name is
            // sent as 6 bytes.
            byte[] sent = new byte[data.Length + 1];
            data.CopyTo(sent, 0);
            sent[data.Length] = FinalConst.GroupValue;
            CMDSender.Send_Data(sent, FinalConst.CMD_TOOL_RENAME);
        }

        public static void sendCMD_MiFace_LineMute(int mute)
        {
            byte[] data = new byte[2] { (byte)mute, 1 };
            CMDSender.Send_Data(data, FinalConst.CMD_MIFACE_LINE_MUTE);
        }
        public static void iRead_miface_line_mute(List<byte> data, int begincount, out int Lay, out bool mutex)
        {
            int mute = data[begincount++];
            int group = data[begincount++];
            // Lay comes from fixed index 7 of the whole list, not from begincount: a value of 32
            // there gives 32/16-1 = 1. mutex is true only when the mute byte is 0.
            Lay = data[7] / 16 - 1;
            mutex = mute == 0;
        }

        public static void iRead_mechine_mute(List<byte> data, int begincount, out int Lay, out int Mechine)
        {
            int mute = data[begincount++];
            int group = data[begincount++];
            // Lay and Mechine come from fixed indices 7 and 8, so a data[7] below 16 gives Lay -1
            // and the table store below throws.
            Lay = data[7] / 16 - 1;
            Mechine = data[8];
            FinalConst.mechine_cg[Lay, Mechine].mute = mute;
        }

        public static void sendCMD_Mechine_Mute(int mute, byte group, int Lay, int Mechine)
        {
            byte[] data = new byte[2] { (byte)mute, group };
            // Layer and machine go to the sender alongside the two-byte mute and group payload.
            CMDSender.Send_Data_Set_Lay_Mechine(data, FinalConst.CMD_MIFACE_MECHINE_MUTE, Lay, Mechine);
        }
    }
}
