using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.LicensePlateManagement.Interfaces.Images;
using static Lantedor.Synergis.Common.Config.Define;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
	/// <summary>
	/// Image fieldset for older versions of the LPR plugin where the resulting PlateImageSet had to be figured out
	/// from a PlateRead object contained in the "HitRead" field
	/// </summary>
#pragma warning disable 618
	public class LegacyHitsImageFieldSet : HitsImageFieldSet
	{
		/// <summary>
		/// Federated systems whose streaming version maps to 5.6 or later use the standard
		/// PlateImageSet lookup.
		/// </summary>
		private static readonly Version SupportsNewImageQueries = new Version(5, 6);
		private readonly IDatastoreProxy m_proxy;

		/// <summary>
		/// Initializes a new instance of the <see cref="LegacyHitsImageFieldSet"/> class.
		/// </summary>
		/// <param name="plateReadColumn">The name of the column which should contain a valid <see cref="PlateReadInfo"/> object.
		/// This column is needed in order to lock overlay from being modified during the fetch process</param>
		/// <param name="lprImageColumn">Name of the lpr image column.</param>
		/// <param name="contextImageColumn">Name of the context image column (that contains a thumbnail).</param>
		/// <param name="tireOrOverviewColumn">Name of the tire or overview column (that contains a thumbnail).</param>
		/// <param name="hitReadColumn">Name of the column containing a valid <see cref="IHitRead"/> object</param>
		/// <param name="proxy">The datastore proxy.</param>
		public LegacyHitsImageFieldSet(string plateReadColumn, string lprImageColumn, string contextImageColumn, string tireOrOverviewColumn, string hitReadColumn, IDatastoreProxy proxy)
			: base(plateReadColumn, lprImageColumn, contextImageColumn, tireOrOverviewColumn, hitReadColumn)
		{
			Lantedor.Guard.ArgumentNotNull(proxy, "proxy");
			m_proxy = proxy;
		}

		/// <summary>
		/// Gets the plate read information.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <returns>
		/// A valid <see cref="PlateReadInfo"/> or <b>null</b> if the given
		/// row does not contain necessary information.
		/// </returns>
		[AllowNull]
		public override PlateReadInfo GetPlateReadInfo([AllowNull] DataRow row)
		{
			// Without a plate read in the row there is nothing to look up, so the result is null.
			var plateRead = GetPlateRead(row);
			if (plateRead == null)
			{
				return null;
			}


			var deviceId = plateRead.DeviceId;
			var encoderEntity = m_proxy.EntityManager.GetEntity<IBOEntity>(deviceId);
			// Unknown, local or unversioned encoders always take the standard path. Only a
			// federated entity with a known original version can need the legacy key.
			if (encoderEntity == null || !encoderEntity.IsFederated || encoderEntity.OriginalVersion == null)
			{
				return base.GetPlateReadInfo(row);
			}


			// Since version 5.6, we use PlateImageSet.Id everywhere
			var reportingManagerVersion = Product.GetVersionOfStreamingVersion(encoderEntity.OriginalVersion.Value);
			if (reportingManagerVersion >= SupportsNewImageQueries)
			{
				return base.GetPlateReadInfo(row);
			}


			// For older reporting managers, since we have a full plate read the only thing matter is the timestamp which was contained
			// in the "HitRead" field. Since sometime we have the same Guid and Hit having different transaction number when HitsRepeat
			// is enabled. Therefore we want to Guid + the "Timestamp" from the HitRead
			var hitRead = row[HitReadColumn] as HitRead;
			// The key is the read id plus the hit timestamp, because one id can repeat with
			// different transaction numbers. A row without a HitRead yields null.
			return hitRead == null ? null : new LegacyHitsPlateReadInfo(plateRead.Id, hitRead.Timestamp, plateRead);
		}
	}
#pragma warning restore 618
}
