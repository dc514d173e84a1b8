/*
 * Draws one series as a filled area. The constructor tints the first stop of the Brush resource
 * and the outline with the series color. Draw rebuilds the PathGeometry from the series' sample
 * window, merging samples that round to the same pixel column.
 */
namespace IChart
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// IChartPlotGradient.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IChartPlotGradient : UserControl
    {
        public IChartPlotGradient(Color color, double thickness, double opacity)
        {
            InitializeComponent();

            var brush = (LinearGradientBrush)FindResource("Brush");
            brush.GradientStops[0].Color = color;
            brush.Opacity = opacity;

            SolidColorBrush solidColorBrush = new SolidColorBrush();
            solidColorBrush.Color = color;
            this.Path.Stroke = solidColorBrush;
            this.Path.StrokeThickness = thickness;
        }

        public void Draw(IChartAxis axis, IChartSeries series)
        {
            var xScale = axis.XScale;
            var yScale = axis.YScale;

            var height = axis.Height;
            var minY = axis.MinY;

            this.PathGeometry.Figures.Clear();

            int startIndex, endIndex;
            var curSeriesData = IChartBase.GetSeriesData(series, out startIndex, out endIndex);
            // With no usable data, the figures were already cleared, so the plot shows nothing.
            if (curSeriesData == null) return;

            var pFigure = new PathFigure();

            // The outline runs bottom-right, then bottom-left, then up to the first sample at x =
            // 0 and along the data, enclosing the area under the curve.
            pFigure.StartPoint = new Point(axis.Width, height);

            pFigure.Segments.Add(new LineSegment(new Point(0, height), true));

            Point curPoint = new Point(0, 0);
            curPoint.Y = height - (curSeriesData.Points[startIndex] - minY) * yScale;
            pFigure.Segments.Add(new LineSegment(curPoint, true));

            var lastX = 0.0;
            var localMaxY = minY;
            for (int p = startIndex + 1; p < endIndex; p++)
            {
                // X comes from the axis's XVals, indexed relative to the window. A sample whose
                // rounded column equals the last emitted one is not emitted; its value carries
                // through the running maximum into the next new column. Example: columns 10, 10
                // and 11 with values 5, 9 and 3 emit 5 at column 10 and 9 at column 11.
                curPoint.X = Math.Round(axis.XVals[p - startIndex] * xScale);
                localMaxY = Math.Max(localMaxY, curSeriesData.Points[p]);

                if (lastX != curPoint.X)
                {
                    curPoint.Y = height - (localMaxY - minY) * yScale;
                    pFigure.Segments.Add(new LineSegment(curPoint, true));
                    lastX = curPoint.X;
                    localMaxY = minY;
                }
            }

            this.PathGeometry.Figures.Add(pFigure);

            this.Visibility = Visibility.Visible;
            this.Path.InvalidateVisual();
        }
    }
}
