using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IChart
{
    /// <summary>
    /// Interaction logic for IChartYAxis.xaml
    /// </summary>
    public partial class IChartYAxis : UserControl
    {
        //This is the constructor; when this control is created it will set the start up values
        public IChartYAxis()
        {
            InitializeComponent();

            //Initial state of label for Y-Axis
            AxisTitle.Content = "";
        }


        //This is the method that is call from the main graph to get it going
        //It basicly sets the minimum and maximum y value parameters as well as
        //the y axis title.  It invalidates the visual thereby telling this control
        //See: protected override void OnRender(DrawingContext dc) in this class
        //to make the call for the yaxis to be drawn
        //The y points will be calculated in the YAxis() class and since the
        //labels are only known after all the values are known the y labels
        //will not be know until then.
        public void Draw(IChartAxis iChartAxis)
        {
            yAxis.iChartAxis = iChartAxis;

            AxisTitle.Content = iChartAxis.YTitle;
           
            //This is what sets this control to be redrawn
            yAxis.InvalidateVisual();
        }
    }
}
