/*
 * Turns zone occupation report tables into display form and totals them. RenameColumn gives the
 * typed dataset columns plain names such as LotGuid and ReadCount, which MergeAssociatedColumns
 * and PostProcess then match by string. Merging adds a lot name looked up from each lot Guid and
 * an occupation column scaled to percent. PostProcess builds a one-row footer holding the sum of
 * read counts.
 */
using System;
using System.Data;
using static Lantedor.Sentinel.Common.DataSet.AutoVuDataSet;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
namespace Lantedor.Synergis.Reporting.AutoVu
{
	public class ZoneOccupationReportResult : AutoVuStatsReportResult
	{
		protected override void InitializeFooterTable()
		{
			// Typed as double so the footer can hold the Sum computed in PostProcess.
			DataColumn dataColumn = new DataColumn("FooterTotalVehicles", typeof(double));
			FooterData.Columns.Add(dataColumn);
		}

		protected override bool MergeAssociatedColumns(DataTable dataTable, DataColumn dataColumn)
		{
			bool result = base.MergeAssociatedColumns(dataTable, dataColumn);
			// The |= keeps the result true if either the base merge or the percentage merge
			// handled the column.
			result |= MergeLprZoneOccupationPercentage(dataTable, dataColumn);
			if (dataColumn.ColumnName == "LotGuid")
			{
				DataColumn dataColumn2 = InsertColumn(dataTable, "LotName", typeof(string));
				foreach (DataRow row in dataTable.Rows)
				{
					object obj = row[dataColumn.Ordinal];
					// Rows whose lot id is not a Guid keep an empty LotName, as do rows whose Guid
					// resolves to no rule entity.
					if (!(obj is Guid))
					{
						continue;
					}
					Guid guid = (Guid)obj;
					IBOLprRule iBOLprRule = base.Proxy.EntityManager.GetEntity<IBOLprRule>(guid);
					if (iBOLprRule != null)
					{
						row[dataColumn2.Ordinal] = iBOLprRule.Name;
					}
				}
			}
			return result;
		}

		private static bool MergeLprZoneOccupationPercentage(DataTable dt, DataColumn dcColumn)
		{
			bool result = false;
			if (dt is ReportZoneOccupationDataTable reportZoneOccupationDataTable && dcColumn == reportZoneOccupationDataTable.OccupationPercentColumn)
			{
				DataColumn dcColumn2 = ReportHelper.InsertColumn(dt, "OccupationPercent", typeof(double));
				foreach (ReportZoneOccupationRow item in reportZoneOccupationDataTable.Rows)
				{
					if (!item.IsOccupationPercentNull())
					{
						// Stored values are fractions, so 0.25 becomes 25; null percentages leave
						// the new cell empty.
						item[dcColumn2.Ordinal] = item.OccupationPercent * 100.0;
					}
				}
				result = true;
			}
			return result;
		}

		public override void PostProcess()
		{
			// Clearing first keeps the footer at one row however often PostProcess runs.
			FooterData.Rows.Clear();
			DataRow dataRow = FooterData.NewRow();
			DataTable data = base.Data;
			// With no data rows the footer row is still added, with an empty total.
			if (data != null && data.Rows.Count > 0)
			{
				// Sums the column renamed to ReadCount, so reads of 3 and 5 give a total of 8.
				object value = data.Compute($"Sum({"ReadCount"})", null);
				dataRow["FooterTotalVehicles"] = value;
			}
			FooterData.Rows.Add(dataRow);
			FooterDataView.Refresh();
		}

		protected override void RenameColumn(DataTable dataTable, DataColumn dataColumn)
		{
			if (dataTable == null)
			{
				throw new ArgumentNullException("dataTable");
			}
			// Tables of any other type keep their column names.
			if (dataTable is ReportZoneOccupationDataTable reportZoneOccupationDataTable)
			{
				if (dataColumn == reportZoneOccupationDataTable.ZoneIdColumn)
				{
					dataColumn.ColumnName = "ZoneGuid";
				}
				else if (dataColumn == reportZoneOccupationDataTable.LotIdColumn)
				{
					dataColumn.ColumnName = "LotGuid";
				}
				else if (dataColumn == reportZoneOccupationDataTable.ReadsCountColumn)
				{
					dataColumn.ColumnName = "ReadCount";
				}
				else if (dataColumn == reportZoneOccupationDataTable.FromDateColumn)
				{
					dataColumn.ColumnName = "FromDate";
				}
				else if (dataColumn == reportZoneOccupationDataTable.ToDateColumn)
				{
					dataColumn.ColumnName = "ToDate";
				}
				else if (dataColumn == reportZoneOccupationDataTable.CapacityColumn)
				{
					dataColumn.ColumnName = "Capacity";
				}
				else if (dataColumn == reportZoneOccupationDataTable.OccupationPercentColumn)
				{
					dataColumn.ColumnName = "OccupationPercent";
				}
				else
				{
					// Columns not matched here fall back to the base class naming.
					base.RenameColumn(dataTable, dataColumn);
				}
			}
		}
	}
}
