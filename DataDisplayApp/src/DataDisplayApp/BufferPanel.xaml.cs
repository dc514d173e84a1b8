/*
 * Shows the raw incoming text with a Clear button, and sends single-letter key presses as
 * lowercase commands through the main window, showing each accepted command below the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for BufferPanel.xaml
    /// </summary>
    public partial class BufferPanel : UserControl
    {
        public BufferPanel()
        {
            InitializeComponent();           
            this.KeyUp += new KeyEventHandler(BufferPanel_KeyUp);
        }

        private void BufferPanel_KeyUp(object sender, KeyEventArgs e)
        {
            var key = e.Key.ToString();
            // Only one-character key names pass, so letter keys get through while keys such as
            // Enter, or digits named "D1", are ignored.
            if (key.Length > 1)
                return;
            if (Main.selfReference.SendCommand(key.ToLower()))
                commandBlock.Text = "Sent: " + key.ToLower();
        }

        private void clear_Click(object sender, RoutedEventArgs e)
        {
            bufferBlock.Text = "";
        }       
    }
}
