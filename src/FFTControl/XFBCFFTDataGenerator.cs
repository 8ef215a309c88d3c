/*
 * Holds EQ state, a 1024-entry double buffer and 24 EQParam slots, all allocated when an instance
 * is built; clearEQData resets the buffer to zeros.
 */
using System;

namespace LineArray.FFTControl {
	public class XFBCFFTDataGenerator
	{
		public XFBCFFTDataGenerator()
		{
            // Field initializers run before this body, so these null checks find the arrays
            // already allocated; the loop then fills every slot with a new EQParam.
            if (gEQData == null) gEQData = new double[1024];
            if (m_EQParam == null) m_EQParam = new EQParam[FBCEQMax];
			for(int i = 0; i < FBCEQMax; i++)
			{
				m_EQParam[i] = new EQParam();
			}
		}

        public void clearEQData(){
            // Zeros all 1024 entries, the same count used when the array is allocated.
            Array.Clear(gEQData, 0, 1024);
        }

		private const double DefaultEQffCofA = 0;
        private EQParam[] m_EQParam = new EQParam[FBCEQMax];
		private const int FBCEQMax = 24;
		private double[] gEQData = new double[1024];
	}
}
