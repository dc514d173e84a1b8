/*
 * Code-behind for the raw graph header control; it only loads its XAML.
 */
namespace IChart
{
    using System.Windows.Controls;

    public partial class RawGraphHeader : UserControl
    {
        public RawGraphHeader()
        {
            this.InitializeComponent();
        }
    }
}
