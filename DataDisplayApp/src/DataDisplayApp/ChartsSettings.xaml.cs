/*
 * A dialog that edits ChartsControl's auto-range flag and its fixed left and right Y limits
 * through data binding. The checkbox greys out the limit boxes while automatic scaling is on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataDisplayApp
{
    public partial class ChartsSettings : Window
    {
        private readonly ChartsControl chartsControl;

        public ChartsSettings(ChartsControl _chartsControl)
        {
            InitializeComponent();
            chartsControl = _chartsControl;
            // The checkbox and text box bindings resolve against ChartsControl's properties.
            this.DataContext = chartsControl;
        }

        private void ProcessReturn_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter pushes the text to the bound property at once, rather than waiting for the box
            // to lose focus, then reselects the text for the next entry.
            if (e.Key == Key.Return)
            {
                System.Windows.Data.BindingExpression bindingExpression;
                bindingExpression = (sender as TextBox).GetBindingExpression(TextBox.TextProperty);
                bindingExpression.UpdateSource();
                (sender as TextBox).SelectAll();
            }
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Fixed limits are unused in auto mode, so their boxes are disabled.
            tbYMin.IsEnabled = false;
            tbYMax.IsEnabled = false;
            tbYMin2.IsEnabled = false;
            tbYMax2.IsEnabled = false;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            tbYMin.IsEnabled = true;
            tbYMax.IsEnabled = true;
            tbYMin2.IsEnabled = true;
            tbYMax2.IsEnabled = true;
        }
    }
}
