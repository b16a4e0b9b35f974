/*
 * A WPF filter control that edits a NumericCriteria and mirrors it into the FilterBase Value.
 * Assigning NumericSearch subscribes the control to that criteria's PropertyChanged and calls
 * RefreshValue. After that, every edit to From, To or either check flag calls RefreshValue again,
 * which stores the criteria in Value and revalidates it. SetParameters sets up the two
 * NumericUpDown controls from a NumericFilterConfig subclass. InitializeValue goes the other way
 * and adopts a NumericCriteria that was already placed in Value.
 */
#nullable disable
using System;
using System.Reflection;
using System.Windows;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  public partial class NumericFilter : FilterBase
  {
    public static readonly DependencyProperty NumericSearchProperty = DependencyProperty.Register("NumericSearch", typeof (NumericCriteria), typeof (NumericFilter), new PropertyMetadata((object) null, new PropertyChangedCallback(NumericFilter.OnPropertyNumericSearchChanged)));

    public NumericCriteria NumericSearch
    {
      get => (NumericCriteria) this.GetValue(NumericFilter.NumericSearchProperty);
      set => this.SetValue(NumericFilter.NumericSearchProperty, value);
    }

    public NumericFilter()
    {
      this.InitializeComponent();
      // This assignment triggers OnNumericSearchChanged, so the fresh criteria is subscribed and
      // validated at once.
      this.NumericSearch = new NumericCriteria();
    }

    private static void OnPropertyNumericSearchChanged(
      object sender,
      DependencyPropertyChangedEventArgs e)
    {
      if (!(sender is NumericFilter numericFilter))
        return;
      numericFilter.OnNumericSearchChanged();
    }

    /// <summary>
    /// RefreshValue runs even when NumericSearch is null. In that case Value becomes null and
    /// ValidateState reports the control as valid.
    /// </summary>
    protected void OnNumericSearchChanged()
    {
      this.RefreshValue();
      if (this.NumericSearch == null)
        return;
      this.NumericSearch.PropertyChanged += new PropertyChangedCallback(this.OnNumericSearch_PropertyChanged);
    }

    private void OnNumericSearch_PropertyChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      this.RefreshValue();
    }

    /// <summary>
    /// Assigning a new instance, rather than editing the current one, runs the
    /// subscribe-and-refresh path again and restores a lower-bound-only range at 0.
    /// </summary>
    public override void Reset() => this.NumericSearch = new NumericCriteria();

    public override void SetParameters(params object[] objParams)
    {
      // Nothing happens unless the first parameter is a Type that strictly derives from
      // NumericFilterConfig. Passing typeof(NumericFilterConfig) itself fails IsSubclassOf, and
      // the type must have a parameterless constructor so that Activator can build it.
      if (objParams == null || objParams.Length == 0 || !(objParams[0] is System.Type type) || !type.IsSubclassOf(typeof (NumericFilterConfig)) || !(Activator.CreateInstance(type) is NumericFilterConfig instance))
        return;
      this.SetNumericUpDownSettings(this.m_numericUpDownFrom, instance.SettingsFrom);
      // When SettingsTo is null, which is the base default, only the From control is configured,
      // and the To control and both check boxes keep their current visibility.
      if (instance.SettingsTo == null)
        return;
      this.SetNumericUpDownSettings(this.m_numericUpDownTo, instance.SettingsTo);
      this.m_numericUpDownTo.Visibility = this.m_chFrom.Visibility = this.m_chTo.Visibility = Visibility.Visible;
    }

    protected override void InitializeValue()
    {
      // A Value that is null or a different kind of criteria is ignored, and the current
      // NumericSearch is kept.
      if (!(this.Value is NumericCriteria))
        return;
      this.NumericSearch = this.Value as NumericCriteria;
    }

    protected override void RefreshValue()
    {
      base.RefreshValue();
      this.Value = this.NumericSearch;
      this.ValidateState();
    }

    protected override void ValidateState()
    {
      bool isValid = true;
      this.Warnings.Clear();
      // The checks apply only while the filter is applied. An unapplied filter, or one with no
      // criteria, is always valid.
      if (this.IsApplied && this.NumericSearch != null)
      {
        // A range with neither bound enabled is invalid.
        if (!this.NumericSearch.IsFromChecked && !this.NumericSearch.IsToChecked)
          isValid = false;
        // With both bounds enabled, the range is valid only when To is at least From. For example,
        // From 10 and To 5 gives one warning, while equal bounds pass.
        if (this.NumericSearch.IsFromChecked && this.NumericSearch.IsToChecked)
          isValid = this.NumericSearch.To >= this.NumericSearch.From;
        if (!isValid)
          this.Warnings.Add(new Warning(this.Title, TLanguage.GetString(3623)));
      }
      this.IsStateValid = isValid;
    }

    /// <summary>
    /// Copies each limit straight onto the control. The settings object must not be null.
    /// </summary>
    private void SetNumericUpDownSettings(
      NumericUpDown numUpDown,
      NumericFilterConfig.NumericFilterSettings settings)
    {
      numUpDown.Minimum = settings.Minimum;
      numUpDown.Maximum = settings.Maximum;
      numUpDown.Increment = settings.Increment;
      numUpDown.NumberDecimalDigits = settings.NumberDecimalDigits;
      numUpDown.MaxLength = settings.MaxLength;
    }
  }
}
