/*
 * Settings window bound to the shared general configuration. Closing it hides it instead of
 * destroying it, so the same instance can be shown again. Save persists the configuration and then
 * closes, and the serial port list is reloaded each time the window is activated.
 */
namespace TORMEREX.DataFormatDisplayApp {
    using DataDisplayApp;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    /// <summary>
    /// Interaction logic for Weatherlink.xaml
    /// </summary>
    public partial class WeatherLink : Window {
        public WeatherLink() {
            this.InitializeComponent();
            this.DataContext = null;
            this.DataContext = Main.selfReference.initialSetup.generalConfiguration;
        }
        private void Window_Closing(object sender, CancelEventArgs e) {
            // The close is cancelled and Hide is queued on the dispatcher at Background priority,
            // so it runs after this handler returns.
            e.Cancel = true;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate {
                this.Hide();
                return null;
            }), null);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            // Goes through Window_Closing, so the window is only hidden and nothing is saved.
            this.Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e) {
            // respond to save button press.
            Main.selfReference.initialSetup.SaveGeneralConfiguration();
            this.Close();
        }

        private void Window_Activated(object sender, System.EventArgs e) {
            // Reloaded on each activation so that ports attached since the last showing appear.
            this.PortDropDown.ItemsSource = System.IO.Ports.SerialPort.GetPortNames();
        }
    }
}
