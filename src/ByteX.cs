/*
 * Builds one fixed-layout command frame in a byte array. It writes header 0x01 0x20 0x03, the
 * big-endian total length at bytes 3-4, lay at 7, machine at 8, the big-endian command at 9-10,
 * payload from 11, an XOR checksum at length-2 and tail 0x40.
 */
using System;

namespace LineArray
{
    public class ByteX : IDisposable
    {
        public byte[] bt;
        public int lenth;
        /// <summary>
        /// Count 300, for example, gives length bytes 0x01 and 0x2C.
        /// </summary>
        public ByteX(int Count,int CMD)
        {
            lenth = Count;
            bt = new byte[Count];
            bt[0] = 0x01;
            bt[1] = 0x20;
            bt[2] = 0x03;
            bt[3] =(byte)( Count/256);
            bt[4] = (byte)(Count%256); //Len H+L
            bt[5] = 0x00;
            bt[6] = 0x02;
            bt[7] = 0x00;
            bt[8] = 0x01;
            bt[9] =(byte)(CMD/256);
            bt[10] =(byte)( CMD%256);//Cmd
            bt[Count - 1] = 0x40; //尾码
        }
        public int Mechine
        {
            get { return bt[8]; }
            set { this.bt[8] = (byte)value;}
        }
        public int Lay
        {
            get { return bt[7]; }
            set { bt[7] =(byte) value; }
        }
        public byte[] getPackage_withDataArray(byte[] package)
        {
             // A payload longer than length-13 bytes either overwrites the checksum and tail or
             // throws. The array returned is bt itself.
             Array.Copy(package,0,bt,11,package.Length);//插入数据
             int checkSumIndex = lenth - 2;
             bt[checkSumIndex] = bt[0]; //校验码
             for (int i = 1; i < checkSumIndex; i++)
             {
                 bt[checkSumIndex] ^= bt[i]; //校验码
             }
             bt[checkSumIndex] ^= bt[lenth - 1]; //校验码
            return bt;
        }
        public byte[] getPackage()
        {
            return  bt ;
        }




        public void Dispose()
        {
        }
    }
}
