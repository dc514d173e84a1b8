/*
 * Code-behind for the chart header control; it only loads its XAML.
 */
namespace IChart
{
    using System.Windows.Controls;

    public partial class IChartHeader : UserControl
    {
        public IChartHeader()
        {
            this.InitializeComponent();
        }
    }
}
