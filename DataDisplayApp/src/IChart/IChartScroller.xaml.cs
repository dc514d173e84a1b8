/*
 * Code-behind for the chart scroller control; it only loads its XAML.
 */
namespace IChart
{
    using System.Windows.Controls;

    public partial class IChartScroller : UserControl
    {
        public IChartScroller()
        {
            this.InitializeComponent();
        }
    }
}
