/*
 * Hosts a chart built from IChartBase parts inside the ChartFrame grid and exposes the calls a
 * host uses to configure and feed it. The host sets ChartType, ChartYAxisType and optionally
 * ShowPeakAnnotations, then calls Setup, which creates the IChartBase and places its axes, grid
 * lines, plot area, scroller and header. SetupAxis returns an axis index that SetupSeries and the
 * Reset methods take afterwards. Size changes and most Reset calls end in RedoChart, while Clear
 * and Show hide and restore the plot area between data sets.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IChart
{
    /// <summary>
    /// Interaction logic for IChartStandard.xaml
    /// </summary>
    public partial class IChartStandard : UserControl
    {
        public bool Cleared; //true if chart currently cleared
        public FrameworkElement Header; //might be set by host prior to calling Setup
        public IChartBase iChartBase;
        /// <summary>
        /// The host assigns these; the zoom buttons do nothing while they are null.
        /// </summary>
        public delegate void ZoomInChart();
        public ZoomInChart zoomInChart;
        public delegate void ZoomOutChart();
        public ZoomOutChart zoomOutChart;
        public enum ChartTypes
        {
            STANDARD, STANDARD_SCROLLABLE, STANDARD_HISTOGRAM, FLOATING_HISTOGRAM
        };
        public enum ChartYAxisTypes
        {
            LEFT, RIGHT, DUAL
        };
        /// <summary>
        /// No change callback is registered for ChartType or ChartYAxisType: Setup reads them once
        /// to build IChartBase, so later changes do not alter a built chart.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(IChartStandard.ChartTypes), typeof(IChartStandard));
        public static readonly DependencyProperty ChartYAxisTypeProperty =
            DependencyProperty.Register("ChartYAxisType", typeof(IChartStandard.ChartYAxisTypes), typeof(IChartStandard));
        /// <summary>
        /// Unlike the two properties above, changes to this one are pushed into an already built
        /// chart.
        /// </summary>
        public static readonly DependencyProperty ShowPeakAnnotationsProperty =
            DependencyProperty.Register("ShowPeakAnnotations", typeof(bool), typeof(IChartStandard),
            new FrameworkPropertyMetadata(ShowPeakAnnotations_Changed));

        public IChartStandard.ChartTypes ChartType
        {
            get { return (IChartStandard.ChartTypes)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        public IChartStandard.ChartYAxisTypes ChartYAxisType
        {
            get { return (IChartStandard.ChartYAxisTypes)GetValue(ChartYAxisTypeProperty); }
            set { SetValue(ChartYAxisTypeProperty, value); }
        }

        public bool ShowPeakAnnotations
        {
            get { return (bool)GetValue(ShowPeakAnnotationsProperty); }
            set { SetValue(ShowPeakAnnotationsProperty, value); }
        }

        static void ShowPeakAnnotations_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            IChartStandard iChartStandard = sender as IChartStandard;
            // Before Setup there is no chart yet; Setup takes the value over
            if (iChartStandard.iChartBase == null)
                return;
            // The new value is copied into the chart base and the plots are redrawn with it.
            iChartStandard.iChartBase.ShowPeakAnnotations = (bool)e.NewValue;
            iChartStandard.iChartBase.RedoChart(true);
        }

        public IChartStandard()
        {
            InitializeComponent();

            // Defaults for a host that sets neither property before Setup.
            ChartType = ChartTypes.STANDARD;
            ChartYAxisType = ChartYAxisTypes.LEFT;

            // Bindings inside the control resolve against this instance's own properties.
            DataContext = this;
        }

        public void Setup(FrameworkElement header)
        {
            // The chart base takes ChartType and ChartYAxisType here, so they must be set before
            // Setup.
            iChartBase = new IChartBase(ChartType, ChartYAxisType);
            iChartBase.ShowPeakAnnotations = ShowPeakAnnotations;

            // Layout: row 0 header, row 1 y axes, grid lines and plot area, row 2 x axis, row 3
            // scroller; columns 0 and 2 hold the y axes around plot column 1.
            Grid.SetColumn(iChartBase.XAxis, 1);
            Grid.SetRow(iChartBase.XAxis, 2);
            ChartFrame.Children.Add(iChartBase.XAxis);

            // A floating histogram gets no y axes, so columns 0 and 2 stay empty.
            if (ChartType != ChartTypes.FLOATING_HISTOGRAM)
            {
                Grid.SetColumn(iChartBase.YAxisLeft, 0); //left axis must be column 0 to be sized properly
                Grid.SetRow(iChartBase.YAxisLeft, 1);
                ChartFrame.Children.Add(iChartBase.YAxisLeft);
                Grid.SetColumn(iChartBase.YAxisRight, 2); //right axis must be column 2 to be sized properly
                Grid.SetRow(iChartBase.YAxisRight, 1);
                ChartFrame.Children.Add(iChartBase.YAxisRight);
            }

            // GridLines is added before PlotArea in the same cell, so the plot draws over the
            // grid.
            Grid.SetColumn(iChartBase.GridLines, 1);
            Grid.SetRow(iChartBase.GridLines, 1);
            ChartFrame.Children.Add(iChartBase.GridLines);

            Grid.SetColumn(iChartBase.PlotArea, 1);
            Grid.SetRow(iChartBase.PlotArea, 1);
            ChartFrame.Children.Add(iChartBase.PlotArea);

            // Only the scrollable type gets a scroller and visible zoom buttons; other types hide
            // the buttons with Hidden, so they still keep their layout space.
            if (ChartType == ChartTypes.STANDARD_SCROLLABLE)
            {
                Grid.SetColumn(iChartBase.Scroller, 1);
                Grid.SetRow(iChartBase.Scroller, 3);
                ChartFrame.Children.Add(iChartBase.Scroller);

                ZoomIn.Visibility = Visibility.Visible;
                ZoomOut.Visibility = Visibility.Visible;
            }
            else
            {
                ZoomIn.Visibility = Visibility.Hidden;
                ZoomOut.Visibility = Visibility.Hidden;
            }

            // A host header goes into row 0 but is not stored in the Header field; without one, a
            // default IChartHeader is created and kept in Header.
            if (header != null)
            {
                Grid.SetColumn(header, 1);
                Grid.SetRow(header, 0);
                ChartFrame.Children.Add(header);
            }
            else
            {
                this.Header = new IChartHeader();
                Grid.SetColumn(Header, 1);
                Grid.SetRow(Header, 0);
                ChartFrame.Children.Add(Header);
            }
        }

        public void SetTransparentBackground()
        {
            ChartBackground.Visibility = Visibility.Collapsed;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Redraws are skipped in the designer, before Setup has created the chart base, and
            // while the control is not visible.
            if (!DesignerProperties.GetIsInDesignMode(this) && iChartBase != null && Visibility == Visibility.Visible)
            {
                // The slider and scrollbar are set up again for the new size before the chart is
                // redrawn.
                if (ChartType == ChartTypes.STANDARD_SCROLLABLE)
                {
                    ((IChartScroller)iChartBase.Scroller).ScrollerSlider.SetupSlider(iChartBase.Scroller, iChartBase);
                    ((IChartScroller)iChartBase.Scroller).ScrollerScrollbar.SetupScrollbar(iChartBase.Scroller, iChartBase);
                }
                iChartBase.RedoChart(true);
            }
        }

        public void Clear()
        {
            iChartBase.PlotArea.Visibility = Visibility.Hidden;
            // Every series of every axis is emptied and disabled, and its start and end indices go
            // back to 0.
            foreach (IChartAxis chartAxis in iChartBase.Axes)
            {
                for (int index = 0; index < chartAxis.Series.Count; ++index)
                {
                    chartAxis.Series[index].Points.Clear();
                    chartAxis.Series[index].IsEnabled = false;
                    chartAxis.Series[index].StartIndex = 0;
                    chartAxis.Series[index].EndIndex = 0;
                }
            }

            // Only scrollable charts hide the scroller, set Cleared and reset the first axis's
            // timeline.
            if (ChartType == ChartTypes.STANDARD_SCROLLABLE)
            {
                ShowScroller(false);

                //erase timeline
                Cleared = true;
                iChartBase.Axes[0].XAxisDeltaSecs = 0;
                ((IChartXAxis)iChartBase.XAxis).Draw(iChartBase.Axes[0]);
                ((IChartScroller)iChartBase.Scroller).Labels.Visibility = Visibility.Hidden;
            }
        }

        public void Show()
        {
            // Once a scrollable chart has been cleared, Show leaves the plot area hidden for as
            // long as Cleared stays true.
            if (!Cleared)
            {
                iChartBase.PlotArea.Visibility = Visibility.Visible;
                ((IChartScroller)iChartBase.Scroller).Labels.Visibility = Visibility.Visible;
            }
        }

        public void ShowScroller(bool show)
        {
            // Calls on other chart types are ignored.
            if (ChartType == ChartTypes.STANDARD_SCROLLABLE)
            {
                if (show)
                {
                    ((IChartScroller)iChartBase.Scroller).ScrollerSlider.Visibility = Visibility.Visible;
                    ((IChartScroller)iChartBase.Scroller).ScrollerScrollbar.Visibility = Visibility.Visible;
                    ((IChartScroller)iChartBase.Scroller).PlotGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    ((IChartScroller)iChartBase.Scroller).ScrollerSlider.Visibility = Visibility.Hidden;
                    ((IChartScroller)iChartBase.Scroller).ScrollerScrollbar.Visibility = Visibility.Hidden;
                    ((IChartScroller)iChartBase.Scroller).PlotGrid.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Returns the new axis's position in Axes, which is the axisIndex that later calls take.
        /// </summary>
        public int SetupAxis(IChartAxis.AxisTypes axisType, object dataSource,
            string xTitle, string yTitle, Brush labelBrush, double minX, double maxX, double minY, double maxY, bool isAutoSetYRange, int numBins)
        {
            IChartAxis chartAxis = new IChartAxis(axisType, dataSource, xTitle, yTitle, labelBrush,
                 minX, maxX, minY, maxY, isAutoSetYRange, numBins, iChartBase);
            iChartBase.Axes.Add(chartAxis);
            // A SCROLLER axis is also kept as the chart's scroller axis, and SetupSeries puts its
            // plotters into the scroller grid.
            if (axisType == IChartAxis.AxisTypes.SCROLLER)
            {
                iChartBase.ScrollerAxis = chartAxis;
            }
            return iChartBase.Axes.Count - 1;
        }

        public void ResetFont(int axisIndex, double fontSize)
        {
            // An out-of-range index is ignored silently; here RedoChart gets false, which
            // ResetXAxis and ResetYAxis instead take from their caller.
            if (iChartBase.Axes.Count > axisIndex)
            {
                iChartBase.Axes[axisIndex].FontSize = fontSize;
                iChartBase.RedoChart(false);
            }
        }

        public void ResetXAxis(int axisIndex, double minX, double maxX, bool updatePlots)
        {
            if (iChartBase.Axes.Count > axisIndex)
            {
                iChartBase.Axes[axisIndex].MinX = minX;
                iChartBase.Axes[axisIndex].MaxX = maxX;
                iChartBase.RedoChart(updatePlots);
            }
        }

        public void ResetYAxis(int axisIndex, double minY, double maxY, bool isAutoSetYRange, bool isUseLogScale, bool updatePlots)
        {
            if (iChartBase.Axes.Count > axisIndex)
            {
                // The requested bounds are stored in SetMinY and SetMaxY rather than MinY and
                // MaxY.
                iChartBase.Axes[axisIndex].SetMinY = minY;
                iChartBase.Axes[axisIndex].SetMaxY = maxY;
                iChartBase.Axes[axisIndex].IsAutoSetYRange = isAutoSetYRange;
                iChartBase.Axes[axisIndex].IsUseLogScale = isUseLogScale;
                iChartBase.RedoChart(updatePlots);
            }
        }

        public void ResetGrid(int axisIndex, bool hasMajorGridTicksY, bool hasMinorGridTicksY, bool hasMajorGridTicksX, bool hasMinorGridTicksX,
            double majorXTicks, double majorYTicks, double opacity)
        {
            // Unlike the other Reset methods, this one makes no RedoChart call, and the opacity
            // goes to the shared grid whatever axis index is given.
            if (iChartBase.Axes.Count > axisIndex)
            {
                iChartBase.Axes[axisIndex].HasMajorGridTicksY = hasMajorGridTicksY;
                iChartBase.Axes[axisIndex].HasMinorGridTicksY = hasMinorGridTicksY;
                iChartBase.Axes[axisIndex].HasMajorGridTicksX = hasMajorGridTicksX;
                iChartBase.Axes[axisIndex].HasMinorGridTicksX = hasMinorGridTicksX;
                iChartBase.Axes[axisIndex].MajorXTicks = majorXTicks;
                iChartBase.Axes[axisIndex].MajorYTicks = majorYTicks;
                ((IChartGrid)iChartBase.GridLines).ChartGrid.Opacity = opacity;
            }
        }

        public void SetupSeries(int axisIndex, int seriesIndex, IChartSeries.SeriesTypes seriesType,
            Color color, double thickness, double opacity, string labelFormat)
        {
            // A series is added only when seriesIndex is at or past the axis's series count, and
            // it is always appended: with 2 series, seriesIndex 5 adds one at position 2, while
            // seriesIndex 1 adds nothing.
            if (axisIndex < iChartBase.Axes.Count && iChartBase.Axes[axisIndex].Series.Count <= seriesIndex)
            {
                IChartSeries chartSeries = new IChartSeries(seriesType, "", color, thickness, opacity, labelFormat);
                iChartBase.Axes[axisIndex].Series.Add(chartSeries);
                // MARKER and COLORLINE series have no plotter to show
                if (chartSeries.Plotter == null)
                {
                    return;
                }
                // Plotters of a scroller axis go into the scroller's grid; all other plotters go
                // into the plot area's grid.
                if (iChartBase.Axes[axisIndex].AxisType == IChartAxis.AxisTypes.SCROLLER)
                {
                    ((IChartScroller)iChartBase.Scroller).PlotGrid.Children.Add(chartSeries.Plotter);
                }
                else
                {
                    ((IChartPlotArea)iChartBase.PlotArea).PlotGrid.Children.Add(chartSeries.Plotter);
                }
            }
        }

        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            if (zoomOutChart != null)
            {
                zoomOutChart();
            }
        }

        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            if (zoomInChart != null)
            {
                zoomInChart();
            }
        }

        private void ChartBackground_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (iChartBase != null)
            {
                // Clicks on the background are passed to the chart base once Setup has run.
                iChartBase.PlotArea_MouseDown();
            }
        }
    }
}
