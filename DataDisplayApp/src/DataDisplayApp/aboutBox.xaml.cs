/*
 * Shows the assembly version in an about window that hides instead of closing, so the same
 * instance can be shown again. Its link opens the target address in the system's default handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Reflection;
using System.Diagnostics;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for aboutBox.xaml
    /// </summary>
    public partial class aboutBox : Window
    {
        public aboutBox()
        {
            InitializeComponent();

            // The version comes from the running assembly's metadata, not from the XAML label
            // text.
            versionLabel.Content = ("Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

         private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops WPF from also trying to navigate inside the window.
            e.Handled = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps the window object usable, because a closed WPF
            // window cannot be shown again.
            e.Cancel = true;
            Hide();
        }
    }
}
