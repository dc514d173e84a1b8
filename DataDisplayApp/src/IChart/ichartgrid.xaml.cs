/*
 * Draws the chart's background grid for one axis at a time. IChartGrid sets up the brush and three
 * pens of its gridLines element once. Draw only stores the axis and invalidates, so the lines are
 * produced in OnRender from the metrics the axis last computed (Height, Width, tick counts and
 * sizes, YScale, MinY, MaxY). IChartBase calls Draw after the axis's Calculate, so those values
 * are current when rendering happens.
 */
namespace IChart
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// IChartGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IChartGrid : UserControl
    {
        public IChartGrid()
        {
            InitializeComponent();

            // The brush must be defined as a resource reachable from this control; FindResource
            // throws when the key is missing.
            this.gridLines.GridBrush = (SolidColorBrush)FindResource("SelvefenBlueBrush");

            this.gridLines.GridLineWidth = 1.0;
            this.gridLines.GridPen = new Pen(this.gridLines.GridBrush, this.gridLines.GridLineWidth);
            // Minor lines use a fifth of the major width, and the mid-decade line on log axes uses
            // half. All three pens share one brush.
            this.gridLines.MinorGridPen = new Pen(this.gridLines.GridBrush, this.gridLines.GridLineWidth / 5.0);
            this.gridLines.MinorGridPen2 = new Pen(this.gridLines.GridBrush, this.gridLines.GridLineWidth / 2.0);
        }

        /// <summary>
        /// Lines appear on WPF's next render pass. Until the first call the axis is null, and
        /// OnRender draws nothing.
        /// </summary>
        public void Draw(IChartAxis iChartAxis)
        {
            this.gridLines.iChartAxis = iChartAxis;

            this.gridLines.InvalidateVisual();
        }
    }

    public class GridLines : FrameworkElement
    {
        public SolidColorBrush GridBrush;
        public double GridLineWidth;
        public Pen GridPen;
        public Pen MinorGridPen;
        public Pen MinorGridPen2;
        public IChartAxis iChartAxis;

        /// <summary>
        /// Draws horizontal lines for Y ticks and vertical lines for X ticks, with Y measured
        /// upward from the bottom of Height.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (this.iChartAxis == null)
                return;

            var height = this.iChartAxis.Height;
            // Width is aligned so right-edge lines land on a pixel center; height is used as is.
            var width = this.AlignLinePixels(this.iChartAxis.Width);

            //vertical axis lines
            if (this.iChartAxis.HasMajorGridTicksY)
            {
                // Log axes treat MinY and MaxY as powers of ten. They get one major line per whole
                // decade from ceil(MinY) to MaxY and nine minor lines above each, at log10(j) of a
                // decade. Example: with MinY 0, YScale 100 and height 300, decade 1 sits at 200.5,
                // and j = 2 at 200.5 - 30.1, aligned to 170.5.
                if (this.iChartAxis.IsUseLogScale)
                {
                    for (double y = Math.Ceiling(this.iChartAxis.MinY); y <= this.iChartAxis.MaxY; y++)
                    {
                        var yVal = this.AlignLinePixels((height - ((y - this.iChartAxis.MinY) * this.iChartAxis.YScale)));

                        // Left-axis major lines start 4 pixels left of the plot, and right-axis
                        // lines run 4 pixels past its right edge. Other axis types get no major
                        // line on log axes.
                        if (yVal != height)
                        {
                            //axis big lines
                            if (this.iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_LEFT)
                                dc.DrawLine(this.GridPen, new Point(-4, yVal), new Point(width, yVal));
                            else if (this.iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_RIGHT)
                                dc.DrawLine(this.GridPen, new Point(0, yVal), new Point(width + 4, yVal));
                        }

                        if (y <= this.iChartAxis.MaxY)
                        {
                            if (this.iChartAxis.HasMinorGridTicksY) //axis small lines
                                for (int j = 1; j < 10; j++)
                                {
                                    // j = 1 falls on the decade line itself, and j = 5 uses the
                                    // half-width pen. Lines at or above the top edge (val not
                                    // above 0) are skipped.
                                    var val = this.AlignLinePixels(yVal - Math.Log10(j) * this.iChartAxis.YScale);

                                    if (val > 0)
                                    {
                                        if (j == 5)
                                            dc.DrawLine(this.MinorGridPen2, new Point(0, val), new Point(width, val));
                                        else
                                            dc.DrawLine(this.MinorGridPen, new Point(0, val), new Point(width, val));
                                    }
                                }
                        }
                    }
                }
                else
                {
                    // Linear axes place MajorYTicks + 1 positions, MajorYTickSize apart, from the
                    // bottom up, and skip the bottom one. Example: 4 ticks of 50 pixels on height
                    // 200 give major lines at 150.5, 100.5, 50.5 and 0.5.
                    for (double y = 0; y < this.iChartAxis.MajorYTicks + 1; y++)
                    {
                        var yVal = this.AlignLinePixels((height - y * this.iChartAxis.MajorYTickSize));

                        if (y > 0)
                        {
                            //axis big lines
                            if (this.iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_LEFT ||
                                this.iChartAxis.AxisType == IChartAxis.AxisTypes.HISTOGRAM)
                                dc.DrawLine(this.GridPen, new Point(-4, yVal), new Point(width, yVal));
                            else if (this.iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_RIGHT)
                                dc.DrawLine(this.GridPen, new Point(0, yVal), new Point(width + 4, yVal));
                        }

                        // MinorYTicks - 1 minor lines fill each interval above a major position,
                        // so none are drawn above the top line.
                        if (y < this.iChartAxis.MajorYTicks)
                        {
                            if (this.iChartAxis.HasMinorGridTicksY) //axis small lines
                                for (int j = 1; j < this.iChartAxis.MinorYTicks; j++)
                                {
                                    var val = this.AlignLinePixels(yVal - j * this.iChartAxis.MinorYTickSize);
                                    dc.DrawLine(this.MinorGridPen, new Point(0, val), new Point(width, val));
                                }
                        }
                    }
                }
            }

            //horizontal axis lines
            if (this.iChartAxis.HasMajorGridTicksX)
                for (double x = 0; x < this.iChartAxis.MajorXTicks + 1; x++)
                {
                    // Edge lines are left out in three cases: both edges on DUAL charts, the left
                    // edge for left-axis types, and the right edge for right-axis types. xVal
                    // stays 0 for a skipped line, which only happens at the first or last
                    // position. Major lines extend 4 pixels below the plot.
                    double xVal = 0.0;
                    if ((this.iChartAxis.iChartBase.YAxisType != IChartStandard.ChartYAxisTypes.DUAL) ||
                        ((x != 0) && (x != this.iChartAxis.MajorXTicks)))
                        if ((this.iChartAxis.AxisType != IChartAxis.AxisTypes.TIME_VALUE_LEFT || x != 0) &&
                            (this.iChartAxis.AxisType != IChartAxis.AxisTypes.TIME_VALUE_RIGHT || x != this.iChartAxis.MajorXTicks))
                        {
                            xVal = this.AlignLinePixels(x * this.iChartAxis.MajorXTickSize);
                            dc.DrawLine(this.GridPen, new Point(xVal, 0), new Point(xVal, height + 4));
                        }

                    if (x < this.iChartAxis.MajorXTicks)
                        if (this.iChartAxis.HasMinorGridTicksX)
                        {
                            for (int j = 1; j < this.iChartAxis.MinorXTicks; j++)
                            {
                                // Minor X lines are rounded to whole pixels, not pixel centers.
                                // Example: xVal 100.5 with MinorXTickSize 20.3 gives 120.8, drawn
                                // at 121.
                                var val = Math.Round(xVal + j * this.iChartAxis.MinorXTickSize);
                                dc.DrawLine(this.MinorGridPen, new Point(val, 0), new Point(val, height));
                            }
                        }
                }
        }

        /// <summary>
        /// Truncates, then adds half a pixel, so a one-pixel pen is centred on a pixel and drawn
        /// sharp; 37.8 becomes 37.5. Truncation goes toward zero, so -2.3 becomes -1.5.
        /// </summary>
        private double AlignLinePixels(double d)
        {
            return (Math.Truncate(d) + 0.5);
        }
    }
}
