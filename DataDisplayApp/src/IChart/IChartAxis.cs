/*
 * Holds the layout state for one chart's axes and turns data ranges into pixel scales, tick
 * spacing, label values and label formats. The constructor stores the titles, brushes, X range,
 * the requested Y limits (SetMinY/SetMaxY) and the histogram options. Calculate(width, height)
 * then runs CalculateXAxis and CalculateYAxis, which fill XScale/YScale, XAxisLabelValues,
 * YAxisLabels, the tick sizes and the format strings that callers read when rendering. The caller
 * must set MinY and MaxY before each Calculate, because CalculateYAxis rewrites them as log10
 * values when log scaling is on. With individual scaling and more than one enabled trace, the Y
 * pass runs once per series, and each series keeps its own YScale.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System;

namespace IChart
{
  [Serializable]
  public class IChartAxis
  {
    public enum AxisTypes
    {
      TIME_VALUE_LEFT,
      TIME_VALUE_RIGHT,
      SCROLLER,
      HISTOGRAM,
      HISTOGRAM_NO_LABELS,
      HISTOGRAM_NO_LABELS_HORIZONTAL
    };
    public AxisTypes AxisType;

    public enum AutoRangeTypes
    {
      MAX_ONLY,
      MIN_MAX_PADDING,
      NORMALIZED,
      MIN_MAX_NO_NEGATIVE
    };
    public AutoRangeTypes AutoRangeType;

    public double Width { get; set; }
    public double Height { get; set; }
    public string XTitle { get; set; }
    public string YTitle { get; set; }
    public object DataSource;
    public double FontSize = 11;
    public Typeface LabelTypeFace = new Typeface("Calibri");
    public Brush XAxisLabelBrush;
    public Brush YAxisLabelBrush;
    public Brush YAxisDefaultLabelBrush;
    public bool IsAbsoluteXAxis { get; set; }
    public bool UseScrollerData { get; set; }
    public double XAxisDeltaSecs { get; set; }
    public double ScrollerTotalSecs { get; set; }
    public double ScrollerSliderSecs { get; set; }
    public double ScrollerViewSecs { get; set; }
    public int ScrollerViewSamples { get; set; }
    public int ScrollerSliderSamples { get; set; }
    public double ScrollerScrollerEndIndex { get; set; }
    public IChartSeries SelectedSeries;
    public int NumTracesEnabled;
    public bool IsAlwaysShowAxisLabels = true;
    public bool IsSelectable = true;
    public DateTime StartDate;
    public DateTime EndDate;
    public bool IsSuppressXAxisLabels;
    public bool IsSuppressYAxisLabels;
    public bool IsYLabelAutoFormat;
    public bool IsXLabelAutoFormat = true;
    public bool IsUseTraceColorForLabels;

    public enum XAxisTimeFrames { MS };
    public XAxisTimeFrames XAxisTimeFrame;
    public bool IsDateTimeAxis;

    public bool IsAutoSetYRange { get; set; }
    public bool IsUseLogScale { get; set; }
    public double NormalizePercent = 0.1;
    public double YScale { get; set; }
    public double MinY { get; set; }
    public double MaxY { get; set; }
    public double YAxisRange { get; set; }
    public double SetMinY { get; set; }
    public double SetMaxY { get; set; }
    public double MajorYTicks { get; set; }
    public double MinorYTicks { get; set; }
    public double MajorYTickSize { get; set; }
    public double MinorYTickSize { get; set; }
    public double MajorXTicks { get; set; }
    public double MinorXTicks { get; set; }
    public bool HasMajorGridTicksY = true;
    public bool HasMinorGridTicksY = true;
    public bool HasMajorGridTicksX = true;
    public bool HasMinorGridTicksX = true;

    public double MinX { get; set; }
    public double MaxX { get; set; }
    public double XAxisRange { get; set; }
    public double XScale { get; set; }
    public double MajorXTickSize { get; set; }
    public double MinorXTickSize { get; set; }

    public bool IsIndividualScaling;
    public double BinSize;
    public int NumBins;
		public double MaxBinValue;

		public List<IChartLabel> YAxisLabels = new List<IChartLabel>();
    public string YAxisLabelFormat = "f1";
		public string YAxisLabelSuffix = "";
    public List<double> Bins = new List<double>();
    public List<IChartSeries> Series = new List<IChartSeries>();
    public List<double> XVals = new List<double>();
    public List<double> XAxisLabelValues = new List<double>();
    public string XAxisLabelFormat = "f1";
    public IChartBase iChartBase;

    /// <summary>
    /// The Y limits go into SetMinY/SetMaxY, not MinY/MaxY, so the working Y range has to be
    /// assigned separately before Calculate. HISTOGRAM shows Y labels as whole numbers, and the two
    /// no-label histogram types suppress the labels on both axes. Every axis starts with 6 major X
    /// ticks and no minor X ticks.
    /// </summary>
    public IChartAxis(AxisTypes axisType, 
                      object dataSource,
                      string xTitle,
                      string yTitle,
                      Brush labelBrush,
                      double minX, 
                      double maxX, 
                      double minY, 
                      double maxY, 
                      bool isAutoSetYRange,
                      int numBins,
                      IChartBase _iChartBase)
    {
      this.iChartBase = _iChartBase;
      this.DataSource = dataSource;
      this.AxisType = axisType;
      this.XTitle = xTitle;
      this.YTitle = yTitle;
      this.XAxisLabelBrush = labelBrush;
      this.YAxisLabelBrush = labelBrush;
      this.YAxisDefaultLabelBrush = labelBrush;

      this.MinX = minX;
      this.MaxX = maxX;

      this.SetMinY = minY;
      this.SetMaxY = maxY;

      this.IsAutoSetYRange = isAutoSetYRange;

      if (this.AxisType == IChartAxis.AxisTypes.HISTOGRAM)
      {
        this.YAxisLabelFormat = "f0";
        this.NumBins = numBins;
      }
      else if (this.AxisType == IChartAxis.AxisTypes.HISTOGRAM_NO_LABELS ||
               this.AxisType == IChartAxis.AxisTypes.HISTOGRAM_NO_LABELS_HORIZONTAL)
      {
        this.NumBins = numBins;
        this.IsSuppressXAxisLabels = true;
        this.IsSuppressYAxisLabels = true;
      }

      this.UseScrollerData = false;

      this.MajorXTicks = 6;
      this.MinorXTicks = 0;
    }

    public void Calculate(double width,
                          double height)
    {
      this.Width = width;
      this.Height = height;

      CalculateXAxis();

      // In per-series mode the axis MinY/MaxY are overwritten by each series in turn. After the
      // loop they hold the last series' range, and the YAxisLabels come from the last pass.
      if (this.IsIndividualScaling && NumTracesEnabled > 1)
      {
        foreach (IChartSeries series in this.Series)
        {
          this.MinY = series.MinY;
          this.MaxY = series.MaxY;
          CalculateYAxis();
          series.YScale = this.YScale;
        }
      }
      else
      {
        CalculateYAxis();
      }
    }

    public void CalculateYAxis()
    {
      // MinY/MaxY are converted in place to decades. Auto range rounds them outward, e.g. MinY 3,
      // MaxY 4500 gives 0 and 4, since log10 4500 ≈ 3.65 rounds up to 4. Limits below 1 are fixed
      // at -1 and 1. Because the change is made in place, the raw limits must be reassigned before
      // the next call.
      if (this.IsUseLogScale)
      {
        if (this.MinY >= 1)
        {
          if (this.IsAutoSetYRange)
          {
            this.MinY = Math.Floor(Math.Log10(this.MinY));
          }
          else
          {
            this.MinY = Math.Log10(this.MinY);
          }
        }
        else
        {
          this.MinY = -1;
        }

        if (this.MaxY >= 1)
        {
          if (this.IsAutoSetYRange)
          {
            this.MaxY = Math.Ceiling(Math.Log10(this.MaxY));
          }
          else
          {
            this.MaxY = Math.Log10(this.MaxY);
          }
        }
        else
        {
          this.MaxY = 1;
        }
      }

      this.YAxisRange = this.MaxY - this.MinY;
      // A zero or negative range returns here, leaving YScale, the labels and the tick sizes from
      // the previous call.
      if (YAxisRange <= 0)
      {
        return;
      }

      this.YScale = Height / YAxisRange;

      // Plots under 250 pixels tall get 6 major divisions, taller ones 10, each split into 5 minor
      // ticks.
      if (Height < 250)
      {
        this.MajorYTicks = 6;
      }
      else
      {
        this.MajorYTicks = 10;
      }
      this.MinorYTicks = 5;

      YAxisLabels.Clear();
			this.YAxisLabelSuffix = "";
			if (this.IsUseLogScale)
      {
        // There is one label per whole decade, valued 10^y and measured up from the bottom, since
        // screen Y grows downward. E.g. MinY 0, MaxY 4, Height 200 gives YScale 50 and labels 1,
        // 10, 100, 1000, 10000 at 200, 150, 100, 50, 0.
        for (double y = Math.Ceiling(MinY); y <= MaxY; y++)
        {
          IChartLabel label = new IChartLabel();
          label.Value = Math.Pow(10, y);
          label.Position = Height - (y - MinY) * YScale;
          YAxisLabels.Add(label);
        }
      }
      else
      {
        // The linear case makes MajorYTicks + 1 evenly spaced labels. E.g. MinY 0, MaxY 50, Height
        // 200 gives 6 ticks and inc ≈ 8.33, so the labels run 0 to 50 at positions 200 down to 0.
        double inc = (this.YAxisRange / this.MajorYTicks);

        for (int index = 0; index <= this.MajorYTicks; index++)
        {
          IChartLabel label = new IChartLabel();

          // The labels follow the selected series, or else the first LINE series, and use that
          // series' own range so they span the full height. If no such series exists, no label is
          // added for this index.
          if (this.IsIndividualScaling && NumTracesEnabled > 1)
          {
            IChartSeries series = null;
            if (this.SelectedSeries != null)
            {
              series = this.SelectedSeries;
            }
            else
            {
              for (int j = 0; j < this.Series.Count; j++)
              {
                if (this.Series[j].SeriesType == IChartSeries.SeriesTypes.LINE)
                {
                  series = this.Series[j];
                  break;
                }
              }
            }

            if (series != null)
            {
              label.Value = series.MinY + index * ((series.MaxY - series.MinY)/this.MajorYTicks);
              label.Position = Height - (label.Value - series.MinY) * Height / (series.MaxY - series.MinY);
              YAxisLabels.Add(label);
            }
          }
          else
          {
            label.Value = this.MinY + index * inc;
            label.Position = Height - (label.Value - this.MinY) * YScale;
            YAxisLabels.Add(label);
          }

          // The label is already in YAxisLabels, and since IChartLabel is a class, these edits
          // change the stored entry. With a selected series, the fractional value is mapped back
          // to absolute units as Mean × (1 + value). Otherwise it is shown as a percentage, e.g.
          // 0.25 becomes 25 with a "%" suffix, and magnitudes under 0.1 are snapped to 0.
          if (this.AutoRangeType == AutoRangeTypes.NORMALIZED && this.NumTracesEnabled > 1)
          {
            if (this.SelectedSeries != null)
            {
              label.Value = SelectedSeries.Mean + SelectedSeries.Mean * label.Value;
            }
            else
            {
              label.Value *= 100;
              this.YAxisLabelSuffix = "%";
              if (Math.Abs(label.Value) < 0.1)
              {
                label.Value = 0;
              }
            }
          }
        }
      }

      // Tick sizes are pixel spacings, e.g. Height 200 with 10 major ticks gives 20 px major and 4
      // px minor.
      this.MajorYTickSize = Height / this.MajorYTicks;
      if (this.MinorYTicks > 0)
      {
        this.MinorYTickSize = this.MajorYTickSize / this.MinorYTicks;
      }
      else
      {
        this.MinorYTickSize = 0;
      }

      // Scientific notation is used for log scales or when the top label reaches 100000, e.g.
      // 250000. When neither holds any longer, only that scientific format is reverted, to "f0"
      // for HISTOGRAM and "f1" otherwise; any other format already set is kept.
      if (IsUseLogScale || (YAxisLabels.Count > 0 && YAxisLabels[YAxisLabels.Count-1].Value >= 100000))
      {
        this.YAxisLabelFormat = "0.0E-0";
      }
      else if (this.YAxisLabelFormat == "0.0E-0")
      {
        this.YAxisLabelFormat = this.AxisType == IChartAxis.AxisTypes.HISTOGRAM ? "f0" : "f1";
      }

      // Auto-format runs last and overrides the choice above, picking decimals from the span of
      // the labels. E.g. a span of 0.05 gives "f3" and a span of 15 gives "f1".
      if (IsYLabelAutoFormat && YAxisLabels.Count > 0)
      {
        double range = YAxisLabels[YAxisLabels.Count - 1].Value - YAxisLabels[0].Value;
        if (range < 0.0004)
        {
          this.YAxisLabelFormat = "f6";
        }
        else if (range < 0.001)
        {
          this.YAxisLabelFormat = "f5";
        }
        else if (range < 0.01)
        {
          this.YAxisLabelFormat = "f4";
        }
        else if (range < 0.1)
        {
          this.YAxisLabelFormat = "f3";
        }
        else if (range < 1)
        {
          this.YAxisLabelFormat = "f2";
        }
        else if (range < 20)
        {
          this.YAxisLabelFormat = "f1";
        }
        else
        {
          this.YAxisLabelFormat = "f0";
        }

      }
      // The brush is reset on every call, and a selected series' colour takes precedence.
      // Otherwise, with trace-coloured labels and exactly one enabled trace, the enabled series'
      // brush is used; the loop keeps the last enabled match.
      this.YAxisLabelBrush = this.YAxisDefaultLabelBrush;
      if (this.SelectedSeries != null)
      {
        this.YAxisLabelBrush = this.SelectedSeries.SeriesBrush;
      }
      else if (this.IsUseTraceColorForLabels && this.NumTracesEnabled == 1)
      {
        for (int j = 0; j < this.Series.Count; j++)
        {
          if (this.Series[j].IsEnabled)
          {
            this.YAxisLabelBrush = this.Series[j].SeriesBrush;
          }
        }
      }
    }

    /// <summary>
    /// This computes MajorXTicks + 1 evenly spaced X label values and returns early on a zero or
    /// negative range. E.g. MinX 0, MaxX 30, Width 600 gives XScale 20, labels 0, 5, … 30 and
    /// MajorXTickSize 100. The decimal thresholds match the Y auto-format.
    /// </summary>
    public void CalculateXAxis()
    {
      this.XAxisRange = this.MaxX - this.MinX;
      if (XAxisRange <= 0)
      {
        return;
      }
      this.XScale = Width / XAxisRange;

      this.XAxisLabelValues.Clear();
      double inc = (this.XAxisRange / this.MajorXTicks);

      for (int index = 0; index <= this.MajorXTicks; index++)
      {
        double x = this.MinX + index * inc;
        this.XAxisLabelValues.Add(x);
      }

      this.MajorXTickSize = Width / this.MajorXTicks;
      if (this.MinorXTicks > 0)
      {
        this.MinorXTickSize = this.MajorXTickSize / this.MinorXTicks;
      }
      else
      {
        this.MinorXTickSize = 0;
      }

      if (IsXLabelAutoFormat)
      {
        if (XAxisRange < 0.0004)
        {
          this.XAxisLabelFormat = "f6";
        }
        else if (XAxisRange < 0.001)
        {
          this.XAxisLabelFormat = "f5";
        }
        else if (XAxisRange < 0.01)
        {
          this.XAxisLabelFormat = "f4";
        }
        else if (XAxisRange < 0.1)
        {
          this.XAxisLabelFormat = "f3";
        }
        else if (XAxisRange < 1)
        {
          this.XAxisLabelFormat = "f2";
        }
        else if (XAxisRange < 20)
        {
          this.XAxisLabelFormat = "f1";
        }
        else
        {
          this.XAxisLabelFormat = "f0";
        }
      }
    }
  }
}
