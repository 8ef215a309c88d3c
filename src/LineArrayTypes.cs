namespace LineArray
{
    public struct CenterMSG
    {
        public int centerX;
        public int centerY;
        public int centerid;
        public int centerParenid;
        public int sundry;
        public bool DrawLine;
        public bool create;
    }

    public enum DELAY_UNIT
    {
        DUnit_Ms,
        DUnit_Meter,
        DUnit_Foot
    }

    public struct LBRectMSG
    {
        public int Number;
        public int MainX;
        public int SecX;
        public int MainY;
        public int SecY;
        public int Mtype;
        public int Sectype;
        public int MID;
        public int SecID;
        public bool MdrawLine;
        public bool SecdrawLine;
        public bool visible;
    }

    public struct LineMCStatus
    {
        public bool deletestatus;
        public int MechType;
    }

    public enum ResizeDirection
    {
        Left = 1,
        Right = 2,
        Top = 3,
        TopLeft = 4,
        TopRight = 5,
        Bottom = 6,
        BottomLeft = 7,
        BottomRight = 8
    }

    public struct TerminalMSG
    {
        public int TerminalX;
        public int TerminalY;
        public int Terminalid;
        public int TerminalidParenid;
        public int sundry;
        public bool DrawLine;
        public bool create;
    }

    public enum UpdateFlag
    {
        Update_Local = 299,
        Update_Device = 300
    }
}
