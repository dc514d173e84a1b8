/*
 * First-start window that loads the two port names and the hide flag from the application settings
 * into a GeneralConfiguration and binds it as the data context. When Close is clicked, it writes
 * all three back to the settings store. Only the check box changes a value here; the port names
 * pass through unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for InitialSetup.xaml
    /// </summary>
    public partial class InitialSetup : Window
    {
        public GeneralConfiguration generalConfiguration = new GeneralConfiguration();

        public InitialSetup()
        {
            InitializeComponent();

            LoadConfig();
        }

        private void SetupCheckBox_Clicked(object sender, RoutedEventArgs e)
        {
            // The click handler copies the box's state into the configuration, alongside the
            // binding.
            generalConfiguration.HideStartupBox = SetupCheckBox.IsChecked.Value;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving happens only through the Close button; closing the window any other way
            // leaves the stored settings unchanged.
            SaveGeneralConfiguration();
            Close();
        }

        private void LoadConfig()
        {
            generalConfiguration.InstrumentPortName = DataDisplayApp.Properties.Settings.Default.InstrumentPortName;
            generalConfiguration.WeatherPortName = DataDisplayApp.Properties.Settings.Default.WeatherPortName;
            generalConfiguration.HideStartupBox = DataDisplayApp.Properties.Settings.Default.HideStartupBox;
            // Clearing the context first makes the bindings re-read the values even if the same
            // object is set again.
            this.DataContext = null;
            this.DataContext = generalConfiguration;
        }

        /// <summary>
        /// Returns the in-memory value, which can differ from the stored one until
        /// SaveGeneralConfiguration runs.
        /// </summary>
        public bool GetHideStartupBox()
        {
            return generalConfiguration.HideStartupBox;
        }
        public void SaveGeneralConfiguration()
        {
            DataDisplayApp.Properties.Settings.Default.InstrumentPortName = generalConfiguration.InstrumentPortName;
            DataDisplayApp.Properties.Settings.Default.WeatherPortName = generalConfiguration.WeatherPortName;
            DataDisplayApp.Properties.Settings.Default.HideStartupBox = generalConfiguration.HideStartupBox;

            // Save persists the changed settings so they are loaded again at the next start.
            DataDisplayApp.Properties.Settings.Default.Save();
        }
    }

    public class GeneralConfiguration
    {
        public bool HideStartupBox
        {
            get;
            set;
        }
        public string WeatherPortName
        {
            get;
            set;
        }
        public string InstrumentPortName
        {
            get;
            set;
        }
    }
}
