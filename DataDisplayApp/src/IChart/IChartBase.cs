/*
 * Coordinates a chart built from shared visual parts (X axis, left and right Y axes, grid, plot
 * area, scroller) and a list of axes, each carrying its own series. RedoChart first recomputes
 * every axis's metrics: it sets or keeps the Y range, calls the axis's Calculate with the current
 * element size, and redraws grid and labels. It can then replot: UpdatePlot picks each series'
 * sample window, recomputes the Y range by the axis's auto-range mode, recalculates metrics and
 * hands each series to its plotter. For time-value axes, only the axis at index XAxisToDisplay
 * draws the shared grid and X axis. Series selection only matters for normalized or individually
 * scaled axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IChart
{
    [Serializable]
    public class IChartBase
    {
        /// <summary>
        /// Each axis carries its own series, X values and scaling state. RedoChart and
        /// PlotArea_MouseDown walk this list in order, and XAxisToDisplay indexes into it.
        /// </summary>
        public List<IChartAxis> Axes = new List<IChartAxis>();

        /// <summary>
        /// Compared only in SetSeriesRangeToPlot. STANDARD_SCROLLABLE lets axes flagged
        /// UseScrollerData plot a window of the scroller's data instead of their own.
        /// </summary>
        public IChartStandard.ChartTypes ChartType;

        public FrameworkElement GridLines;

        public FrameworkElement MarkerLeft;

        public FrameworkElement MarkerRight;

        public FrameworkElement PlotArea;

        public FrameworkElement Scroller;

        /// <summary>
        /// Supplies the scroller X values and the alternate series data in SetSeriesRangeToPlot. It
        /// must be set before a scrollable chart with scroller-driven axes is plotted, and it needs
        /// a series at every index the plotted axis has.
        /// </summary>
        public IChartAxis ScrollerAxis;

        public bool ShowPeakAnnotations;

        public FrameworkElement XAxis;

        /// <summary>
        /// An index into Axes, not an axis type. UpdatePlot and RedoChartMetrics read Axes at this
        /// index, so it must stay within the list's range whenever a time-value or non-scroller
        /// axis is processed.
        /// </summary>
        public int XAxisToDisplay;

        public FrameworkElement YAxisLeft;

        public FrameworkElement YAxisRight;

        /// <summary>
        /// Decides in the constructor which Y axis elements are visible. GridLines.OnRender also
        /// reads it through the axis to leave out both edge lines on DUAL charts.
        /// </summary>
        public IChartStandard.ChartYAxisTypes YAxisType;

        public IChartBase(IChartStandard.ChartTypes chartType,
                          IChartStandard.ChartYAxisTypes yAxisType)
        {
            ChartType = chartType;
            YAxisType = yAxisType;

            // The X axis sits at the bottom with a fixed 56-pixel height. Its contents come later
            // from whichever axis its Draw is given.
            XAxis = new IChartXAxis { Height = 56, VerticalAlignment = VerticalAlignment.Bottom };

            // With a single Y axis, the unused side still gets a hidden 24-pixel element. Hidden
            // WPF elements keep their layout space, so that side keeps a narrow margin instead of
            // a full axis width.
            if (YAxisType == IChartStandard.ChartYAxisTypes.LEFT)
            {
                YAxisLeft = new IChartYAxis { Width = 68, HorizontalAlignment = HorizontalAlignment.Left };
                YAxisRight = new IChartYAxis { Width = 24, HorizontalAlignment = HorizontalAlignment.Right, Visibility = Visibility.Hidden };
            }
            else if (YAxisType == IChartStandard.ChartYAxisTypes.RIGHT)
            {
                YAxisRight = new IChartYAxisRight { Width = 72, HorizontalAlignment = HorizontalAlignment.Right };
                YAxisLeft = new IChartYAxis { Width = 24, HorizontalAlignment = HorizontalAlignment.Left, Visibility = Visibility.Hidden };
            }
            else
            {
                // Any other Y axis type shows both axes at full width: 68 pixels on the left and
                // 72 on the right.
                YAxisLeft = new IChartYAxis { Width = 68, HorizontalAlignment = HorizontalAlignment.Left };
                YAxisRight = new IChartYAxisRight { Width = 72, HorizontalAlignment = HorizontalAlignment.Right };
            }

            // Grid, plot area and scroller start empty. Nothing appears on them until RedoChart or
            // UpdatePlot passes in an axis.
            GridLines = new IChartGrid();
            PlotArea = new IChartPlotArea();
            Scroller = new IChartScroller { VerticalAlignment = VerticalAlignment.Bottom };
        }

        /// <summary>
        /// Metrics for every axis are recomputed before any axis is replotted. With updatePlots
        /// false, only ranges, grid and labels are refreshed and the series paths stay as drawn.
        /// UpdatePlot recalculates metrics itself after auto-ranging.
        /// </summary>
        public void RedoChart(bool updatePlots)
        {
            foreach (var axis in Axes)
                RedoChartMetrics(axis);

            if (updatePlots)
                foreach (var axis in Axes)
                    UpdatePlot(axis);
        }

        /// <summary>
        /// Counts enabled series but also changes state. When the axis has fewer than two X values,
        /// an enabled series is switched off instead of counted. A disabled series that was
        /// selected loses the selection, and Deselect then resets the line plots. Example: three
        /// enabled series on an axis with one X value give 0 and are all left disabled.
        /// </summary>
        private int GetNumTracesEnabled(IChartAxis axis)
        {
            int enabled = 0;
            for (int i = 0; i < axis.Series.Count; i++)
                if (axis.Series[i].IsEnabled)
                {
                    if (axis.XVals.Count < 2)
                        axis.Series[i].IsEnabled = false;
                    else
                        enabled++;
                }
                else if (axis.Series[i] == axis.SelectedSeries)
                {
                    axis.SelectedSeries = null;
                    Deselect(axis);
                }
            return enabled;
        }

        public void UpdatePlot(IChartAxis iChartAxis)
        {
            // NumTracesEnabled must be current before the range choice below, which uses it to
            // choose between shared and per-series scaling.
            iChartAxis.NumTracesEnabled = GetNumTracesEnabled(iChartAxis);

            // Markers keep whatever window they had. Every other series gets a window, from the
            // scroller or from its full data, before any range is computed, because the range
            // functions read those windows.
            for (int i = 0; i < iChartAxis.Series.Count; i++)
                if (iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.MARKER)
                    SetSeriesRangeToPlot(iChartAxis, i);

            if (iChartAxis.IsAutoSetYRange)
            {
                if (iChartAxis.AutoRangeType == IChartAxis.AutoRangeTypes.MAX_ONLY)
                    SetYMax(iChartAxis);
                else if (iChartAxis.AutoRangeType == IChartAxis.AutoRangeTypes.MIN_MAX_PADDING ||
                    iChartAxis.AutoRangeType == IChartAxis.AutoRangeTypes.MIN_MAX_NO_NEGATIVE)
                {
                    // Per-series ranges are used only with two or more enabled traces. A single
                    // trace falls back to one shared range for the axis.
                    if (iChartAxis.IsIndividualScaling && iChartAxis.NumTracesEnabled > 1)
                        SetIndividualYAutoRange(iChartAxis);
                    else
                        SetYAutoRange(iChartAxis);
                }
                else if (iChartAxis.AutoRangeType == IChartAxis.AutoRangeTypes.NORMALIZED)
                {
                    // Normalizing needs at least two traces. With one, the axis keeps absolute
                    // units through SetYAutoRange.
                    if (iChartAxis.NumTracesEnabled > 1)
                        SetYAutoRangeNormalized(iChartAxis);
                    else
                        SetYAutoRange(iChartAxis);
                }

                // The new MinY and MaxY must reach Calculate and the axis drawings, so metrics are
                // recomputed after auto-ranging. Fixed-range axes skip this because RedoChart
                // already set their range.
                RedoChartMetrics(iChartAxis);
            }

            // Scroller axes draw into the scroller strip and never touch the shared X axis.
            if (iChartAxis.AxisType == IChartAxis.AxisTypes.SCROLLER)
                DrawSeries(Scroller, iChartAxis);
            else
            {
                DrawSeries(PlotArea, iChartAxis);
                // A hidden plot area resets XAxisDeltaSecs to 0 before the X axis is drawn from
                // it.
                if (PlotArea.Visibility == Visibility.Hidden)
                    iChartAxis.XAxisDeltaSecs = 0;

                // Only the designated axis writes the shared X axis, and only when its labels are
                // not suppressed, so one axis's labels appear.
                if (iChartAxis == Axes[XAxisToDisplay])
                    if (!iChartAxis.IsSuppressXAxisLabels)
                        ((IChartXAxis)XAxis).Draw(iChartAxis);
            }
        }

        /// <summary>
        /// Fixed-range axes take SetMinY and SetMaxY on every call, while auto-ranged axes keep
        /// what the last range function stored. The axis type decides which element's size goes to
        /// Calculate and which shared elements are redrawn. Horizontal histograms pass height and
        /// width swapped and draw nothing more. Any type not listed gets no Calculate call.
        /// </summary>
        private void RedoChartMetrics(IChartAxis iChartAxis)
        {
            if (!iChartAxis.IsAutoSetYRange)
            {
                iChartAxis.MinY = iChartAxis.SetMinY;
                iChartAxis.MaxY = iChartAxis.SetMaxY;
            }

            // The scroller's height comes from its inner PlotGrid, while its width is that of the
            // whole scroller element.
            if (iChartAxis.AxisType == IChartAxis.AxisTypes.SCROLLER)
                iChartAxis.Calculate(Scroller.ActualWidth, ((IChartScroller)Scroller).PlotGrid.ActualHeight);

            else if (iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_LEFT ||
                     iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_RIGHT)
            {
                iChartAxis.Calculate(PlotArea.ActualWidth, PlotArea.ActualHeight);

                // Grid and X axis follow only the designated axis, so two time-value axes sharing
                // the plot area produce a single grid.
                if (iChartAxis == Axes[XAxisToDisplay])
                    ((IChartGrid)GridLines).Draw(iChartAxis);

                if (iChartAxis == Axes[XAxisToDisplay])
                {
                    if (PlotArea.Visibility == Visibility.Hidden)
                        iChartAxis.XAxisDeltaSecs = 0;

                    ((IChartXAxis)XAxis).Draw(iChartAxis);
                }

                // Each time-value axis draws its own Y labels on the side its type names.
                if (iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_LEFT)
                    ((IChartYAxis)YAxisLeft).Draw(iChartAxis);

                else if (iChartAxis.AxisType == IChartAxis.AxisTypes.TIME_VALUE_RIGHT)
                    ((IChartYAxisRight)YAxisRight).Draw(iChartAxis);
            }
            else if (iChartAxis.AxisType == IChartAxis.AxisTypes.HISTOGRAM ||
                     iChartAxis.AxisType == IChartAxis.AxisTypes.HISTOGRAM_NO_LABELS)
            {
                // Histogram axes draw grid, X axis and left Y axis regardless of XAxisToDisplay,
                // each unless its suppress flag is set. The grid follows the Y flag.
                iChartAxis.Calculate(PlotArea.ActualWidth, PlotArea.ActualHeight);

                if (!iChartAxis.IsSuppressYAxisLabels)
                    ((IChartGrid)GridLines).Draw(iChartAxis);

                if (!iChartAxis.IsSuppressXAxisLabels)
                    ((IChartXAxis)XAxis).Draw(iChartAxis);

                if (!iChartAxis.IsSuppressYAxisLabels)
                    ((IChartYAxis)YAxisLeft).Draw(iChartAxis);
            }
            else if (iChartAxis.AxisType == IChartAxis.AxisTypes.HISTOGRAM_NO_LABELS_HORIZONTAL)
                iChartAxis.Calculate(PlotArea.ActualHeight, PlotArea.ActualWidth);
        }

        /// <summary>
        /// Dispatches on SeriesType and casts Plotter to the matching plot control, so each series'
        /// Plotter must be the control for its type. MARKER, COLORLINE and any other type are not
        /// drawn here.
        /// </summary>
        private void DrawSeries(FrameworkElement plotArea, IChartAxis iChartAxis)
        {
            for (int i = 0; i < iChartAxis.Series.Count; i++)
                if (iChartAxis.Series[i].SeriesType == IChartSeries.SeriesTypes.GRADIENT)
                    ((IChartPlotGradient)iChartAxis.Series[i].Plotter).Draw(iChartAxis, iChartAxis.Series[i]);

                else if (iChartAxis.Series[i].SeriesType == IChartSeries.SeriesTypes.LINE)
                    ((IChartPlotLine)iChartAxis.Series[i].Plotter).Draw(iChartAxis, iChartAxis.Series[i]);

                else if (iChartAxis.Series[i].SeriesType == IChartSeries.SeriesTypes.LINE_DOTS)
                    ((IChartPlotLineDots)iChartAxis.Series[i].Plotter).Draw(iChartAxis, iChartAxis.Series[i]);

                else if (iChartAxis.Series[i].SeriesType == IChartSeries.SeriesTypes.HISTOGRAM)
                    ((IChartPlotHistogram)iChartAxis.Series[i].Plotter).Draw(iChartAxis, iChartAxis.Series[i]);
        }

        /// <summary>
        /// Builds a zero-based range for MAX_ONLY. MinY is pinned at 0, and MaxY is the largest
        /// sample in the window of every series other than MARKER and COLORLINE, with no padding.
        /// The running maximum starts at 0, so windows with no positive sample fall back to
        /// SetMaxY. Example: windows holding 3, 7 and 5 give 0 to 7.
        /// </summary>
        private void SetYMax(IChartAxis iChartAxis)
        {
            var localMaxY = 0.0;
            for (int i = 0; i < iChartAxis.Series.Count; i++)
                if (iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.MARKER &&
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.COLORLINE)
                {
                    int startIndex, endIndex;
                    var curSeriesData = GetSeriesData(iChartAxis.Series[i], out startIndex, out endIndex);
                    if (curSeriesData != null)
                        for (int p = startIndex; p < endIndex; p++)
                            localMaxY = Math.Max(localMaxY, curSeriesData.Points[p]);
                }

            iChartAxis.MinY = 0;
            if (localMaxY == 0)
                iChartAxis.MaxY = iChartAxis.SetMaxY;
            else
                iChartAxis.MaxY = localMaxY;
        }

        /// <summary>
        /// Sets one shared range over the enabled series. It finds the extremes of their windows,
        /// opens a flat range by 10 each way, then adds 10% of the span on both sides unless the
        /// axis is log-scaled. The maximum starts at 0, so the top never falls below 0. Example:
        /// samples 20 to 80 give span 60 and padding 6, so the range is 14 to 86. Samples all 5
        /// become -5 to 15, padded to -7 to 17; MIN_MAX_NO_NEGATIVE then lifts -7 to 0.
        /// </summary>
        private void SetYAutoRange(IChartAxis iChartAxis)
        {
            // With no X values, the previous MinY and MaxY are left untouched.
            if (iChartAxis.XVals.Count == 0)
                return;

            var localMaxY = 0.0;
            var localMinY = double.MaxValue;
            for (int i = 0; i < iChartAxis.Series.Count; i++)
                if (iChartAxis.Series[i].IsEnabled &&
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.MARKER &&
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.COLORLINE)
                {
                    int startIndex, endIndex;
                    var curSeriesData = GetSeriesData(iChartAxis.Series[i], out startIndex, out endIndex);
                    if (curSeriesData != null)
                        for (int p = startIndex; p < endIndex; p++)
                        {
                            localMinY = Math.Min(localMinY, curSeriesData.Points[p]);
                            localMaxY = Math.Max(localMaxY, curSeriesData.Points[p]);
                        }
                }

            // No enabled series had data, so the bottom falls back to 0. With the maximum also 0,
            // the range then becomes -10 to 10, padded to -12 to 12.
            if (localMinY == double.MaxValue)
                localMinY = 0;

            // A zero span is opened by 10 units each way, which also gives the padding below a
            // non-zero base.
            if (localMinY == localMaxY)
            {
                localMinY -= 10;
                localMaxY += 10;
            }

            var padding = 0.0;
            // Log-scaled axes get only the flat-range widening, no padding.
            if (!iChartAxis.IsUseLogScale)
                padding = (localMaxY - localMinY) * 0.1;

            iChartAxis.MinY = localMinY - padding;
            iChartAxis.MaxY = localMaxY + padding;

            if (iChartAxis.AutoRangeType == IChartAxis.AutoRangeTypes.MIN_MAX_NO_NEGATIVE &&
                iChartAxis.MinY < 0)
                iChartAxis.MinY = 0;
        }

        /// <summary>
        /// Applies the same rules as SetYAutoRange, but each enabled series gets its own range. The
        /// range is stored as MinY and MaxY on the object GetSeriesData returns, which is the
        /// scroller's series when an alternate source is set. The axis range itself is not changed
        /// here. Example: a series spanning 0 to 10 gets -1 to 11, while one spanning 100 to 200
        /// gets 90 to 210.
        /// </summary>
        private void SetIndividualYAutoRange(IChartAxis iChartAxis)
        {
            if (iChartAxis.XVals.Count == 0)
                return;

            for (int i = 0; i < iChartAxis.Series.Count; i++)
                if (iChartAxis.Series[i].IsEnabled &&
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.MARKER &&
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.COLORLINE)
                {
                    // Extremes restart for each series, so one trace's values never widen
                    // another's range.
                    var localMaxY = 0.0;
                    var localMinY = double.MaxValue;

                    int startIndex, endIndex;
                    var curSeriesData = GetSeriesData(iChartAxis.Series[i], out startIndex, out endIndex);
                    if (curSeriesData != null)
                    {
                        for (int p = startIndex; p < endIndex; p++)
                        {
                            localMinY = Math.Min(localMinY, curSeriesData.Points[p]);
                            localMaxY = Math.Max(localMaxY, curSeriesData.Points[p]);
                        }

                        if (localMinY == double.MaxValue)
                            localMinY = 0;

                        if (localMinY == localMaxY)
                        {
                            localMinY -= 10;
                            localMaxY += 10;
                        }

                        var padding = 0.0;
                        if (!iChartAxis.IsUseLogScale)
                            padding = (localMaxY - localMinY) * 0.1;

                        curSeriesData.MinY = localMinY - padding;
                        curSeriesData.MaxY = localMaxY + padding;

                        if (iChartAxis.AutoRangeType == IChartAxis.AutoRangeTypes.MIN_MAX_NO_NEGATIVE &&
                            curSeriesData.MinY < 0)
                            curSeriesData.MinY = 0;
                    }
                }
        }

        /// <summary>
        /// Rescales every enabled series to its relative deviation from its own window mean, so
        /// traces of different magnitudes share one axis. The axis range is symmetric: plus and
        /// minus the largest deviation found, rounded up to a whole percent. Example: samples 95,
        /// 100 and 108 have mean 101. Their deviations are 6/101 ≈ 0.059 and 7/101 ≈ 0.069, so the
        /// axis runs from -0.07 to 0.07 and 108 is stored as about 0.069.
        /// </summary>
        private void SetYAutoRangeNormalized(IChartAxis iChartAxis)
        {
            // Stays 0 if no series contributes, which leaves the axis range at 0 to 0.
            double maxPercent = 0;

            for (int i = 0; i < iChartAxis.Series.Count; i++)
                if (iChartAxis.Series[i].IsEnabled &&
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.MARKER && 
                    iChartAxis.Series[i].SeriesType != IChartSeries.SeriesTypes.COLORLINE)
                {
                    int startIndex, endIndex;
                    var curSeriesData = GetSeriesData(iChartAxis.Series[i], out startIndex, out endIndex);

                    if (curSeriesData != null)
                    {
                        double localMaxY = 0;
                        double localMinY = double.MaxValue;
                        double localSum = 0;

                        //Find local min, max, and sum
                        for (int p = startIndex; p < endIndex; p++)
                        {
                            double point = curSeriesData.Points[p];
                            localMinY = Math.Min(localMinY, point);
                            localMaxY = Math.Max(localMaxY, point);
                            localSum += point;
                        }

                        //Set mean of num points
                        curSeriesData.Mean = localSum / (endIndex - startIndex);

                        //Find max percent off of mean between curSeriesData and other values of other series
                        if (curSeriesData.Mean != 0)
                            maxPercent = Math.Max(maxPercent, Math.Max(Math.Abs(localMinY - curSeriesData.Mean) / curSeriesData.Mean,
                                        (localMaxY - curSeriesData.Mean) / curSeriesData.Mean));

                        // NormalizedPoints is rebuilt on every call with one value per window
                        // sample, so its index 0 matches StartIndex, not the start of Points. A
                        // zero-mean series gets all zeros and adds nothing to maxPercent.
                        curSeriesData.NormalizedPoints.Clear();

                        for (int p = startIndex; p < endIndex; p++)
                            if (curSeriesData.Mean != 0)
                                curSeriesData.NormalizedPoints.Add((curSeriesData.Points[p] - curSeriesData.Mean) / curSeriesData.Mean);
                            else
                                curSeriesData.NormalizedPoints.Add(0);
                    }
                }

            // Rounds up to the next hundredth, e.g. 0.0693 becomes 0.07, so the extreme sample
            // stays inside the axis.
            maxPercent = Math.Ceiling(maxPercent * 100) / 100;

            iChartAxis.NormalizePercent = maxPercent;
            iChartAxis.MinY = -iChartAxis.NormalizePercent;
            iChartAxis.MaxY = iChartAxis.NormalizePercent;
        }

        /// <summary>
        /// Sets the sample window each series plots and where its points come from. In a scrollable
        /// chart, an axis flagged UseScrollerData shows up to ScrollerViewSamples scroller samples
        /// starting at the slider position, read from the scroller axis's series at the same index.
        /// Otherwise the series plots all of its own samples with no time offset.
        /// </summary>
        private void SetSeriesRangeToPlot(IChartAxis iChartAxis, int seriesIndex)
        {
            if (ChartType == IChartStandard.ChartTypes.STANDARD_SCROLLABLE &&
                iChartAxis.UseScrollerData)
            {
                // The view starts at the first scroller sample at or after the slider position
                int startIndex = ScrollerAxis.XVals.Count(x => x < ((IChartScroller)Scroller).ScrollerSlider.slider.Value);
                // The window is cut short at the end of the scroller data instead of being shifted
                // back. Example: 1000 scroller samples, 950 of them below the slider value, and a
                // 100-sample view give indices 950 to 1000, so only 50 samples show.
                int endIndex = Math.Min(ScrollerAxis.XVals.Count,
                    startIndex + ScrollerAxis.ScrollerViewSamples);

                // Clip start index if out of range
                if (startIndex > endIndex)
                {
                    // A start past the end moves back one view width from the end and is floored
                    // at 0.
                    startIndex = endIndex - ScrollerAxis.ScrollerViewSamples;
                    if (startIndex < 0)
                        startIndex = 0;
                }

                iChartAxis.IsAbsoluteXAxis = true;

                // The time offset is the scrollbar value plus the slider value. The other branch
                // resets it to 0.
                iChartAxis.XAxisDeltaSecs = ((IChartScroller)Scroller).ScrollerScrollbar.scrollbar.Value +
                                            ((IChartScroller)Scroller).ScrollerSlider.slider.Value;

                // Set series to use alternate data if available
                iChartAxis.Series[seriesIndex].AlternateSeriesDataSource =
                    ScrollerAxis.Series[seriesIndex];

                // These indices address the scroller series' Points, which GetSeriesData reads in
                // place of the series' own data.
                iChartAxis.Series[seriesIndex].StartIndex = startIndex;
                iChartAxis.Series[seriesIndex].EndIndex = endIndex;
            }
            else
            {
                // Covers the full range of the axis's own data. The window length equals
                // XVals.Count, so GetSeriesData returns null for a series holding fewer points
                // than the axis has X values.
                iChartAxis.Series[seriesIndex].StartIndex = 0;
                iChartAxis.Series[seriesIndex].EndIndex = iChartAxis.XVals.Count;
                iChartAxis.XAxisDeltaSecs = 0;

                iChartAxis.Series[seriesIndex].AlternateSeriesDataSource = null;
            }
        }

        /// <summary>
        /// A click on the plot area clears the selection on each normalized or individually scaled
        /// axis and replots the whole chart once per such axis. Two matching axes therefore cause
        /// two full redraws.
        /// </summary>
        public void PlotArea_MouseDown()
        {
            foreach (IChartAxis axis in Axes)
                if (axis.AutoRangeType == IChartAxis.AutoRangeTypes.NORMALIZED ||
                    axis.IsIndividualScaling)
                {
                    axis.SelectedSeries = null;
                    Deselect(axis);
                    RedoChart(true);
                }
        }

        /// <summary>
        /// Acts only on normalized or individually scaled axes. Every LINE series other than
        /// SelectedSeries gets DeselectPlotLine, so with no selection all line series do. Other
        /// series types are left alone.
        /// </summary>
        public void Deselect(IChartAxis axis)
        {
            if (axis.AutoRangeType == IChartAxis.AutoRangeTypes.NORMALIZED ||
                axis.IsIndividualScaling)
                for (int i = 0; i < axis.Series.Count; i++)
                    if (axis.Series[i].SeriesType == IChartSeries.SeriesTypes.LINE &&
                        axis.Series[i] != axis.SelectedSeries)
                        ((IChartPlotLine)axis.Series[i].Plotter).DeselectPlotLine();
        }

        /// <summary>
        /// The selection is set before Deselect so the chosen series is spared. Metrics are then
        /// refreshed without replotting the series.
        /// </summary>
        public void SelectAxisSeries(IChartAxis axis, IChartSeries series)
        {
            axis.SelectedSeries = series;
            Deselect(axis);
            RedoChart(false);
        }

        /// <summary>
        /// Returns the object whose Points should be read: the alternate source when one is set.
        /// The window indices always come from the series itself, not from the alternate. Returns
        /// null when the window is empty or the data holds fewer points than the window is long,
        /// and callers then skip the series. Example: StartIndex 950 and EndIndex 1000 need 50
        /// points, so a 40-point source gives null.
        /// </summary>
        public static IChartSeries GetSeriesData(IChartSeries series,
                                                 out int startIndex,
                                                 out int endIndex)
        {
            var curSeriesData = series;

            if (series.AlternateSeriesDataSource != null)
                curSeriesData = series.AlternateSeriesDataSource;

            startIndex = series.StartIndex;
            endIndex = series.EndIndex;

            int numSamples = endIndex - startIndex;

            if (numSamples == 0 || curSeriesData.Points.Count < numSamples)
                return null;

            return curSeriesData;
        }
    }
}
