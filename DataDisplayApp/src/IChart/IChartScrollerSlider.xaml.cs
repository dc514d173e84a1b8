/*
 * Code-behind for a slider that moves the visible view window inside the scroller axis's slider
 * window and asks the main charts panel for a synced redraw when the user drags it. SetupSlider
 * ties its range to seconds. Both SetupSlider and SetValue raise disallowUpdate so that changes
 * made from code are not echoed as redraws. The mouse handlers only change the cursor, and
 * right-button presses are consumed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IChart
{
  public partial class IChartScrollerSlider : UserControl
  {
    readonly TextBlock intervalLabelText;
    bool disallowUpdate;
    IChartBase iChartBase;
    IChartAxis scrollerAxis;

    public IChartScrollerSlider()
    {
      InitializeComponent();
      // The "intervalLabelText" resource must exist and be a TextBlock; otherwise the constructor
      // throws.
      intervalLabelText = (TextBlock)TryFindResource("intervalLabelText");
      intervalLabelText.Text = "";
    }

    /// <summary>
    /// The range runs from 0 to slider minus view seconds, moving 60 s per small step and one view
    /// window per large step. FontSize is set to the view's pixel share of the width, e.g. width
    /// 800, view 60, slider 600 gives 80.
    /// </summary>
    public void SetupSlider(FrameworkElement grid, IChartBase _iChartBase)
    {
      if (grid != null)
      {
        slider.Width = grid.ActualWidth;
      }
      if (_iChartBase == null)
      {
        return;
      }
      if (_iChartBase.ScrollerAxis == null)
      {
        return;
      }
      // The flag is held during setup because WPF coerces Value when Maximum changes, which can
      // raise ValueChanged before setup finishes.
      this.disallowUpdate = true;
      this.iChartBase = _iChartBase;
      this.scrollerAxis = this.iChartBase.ScrollerAxis;

      this.slider.Minimum = 0;
      this.slider.Maximum = this.scrollerAxis.ScrollerSliderSecs -
                             this.scrollerAxis.ScrollerViewSecs;
      this.slider.SmallChange = 60;
      this.slider.LargeChange = this.scrollerAxis.ScrollerViewSecs;

      if (this.slider.Width > 0)
      {
        this.slider.FontSize = this.slider.Width *
                (this.scrollerAxis.ScrollerViewSecs / this.scrollerAxis.ScrollerSliderSecs);
      }
      this.disallowUpdate = false;
    }
    private void sliderChanged()
    {
      if (scrollerAxis == null || disallowUpdate)
        return;

      DataDisplayApp.Main.selfReference.chartsPanel.RedoChartSynced(false);
    }


    public void SetValue(double val)
    {
      disallowUpdate = true;
      slider.Value = val;
      disallowUpdate = false;
    }

    private void thumb_MouseEnter(object sender, MouseEventArgs e)
    {
      this.Cursor = Cursors.Hand;
    }

    private void thumb_MouseLeave(object sender, MouseEventArgs e)
    {
      this.Cursor = Cursors.Arrow;
    }

    private void thumb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      this.Cursor = Cursors.Hand;
    }

    private void thumb_MouseMove(object sender, MouseEventArgs e)
    {
      this.Cursor = Cursors.Hand;
    }

    private void thumb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      sliderChanged();
    }

    /// <summary>
    /// Marking right-button presses as handled keeps them from reaching the slider.
    /// </summary>
    private void slider_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      e.Handled = true;
    }

    private void slider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void slider_MouseUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void slider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void slider_KeyUp(object sender, KeyEventArgs e)
    {
    }

    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
    }
  }
}
