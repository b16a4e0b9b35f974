using TelroTo.Common;

namespace TelroTo.Business.Model.MasterMessages
{
	/// <summary>
	/// Nullable options leave the current setting unchanged when not given.
	/// </summary>
	public class InstallSecurityCenterUpdate : InstallUpdate
	{
		public ServiceUser ServiceUser { get; set; }

		/// <summary>
		/// New property allowing user to modify Collection Policy in the UI. 
		/// </summary>
		public CollectionPolicy? CollectionPolicy { get; set; }

		/// <summary>
		/// New property that toggles whether a user wants Gus Integration enabled or not.
		/// </summary>
		public bool? EnableGusIntegration { get; set; }

		/// <summary>
		/// New property allowing users to upgrade their SQLSERVER Express instance.
		/// </summary>
		public bool AllowSqlServerExpressUpgrade { get; set; }
	}
}
