/*
 * Describes one plotted trace: its points, colour, cached range and mean, per-series YScale, and a
 * plotter control chosen by series type. The constructor builds a SolidColorBrush from the colour
 * and creates a plotter for GRADIENT, LINE, LINE_DOTS and HISTOGRAM, leaving Plotter null for
 * MARKER and COLORLINE. IChartAxis reads MinY, MaxY, Mean and SeriesBrush when laying out Y
 * labels, and writes YScale back in individual-scaling mode.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System;

namespace IChart
{
  [Serializable]
  public class IChartSeries
  {
    public int StartIndex;
    public int EndIndex;
    public string Name = "";
    public bool IsEnabled = true;
    public string LabelFormat = "f1";
    public double MaxY;
    public double MinY;
    public double Mean;
    public double YScale;
    public IChartSeries AlternateSeriesDataSource;

    public enum SeriesTypes { GRADIENT, LINE, LINE_DOTS, MARKER, HISTOGRAM, COLORLINE }
    public SeriesTypes SeriesType;
    public UserControl Plotter;
    public Color SeriesColor;
    public SolidColorBrush SeriesBrush;

    public List<Color> Colors = new List<Color>();
    public List<double> Points = new List<double>();
    public List<double> NormalizedPoints = new List<double>();

    /// <summary>
    /// Thickness and opacity are used only to create the plotter; the LINE and LINE_DOTS plotters
    /// receive no opacity.
    /// </summary>
    public IChartSeries(SeriesTypes seriesType,
                        string name, Color color,
                        double thickness, double opacity,
                        string labelFormat)
    {
      this.SeriesType = seriesType;
      this.Name = name;
      this.SeriesColor = color;
      this.LabelFormat = labelFormat;
      this.SeriesBrush = new SolidColorBrush(this.SeriesColor);

      if (SeriesType == SeriesTypes.GRADIENT)
      {
        Plotter = new IChartPlotGradient(this.SeriesColor,thickness,opacity);
      }
      else if (SeriesType == SeriesTypes.LINE)
      {
        Plotter = new IChartPlotLine(this.SeriesColor, thickness);
      }
      else if (SeriesType == SeriesTypes.LINE_DOTS)
      {
        Plotter = new IChartPlotLineDots(this.SeriesColor, thickness);
      }
      else if (SeriesType == SeriesTypes.HISTOGRAM)
      {
        Plotter = new IChartPlotHistogram(this.SeriesColor,thickness,opacity);
      }
    }
  }
}
