using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IChart
{
    public class YAxisRight : FrameworkElement
    {
        private readonly Pen AxisPen = new Pen(Brushes.Black, 2);
        private double XMargin = 8;

        //This is the second axis used for the right hand side of the graph..
        //in this case the left and right axis can have their own scaling configurations
        public IChartAxis iChartAxis = null;

        protected override void OnRender(DrawingContext dc)
        {
            if (iChartAxis == null)
                return;

            dc.DrawLine(AxisPen, new Point(0, 1), new Point(0, iChartAxis.Height + 1));


            if (iChartAxis.NumTracesEnabled == 0 && iChartAxis.IsAlwaysShowAxisLabels == false)
                return;


            foreach (IChartLabel iChartLabel in iChartAxis.YAxisLabels)
            {
                FormattedText tempText = new FormattedText
                    (
                         iChartLabel.Value.ToString(iChartAxis.YAxisLabelFormat),
                         CultureInfo.GetCultureInfo("en-us"),
                         FlowDirection.LeftToRight,
                         iChartAxis.LabelTypeFace,
                         iChartAxis.FontSize,
                         iChartAxis.YAxisLabelBrush
                     );
                    dc.DrawText(tempText, new Point(XMargin, iChartLabel.Position - tempText.Height / 2.0));
            }
        }
    }
}
