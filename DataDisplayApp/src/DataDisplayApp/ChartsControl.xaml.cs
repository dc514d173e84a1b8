/*
 * Lets the user pick up to two data fields to plot and holds the chart's Y-range settings.
 * BindFieldOptions fills both field lists from a data format. Any change of selection asks the
 * main window to redraw the chart, but only once it has a parser. The range values are dependency
 * properties, so a change to any of them makes the assigned ChartsPanel rebuild its traces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORMEREX.DataFormat;
using System.Windows;
using System.Windows.Controls;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for ChartsControl.xaml
    /// </summary>
    public partial class ChartsControl : UserControl
    {
        /// <summary>
        /// This is assigned from outside the control, and every settings change dereferences it. It
        /// must be set before Setup runs, or a NullReferenceException follows.
        /// </summary>
        public ChartsPanel chartsPanel;

        public ChartsControl()
        {
            InitializeComponent();
            // Makes this control's own properties, such as the Y ranges, the source for bindings
            // in its XAML.
            this.DataContext = this; //enabling data-binding
        }


        #region "Chart Settings"
        public bool IsAutoSetYRange
        {
            get { return (bool)GetValue(IsAutoSetYRangeProperty); }
            set { SetValue(IsAutoSetYRangeProperty, value); }
        }
        /// <summary>
        /// All five settings share ChartSetting_Changed. WPF calls it only when a value actually
        /// changes, so setting a value equal to the current one does not redraw.
        /// </summary>
        public static readonly DependencyProperty IsAutoSetYRangeProperty =
            DependencyProperty.Register("IsAutoSetYRange", typeof(bool), typeof(ChartsControl), new FrameworkPropertyMetadata(
                new PropertyChangedCallback(ChartSetting_Changed)));

        public double YMin
        {
            get { return (double)GetValue(YMinProperty); }
            set { SetValue(YMinProperty, value); }
        }
        public static readonly DependencyProperty YMinProperty =
            DependencyProperty.Register("YMin", typeof(double), typeof(ChartsControl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(ChartSetting_Changed)));


        public double YMax
        {
            get { return (double)GetValue(YMaxProperty); }
            set { SetValue(YMaxProperty, value); }
        }
        public static readonly DependencyProperty YMaxProperty =
            DependencyProperty.Register("YMax", typeof(double), typeof(ChartsControl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(ChartSetting_Changed)));

        public double YMin2
        {
            get { return (double)GetValue(YMin2Property); }
            set { SetValue(YMin2Property, value); }
        }
        public static readonly DependencyProperty YMin2Property =
            DependencyProperty.Register("YMin2", typeof(double), typeof(ChartsControl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(ChartSetting_Changed)));

        public double YMax2
        {
            get { return (double)GetValue(YMax2Property); }
            set { SetValue(YMax2Property, value); }
        }
        public static readonly DependencyProperty YMax2Property =
            DependencyProperty.Register("YMax2", typeof(double), typeof(ChartsControl),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(ChartSetting_Changed)));

        /// <summary>
        /// The cast has no check, which holds because only ChartsControl's own properties register
        /// this callback.
        /// </summary>
        private static void ChartSetting_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ChartsControl)sender;
            control.chartsPanel.RedoTraces();
        }
        #endregion

        /// <summary>
        /// Reads the chosen item's Name through SelectedValuePath. With no selection it returns an
        /// empty string rather than null.
        /// </summary>
        public string SelectedPrimaryField
        {
            get
            {
                if (this.PrimaryField.SelectedValue != null)
                    return this.PrimaryField.SelectedValue.ToString();
                else
                    return string.Empty;
            }
        }

        public string SelectedSecondaryField
        {
            get
            {
                if (this.SecondaryField.SelectedValue != null)
                    return this.SecondaryField.SelectedValue.ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Both combo boxes share this handler. It also fires when BindFieldOptions sets the
        /// initial selections, and it skips the redraw while Main has no parser.
        /// </summary>
        private void FieldToGraph_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Main.selfReference.Parser != null)
                Main.selfReference.UpdateChart();
        }

        #region "Setup"

        /// <summary>
        /// The query and the Union are deferred, so they run against format.Items each time a combo
        /// box enumerates its source.
        /// </summary>
        public void BindFieldOptions(IRenmeRioDataFormat format)
        {
            //don't include graphs or summaries in field options
            var fieldItems = from item in format.Items
                             where item.Type != DataType.Graph &&
                                    item.Type != DataType.Scatter &&
                                item.Type != DataType.HeatMap &&
                                item.Type != DataType.Summary &&
                                item.Type != DataType.DateTime &&
                                item.Name != "Log Number"
                             select item;
            // add an empty type so that pressing delete removes that field
            fieldItems = new List<DataItem> { new DataItem(string.Empty, DataType.Summary) }.Union(fieldItems);
            PrimaryField.ItemsSource = fieldItems;
            // Index 0 is the blank entry, so the primary box starts on the first real field. A
            // format with no eligible items leaves only the blank entry, and Items[1] then throws
            // ArgumentOutOfRangeException.
            PrimaryField.SelectedItem = PrimaryField.Items[1];
            
            // Both boxes share one item source but keep separate selections. The secondary box
            // starts on the blank entry.
            SecondaryField.ItemsSource = PrimaryField.ItemsSource;            
            SecondaryField.SelectedItem = SecondaryField.Items[0];
        }
        
        /// <summary>
        /// On a first call all five values move off their defaults (false and 0), so this triggers
        /// five RedoTraces calls in a row.
        /// </summary>
        public void Setup()
        {
            IsAutoSetYRange = true;
            YMin = -10;
            YMax = 100;
            YMin2 = -10;
            YMax2 = 100;
        }
        #endregion

        private void ChartSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is modal and owned by the main window, so it stays on top of it and this
            // handler returns only after the dialog closes.
            ChartsSettings settings = new ChartsSettings(this)
            {
                Owner = Main.selfReference
            };
            settings.ShowDialog();
        }
    }
}
