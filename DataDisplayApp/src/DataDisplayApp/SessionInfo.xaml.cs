using System.Windows;
using System.Windows.Controls;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for SessionInfo.xaml
    /// </summary>
    public partial class SessionInfo : UserControl
    {
        public SessionInfo()
        {
            InitializeComponent();
        }
    }
}
