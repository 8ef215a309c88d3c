/*
 * Builds binary command frames for the device and hands them to the client returned by
 * XCoreData.gCilent(), and forwards data or commands to other windows by window class name. Most
 * senders create a ByteX of FinalConst.MIN_LEN_PACK plus payload bytes and set its Lay and Mechine
 * bytes. They take the array either from getPackage_withDataArray, which fills the checksum, or
 * from getPackage, after which the sender computes the checksum itself. A few senders write fixed
 * 14-byte frames directly, and the class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Lib.Controls;
using CS;
using CommLibrary;
using System.Runtime.InteropServices;
namespace LineArray
{
    class CMDSender
    {
        public static void sendCMD_readDevices()
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, FinalConst.CMD_RdDevInfo);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            // getPackage leaves the checksum byte at 0, so the loop below must fill index
            // length-2. It XORs every byte from 0 to the tail except that slot, which is the same
            // rule getPackage_withDataArray uses.
            Byte[] sendBT = m_comm.getPackage();
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                      checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            // The frame is dropped without error when there is no client.
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        public static void writebug(byte[] bt)
        {
            // Prints the bytes as dash-separated hex pairs, for example {0x01,0x20} as 01-20.
            Debug.WriteLine(BitConverter.ToString(bt));
        }
        public static void sendCMD_PowerMeter(byte mstatus)
        {
            // Fixed 14-byte frame: length 0x000E, command 0x000C, one data byte, checksum at index
            // 12, tail 0x40. 0x60 is the checksum with data 0x00, so the status is XORed into it.
            Byte[] frame = new byte[] { 0x01, 0x20, 0x03, 0x00, 0x0E,0xff, 0xff, 0x00, 
                0x00, 0x00, 0x0C, 0x00, 0x60, 0x40 };
            // Because XOR is order-free, toggling the stored checksum by the status gives the same
            // result as recomputing it over the whole frame.
            frame[11] = mstatus;
            frame[12] ^= mstatus;

            // No null check here: if gCilent() returns null, this throws NullReferenceException.
            XCoreData.gCilent().sendByte(frame);

        }
        public static void sendCMD_Limiter(byte limitStatus)
        {

        }
        public static void sendCMD_GET_ADDR()
        {
            // Same bytes as sendCMD_PowerMeter with status 0, checksum 0x60 included.
            Byte[] frame = new byte[] { 0x01, 0x20, 0x03, 0x00, 0x0E,0xff, 0xff, 0x00, 
                0x00, 0x00, 0x0C, 0x00, 0x60, 0x40 };

            XCoreData.gCilent().sendByte(frame);

        }
        public static void sendCMD_Online_Ack()
        {
            // A fixed frame with command 0x0024 and a zero data byte, with its checksum already
            // set at index 12.
            Byte[] frame = new byte[] { 0x01, 0x20, 0x03, 0x00, 0x0E,0xff, 0xff, 0x00, 
                0x00, 0x00, 0x24, 0x00, 0x48, 0x40 };

            XCoreData.gCilent().sendByte(frame);
        }
        /// <summary>
        /// Copies the array into a new list in the same order; a null array throws
        /// NullReferenceException. Unlike the other members, it needs an instance.
        /// </summary>
        public List<byte> Debug_tolist(byte[] returnBytes)
        {
            List<byte> strbytelist = new List<byte>();
                for (int i = 0; i < returnBytes.Length; i++)
                {
                    strbytelist.Add(returnBytes[i]);
                }
                return strbytelist;
        }
        public  static void Send_Data(byte[] data,int CMD)
        {
            // The frame length grows with the payload: the fixed MIN_LEN_PACK part plus
            // data.Length, so 3 data bytes give MIN_LEN_PACK + 3.
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + data.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            // Lay is stored in byte 7 as (Lay + 1) * 16, so 0 gives 0x10 and 2 gives 0x30. From 15
            // upward the product exceeds 255 and the byte cast keeps only the low 8 bits, so 15
            // gives 0x00.
            m_comm.Lay = (FinalConst.Lay + 1) * 16;                 
            m_comm.Mechine = FinalConst.MechinID;


            // getPackage_withDataArray already writes the checksum, so no extra pass is needed.
            // Unlike Send_CMD, there is no null check on the client.
            XCoreData.gCilent().sendByte(m_comm.getPackage_withDataArray(data));
        }
        public  static void Send_FactoryData(byte[] data, int CMD)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + data.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            m_comm.Lay = (FinalConst.Lay + 1) * 16;
            // Differs from Send_Data only in taking the machine byte from FactortMechinID.
            m_comm.Mechine = FinalConst.FactortMechinID;
            XCoreData.gCilent().sendByte(m_comm.getPackage_withDataArray(data));
        }
        /// <summary>
        /// Builds the same frame as Send_Data with a caller-chosen lay and machine. Lay is encoded
        /// as (lay + 1) * 16, and machine is truncated to its low byte.
        /// </summary>
        public  static void Send_FactoryDataWithMechineAndLay(byte[] data, int CMD,int lay,int mechine)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + data.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            m_comm.Lay = (lay + 1) * 16;
            m_comm.Mechine = mechine;
            XCoreData.gCilent().sendByte(m_comm.getPackage_withDataArray(data));
        }
        /// <summary>
        /// Has the same effect as Send_FactoryDataWithMechineAndLay.
        /// </summary>
        public static void Send_Data_Set_Lay_Mechine(byte[] data, int CMD, int Lay, int Mechine)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + data.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            m_comm.Lay = (Lay + 1) * 16;
            m_comm.Mechine = Mechine;
            XCoreData.gCilent().sendByte(m_comm.getPackage_withDataArray(data));
        }
        /// <summary>
        /// Builds the same frame as Send_Data but sends nothing; it returns the frame as
        /// dash-separated hex text.
        /// </summary>
        public static string Get_Data(byte[] data, int CMD)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + data.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            m_comm.Lay = (FinalConst.Lay + 1) * 16;
            m_comm.Mechine = FinalConst.MechinID;
            Byte[] sendBT = m_comm.getPackage_withDataArray(data);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH - 2; i++)
            {
                checkSum ^= sendBT[i];
            }
            checkSum ^=sendBT[MYPROTOCOLLENGTH-1];
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            return   BitConverter.ToString(sendBT);
        }
        /// <summary>
        /// Sends a frame with no payload using the FinalConst lay and machine. The checksum loop
        /// covers indexes 0 to length-3, then XORs in the tail at length-1 separately, skipping the
        /// checksum slot.
        /// </summary>
        public static void Send_CMD( int CMD)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            m_comm.Lay = (FinalConst.Lay + 1) * 16;
            m_comm.Mechine = FinalConst.MechinID;
            Byte[] sendBT = m_comm.getPackage();
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH -2; i++)
            {
                    checkSum ^= sendBT[i];
            }
            checkSum ^=sendBT[MYPROTOCOLLENGTH-1];
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;

            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
            // Logs the frame even when no client was available to send it.
            Debug.WriteLine(BitConverter.ToString(sendBT));
        }
        /// <summary>
        /// Leaves bytes 7 and 8 at the constructor values 0x00 and 0x01 instead of setting Lay and
        /// Mechine.
        /// </summary>
        public static void Send_CMD_0_LAY_MECHINE(int CMD)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, CMD);
            Byte[] sendBT = m_comm.getPackage();
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH -2; i++)
            {
                    checkSum ^= sendBT[i];
            }
            checkSum ^=sendBT[MYPROTOCOLLENGTH-1];
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;

            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
            Debug.WriteLine(BitConverter.ToString(sendBT));
        }
        /// <summary>
        /// Assigns ID_MACHINE and ID_LOCAL directly, without the (x + 1) * 16 encoding that the
        /// Send_ methods apply to Lay.
        /// </summary>
        public static void sendCMD_SavePresetWithName(byte[] factoryData)
        {
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + factoryData.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, FinalConst.CMD_Save_Preset);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            // The loop recomputes the checksum that getPackage_withDataArray already stored; since
            // index length-2 is skipped both times, the byte written back is unchanged.
            Byte[] sendBT = m_comm.getPackage_withDataArray(factoryData);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                    checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        public static void sendCMD_LimitData(byte[] LimitData)
        {
            // Same frame shape as sendCMD_SavePresetWithName, with CMD_Limiter as the command and
            // the limit bytes as the payload.
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + LimitData.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, FinalConst.CMD_Limiter);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            Byte[] sendBT = m_comm.getPackage_withDataArray(LimitData);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                    checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        public static void sendCMD_LoadFilePreset_ToDevice(byte[] presetFile)
        {
            // The payload is the whole preset file. The length field holds only two bytes, so for
            // a length above 65535 bytes 3 and 4 lose the high part: 70000 gives 0x11 and 0x70.
            int MYPROTOCOLLENGTH = FinalConst.MIN_LEN_PACK + presetFile.Length;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, FinalConst.CMD_LoadFile_ToDevice);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            Byte[] sendBT = m_comm.getPackage_withDataArray(presetFile);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                    checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        public static void sendCMD_FactoryDelay(byte chindex, byte delayt)
        {
            // The payload is exactly two bytes, channel index then delay, so the frame is
            // MIN_LEN_PACK + 2 long.
            int MYPROTOCOLLENGTH = 1*2 + FinalConst.MIN_LEN_PACK;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, FinalConst.CMD_FacotryDelay);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            Byte[] bArray = new Byte[1*2];
            bArray[0] = chindex;
            bArray[1] = delayt;
            Byte[] sendBT = m_comm.getPackage_withDataArray(bArray);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                    checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        public static void sendCMD_DeletePreset(byte presetType, byte presetindex)
        {
            int MYPROTOCOLLENGTH = 1*2 + FinalConst.MIN_LEN_PACK;
            // The command code is the literal 0x09 rather than a FinalConst value; the payload is
            // the preset type, then the preset index.
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, 0x09);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            Byte[] bArray = new Byte[1*2];
            bArray[0] = presetType;
            bArray[1] = presetindex;
            Byte[] sendBT = m_comm.getPackage_withDataArray(bArray);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                    checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        /// <summary>
        /// Uses the same two-byte payload as sendCMD_DeletePreset, sent with
        /// CMD_Load_Preset_OnDevList.
        /// </summary>
        public static void sendCMD_LoadPreset_FromDev_List(byte presetType, byte presetindex)
        {
            int MYPROTOCOLLENGTH = 1*2 + FinalConst.MIN_LEN_PACK;
            ByteX m_comm = new ByteX(MYPROTOCOLLENGTH, FinalConst.CMD_Load_Preset_OnDevList);
            m_comm.Mechine = FinalConst.ID_MACHINE;
            m_comm.Lay = FinalConst.ID_LOCAL;
            Byte[] bArray = new Byte[1*2];
            bArray[0] = presetType;
            bArray[1] = presetindex;
            Byte[] sendBT = m_comm.getPackage_withDataArray(bArray);
            Byte checkSum = sendBT[0];
            for (int i = 1; i < MYPROTOCOLLENGTH; i++)
            {
                if (i != MYPROTOCOLLENGTH - 2)
                {
                    checkSum ^= sendBT[i];
                }
            }
            sendBT[MYPROTOCOLLENGTH - 2] = checkSum;
            if (XCoreData.gCilent() != null)
            {
                XCoreData.gCilent().sendByte(sendBT);
            }
        }
        #region WIN10
        /// <summary>
        /// 向其他窗口发送带数据消息
        /// </summary>
        /// <param name="strClass">接收消息的窗口类名</param>
        /// <param name="MSG">消息号</param>
        /// <param name="tdata">消息包含的数据</param>
        /// <param name="hCMD">指令头</param>
        /// <param name="lCMD">指令码</param>
        public static void sendMsgWithData(string strClass,int MSG, Byte[] tdata,int hCMD,int lCMD=0)
        {
            // A null array returns early; an empty one still goes through with a zero-length
            // buffer.
            if (tdata == null)
            {
                Debug.WriteLine("data is null array ,so return");
                return;
            }
            // Only the class name is matched; the title argument is null.
            IntPtr ptr = MessageHelper.FindWindow(strClass, null);
            if (ptr == IntPtr.Zero)
            {
                Debug.WriteLine("No find the window,or the handle is null");
                return;
            }
            //定义命令
            COPYDATASTRUCT cds = default(COPYDATASTRUCT);
            // dLength, preWph and preWpl tell the receiver how many bytes hData points to and
            // which command they carry.
            cds.dLength = tdata.Length;
            cds.preWph = hCMD;
            cds.preWpl = lCMD;
            //填充AppData
            IntPtr ip = Marshal.AllocHGlobal(tdata.Length);//创建一个非托管指针          
            //把托管数据转换到非托管指针            
            cds.hData = ip;
            Marshal.Copy(tdata, 0, cds.hData, tdata.Length);
            MessageHelper.SendMessage(ptr, MSG, IntPtr.Zero, ref cds);
            // The unmanaged copy lives only for the SendMessage call, so the receiver has to read
            // hData before that call returns.
            Marshal.FreeHGlobal(ip);
        }
        /// <summary>
        /// 向其他窗口发送不带数据消息
        /// </summary>
        /// <param name="strClass">接收消息的窗口类名</param>
        /// <param name="MSG">消息号</param>
        /// <param name="hCMD">指令头</param>
        /// <param name="lCMD">指令码</param>
        public static void sendMsgWithoutData(string strClass,int MSG,int hCMD,int lCMD)
        {

            IntPtr ptr = MessageHelper.FindWindow(strClass, null);
            if (ptr == IntPtr.Zero)
            {
                Debug.WriteLine("No find the window,or the handle is null");
                return;
            }
            //定义命令
            COPYDATASTRUCT cds = default(COPYDATASTRUCT);
            cds.preWph = hCMD;
            cds.preWpl = lCMD;
            // dLength keeps its default of 0 alongside a zero hData, marking a message with no
            // payload.
            cds.hData = IntPtr.Zero;
            MessageHelper.SendMessage(ptr, MSG, IntPtr.Zero, ref cds);
        }
        #endregion
    }


}
