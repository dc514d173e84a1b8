using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace IChart
{
    public class YAxis : FrameworkElement
    {
        
        //This is the axis that runs vertically, this does tick labels and because it is 
        //a framed linked element, it does the  y axis title 
        private readonly Pen AxisPen = new Pen(Brushes.Black, 2);

        //This is the distance in the X-Direction to the left of the vertical y-axis line
        //where the text of the label begins, this pushes the text over to the left away from
        //the axis line
        private double XMargin = 8;

        public IChartAxis iChartAxis = null;

        protected override void OnRender(DrawingContext dc)
        {
            if (iChartAxis == null)
                return;

            double xPosition = this.ActualWidth;

            //This line is drawn to the entire height of the YAxis plus 1 unit
            //This is a vertical line on the YAxes that runs from top to bottom
            //it is drawn on each side of the plot area
            dc.DrawLine(AxisPen, new Point(xPosition, 1), new Point(xPosition, iChartAxis.Height + 1));

            if (iChartAxis.NumTracesEnabled == 0 && iChartAxis.IsAlwaysShowAxisLabels == false)
                return;

            foreach (IChartLabel item in iChartAxis.YAxisLabels)
            {
                FormattedText tempText = new FormattedText
                (
                   item.Value.ToString(iChartAxis.YAxisLabelFormat) + iChartAxis.YAxisLabelSuffix,
                   CultureInfo.GetCultureInfo("en-us"),
                   FlowDirection.LeftToRight,
                   iChartAxis.LabelTypeFace,  
                   iChartAxis.FontSize,
                   iChartAxis.YAxisLabelBrush
                );

                dc.DrawText(tempText, new Point(xPosition - tempText.Width - XMargin, item.Position - tempText.Height / 2.0));
            }
        }
    }
}
