/*
 * Holds a numeric range made of a lower and an upper bound, each with its own enable flag, as
 * dependency properties written as XML attributes, and turns that range into a readable summary.
 * Each change to any of the four properties passes through the static OnPropertyChanged, which
 * raises it again through the instance PropertyChanged event so that an owner such as
 * NumericFilter can react. GetSummary reads the properties through the object's Dispatcher and
 * falls back to the base summary when neither bound is enabled.
 */
#nullable disable
using System;
using System.Windows;
using Lantedor.Threading;
using System.Xml.Serialization;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
  [XmlRoot]
  public class NumericCriteria : Criteria
  {
    /// <summary>
    /// From and To default to 0.0, IsFromChecked to true and IsToChecked to false, so a new
    /// criteria is a lower bound of 0 with no upper bound.
    /// </summary>
    public static readonly DependencyProperty FromProperty = DependencyProperty.Register(nameof (From), typeof (double), typeof (NumericCriteria), new PropertyMetadata((object) 0.0, new PropertyChangedCallback(NumericCriteria.OnPropertyChanged)));
    public static readonly DependencyProperty ToProperty = DependencyProperty.Register(nameof (To), typeof (double), typeof (NumericCriteria), new PropertyMetadata((object) 0.0, new PropertyChangedCallback(NumericCriteria.OnPropertyChanged)));
    public static readonly DependencyProperty IsFromCheckedProperty = DependencyProperty.Register(nameof (IsFromChecked), typeof (bool), typeof (NumericCriteria), new PropertyMetadata((object) true, new PropertyChangedCallback(NumericCriteria.OnPropertyChanged)));
    public static readonly DependencyProperty IsToCheckedProperty = DependencyProperty.Register(nameof (IsToChecked), typeof (bool), typeof (NumericCriteria), new PropertyMetadata((object) false, new PropertyChangedCallback(NumericCriteria.OnPropertyChanged)));

    [XmlAttribute]
    public double From
    {
      get => (double) this.GetValue(NumericCriteria.FromProperty);
      set => this.SetValue(NumericCriteria.FromProperty, value);
    }

    [XmlAttribute]
    public double To
    {
      get => (double) this.GetValue(NumericCriteria.ToProperty);
      set => this.SetValue(NumericCriteria.ToProperty, value);
    }

    [XmlAttribute]
    public bool IsFromChecked
    {
      get => (bool) this.GetValue(NumericCriteria.IsFromCheckedProperty);
      set => this.SetValue(NumericCriteria.IsFromCheckedProperty, value);
    }

    [XmlAttribute]
    public bool IsToChecked
    {
      get => (bool) this.GetValue(NumericCriteria.IsToCheckedProperty);
      set => this.SetValue(NumericCriteria.IsToCheckedProperty, value);
    }

    /// <summary>
    /// Raised once for every change to From, To, IsFromChecked or IsToChecked, passing the
    /// dependency-property change arguments on unchanged.
    /// </summary>
    public event PropertyChangedCallback PropertyChanged;

    public NumericCriteria()
    {
    }

    /// <summary>
    /// No handler can be attached yet, so these four assignments raise nothing through
    /// PropertyChanged.
    /// </summary>
    public NumericCriteria(double dValueFrom, double dValueTo, bool bFromChecked, bool bToChecked)
    {
      this.From = dValueFrom;
      this.To = dValueTo;
      this.IsFromChecked = bFromChecked;
      this.IsToChecked = bToChecked;
    }

    public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
    {
      string summaryString = null;
      // The properties are read inside Dispatcher.SafeInvoke, and summaryString is used only after
      // that call returns.
      this.Dispatcher.SafeInvoke((Action) (() =>
      {
        // With both bounds enabled, From 5 and To 10 fill the format's {0} and {1}. With only From
        // enabled, the result is the fetched text, a space and "5". With neither enabled,
        // summaryString stays null.
        if (this.IsFromChecked && this.IsToChecked)
          summaryString = string.Format(TLanguage.GetString(7329), this.From, this.To);
        else if (this.IsFromChecked)
          summaryString = TLanguage.GetString(771) + " " + this.From.ToString();
        else if (this.IsToChecked)
          summaryString = TLanguage.GetString(773) + " " + this.To.ToString();
      }));
      // A null or empty summary, which happens when neither bound is enabled, falls back to the
      // base criteria summary.
      return !string.IsNullOrEmpty(summaryString) ? new CriteriaSummary(summaryString) : base.GetSummary(proxy);
    }

    private static void OnPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The event is forwarded only when the sender is a NumericCriteria that has at least one
      // subscriber.
      if (!(sender is NumericCriteria numericCriteria) || numericCriteria.PropertyChanged == null)
        return;
      numericCriteria.PropertyChanged((DependencyObject) sender, e);
    }
  }
}
