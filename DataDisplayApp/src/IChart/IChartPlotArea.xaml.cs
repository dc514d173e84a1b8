namespace IChart
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    /// <summary>
    /// IChartPlotArea.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IChartPlotArea : UserControl
    {
        public IChartPlotArea()
        {
            InitializeComponent();
        }
    }
}
