/*
 * Feeds equalizer band settings from the shared Factory_XCoreData store into an
 * XChannelFFTDataGenerator and has an FFTDrawer repaint the response curve. The constructor binds
 * the drawer and creates the generator, so it must run before either draw method. drawEQ loads
 * every band of both channels for one layer and machine, then refreshes all adapters. drawEQ_new
 * loads one band and refreshes only its adapter.
 */
using System;
using System.Linq;
using FFT;
using System.Diagnostics;
using System.Threading;
using Lib.Controls;
using System.Windows;

namespace LineArray.Factory
{
    class Factory_CDrawerFFT
    {
        public Factory_CDrawerFFT(int dEqNum,FFT.FFTDrawer fft)
        {
            // Raises the priority of whichever thread constructs this object, and it stays raised
            // afterwards.
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            // A null drawer is only reported; construction goes on and stores the null as given.
            if (fft == null)
            {
                Debug.WriteLine("FFTDrawer is null @@@@@@@@@");
                MessageBox.Show("fftDrawer cannot be null");
            }
            fftControl = fft;
            fftChanlDataGenerator = new FFT.XChannelFFTDataGenerator(FFTConstaint.CEQ_MAX, null,FinalConst.EqGain, 100);

            // Sets how many bands drawEQ loops over per channel.
            EQMax = FinalConst.BANDCOUNT_10;
        }
        public void drawEQ(int Lay, int Mechine)
        {
            for (int i = 0; i < EQMax; i++)
            {
                // eq_byPass of zero means the band is active; any other value loads flat
                // parameters so the band adds nothing to the curve.
                byte bType = Factory_XCoreData.m_chEdit[Lay, Mechine, 0].ma_eqEdit[i].eq_byPass;
                if (bType == 0)
                    fftChanlDataGenerator.setEQParam(Factory_XCoreData.coreData.paramOfEQ(i, Lay, Mechine, 0), i, fftControl);
                else
                    fftChanlDataGenerator.setEQParam(Factory_XCoreData.coreData.paramOfFlatEQ(i, Lay, Mechine, 0), i, fftControl);

                // Channel 1 bands go after channel 0's, offset by CEQ_MAX, so band 3 lands at slot
                // 3 + CEQ_MAX.
                byte bType2 = Factory_XCoreData.m_chEdit[Lay, Mechine, 1].ma_eqEdit[i].eq_byPass;
                if (bType2 == 0)
                    fftChanlDataGenerator.setEQParam(Factory_XCoreData.coreData.paramOfEQ(i, Lay, Mechine, 1), i + FFTConstaint.CEQ_MAX, fftControl);
                else
                    fftChanlDataGenerator.setEQParam(Factory_XCoreData.coreData.paramOfFlatEQ(i, Lay, Mechine, 1), i + FFTConstaint.CEQ_MAX, fftControl);
            }
            // The adapter is refreshed only after every band is set, so the redraw uses the
            // complete set.
            fftChanlDataGenerator.setFFTAdapter(fftControl);
            fftControl.Redraw();
        }

        public void drawEQ_new(int Lay, int Mechine,int chindex,int eindex)
        {

                byte bType = Factory_XCoreData.m_chEdit[Lay, Mechine, chindex].ma_eqEdit[eindex].eq_byPass;
                if (bType == 0)
                    fftChanlDataGenerator.setEQParam(Factory_XCoreData.coreData.paramOfEQ(eindex, Lay, Mechine, chindex), eindex + chindex * EQMax, fftControl);
                else
                    fftChanlDataGenerator.setEQParam(Factory_XCoreData.coreData.paramOfFlatEQ(eindex, Lay, Mechine, chindex), eindex + chindex * EQMax, fftControl);

            // Any nonzero chindex adds 10 to the adapter id, so chindex 1 with eindex 2 gives id
            // 12.
            int id = chindex > 0 ? eindex + 10 : eindex;
            fftChanlDataGenerator.setOneFFTAdapter(fftControl, id);
            fftControl.drawone = true;
            // Capped at 7, so eindex 9 gives moveIndex 7.
            fftControl.moveIndex = Math.Min(7, eindex);
            fftControl.Redraw();
        }

        #region 变量
        private FFTDrawer fftControl;
        private int EQMax;
        private XChannelFFTDataGenerator fftChanlDataGenerator;
        #endregion
    }
}
