using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.ImageGroups
{
	/// <summary>
	/// Image set manager for older versions of the LPR plugin where the resulting PlateImageSet had to be figured out
	/// from a PlateRead object contained in the "HitRead" field
	/// </summary>
	public class LegacyHitsImageSetManager : HitsImageSetManager
	{
		/// <summary>
		/// The proxy is handed to every field set this manager creates.
		/// </summary>
		private readonly IDatastoreProxy m_proxy;

		/// <summary>
		/// Initializes a new instance of the <see cref="LegacyHitsImageSetManager"/> class.
		/// </summary>
		/// <param name="reportFields">Fields which are available in the report</param>
		/// <param name="hitReadColumn">Name of the column containing valid <see cref="IHitRead"/> information</param>
		/// <param name="proxy">The datastore proxy</param>
		public LegacyHitsImageSetManager(IFieldCollection reportFields, string hitReadColumn, IDatastoreProxy proxy)
			: base(reportFields, hitReadColumn)
		{
			// A null proxy fails here at construction rather than later, when a field set is first
			// created.
			Lantedor.Guard.ArgumentNotNull(proxy, "proxy");
			m_proxy = proxy;
		}

		/// <summary>
		/// Creates the image set class to use depending on the type of $PlateRead$ group being loaded.
		/// </summary>
		/// <param name="plateReadField">The column name corresponding to the plate read field.</param>
		/// <param name="lprImageField">The column name corresponding to the LPR image field.</param>
		/// <param name="contextImageField">The column name corresponding to the context image field.</param>
		/// <param name="tireOrOverviewImageField">The column name corresponding to the tire or overview image field.</param>
		protected override ILprImageFieldSet CreateImageSet(string plateReadField, string lprImageField, string contextImageField, string tireOrOverviewImageField)
		{
			// Every plate read group gets the legacy field set. That field set falls back to the
			// base lookup when the remote system is new enough.
			return new LegacyHitsImageFieldSet(plateReadField, lprImageField, contextImageField, tireOrOverviewImageField, HitReadColumn, m_proxy);
		}
	}
}
