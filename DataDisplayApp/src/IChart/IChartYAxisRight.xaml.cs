using System.Windows;
using System.Windows.Controls;

namespace IChart
{
    /// <summary>
    /// Interaction logic for IChartYAxisRight.xaml
    /// </summary>
    public partial class IChartYAxisRight : UserControl
    {
        public IChartYAxisRight()
        {
            InitializeComponent();
            
            //Initial starting Axis Title
            AxisTitle.Content = "";
        }


        public void Draw(IChartAxis iChartAxis)
        {
            yAxisRight.iChartAxis = iChartAxis; 

            //This is the title for the right hand axis, so this uses another
            //axis label of which the user can name accordingly so that they know this
            //is the axis label that is being used..
            AxisTitle.Content = iChartAxis.YTitle;
           
           //This is what sets this control to be redrawn due to the new values added
            yAxisRight.InvalidateVisual();
        }
    }
}
