/*
 * Lets the user pick raw or CSV as the save format. Each button stores its choice in Result and
 * closes the window, and the caller reads Result afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for SaveTypeDialog.xaml
    /// </summary>
    public partial class SaveTypeDialog : Window
    {
        public SaveTypeDialog()
        {
            InitializeComponent();
        }
        public SaveTypeDialogResult Result { get; set; }

        /// <summary>
        /// Esc also runs this, because this is the Cancel button. Closing from the title bar sets
        /// no Result, so Result keeps its earlier value.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = SaveTypeDialogResult.None;
            this.Close();
        }

        private void RawButton_Click(object sender, RoutedEventArgs e)
        {
            Result = SaveTypeDialogResult.Raw;
            this.Close();
        }

        private void CsvButton_Click(object sender, RoutedEventArgs e)
        {
            Result = SaveTypeDialogResult.Csv;
            this.Close();
        }
    }

    public enum SaveTypeDialogResult
    {
        None,
        Raw,
        Csv
    }
}
