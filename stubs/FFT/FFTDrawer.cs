// Stand-in for the outside FFT assembly, a renderer of EQ curves (no registry serves it): it keeps
// the parameters of each band, works out a plain magnitude curve per channel and draws it.
using System;
using System.Windows;
using System.Windows.Media;

/// <summary>
/// One band: a peaking band from Freq, Gain and QValue, or a crossover whose TypeFilter is its
/// slope in dB per octave. A band with ByPass set adds nothing.
/// </summary>
public class EQParam
{
    public double Freq;
    public double Gain;
    public double QValue;
    public int TypeFilter;
    public byte ByPass;
}

namespace FFT
{
    /// <summary>
    /// Draws the curves it was handed, in dB over 20 Hz to 20 kHz on a log scale.
    /// </summary>
    public class FFTDrawer : FrameworkElement
    {
        public bool drawone;
        public int moveIndex;
        internal double[][] curves = new double[2][];
        internal double minGain = -24;
        internal double maxGain = 24;

        private static readonly Brush[] pens = { Brushes.Blue, Brushes.Red };

        public void Redraw()
        {
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            double w = ActualWidth, h = ActualHeight;
            dc.DrawRectangle(Brushes.White, new Pen(Brushes.Gray, 1), new Rect(0, 0, w, h));
            double zero = h * maxGain / (maxGain - minGain);
            dc.DrawLine(new Pen(Brushes.LightGray, 1), new Point(0, zero), new Point(w, zero));
            for (int c = 0; c < curves.Length; c++)
            {
                double[] curve = curves[c];
                if (curve == null || curve.Length < 2)
                    continue;
                Pen pen = new Pen(pens[c % pens.Length], 1.5);
                for (int i = 1; i < curve.Length; i++)
                {
                    dc.DrawLine(pen, point(curve, i - 1, w, h), point(curve, i, w, h));
                }
            }
        }

        private Point point(double[] curve, int i, double w, double h)
        {
            double gain = Math.Max(minGain, Math.Min(maxGain, curve[i]));
            return new Point(w * i / (curve.Length - 1), h * (maxGain - gain) / (maxGain - minGain));
        }
    }

    /// <summary>
    /// Keeps the bands of two channels, channel 1 at indices 0 to bands - 1 and channel 2 after
    /// them, and hands each channel's curve to a drawer.
    /// </summary>
    public class XChannelFFTDataGenerator
    {
        private const double MinFreq = 20;
        private const double MaxFreq = 20000;
        private readonly int bands;
        private readonly double[] gainTable;
        private readonly int points;
        private readonly EQParam[] eqParams;

        public XChannelFFTDataGenerator(int bands, object owner, double[] gainTable, int points)
        {
            this.bands = bands;
            this.gainTable = gainTable;
            this.points = points;
            eqParams = new EQParam[bands * 2];
        }

        public void setEQParam(EQParam param, int index, FFTDrawer drawer)
        {
            eqParams[index] = param;
        }

        public void setFFTAdapter(FFTDrawer drawer)
        {
            for (int c = 0; c < drawer.curves.Length; c++)
                drawer.curves[c] = curve(c);
            setRange(drawer);
        }

        public void setOneFFTAdapter(FFTDrawer drawer, int index)
        {
            int c = index / bands;
            drawer.curves[c] = curve(c);
            setRange(drawer);
        }

        private void setRange(FFTDrawer drawer)
        {
            drawer.minGain = gainTable[0];
            drawer.maxGain = gainTable[gainTable.Length - 1];
        }

        /// <summary>
        /// The sum in dB of the channel's bands at points frequencies, spaced evenly on a log scale.
        /// </summary>
        internal double[] curve(int channel)
        {
            double[] db = new double[points];
            for (int i = 0; i < points; i++)
            {
                double f = MinFreq * Math.Pow(MaxFreq / MinFreq, i / (double)(points - 1));
                for (int b = 0; b < bands; b++)
                {
                    EQParam p = eqParams[channel * bands + b];
                    if (p != null && p.ByPass == 0)
                        db[i] += response(p, b, f);
                }
            }
            return db;
        }

        /// <summary>
        /// Peaking bands form a bell of height Gain and width 1 / QValue; band bands - 2 is a high
        /// pass and band bands - 1 a low pass of TypeFilter dB per octave at Freq.
        /// </summary>
        private double response(EQParam p, int band, double f)
        {
            if (band < bands - 2)
            {
                double x = p.QValue * (f / p.Freq - p.Freq / f);
                return p.Gain / (1 + x * x);
            }
            if (p.TypeFilter <= 0)
                return 0;
            double ratio = band == bands - 2 ? p.Freq / f : f / p.Freq;
            return -10 * Math.Log10(1 + Math.Pow(ratio, 2 * p.TypeFilter / 6.0));
        }
    }
}
