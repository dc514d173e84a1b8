/*
 * Pairs an axis label's value with its pixel position along the axis.
 */
using System;

namespace IChart
{
  [Serializable]
  public class IChartLabel
  {
    public double Position;
    public double Value;

    public IChartLabel()
    {
    }
  }
}
