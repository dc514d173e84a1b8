/*
 * Draws a histogram series as one step-shaped outline in a WPF Path. The constructor colors the
 * fill brush and the stroke once. Draw then rebuilds the path geometry from the axis scales, the
 * axis bin edges and the series counts. Bars grow upward from the bottom edge, or rightward from
 * the left edge for the horizontal no-label axis type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IChart
{
    /// <summary>
    /// Interaction logic for IChartPlotHistogram.xaml
    /// </summary>
    public partial class IChartPlotHistogram : UserControl
    {
        public IChartPlotHistogram(Color color, double thickness, double opacity)
        {
            InitializeComponent();

            // The fill brush comes from the control's resources; only its first gradient stop
            // takes the series color, while the opacity applies to the whole brush.
            LinearGradientBrush brush = (LinearGradientBrush)FindResource("Brush");
            brush.GradientStops[0].Color = color;
            brush.Opacity = opacity;

            SolidColorBrush pathStrokeBrush = new SolidColorBrush();
            pathStrokeBrush.Color = color;
            Path.Stroke = pathStrokeBrush;
            Path.StrokeThickness = thickness;
        }

        public void Draw(IChartAxis axis, IChartSeries series)
        {
            // An empty series returns before the figures are cleared, so the previous shape and
            // visibility stay as they were.
            if (series.Points.Count == 0)
            {
                return;
            }

            double xScale = axis.XScale;
            double yScale = axis.YScale;
            double axisHeight = axis.Height;
            double axisWidth = axis.Width;
            double minY = axis.MinY;

            PathGeometry.Figures.Clear();
            PathFigure figure = new PathFigure();

            if (axis.AxisType == IChartAxis.AxisTypes.HISTOGRAM_NO_LABELS_HORIZONTAL)
            {
                // Horizontal layout: the outline runs down the left edge, and each count then
                // extends along X, with bins stacked upward from Y = axisWidth.
                figure.StartPoint = new Point(0, 0);
                figure.Segments.Add(new LineSegment(new Point(0, axisWidth), true));

                Point point = new Point(0, axisWidth);
                point.X = series.Points[0] * yScale;
                figure.Segments.Add(new LineSegment(point, true));
                // Bins hold each bar's far edge in x units: with axisWidth 200, Bins[0] 4 and
                // xScale 10, the bar's top is at Y 160.
                point.Y = axisWidth - axis.Bins[0] * xScale;
                figure.Segments.Add(new LineSegment(point, true));
                point.X = 0;
                figure.Segments.Add(new LineSegment(point, true));

                for (int index = 1; index < axis.NumBins; ++index)
                {
                    point.X = series.Points[index] * yScale;
                    figure.Segments.Add(new LineSegment(point, true));
                    point.Y = axisWidth - Math.Round(axis.Bins[index] * xScale);
                    figure.Segments.Add(new LineSegment(point, true));
                    point.X = 0;
                    figure.Segments.Add(new LineSegment(point, true));
                }
            }
            else
            {
                // Vertical layout: the outline starts at the bottom right and runs left along the
                // bottom edge; each bar is then drawn up, across to its right edge and back down.
                figure.StartPoint = new Point(axisWidth, axisHeight);
                figure.Segments.Add(new LineSegment(new Point(0, axisHeight), true));

                Point point = new Point(0, 0);
                // With axisHeight 100, yScale 2 and Points[0] 10, the bar top is at Y 80; Bins[0]
                // 5 with xScale 10 puts its right edge at X 50. Points and Bins need at least
                // NumBins entries.
                point.Y = axisHeight - series.Points[0] * yScale;
                figure.Segments.Add(new LineSegment(point, true));
                point.X = axis.Bins[0] * xScale;
                figure.Segments.Add(new LineSegment(point, true));
                point.Y = axisHeight;
                figure.Segments.Add(new LineSegment(point, true));

                for (int index = 1; index < axis.NumBins; ++index)
                {
                    point.Y = axisHeight - series.Points[index] * yScale;
                    figure.Segments.Add(new LineSegment(point, true));
                    point.X = Math.Round(axis.Bins[index] * xScale);
                    figure.Segments.Add(new LineSegment(point, true));
                    point.Y = axisHeight;
                    figure.Segments.Add(new LineSegment(point, true));
                }
            }

            PathGeometry.Figures.Add(figure);
            Visibility = Visibility.Visible;
            Path.InvalidateVisual();
        }
    }
}
