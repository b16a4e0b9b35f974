using Lantedor.Sentinel;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.Synergis.Windows.Data.Criterias;
using System;
using System.Text;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
	/// <summary>
	/// License plate filter criteria
	/// </summary>
	[XmlRoot]
	public class PlateCriteria : Criteria
	{
		/// <summary>
		/// A leading or trailing '*' marks a partial match and is kept around each approximate
		/// variant.
		/// </summary>
		protected const char PartialCharacter = '*';

		[XmlAttribute]
		public int ApproximateStringMatchingCount { get; set; }

		[XmlAttribute]
		public bool IsPartial { get; set; }

		[XmlAttribute]
		public string Plate { get; set; }

		/// <summary>
		///     Constructor
		/// </summary>
		public PlateCriteria()
		{
		}

		/// <summary>
		///     Builds a one plate criteria list
		/// </summary>
		/// <param name="plate">Plate string to match</param>
		/// <param name="isPartial">Should we search the exact plates or words contained in the plates list</param>
		public PlateCriteria(string plate, bool isPartial)
		{
			Plate = plate;
			IsPartial = isPartial;
		}

		/// <summary>
		/// Convert the plate to a approximate string mataching searchable plate string
		/// </summary>
		/// <returns>The approximate string mataching substituted plate</returns>
		public string GetApproximateStringPlate()
		{
			if (ApproximateStringMatchingCount == 0)
			{
				return Plate;
			}
			string text = string.Empty;
			// Each plate in a list is expanded on its own; every variant of every plate ends up in
			// one flat list separated by ';'.
			foreach (string item in PlateValidator.SplitPlateListOnValidSeparators(Plate))
			{
				bool startsWithPartial = item.StartsWith(PartialCharacter.ToString());
				bool endsWithPartial = item.EndsWith(PartialCharacter.ToString());
				// The stars are removed before building variants and added back afterwards, so
				// substitutions only touch real plate characters. For example, "*AB1" keeps its
				// leading '*' on each variant.
				string substituted = StringBuilderExtensions.StringJoin(item.Trim().Trim(PartialCharacter).BuildSubstitutedValues(ApproximateStringMatchingCount, startsWithPartial ? PartialCharacter.ToString() : string.Empty, endsWithPartial ? PartialCharacter.ToString() : string.Empty), ";");
				// Avoids a leading ';' on the first plate.
				text = string.IsNullOrEmpty(text) ? substituted : text + ";" + substituted;
			}
			return text;
		}

		/// <summary>
		///     Retrieve the criteria's summary.
		/// </summary>
		/// <param name="proxy">Proxy. Needed to resolve entity GUIDs.</param>
		/// <returns>Returns a descriptive loc'd string.</returns>
		public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
		{
			string text = string.Empty;
			if (IsPartial)
			{
				// The partial label comes first, and the summary shows the expanded approximate
				// list, not the plate as typed.
				text = TLanguage.GetString(7276) + " ";
			}
			text += GetApproximateStringPlate();
			return new CriteriaSummary(text);
		}

		/// <summary>
		/// Initializes the value of this criteria
		/// </summary>
		/// <param name="proxy">The datastore proxy to resolve unkown entities</param>
		/// <param name="fieldName">Name of the field</param>
		/// <param name="value">Value of the field</param>
		/// <param name="fields">The collection of fields we are initializing from</param>
		public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
		{
			base.InitializeFromFields(proxy, fieldName, value, fields);
			// Values that are not strings leave Plate unchanged.
			if (value is string)
			{
				Plate = (string)value;
			}
		}
	}
}
