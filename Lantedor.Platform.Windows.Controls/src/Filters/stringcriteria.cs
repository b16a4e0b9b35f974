/*
 * A text-matching criteria serialized as a single XML attribute, Value. SearchMode is fixed at
 * Contains and, being get-only, is not written by XmlSerializer. InitializeFromFields adopts the
 * incoming value only when it is a string. GetSummary puts the value in quotes after a fetched
 * prefix. An empty string still produces a summary, because only null falls back to the base
 * summary.
 */
#nullable disable
using System.Xml.Serialization;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
  [XmlRoot]
  public class StringCriteria : Criteria
  {
    public StringSearchMode SearchMode => StringSearchMode.Contains;

    [XmlAttribute]
    public string Value { get; set; }

    public StringCriteria()
    {
    }

    public StringCriteria(string value) => this.Value = value;

    public override void InitializeFromFields(
      IDatastoreProxy proxy,
      string fieldName,
      object value,
      FieldsCollection fields)
    {
      base.InitializeFromFields(proxy, fieldName, value, fields);
      if (!(value is string))
        return;
      this.Value = (string) value;
    }

    public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
    {
      // For example, Value abc yields the prefix, a space and "abc" in double quotes.
      return this.Value != null ? new CriteriaSummary(string.Format("{0} \"{1}\"", TLanguage.GetString(7276), this.Value)) : base.GetSummary(proxy);
    }
  }
}
