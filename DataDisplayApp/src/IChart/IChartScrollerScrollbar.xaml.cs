/*
 * Code-behind for a scrollbar that pages through the scroller axis's total time span and asks the
 * main charts panel for a synced redraw when the user moves it. SetupScrollbar must run first,
 * because value changes are ignored until it sets scrollerAxis.
 */
using System.Windows;
using System.Windows.Controls;

namespace IChart
{
  public partial class IChartScrollerScrollbar : UserControl
  {
    /// <summary>
    /// While SetValue assigns a value from code, this flag is true, so the resulting ValueChanged
    /// does not trigger a redraw.
    /// </summary>
    bool disallowUpdate;
    IChartBase iChartBase;
    IChartAxis scrollerAxis;

    public IChartScrollerScrollbar()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The width is copied from the grid first, and setup stops if the chart is null or the width
    /// is not positive. The range ends at total minus slider seconds so a full slider window always
    /// fits, e.g. total 3600 and slider 600 give a maximum of 3000, with one window per page.
    /// </summary>
    public void SetupScrollbar(FrameworkElement grid, IChartBase _iChartBase)
    {
      if (grid != null)
      {
        scrollbar.Width = grid.ActualWidth;
      }

      if (_iChartBase == null || scrollbar.Width <= 0)
      {
        return;
      }

      iChartBase = _iChartBase;
      scrollerAxis = iChartBase.ScrollerAxis;

      scrollbar.Minimum = 0;
      scrollbar.Maximum = scrollerAxis.ScrollerTotalSecs -
                             scrollerAxis.ScrollerSliderSecs;
      scrollbar.SmallChange = 1;
      scrollbar.LargeChange = scrollerAxis.ScrollerSliderSecs;
    }
    private void ScrollbarChanged()
    {
      if (scrollerAxis == null || disallowUpdate)
        return;

      DataDisplayApp.Main.selfReference.chartsPanel.RedoChartSynced(false);
    }

    public void SetValue(double val)
    {
      disallowUpdate = true;
      scrollbar.Value = val;
      disallowUpdate = false;
    }

    private void scrollbar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      ScrollbarChanged();
    }

  }
}
