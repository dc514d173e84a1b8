/*
 * Draws one series as a polyline on a custom FrameworkElement. IChartPlotLine builds the pen and
 * hands the axis and series to its inner PlotLine. PlotLine's OnRender reduces the visible index
 * range to at most one vertex per pixel column, keeping the largest value seen since the last
 * vertex. When several traces share a normalized or individually scaled axis, clicking the line
 * doubles its pen width and reports the selection to the chart base; DeselectPlotLine restores the
 * width.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IChart
{
    /// <summary>
    /// Interaction logic for IChartPlotLine.xaml
    /// </summary>
    public partial class IChartPlotLine : UserControl
    {
        /// <summary>
        /// Width the pen returns to on deselect and the base that is doubled on select.
        /// </summary>
        public double defaultThickness;

        public IChartPlotLine(Color color, double thickness)
        {
            InitializeComponent();

            defaultThickness = thickness;

            SolidColorBrush pathStrokeBrush = new SolidColorBrush();
            pathStrokeBrush.Color = color;
            plotLine.PlotPen = new Pen(pathStrokeBrush, thickness);
            plotLine.PlotPen.LineJoin = PenLineJoin.Round;
        }

        public void Draw(IChartAxis axis, IChartSeries series)
        {
            // Draw only stores the inputs; drawing happens in OnRender after the invalidation.
            plotLine.axis = axis;
            plotLine.series = series;
            plotLine.InvalidateVisual();
        }

        public void DeselectPlotLine()
        {
            plotLine.PlotPen.Thickness = defaultThickness;
        }
    }

    public class PlotLine : FrameworkElement
    {
        public Pen PlotPen;
        public IChartAxis axis;
        public IChartSeries series;

        public PlotLine()
        {
            MouseDown += PlotLine_MouseDown;
        }

        void PlotLine_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (series != null)
            {
                if (axis.AutoRangeType == IChartAxis.AutoRangeTypes.NORMALIZED || axis.IsIndividualScaling)
                {
                    if (axis.NumTracesEnabled > 1)
                    {
                        // Series.Plotter must be an IChartPlotLine for this cast to succeed.
                        PlotPen.Thickness = ((IChartPlotLine)series.Plotter).defaultThickness * 2;
                        axis.iChartBase.SelectAxisSeries(axis, series);
                    }
                }
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (axis == null || series == null)
            {
                return;
            }

            if (!series.IsEnabled)
            {
                return;
            }

            int firstIndex, lastIndex;
            IChartSeries seriesData = IChartBase.GetSeriesData(series, out firstIndex, out lastIndex);
            if (seriesData == null)
            {
                return;
            }

            List<double> points;
            // Normalized values are used only when more than one trace is enabled; with a single
            // trace the raw points are drawn.
            if (axis.AutoRangeType == IChartAxis.AutoRangeTypes.NORMALIZED && axis.NumTracesEnabled > 1)
            {
                points = series.NormalizedPoints;
            }
            else
            {
                points = series.Points;
            }

            if (points.Count == 0)
            {
                return;
            }

            double xScale = axis.XScale;
            double yScale = axis.YScale;
            double axisHeight = axis.Height;
            double minY = axis.MinY;
            // Individual scaling likewise switches to the series' own scale and minimum only when
            // several traces are enabled.
            if (axis.IsIndividualScaling && axis.NumTracesEnabled > 1)
            {
                yScale = series.YScale;
                minY = series.MinY;
            }

            Point point0 = new Point(0, 0);
            Point point1 = new Point(0, 0);
            point0.Y = axisHeight - (points[firstIndex] - minY) * yScale;
            // A point exactly on the bottom edge is lifted one pixel so the line is not drawn on
            // the very edge.
            if (point0.Y == axisHeight)
            {
                point0.Y -= 1;
            }
            double prevX = 0.0;
            double max = minY;

            // lastIndex is exclusive and XVals is indexed relative to firstIndex. Each vertex
            // takes the largest value since the last one, floored at minY: with firstIndex 0,
            // values 3, 7, 5 landing in pixels 0, 0, 1, minY 0, yScale 10 and height 100, the line
            // runs from (0, 70) to (1, 30).
            for (int index = firstIndex + 1; index < lastIndex; ++index)
            {
                point1.X = Math.Round((axis.XVals[index - firstIndex] - axis.MinX) * xScale);
                max = Math.Max(max, points[index]);
                if (prevX != point1.X)
                {
                    point1.Y = axisHeight - (max - minY) * yScale;
                    if (point1.Y == axisHeight)
                    {
                        point1.Y -= 1;
                    }
                    dc.DrawLine(PlotPen, point0, point1);

                    prevX = point1.X;
                    point0 = point1;
                    max = minY;
                }
            }
        }
    }
}
