using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IChart
{
    public class XAxis : FrameworkElement
    {
        private readonly Pen AxisPen = new Pen(Brushes.Black, 2);

        //This is the distance in the Y-Direction above the horizontal X-Axis Line
        //where the text of the x label begins, so, it creates a margin above the axis line.
        private double YMargin = 10;

        //This is the axis that runs horizontally, this does tick labels and because it is 
        //a framed linked element, it does the  x axis title 

        public IChartAxis iChartAxis = null;


        protected override void OnRender(DrawingContext dc)
        {
            if (iChartAxis == null)
                return;

            dc.DrawLine(AxisPen, new Point(0, 0), new Point(iChartAxis.Width, 0));

            if (iChartAxis.IsSuppressXAxisLabels)
                return;

            foreach (double x in iChartAxis.XAxisLabelValues)
            {
                double xCoordinate = (x - iChartAxis.MinX) * iChartAxis.XScale;

                double xLabelValue = x;
                if (iChartAxis.IsAbsoluteXAxis)
                    xLabelValue = xLabelValue + iChartAxis.XAxisDeltaSecs;

                if (iChartAxis.IsDateTimeAxis)
                {
                    var currentDate = iChartAxis.StartDate + TimeSpan.FromSeconds(xLabelValue);
                    FormattedText formattedTextForXLabel = new FormattedText
                        (
                             currentDate.ToString("dd/MM/yyy") + "\n" + currentDate.ToString("HH:mm:ss"),
                             CultureInfo.GetCultureInfo("en-us"),
                             FlowDirection.LeftToRight,
                             iChartAxis.LabelTypeFace,
                             iChartAxis.FontSize,
                             iChartAxis.XAxisLabelBrush
                             );
                    dc.DrawText(formattedTextForXLabel, new Point(xCoordinate - formattedTextForXLabel.Width / 2.0, YMargin));
                }
                else
                {
                    FormattedText formattedTextForXLabel = new FormattedText
                        (
                             xLabelValue.ToString(iChartAxis.XAxisLabelFormat),
                             CultureInfo.GetCultureInfo("en-us"),
                             FlowDirection.LeftToRight,
                             iChartAxis.LabelTypeFace,
                             iChartAxis.FontSize,
                             iChartAxis.XAxisLabelBrush
                             );
                    dc.DrawText(formattedTextForXLabel, new Point(xCoordinate - formattedTextForXLabel.Width / 2.0, YMargin));
                }
            }
        }  
    }
}
