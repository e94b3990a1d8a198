using System;

namespace DesktopDictation.ProfileTraining.DataTraining
{
  /// <summary>
  /// The earliest and latest time of the data gathered from one source.
  /// </summary>
  public class DateRange
  {
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
  }
}
