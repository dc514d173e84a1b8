/*
 * Plots logged readings from a DataTable on a left and a right time axis, plus a scroller
 * overview, and keeps their time windows in step. Setup builds the axes and series once.
 * UpdateChart then loads the rows and starts a one-shot timer whose tick runs RedoChartSynced.
 * That pass runs UpdateScroller (when asked), UpdateViewMetrics, UpdatePlotData, RedoTraces and
 * ShowHideScroller in that order, and each step reads the state the one before it set: window
 * sizes, then window dates, then filtered points, then Y ranges, then control visibility. The zoom
 * buttons change ViewSeconds and rerun the same pass.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace DataDisplayApp
{
    public partial class ChartsPanel : UserControl
    {
        /// <summary>
        /// Rows are read by the "Date/Time" column and by the two axis names. The last row is taken
        /// as the oldest and the first as the newest.
        /// </summary>
        public DataTable              InstrumentData;
        private bool                  IsLeftAxisShown;
        private bool                  IsRightAxisShown;
        private bool                  IsScrollbarUsed;
        private bool                  IsSliderUsed;
        private bool                  IsZooming;
        /// <summary>
        /// Axis indexes returned by SetupAxis in Setup, used to index iChartBase.Axes and in the
        /// ResetXAxis/ResetYAxis calls.
        /// </summary>
        private int                   LeftAxisIndex;
        private string                LeftAxisName          = "";
        private int                   RightAxisIndex;
        private string                RightAxisName         = "";
        private int                   ScrollerIndex;
        /// <summary>
        /// Cached axis, series and scroller objects assigned in Setup. Every other method
        /// dereferences them, so Setup must run first.
        /// </summary>
        private IChart.IChartAxis     leftAxis;
        private IChart.IChartSeries   leftSeries;
        private IChart.IChartAxis     rightAxis;
        private IChart.IChartSeries   rightSeries;
        private IChart.IChartScroller scroller;
        private IChart.IChartAxis     scrollerAxis;
        private IChart.IChartSeries   scrollerSeriesLeft;
        private IChart.IChartSeries   scrollerSeriesRight;
        /// <summary>
        /// One-shot timer: UpdateChart starts it, and its tick stops it before running the first
        /// full redraw 50 ms later.
        /// </summary>
        private readonly DispatcherTimer redrawTimer = new DispatcherTimer();
        /// <summary>
        /// Also one-shot, started by ShowHideScroller when a scroller part changed visibility.
        /// </summary>
        private readonly DispatcherTimer scrollerRedrawTimer = new DispatcherTimer();
        /// <summary>
        /// Span from the oldest to the newest row. It stays zero until UpdateChart loads data, and
        /// it decides which scroller parts are used.
        /// </summary>
        private TimeSpan              totalDataTime         = TimeSpan.FromSeconds(0);
        /// <summary>
        /// Width of the main plot window in seconds, reset to 3600 by UpdateChart and stepped by
        /// ZoomIn/ZoomOut.
        /// </summary>
        public double                 ViewSeconds;
        private DateTime              endDate;
        private DateTime              startDate;
        /// <summary>
        /// 0 when idle, 1 while RedoChartSynced is running.
        /// </summary>
        private int                   _RedoChartSync        = 0;

        public ChartsPanel()
        {
            InitializeComponent();

            redrawTimer.Tick += new System.EventHandler(RedrawTimer_Tick);
            redrawTimer.Interval = TimeSpan.FromMilliseconds(50);

            scrollerRedrawTimer.Tick += new System.EventHandler(ScrollerRedrawTimer_Tick);
            scrollerRedrawTimer.Interval = TimeSpan.FromMilliseconds(50);

            // Gives ChartsControl a way back to this panel.
            chartsControl.chartsPanel = this;
        }

        private void RedrawTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each Start yield exactly one tick.
            redrawTimer.Stop();
            RedoChartSynced(true);
        }

        private void ScrollerRedrawTimer_Tick(object sender, EventArgs e)
        {
            scrollerRedrawTimer.Stop();
            // Runs one tick after ShowHideScroller changed what is visible, then redoes the slider
            // setup and redraws.
            scroller.ScrollerSlider.SetupSlider(scroller, charts.iChartBase);
            charts.iChartBase.RedoChart(true);
        }

        /// <summary>
        /// Builds two value axes, a scroller axis with one trace per side, and the scroller
        /// controls in their collapsed state. Run it once before UpdateChart or any redraw, since
        /// it assigns the cached axis and series fields.
        /// </summary>
        public void Setup()
        {
            chartsControl.Setup();

            System.Windows.Media.SolidColorBrush yAxisColor = System.Windows.Media.Brushes.RoyalBlue;

            charts.Setup(null);

            //Axis display ranges
            LeftAxisIndex = charts.SetupAxis(IChart.IChartAxis.AxisTypes.TIME_VALUE_LEFT, null, "", "", yAxisColor, 0, 0, 0, 10, true, 0);
            RightAxisIndex = charts.SetupAxis(IChart.IChartAxis.AxisTypes.TIME_VALUE_RIGHT, null, "", "", yAxisColor, 0, 0, 0, 10, true, 0);

            //Main Axis Series
            charts.SetupSeries(LeftAxisIndex, 0, IChart.IChartSeries.SeriesTypes.LINE_DOTS, System.Windows.Media.Colors.Green, 1.5, 1, "f1");
            // Series index 0 on each main axis. Green for left and blue for right match the title
            // colors set below and the scroller traces 0 and 1.
            charts.SetupSeries(RightAxisIndex, 0, IChart.IChartSeries.SeriesTypes.LINE_DOTS, System.Windows.Media.Colors.Blue, 1.5, 1, "f1");

            //Scroller
            ScrollerIndex = charts.SetupAxis(IChart.IChartAxis.AxisTypes.SCROLLER, null, "", "", null, 0, 0, 0, 10, true, 0);

            //Scroller Axis Series
            charts.SetupSeries(ScrollerIndex, 0, IChart.IChartSeries.SeriesTypes.LINE, System.Windows.Media.Colors.Green, 1, 1, "");
            charts.SetupSeries(ScrollerIndex, 1, IChart.IChartSeries.SeriesTypes.LINE, System.Windows.Media.Colors.Blue, 1, 1, "");

            //Chart Settings 
            charts.iChartBase.Axes[ScrollerIndex].AutoRangeType = IChart.IChartAxis.AutoRangeTypes.MIN_MAX_PADDING;
            // RedoTraces sets this again on every pass: on in auto mode and off in fixed mode.
            charts.iChartBase.Axes[ScrollerIndex].IsIndividualScaling = true;

            charts.iChartBase.Axes[LeftAxisIndex].IsDateTimeAxis = true;
            charts.iChartBase.Axes[RightAxisIndex].IsDateTimeAxis = true;

            charts.iChartBase.Axes[LeftAxisIndex].AutoRangeType = IChart.IChartAxis.AutoRangeTypes.MIN_MAX_PADDING;
            charts.iChartBase.Axes[LeftAxisIndex].IsYLabelAutoFormat = true;
            charts.iChartBase.Axes[LeftAxisIndex].IsXLabelAutoFormat = false;
            charts.iChartBase.Axes[LeftAxisIndex].IsUseTraceColorForLabels = true;
            charts.iChartBase.Axes[LeftAxisIndex].IsAbsoluteXAxis = true;
            charts.iChartBase.Axes[LeftAxisIndex].IsAlwaysShowAxisLabels = false;          

            charts.iChartBase.Axes[RightAxisIndex].AutoRangeType = IChart.IChartAxis.AutoRangeTypes.MIN_MAX_PADDING;
            charts.iChartBase.Axes[RightAxisIndex].IsYLabelAutoFormat = true;
            charts.iChartBase.Axes[RightAxisIndex].IsXLabelAutoFormat = false;
            charts.iChartBase.Axes[RightAxisIndex].IsUseTraceColorForLabels = true;
            charts.iChartBase.Axes[RightAxisIndex].IsAbsoluteXAxis = true;
            charts.iChartBase.Axes[RightAxisIndex].IsAlwaysShowAxisLabels = false;

            (charts.iChartBase.YAxisLeft as IChart.IChartYAxis).AxisTitle.Foreground = System.Windows.Media.Brushes.Green;
            (charts.iChartBase.YAxisRight as IChart.IChartYAxisRight).AxisTitle.Foreground = System.Windows.Media.Brushes.Blue;

            charts.ChartControls.Visibility = System.Windows.Visibility.Visible; 

            //Local Pointers
            leftAxis = charts.iChartBase.Axes[LeftAxisIndex];
            rightAxis = charts.iChartBase.Axes[RightAxisIndex];
            scrollerAxis = charts.iChartBase.ScrollerAxis;
            scroller = (IChart.IChartScroller)charts.iChartBase.Scroller;

            // Series[0] and Series[1] are the series created by the SetupSeries calls with those
            // indexes.
            leftSeries = leftAxis.Series[0];
            rightSeries = rightAxis.Series[0];
            scrollerSeriesLeft = scrollerAxis.Series[0];
            scrollerSeriesRight = scrollerAxis.Series[1];

            // ShowHideScroller only acts when a part's visibility differs from what is wanted, so
            // it relies on this collapsed start.
            scroller.Visibility = System.Windows.Visibility.Collapsed;
            scroller.ScrollerSlider.Visibility = System.Windows.Visibility.Collapsed;
            scroller.ScrollerScrollbar.Visibility = System.Windows.Visibility.Collapsed;

            charts.zoomOutChart += new IChart.IChartStandard.ZoomOutChart(ZoomOut);
            charts.zoomInChart += new IChart.IChartStandard.ZoomInChart(ZoomIn);
            // Stays hidden until UpdateChart finds at least one named axis and some data.
            charts.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Applies the Y ranges chosen in ChartsControl and redraws. The scroller axis is only
        /// touched when the slider is in use.
        /// </summary>
        public void RedoTraces()
        {
            if (charts.iChartBase != null)
            {
                // Time labels come from the left axis when it is shown, otherwise from the right
                // one.
                if (IsLeftAxisShown)
                {
                    charts.iChartBase.XAxisToDisplay = LeftAxisIndex;
                }
                else
                {
                    charts.iChartBase.XAxisToDisplay = RightAxisIndex;
                }

                // Auto mode passes the flag true with 0 and 1 as the range. Fixed mode passes
                // false with the values typed in the settings window.
                if (chartsControl.IsAutoSetYRange)
                {
                    if (IsSliderUsed)
                    {
                        scrollerSeriesLeft.IsEnabled = IsLeftAxisShown;
                        scrollerSeriesRight.IsEnabled = IsRightAxisShown;

                        charts.iChartBase.Axes[ScrollerIndex].IsIndividualScaling = true;
                        charts.ResetYAxis(ScrollerIndex, 0, 1, true, false, false);
                    }

                    charts.ResetYAxis(LeftAxisIndex, 0, 1, true, false, false);
                    charts.ResetYAxis(RightAxisIndex, 0, 1, true, false, false);
                }
                else
                {
                    if (IsSliderUsed)
                    {
                        scrollerSeriesLeft.IsEnabled = IsLeftAxisShown;
                        scrollerSeriesRight.IsEnabled = IsRightAxisShown;

                        // In fixed mode the scroller uses one range, the left axis YMin..YMax, for
                        // both traces.
                        charts.iChartBase.Axes[ScrollerIndex].IsIndividualScaling = false;
                        charts.ResetYAxis(ScrollerIndex, chartsControl.YMin, chartsControl.YMax, false, false, false);
                    }

                    charts.ResetYAxis(LeftAxisIndex, chartsControl.YMin, chartsControl.YMax, false, false, false);
                    // The right axis keeps its own fixed range, YMin2..YMax2.
                    charts.ResetYAxis(RightAxisIndex, chartsControl.YMin2, chartsControl.YMax2, false, false, false);
                }

                charts.iChartBase.RedoChart(true);
            }
        }

        /// <summary>
        /// Takes the column names to plot, where an empty or null name hides that side. It then
        /// loads the parsed rows and schedules the first redraw.
        /// </summary>
        public void UpdateChart(string leftAxisName, string rightAxisName)
        {
            LeftAxisName            = leftAxisName;
            RightAxisName           = rightAxisName;

            // Every new selection starts with a one-hour view.
            ViewSeconds             = 3600;
            IsLeftAxisShown         = false;
            IsRightAxisShown        = false;

            // Everything is turned off first, so a side whose name is now empty does not keep its
            // previous title or traces.
            leftAxis.YTitle         = "";
            rightAxis.YTitle        = "";
            scrollerSeriesLeft.IsEnabled = false;
            scrollerSeriesRight.IsEnabled = false;
            leftSeries.IsEnabled    = false;
            rightSeries.IsEnabled   = false;

            if (!string.IsNullOrEmpty(LeftAxisName))
            {
                IsLeftAxisShown     = true;
                leftAxis.YTitle     = LeftAxisName;
                scrollerSeriesLeft.IsEnabled = true;
                leftSeries.IsEnabled = true;
            }

            if (!string.IsNullOrEmpty(RightAxisName))
            {
                IsRightAxisShown    = true;
                rightAxis.YTitle    = RightAxisName;
                scrollerSeriesRight.IsEnabled = true;
                rightSeries.IsEnabled = true;
            }

            // With nothing to plot or no data, the method returns before the chart is shown or a
            // redraw is scheduled.
            if (!IsLeftAxisShown && !IsRightAxisShown)
            {
                return;
            }

            if (Main.selfReference.Parser.Data.Count == 0)
            {
                return;
            }

            // Passes the parser's full count as the number of rows to fetch.
            InstrumentData      =  Main.selfReference.Parser.GetMostRecentData(Main.selfReference.CurrentDateTimeField, Main.selfReference.Parser.Data.Count);
            // The last row is the start and the first the end. For example, rows from 08:00 to
            // 20:00 give startDate 08:00 and a totalDataTime of 12 h.
            startDate           =  (DateTime)InstrumentData.Rows[InstrumentData.Rows.Count - 1]["Date/Time"];
            endDate             =  (DateTime)InstrumentData.Rows[0]["Date/Time"];
            totalDataTime       =  endDate - startDate;
            
            // Invoke waits until the dispatcher has run the delegate at DataBind priority.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.DataBind, new System.Threading.ThreadStart(
                                                                                delegate()
                                                                                {
                                                                                    charts.Visibility = System.Windows.Visibility.Visible;
                                                                                }));
            // The redraw itself is deferred to the timer tick instead of running here.
            redrawTimer.Start();
        }

        /// <summary>
        /// Redoes the whole chart in a fixed order, where each step reads fields the step before it
        /// set. Calls that arrive while a pass is running are dropped, not queued.
        /// </summary>
        public void RedoChartSynced(bool IsUpdateScroller)
        {
            // The flag moves from 0 to 1 only if it was 0, so a second caller sees 1 and skips the
            // block.
            if (System.Threading.Interlocked.CompareExchange(ref _RedoChartSync, 1, 0) == 0)
            {
                try
                {
                    if (IsUpdateScroller)
                    {
                        UpdateScroller();
                    }

                    UpdateViewMetrics();
                    UpdatePlotData();
                    RedoTraces();
                    ShowHideScroller();
                }
                finally
                {
                    // Cleared in finally so an exception in any step does not block all later
                    // redraws.
                    _RedoChartSync = 0;
                }
            }
        }

        /// <summary>
        /// Shows or hides the scrollbar and slider to match the flags set by UpdateScroller, and
        /// the whole scroller follows the slider. Any change schedules one slider re-setup and
        /// redraw through scrollerRedrawTimer.
        /// </summary>
        public void ShowHideScroller()
        {
            bool needRedraw = false;

            if (IsScrollbarUsed)
            {
                if (scroller.ScrollerScrollbar.Visibility != Visibility.Visible)
                {
                    scroller.ScrollerScrollbar.Visibility = Visibility.Visible;
                    needRedraw = true;
                }
            }
            else
            {
                if (scroller.ScrollerScrollbar.Visibility == Visibility.Visible)
                {
                    scroller.ScrollerScrollbar.Visibility = Visibility.Collapsed;
                    needRedraw = true;
                }
            }

            if (IsSliderUsed)
            {
                if (scroller.ScrollerSlider.Visibility != Visibility.Visible)
                {
                    scroller.ScrollerSlider.Visibility = Visibility.Visible;
                    scroller.Visibility = Visibility.Visible;
                    needRedraw = true;
                }
            }
            else
            {
                if (scroller.ScrollerSlider.Visibility == Visibility.Visible)
                {
                    scroller.ScrollerSlider.Visibility = Visibility.Collapsed;
                    scroller.Visibility = Visibility.Collapsed;
                    needRedraw = true;
                }
            }

            if (needRedraw)
            {              
                // Several changes in one pass still start the timer only once.
                scrollerRedrawTimer.Start();
            }
        }

        /// <summary>
        /// Derives the window sizes, and which scroller parts are needed, from ViewSeconds and
        /// totalDataTime. It then resets the X axes to those sizes and positions the slider and
        /// scrollbar, keeping the view's centre in place when zooming.
        /// </summary>
        public void UpdateScroller()
        {
            double currentViewCenterSecs = 0;

            if (IsZooming)
            {
                // The centre is taken from the old positions and the old ScrollerViewSecs, before
                // they are overwritten below.
                currentViewCenterSecs = scroller.ScrollerScrollbar.scrollbar.Value + scroller.ScrollerSlider.slider.Value;
                currentViewCenterSecs = currentViewCenterSecs + scrollerAxis.ScrollerViewSecs / 2;
            }

            IsSliderUsed                     = false;
            IsScrollbarUsed                  = false;

            scrollerAxis.ScrollerViewSecs = ViewSeconds;
            // The slider span is twelve views wide, so a 3600 s view gives a 43200 s span.
            scrollerAxis.ScrollerSliderSecs = ViewSeconds * 12;

            // With a 3600 s view: 2 days of data (172800 s) use both scrollbar and slider. 2 h
            // (7200 s) use only the slider, spanning all 7200 s. 30 min (1800 s) use neither, and
            // the view shrinks to 1800 s.
            if (totalDataTime.TotalSeconds > scrollerAxis.ScrollerSliderSecs)
            {
                IsScrollbarUsed = true;
                IsSliderUsed = true;
                scrollerAxis.ScrollerTotalSecs = totalDataTime.TotalSeconds;
            }
            else if (totalDataTime.TotalSeconds > scrollerAxis.ScrollerViewSecs)
            {
                IsSliderUsed = true;
                scrollerAxis.ScrollerSliderSecs = totalDataTime.TotalSeconds;
            }
            else
            {
                scrollerAxis.ScrollerViewSecs = totalDataTime.TotalSeconds;
            }

            //Update Axes
            charts.ResetXAxis(LeftAxisIndex, 0, scrollerAxis.ScrollerViewSecs, false);
            // X axes run from 0 to the window width in seconds, matching the offsets from each
            // window's StartDate that UpdatePlotData stores.
            charts.ResetXAxis(RightAxisIndex, 0, scrollerAxis.ScrollerViewSecs, false);
            charts.ResetXAxis(ScrollerIndex, 0, scrollerAxis.ScrollerSliderSecs, false);

            //Setup Scrollbar and Slider
            if (IsSliderUsed)
            {
                scroller.ScrollerSlider.SetupSlider(scroller, charts.iChartBase);
                // The slider starts at its Maximum value.
                scroller.ScrollerSlider.SetValue(scroller.ScrollerSlider.slider.Maximum);
            }

            if (IsScrollbarUsed)
            {
                scroller.ScrollerScrollbar.SetupScrollbar(scroller, charts.iChartBase);
                // ScrollerScrollerEndIndex gets the same total seconds as the scrollbar value.
                scroller.ScrollerScrollbar.SetValue(scrollerAxis.ScrollerTotalSecs);
                scrollerAxis.ScrollerScrollerEndIndex = scrollerAxis.ScrollerTotalSecs;
            }

            if (IsZooming)
            {
                // The slider is centred in its span, and the scrollbar shifts so the old centre
                // stays put. For example, with an old centre of 121800 s, a new 7200 s view and an
                // 86400 s span: slider 43200 − 3600 = 39600, scrollbar 121800 − 39600 − 3600 =
                // 78600, and the view starts at 78600 + 39600 = 118200, centred on 121800.
                double sliderValue = scrollerAxis.ScrollerSliderSecs / 2 - scrollerAxis.ScrollerViewSecs / 2;
                double scrollbarValue = currentViewCenterSecs - sliderValue - scrollerAxis.ScrollerViewSecs / 2;

                scroller.ScrollerScrollbar.SetValue(scrollbarValue);
                scroller.ScrollerSlider.SetValue(sliderValue);
                // Cleared here so only the pass started by a zoom button re-centres.
                IsZooming = false;
            }
        }

        /// <summary>
        /// Turns the scrollbar and slider positions into start and end dates for each axis and
        /// writes the scroller labels. Without the slider, every axis spans the full data range.
        /// </summary>
        public void UpdateViewMetrics()
        {
            leftAxis.StartDate = startDate;
            rightAxis.StartDate = startDate;
            leftAxis.EndDate = endDate;
            rightAxis.EndDate = endDate;
            scrollerAxis.StartDate = startDate;
            scrollerAxis.EndDate = endDate;

            if (IsSliderUsed)
            {
                if (IsScrollbarUsed)
                {
                    // The scrollbar value is the offset, in seconds from the oldest row, of the
                    // scroller window.
                    scrollerAxis.StartDate = startDate + TimeSpan.FromSeconds(scroller.ScrollerScrollbar.scrollbar.Value);
                }
                else
                {
                    scrollerAxis.StartDate = startDate;
                }

                scrollerAxis.EndDate = scrollerAxis.StartDate + TimeSpan.FromSeconds(scrollerAxis.ScrollerSliderSecs);

                if (IsLeftAxisShown)
                {
                    // The slider value is the offset, in seconds, of the main view inside the
                    // scroller window. The view is ScrollerViewSecs wide.
                    leftAxis.StartDate = scrollerAxis.StartDate + TimeSpan.FromSeconds(scroller.ScrollerSlider.slider.Value);
                    leftAxis.EndDate = leftAxis.StartDate + TimeSpan.FromSeconds(scrollerAxis.ScrollerViewSecs);
                }

                if (IsRightAxisShown)
                {
                    rightAxis.StartDate = scrollerAxis.StartDate + TimeSpan.FromSeconds(scroller.ScrollerSlider.slider.Value);
                    rightAxis.EndDate = rightAxis.StartDate + TimeSpan.FromSeconds(scrollerAxis.ScrollerViewSecs);
                }
            }

            if (IsSliderUsed)
            {
                // Under a day the total is shown in hours, otherwise in days; for example, 36 h of
                // data reads "Total Data = 1.5 Days".
                if (totalDataTime.TotalDays < 1)
                {
                    scroller.daysLabel.Content = "Total Data = " + totalDataTime.TotalHours.ToString("f1") + " Hrs";
                }
                else
                {
                    scroller.daysLabel.Content = "Total Data = " + totalDataTime.TotalDays.ToString("f1") + " Days";
                }

                string format = "f0";
                // The two are equal when the slider spans all the data, and that fractional span
                // gets one decimal.
                if (totalDataTime.TotalSeconds == scrollerAxis.ScrollerSliderSecs)
                {
                    format = "f1";
                }

                // Shows the slider span and the view width in matching units. For example, 43200 s
                // and 3600 s give "12 Hrs / 60 Mins", and 86400 s and 7200 s give "1 Days / 2
                // Hrs".
                if (scrollerAxis.ScrollerViewSecs <= 3600)
                {
                    scroller.rangeLabel.Content = "" + TimeSpan.FromSeconds(scrollerAxis.ScrollerSliderSecs).TotalHours.ToString(format) + " Hrs / " + TimeSpan.FromSeconds(scrollerAxis.ScrollerViewSecs).TotalMinutes.ToString() + " Mins";
                }
                else if (scrollerAxis.ScrollerViewSecs <= 86400)
                {
                    scroller.rangeLabel.Content = "" + TimeSpan.FromSeconds(scrollerAxis.ScrollerSliderSecs).TotalDays.ToString(format) + " Days / " + TimeSpan.FromSeconds(scrollerAxis.ScrollerViewSecs).TotalHours.ToString() + " Hrs";
                }
                else
                {
                    scroller.rangeLabel.Content = "" + TimeSpan.FromSeconds(scrollerAxis.ScrollerSliderSecs).TotalDays.ToString(format) + " Days / " + TimeSpan.FromSeconds(scrollerAxis.ScrollerViewSecs).TotalDays.ToString() + " Days";
                }

                // Date at the right edge of the scroller window, shown day first.
                DateTime scrollerEnd = scrollerAxis.EndDate;
                scroller.scrollerEndLabel.Content = scrollerEnd.ToString("dd/MM/yyyy") + " " + scrollerEnd.ToString("HH:mm:ss");
            }
        }

        /// <summary>
        /// Refills every axis from InstrumentData with the rows inside its window. X is the seconds
        /// since the window's StartDate, and Y is the named column.
        /// </summary>
        public void UpdatePlotData()
        {
            if (charts.iChartBase == null)
            {
                return;
            }

            // Old points are dropped from every axis first, so a hidden side or an unused scroller
            // ends up empty.
            leftAxis.XVals.Clear();
            leftSeries.Points.Clear();
            rightAxis.XVals.Clear();
            rightSeries.Points.Clear();
            scrollerAxis.XVals.Clear();
            scrollerSeriesLeft.Points.Clear();
            scrollerSeriesRight.Points.Clear();

            if (IsSliderUsed)
            {
                // Walking from the last row to the first goes from oldest to newest, so X values
                // are added in rising order.
                for (int i = InstrumentData.Rows.Count - 1; i >= 0; i--)
                {
                    DateTime rowDate = (DateTime)InstrumentData.Rows[i]["Date/Time"];

                    // Both window ends are inclusive.
                    if (rowDate >= scrollerAxis.StartDate && rowDate <= scrollerAxis.EndDate)
                    {
                        TimeSpan timeDiff = rowDate - scrollerAxis.StartDate;
                        scrollerAxis.XVals.Add(timeDiff.TotalSeconds);

                        if (IsLeftAxisShown)
                        {
                            // The cell's text is parsed with the current culture. Text that is not
                            // a number makes Double.Parse throw, which ends the pass.
                            scrollerSeriesLeft.Points.Add(Double.Parse(InstrumentData.Rows[i][LeftAxisName].ToString()));
                        }

                        if (IsRightAxisShown)
                        {
                            scrollerSeriesRight.Points.Add(Double.Parse(InstrumentData.Rows[i][RightAxisName].ToString()));
                        }
                    }
                }
            }

            // Left and right are filtered separately, though both windows get the same dates when
            // both sides are shown.
            for (int i = InstrumentData.Rows.Count - 1; i >= 0; i--)
            {
                DateTime rowDate = (DateTime)InstrumentData.Rows[i]["Date/Time"];

                if (IsLeftAxisShown && rowDate >= leftAxis.StartDate && rowDate <= leftAxis.EndDate)
                {
                    TimeSpan timeDiff = rowDate - leftAxis.StartDate;

                    leftAxis.XVals.Add(timeDiff.TotalSeconds);
                    leftSeries.Points.Add(Double.Parse(InstrumentData.Rows[i][LeftAxisName].ToString()));
                }

                if (IsRightAxisShown && rowDate >= rightAxis.StartDate && rowDate <= rightAxis.EndDate)
                {
                    TimeSpan timeDiff = rowDate - rightAxis.StartDate;

                    rightAxis.XVals.Add(timeDiff.TotalSeconds);
                    rightSeries.Points.Add(Double.Parse(InstrumentData.Rows[i][RightAxisName].ToString()));
                }
            }
        }

        /// <summary>
        /// Widens the view: from 600 s it goes to 900, and from 57600 s (16 h) to one day;
        /// otherwise it doubles, giving 3600 → 7200 → … → 57600 → 86400 → 172800. Once the view
        /// covers all the data it stops growing, but it still re-centres and redraws.
        /// </summary>
        private void ZoomOut()
        {
            if (totalDataTime.TotalSeconds > ViewSeconds)
            {
                if (ViewSeconds == 57600)
                {
                    ViewSeconds = 86400;
                }
                else if (ViewSeconds == 600)
                {
                    ViewSeconds = 900;
                }
                else
                {
                    ViewSeconds *= 2;
                }
            }

            IsZooming = true;
            RedoChartSynced(true);
        }

        /// <summary>
        /// Narrows the view on the same steps: one day goes to 57600 s, anything at or below 900 s
        /// goes to the floor of 600 s, and otherwise it halves, e.g. 3600 → 1800 → 900 → 600 → 600.
        /// </summary>
        private void ZoomIn()
        {
            if (ViewSeconds == 86400)
            {
                ViewSeconds = 57600;
            }
            else if (ViewSeconds <= 900)
            {
                ViewSeconds = 600;
            }
            else
            {
                ViewSeconds /= 2;
            }

            IsZooming = true;
            RedoChartSynced(true);
        }
	}
}
