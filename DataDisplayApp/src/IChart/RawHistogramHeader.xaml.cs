/*
 * Code-behind for the raw histogram header; it only loads its XAML.
 */
namespace IChart
{
    using System.Windows.Controls;

    public partial class RawHistogramHeader : UserControl
    {
        public RawHistogramHeader()
        {
            this.InitializeComponent();
        }
    }
}
