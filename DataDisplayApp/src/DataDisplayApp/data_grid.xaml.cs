/*
 * Hosts the WPF DataGrid of live readings; when attached to the grid's AutoGeneratingColumn
 * event, its handler replaces the default bindings of the "Log Number" column, and of any column
 * whose name contains a slash, with bindings that pass through a converter. The control also
 * declares a double dependency property, XXX.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for Data_Grid.xaml
    /// </summary>
    public partial class Data_Grid : UserControl
    {
        
        public Data_Grid()
        {
            InitializeComponent();
            // Makes the control its own data context for bindings in its XAML.
            DataContext = this;
        }

        public void LiveDataList_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // Style the "Log Number" column -- format it as an integer
            if (e.PropertyName == "Log Number")
            {
                // The as-cast leaves generated columns that are not text columns with their
                // default binding.
                DataGridTextColumn column = e.Column as DataGridTextColumn;
                if (column != null)
                {
                    Binding binding = new Binding();
                    binding.Converter = new LogNumberConverter();
                    // The path is built from the property descriptor instead of a name string, so
                    // names containing a space or '/' are not parsed as path syntax.
                    binding.Path = new PropertyPath(e.PropertyDescriptor);
                    column.Binding = binding;
                    // Setting SortMemberPath to the property name keeps sorting on the underlying
                    // value instead of the converted text.
                    column.SortMemberPath = e.PropertyName;
                }
            }
            // Apply formatting to dates
            else if (e.PropertyName.Contains("/"))
            {
                DataGridTextColumn column = e.Column as DataGridTextColumn;
                if (column != null)
                {
                    Binding binding = new Binding();
                    binding.Path = new PropertyPath(e.PropertyDescriptor);
                    // Every column whose name contains a slash gets the date converter, whatever
                    // its values hold.
                    binding.Converter = new SessionInfoDateTimeConverter();
                    column.Binding = binding;
                    column.SortMemberPath = e.PropertyName;
                }
            }
        }
    }


    public partial class Data_Grid
    {
        /// <summary>
        /// No default value is given, so XXX starts at 0.0, the default for double.
        /// </summary>
        public static readonly DependencyProperty XXXProperty = DependencyProperty.Register("XXX", typeof(double), typeof(Data_Grid), new FrameworkPropertyMetadata(new PropertyChangedCallback(XXX_Changed)));

        public double XXX
        {
            get { return (double)GetValue(XXXProperty); }
            set { SetValue(XXXProperty, value); }
        }
        private static void XXX_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

    }
}
