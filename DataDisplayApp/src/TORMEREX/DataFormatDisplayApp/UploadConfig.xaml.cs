using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataDisplayApp.Properties;
using System.ComponentModel;

namespace TORMEREX.DataFormatDisplayApp
{
    /// <summary>
    /// This dialog is used for data upload configuration.  The current upload
    /// target is the upload server which requries a valid model #/serial #
    /// pair.  This pair is used (on the server) to locate a registration record
    /// which contains the upload authrorization.  If the record is not found then 
    /// the server will reject the uploaded data.
    /// </summary>
    public partial class UploadConfig : Window
    {

        /// <summary>
        /// This is the data context used for data binding between this dialog's
        /// form elements and the values defined and stored within the configuration
        /// data class.
        /// </summary>
        public UploadConfiguration uploadConfiguration = new UploadConfiguration();

        /// <summary>
        /// Locate and load the saved model #/serial # pair from the application 
        /// Settings file, then issue a validity check via the DataIsValid method.
        /// </summary>
        public UploadConfig()
        {
            InitializeComponent();
            LoadConfig();
        }

        /// <summary>
        /// If the window is closing, save the config, cancel the window close, then
        /// call a deferred window hide method.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;

            SaveConfig();
            
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                new System.Windows.Threading.DispatcherOperationCallback(delegate(object param)
                {
                    this.Hide();
                    return null;
                }), null);
        }

        //========================================================================
        // Event Handlers (button clicks, etc.)

        /// <summary>
        /// Close the window (issue Window_Closing).
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //========================================================================
        // Internal Utility Methods

        /// <summary>
        /// Check the loaded/entered upload data model number and serial number data
        /// to make sure they are not null or empty before setting the data context.
        /// </summary>
        /// <returns>True if valid, else false.</returns>
        private bool DataIsValid()
        {
            if (string.IsNullOrEmpty(uploadConfiguration.SerialNumber) ||
                string.IsNullOrEmpty(uploadConfiguration.ModelNumber))
                return false;

            return true;
        }

        /// <summary>
        /// Load the model number and serial number.
        /// </summary>
        private void LoadConfig()
        {
            // load the current model number and serial number (file location is determind automatically using .Net
            // Settings functionality).
            this.uploadConfiguration.ModelNumber = Settings.Default.ModelNumber;
            this.uploadConfiguration.SerialNumber = Settings.Default.SerialNumber;

            // check the validity of the loaded data
            this.uploadConfiguration.IsValid = this.DataIsValid();

            // Rebuild the data context so data-binding kows there are changes.
            this.DataContext = null;
            this.DataContext = this.uploadConfiguration;  // set data binding context
        }

        /// <summary>
        /// Set the configurations's model and serial number integers.  Control
        /// of the file path/name for the settings is handled automatically by the
        /// .Net Settings functionality in the Solution/Single Project Properties/Settings
        /// </summary>
        private void SaveConfig()
        {
            // set the saved model number and serial number
            Settings.Default.ModelNumber = uploadConfiguration.ModelNumber;
            Settings.Default.SerialNumber = uploadConfiguration.SerialNumber;

            Settings.Default.Save();

            // update the valid flag for the changes
            uploadConfiguration.IsValid = this.DataIsValid();
        }
    }

    /// <summary>
    /// This defines the validity check and the model number/serial number data for the UploadConfig dialog.
    /// </summary>
    public class UploadConfiguration
    {

        /// <summary>
        /// This is the validity check bool.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// This is the serial number text box value from the dialog.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// This is the model number text box value from the dialog.
        /// </summary>
        public string ModelNumber { get; set; }
    }
}
