/*
 * Keeps a scrolling chart and a companion alignment chart in step with a timed refresh.
 * SetupUpdater stores both charts and their axis indexes, applies the Y range and X span through
 * the property setters, and builds a DispatcherTimer whose ticks call UpdateChartDataSynced.
 * Changing the span rebuilds the axis sample lists and scroller sizes in UpdateViewWindow, which
 * keeps the viewed time centred while updates are stopped. A state value decides whether the
 * scroller follows the newest data, and a flag stops refreshes from overlapping.
 */
using System;
using System.Windows.Threading;
using System.Threading;

namespace RenneBex
{
    public sealed class RawGraphUpdate : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The values count up from zero, so a new instance starts as STOPPED, the enum's default.
        /// </summary>
        public enum RawGraphUpdateStates
        {
            STOPPED = 0,
            RUNNING = 1,
            STOPPING = 2,
            FROZEN = 3,
        }

        /// <summary>
        /// While this is true, stopping updates does not show the raw chart's scroller again.
        /// </summary>
        public bool IsAlignmentRunning = false;
        public RawGraphUpdateStates RawGraphUpdateState;

        private IChart.IChartStandard rawGraph;
        private int rawGraphAxisIndex;
        private IChart.IChartStandard alignmentRawGraph;
        private int alignmentRawGraphAxisIndex;

        /// <summary>
        /// Setting RawSpanToDisplayMS rebuilds the view window, so the charts from SetupUpdater
        /// must already be in place.
        /// </summary>
        private double _rawSpanToDisplayMS = 3;             // span of x-axis in milliseconds
        public double RawSpanToDisplayMS
        {
            get { return _rawSpanToDisplayMS; }
            set
            {
                _rawSpanToDisplayMS = value;
                Notify("RawSpanToDisplayMS");
                UpdateViewWindow();
            }
        }

        /// <summary>
        /// RawUpdateRate's setter writes to the timer, so it can only be set after SetupUpdater has
        /// created the timer; before that it throws a NullReferenceException.
        /// </summary>
        private TimeSpan _rawUpdateRate = TimeSpan.FromMilliseconds(1000);
        public TimeSpan RawUpdateRate
        {
            get { return _rawUpdateRate; }
            set
            {
                _rawUpdateRate = value;
                _rawUpdateTimer.Interval = _rawUpdateRate;
                Notify("RawUpdateRate");
            }
        }

        /// <summary>
        /// Each Y-range setter pushes the whole range to the chart at once, so setting MinY, MaxY
        /// and IsAutoSetYRange in turn resets the axis three times.
        /// </summary>
        private bool _IsAutoSetYRange;
        public bool IsAutoSetYRange
        {
            get { return _IsAutoSetYRange; }
            set
            {
                _IsAutoSetYRange = value;
                Notify("IsAutoSetYRange");
                ResetYAxis();
            }
        }

        private double _MinY;
        public double MinY
        {
            get { return _MinY; }
            set
            {
                _MinY = value;
                Notify("MinY");
                ResetYAxis();
            }
        }

        private double _MaxY;
        public double MaxY
        {
            get { return _MaxY; }
            set
            {
                _MaxY = value;
                Notify("MaxY");
                ResetYAxis();
            }
        }

