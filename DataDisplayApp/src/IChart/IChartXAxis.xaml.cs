/*
 * Shows the x axis: Draw hands the axis to the inner xAxis element, copies its XTitle and requests
 * a re-render.
 */
using System.Windows.Controls;

namespace IChart
{
    /// <summary>
    /// Interaction logic for IChartXAxis.xaml
    /// </summary>
    public partial class IChartXAxis : UserControl
    {
        public IChartXAxis()
        {
            InitializeComponent();
           // The title stays empty until the first Draw.
           AxisTitle.Content = "";
        }

        public void Draw(IChartAxis iChartAxis)
        {
            xAxis.iChartAxis = iChartAxis;
           AxisTitle.Content = iChartAxis.XTitle;
            xAxis.InvalidateVisual();
        }
   }
}
