/*
 * Edits a ConnectionSettingsModel that the caller supplies through Settings in a modal dialog. The
 * grid is bound to that model once the window has loaded. Save or Cancel reports the outcome
 * through DialogResult. The baud rate and data bits boxes block typed input that contains a
 * non-numeric character. The PortValues list is refreshed every time the window is activated.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DataDisplayApp.ViewModels;

namespace DataDisplayApp
{
    public partial class ConnectionSettings : Window
    {

        /// <summary>
        /// Assign this before the window loads, because the Loaded handler binds whatever value it
        /// holds at that moment.
        /// </summary>
        public ConnectionSettingsModel Settings { get; set; }


        public ConnectionSettingsModel GetSettings()
        {
            return this.Settings;
        }

        public ConnectionSettings()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(ConnectionSettings_Loaded);
        }


        void ConnectionSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding here rather than in the constructor picks up a Settings value assigned after
            // construction.
            ConnectionSettingsGrid.DataContext = this.Settings;
        }


        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }


        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }


        private void BaudRateTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled stops the text from being inserted, so input such as "9a"
            // is dropped whole.
            e.Handled = !AreAllValidNumericChars(e.Text);
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Returns true for an empty string, since the loop never runs.
        /// </summary>
        private bool AreAllValidNumericChars(string str)
        {
            foreach (char c in str)
            {
                if (!Char.IsNumber(c))
                    return false;
            }

            return true;
        }

        private void DataBitsTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericChars(e.Text);
            base.OnPreviewTextInput(e);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            var portValues = (ObjectDataProvider)this.FindResource("PortValues");
            // Refresh re-runs the data provider so the bound list shows current values whenever
            // the window regains focus.
            portValues.Refresh();
        }

        private void PortDropDown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }


    }
}
