/*
 * A modal window whose OK and Cancel buttons close it with DialogResult true or false, which is
 * what the caller's ShowDialog call returns.
 */
using System.Windows;
using System.Windows.Controls;
using TORMEREX.SerialInterface;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for SelectDevice.xaml
    /// </summary>
    public partial class SelectDevice : Window
    {
        public SelectDevice()
        {
            InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
