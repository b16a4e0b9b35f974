/*
 * Supplies the limits for NumericFilter's lower- and upper-bound NumericUpDown controls.
 * NumericFilter builds a subclass from its Type in SetParameters. The base gives the From control
 * a minimum, maximum and increment of zero, zero decimal digits and a maximum length of 1, and it
 * returns null for SettingsTo, which leaves the To controls as they are.
 */
#nullable disable
using System;

namespace Lantedor.Platform.Windows.Controls.Filters
{
  public abstract class NumericFilterConfig
  {
    public virtual NumericFilterConfig.NumericFilterSettings SettingsFrom
    {
      get => new NumericFilterConfig.NumericFilterSettings(Decimal.Zero, Decimal.Zero, Decimal.Zero, 0, 1);
    }

    public virtual NumericFilterConfig.NumericFilterSettings SettingsTo => (NumericFilterConfig.NumericFilterSettings) null;

    /// <summary>
    /// A plain mutable holder whose five fields SetNumericUpDownSettings copies onto a
    /// NumericUpDown.
    /// </summary>
    public class NumericFilterSettings
    {
      public decimal Minimum;
      public decimal Maximum;
      public decimal Increment;
      public int NumberDecimalDigits;
      public int MaxLength;

      public NumericFilterSettings(
        decimal nMin,
        decimal nMax,
        decimal nIncrement,
        int nNumberDecimalDigits,
        int nMaxLength)
      {
        this.Minimum = nMin;
        this.Maximum = nMax;
        this.Increment = nIncrement;
        this.NumberDecimalDigits = nNumberDecimalDigits;
        this.MaxLength = nMaxLength;
      }
    }
  }
}