        private void ResetYAxis()
        {
            rawGraph.ResetYAxis(rawGraphAxisIndex, MinY, MaxY, IsAutoSetYRange, false, true);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Created in SetupUpdater but not started there. RestartRawUpdates starts it and
        /// PauseRawUpdates stops it.
        /// </summary>
        private DispatcherTimer _rawUpdateTimer;
        /// <summary>
        /// Holds 0 while no refresh is running and 1 while UpdateChartData executes. It is changed
        /// atomically in UpdateChartDataSynced.
        /// </summary>
        private int _UpdateSync;

        // ----------------------------------------------------------------------
        public void SetupUpdater(IChart.IChartStandard _rawGraph, int _rawGraphAxisIndex, IChart.IChartStandard _alignmentRawGraph, int _alignmentRawGraphAxisIndex, double maxX, double minY, double maxY, bool isAutoSetYRange)
        {
            // The charts are stored before the setters below run, because MinY, MaxY and
            // IsAutoSetYRange call ResetYAxis and RawSpanToDisplayMS calls UpdateViewWindow, and
            // all of these use the charts.
            rawGraph = _rawGraph;
            alignmentRawGraph = _alignmentRawGraph;
            rawGraphAxisIndex = _rawGraphAxisIndex;
            alignmentRawGraphAxisIndex = _alignmentRawGraphAxisIndex;
            MinY = minY;
            MaxY = maxY;
            IsAutoSetYRange = isAutoSetYRange;
            RawSpanToDisplayMS = maxX;
            _rawUpdateTimer = new DispatcherTimer();
            _rawUpdateTimer.Interval = RawUpdateRate;

            // A DispatcherTimer ticks on the dispatcher of the thread that created it, so each
            // refresh runs on the thread that called SetupUpdater. The chart's Cleared flag is
            // reset before every refresh.
            _rawUpdateTimer.Tick += delegate(object sender, EventArgs e)
            {
                rawGraph.Cleared = false;
                UpdateChartDataSynced();
            };
        }

        // ----------------------------------------------------------------------
        public void PauseRawUpdates()
        {
            // Throws if SetupUpdater has not run, because the timer is null until then.
            _rawUpdateTimer.Stop();
        }

        public void RestartRawUpdates()
        {
            _rawUpdateTimer.Start();
        }

        public void DisableRawUpdates()
        {
            // Does nothing if the timer was never created or is already stopped, so a second call
            // returns at once.
            if (_rawUpdateTimer != null)
            {
                if (_rawUpdateTimer.IsEnabled)
                {
                    _rawUpdateTimer.Stop();
                    RawGraphUpdateState = RawGraphUpdateStates.STOPPING;
                    // SetViewMetrics treats STOPPING like RUNNING, so this last refresh still pins
                    // the scroller to the newest data.
                    UpdateChartDataSynced(); // one final time - do this before setting state to STOPPED
                    RawGraphUpdateState = RawGraphUpdateStates.STOPPED;

                    if(!IsAlignmentRunning)
                        rawGraph.ShowScroller(true);
                }
            }
        }

        public void Freeze()
        {
            // Only the state changes and the timer keeps ticking. While frozen, SetViewMetrics
            // stops pinning the scroller to the end.
            RawGraphUpdateState = RawGraphUpdateStates.FROZEN;
        }
        public void Unfreeze()
        {
            // Sets RUNNING whatever the earlier state was, including STOPPED.
            RawGraphUpdateState = RawGraphUpdateStates.RUNNING;
        }

        // ----------------------------------------------------------------------
        public void UpdateViewWindow()
        {
            double ticksPerSec = 1; // We measure in 1 second now- we don't want to see milliseconds
            IChart.IChartAxis rawAlignmentAxis = alignmentRawGraph.iChartBase.Axes[alignmentRawGraphAxisIndex];
            // Adds one X value per second of the alignment axis span, rounded: a MaxX of 10.4
            // gives 10 values, 0 through 9.
            int numberOfSamplesInWindow = (int)Math.Round(rawAlignmentAxis.MaxX * ticksPerSec);
            double t = 0.0;
            rawAlignmentAxis.XVals.Clear();
            for (int i = 0; i < numberOfSamplesInWindow; ++i)
            {
                rawAlignmentAxis.XVals.Add(t);
                t += ticksPerSec;
            }

            // Setup WINDOW for Raw Graph
            IChart.IChartBase iChartBase = rawGraph.iChartBase;     // Get the iChart
            // Calculating the new time at the start of view, considering that we want to keep the same time reference
            // For the first time, the start of the view will be at 0

            IChart.IChartAxis scrollerTimeAxis = iChartBase.ScrollerAxis;
            IChart.IChartScroller scroller = (IChart.IChartScroller)iChartBase.Scroller;
            // The centre time of the current view is read before the view size changes below. For
            // example, a scrollbar of 148, a slider of 50 and an old 4 second view give 148 + 50 +
            // 2 = 200.
            double oldTimeSecsAtTopOfView = scroller.ScrollerScrollbar.scrollbar.Value + scroller.ScrollerSlider.slider.Value;
            oldTimeSecsAtTopOfView += scrollerTimeAxis.ScrollerViewSecs / 2.0;

            // The cast makes this an integer division that drops the remainder: 5000 ms gives 5
            // seconds, and 5999 ms also gives 5. The slider then spans 25 times that, 125 seconds.
            scrollerTimeAxis.ScrollerViewSecs = (ulong)RawSpanToDisplayMS / 1000;                          // (milliseconds / 1000)                                 
            scrollerTimeAxis.ScrollerSliderSecs = scrollerTimeAxis.ScrollerViewSecs * 25;
            // Axis rawGraphAxisIndex takes the view span, and the next index takes the wider
            // slider span.
            rawGraph.ResetXAxis(rawGraphAxisIndex, 0, scrollerTimeAxis.ScrollerViewSecs, false);
            rawGraph.ResetXAxis(rawGraphAxisIndex + 1, 0, scrollerTimeAxis.ScrollerSliderSecs, false);
            scrollerTimeAxis.ScrollerViewSamples = 1;
            scrollerTimeAxis.ScrollerSliderSamples = 1;

            // Update Slider
            scroller.ScrollerSlider.SetupSlider(null, iChartBase);
            
            // Calculate the relevant sample number of the point we need to be stable
            // +1 because the list starts at 0
            // I have to generate a new list and add it to the axis array.
            IChart.IChartAxis myaxis = rawGraph.iChartBase.Axes[0];			// Dummy, not displayed
            double t2 = 0.0;
            myaxis.XVals.Clear();
            // With ScrollerViewSamples set to 1 above, this loop and the scroller loop below each
            // leave a single X value of 0.
            for (int i = 0; i < scrollerTimeAxis.ScrollerViewSamples; ++i)
            {
                myaxis.XVals.Add(t2);
                t2 += ticksPerSec;
            }

            // Setup SCROLLER for Raw Graph
            // I have to generate a new list and add it to the axis array.
            double t3 = 0.0;
            scrollerTimeAxis.XVals.Clear();
            for (int i = 0; i < scrollerTimeAxis.ScrollerSliderSamples; ++i)
            {
                scrollerTimeAxis.XVals.Add(t3);
                t3 += ticksPerSec;
            }

            // The view is re-centred only while stopped; while running, the scroller position is
            // left as it is here.
            if (RawGraphUpdateState == RawGraphUpdateStates.STOPPED)
            {
                // We need to stay in the middle of that azis window
                double sliderOffset = scrollerTimeAxis.ScrollerSliderSecs / 2 - scrollerTimeAxis.ScrollerViewSecs / 2;
                // For a 100 second slider and a 4 second view, sliderOffset is 50 - 2 = 48. An old
                // centre of 200 gives a scrollbar value of 200 - 48 - 2 = 150, and 150 + 48 + 2
                // puts 200 back in the middle.
                double scrollbarOffset = (oldTimeSecsAtTopOfView - sliderOffset) - scrollerTimeAxis.ScrollerViewSecs / 2;
                scroller.ScrollerScrollbar.SetValue(scrollbarOffset); // call Update
                scroller.ScrollerSlider.SetValue(sliderOffset); // call Update
            }

            // This goes through the lock, so it is skipped if a refresh is already in progress.
            UpdateChartDataSynced();
        }

        public void UpdateChartDataSynced()
        {
            // Synchronize updates so that UpdateChartData isn't called more than once at a time
            if (Interlocked.CompareExchange(ref _UpdateSync, 1, 0) == 0)
            {
                // A call that finds the flag already set returns at once without refreshing, so
                // calls are dropped, not queued.
                try
                {
                    UpdateChartData();
                }
                finally
                {
                    // The flag is reset in finally, so an exception from UpdateChartData does not
                    // leave it set and block every later refresh.
                    _UpdateSync = 0;
                }
            }
        }

        public void UpdateChartData()
        {
        }

        /// <summary>
        /// Ajust the scroll bar width. to limit it to real Weight data collected
        /// </summary>
        /// <param name="iChartBase"></param>
        public void SetViewMetrics(IChart.IChartBase iChartBase)
        {
            // The total is fixed at one second before the scrollbar is rebuilt from it.
            iChartBase.ScrollerAxis.ScrollerTotalSecs = 1;
            ((iChartBase.Scroller) as IChart.IChartScroller).ScrollerScrollbar.SetupScrollbar(iChartBase.Scroller, iChartBase); // call Update

		    // RUNNING and STOPPING pin the scrollbar to the total and the slider to its maximum,
		    // so the view follows the newest data. STOPPED and FROZEN leave the position where the
		    // user put it.
		    if (RawGraphUpdateState == RawGraphUpdateStates.RUNNING|| 
		        RawGraphUpdateState == RawGraphUpdateStates.STOPPING)
            {
                ((iChartBase.Scroller) as IChart.IChartScroller).ScrollerScrollbar.SetValue(iChartBase.ScrollerAxis.ScrollerTotalSecs);
                ((iChartBase.Scroller) as IChart.IChartScroller).ScrollerSlider.SetValue(((iChartBase.Scroller) as IChart.IChartScroller).ScrollerSlider.slider.Maximum);
                iChartBase.ScrollerAxis.ScrollerScrollerEndIndex = 1;
            }
            else
            {
                iChartBase.ScrollerAxis.ScrollerScrollerEndIndex = 1;
            }
        }

        private void GetRawChartData(IChart.IChartBase iChartBase, IChart.IChartAxis iChartAxis)
        {
        }

        #region private methods
        private void Notify(string propName)
        {
            // The event is raised only when a listener is attached. It carries the name of the
            // property each setter changed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }

}
