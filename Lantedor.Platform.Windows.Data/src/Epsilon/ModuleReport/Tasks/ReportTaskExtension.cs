/*
 * Wraps a report descriptor as a task extension that starts report creation through the
 * workspace's IReportService. The constructor copies the descriptor's identity, and GetCanExecute
 * decides both CanExecute and IsValid. IsValid also requires IsVisible, and for offline-requiring
 * reports it requires the change-workspace privilege.
 */
using Lantedor.Epsilon.Common;
using Lantedor.Epsilon.Common.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Tasks;
using System;
using System.Collections.Generic;

namespace Lantedor.Epsilon.ModuleReport.Tasks
{
	/// <summary>
	/// Task extension for report tasks to execute
	/// to launch the report technology's create report dialog.
	/// </summary>
	public sealed class ReportTaskExtension : TaskExtension
	{
		#region Properties

		public override bool CanExecute
		{
			get { return GetCanExecute(false); }
		}

		public override bool IsValid
		{
			get { return GetCanExecute(true) && IsVisible; }
		}

		public override List<Guid> TaskTypes
		{
			// A new single-item list holding this report's own id is built on each read.
			get { return new List<Guid> { Id }; }
		}

		#endregion

		#region Constructor

		public ReportTaskExtension(ReportDescriptor descriptor)
		{
			Id = descriptor.Identifier;
			Category = descriptor.Category;
			Priority = descriptor.Order;
			Name = descriptor.Name;
			Description = descriptor.Description;
			Icon = descriptor.Thumbnail;
			Technology = descriptor.Technology;
		}

		#endregion

		#region Methods

		public override bool Execute(string name)
		{
			// Services are queried only after the workspace is initialized; before that the call
			// reports failure.
			if (!Workspace.IsInitialized)
			{
				return false;
			}

			IReportService service = Workspace.Services.Get<IReportService>();
			return service != null && service.CreateReport(Id);
		}

		#endregion

		#region Helper methods

		private bool GetCanExecute(bool requiresChangingWorkspace)
		{
			if (Workspace == null)
			{
				return false;
			}

			// This becomes true only for a DefaultReportConfiguration whose SupportsOffline is
			// false; any other configuration type leaves it false.
			bool requireOffline = false;

			var reportType = ReportsProvider.GetReportType(Id);
			if (reportType == null || !SupportedPlatformAttribute.IsSupported(reportType))
				return false;

			// Fail if exit conditions are true.
			IReportConfiguration configuration = ReportsProvider.GetReportConfiguration(Id);
			var defaultConfiguration = configuration as DefaultReportConfiguration;
			if (defaultConfiguration != null)
			{
				requireOffline = !defaultConfiguration.SupportsOffline;
			}
			// A disconnected workspace rejects reports that require offline, and lets the others
			// continue to the checks below.
			if (!Workspace.IsConnected && requireOffline)
			{
				return false;
			}

			if (Workspace.IsInitialized)
			{
				IReportService configurationService = Workspace.Services.Get<IReportService>();
				if (configurationService == null)
				{
					return false;
				}

				if (requireOffline)
				{
					return configurationService.HasPrivilege(Id) &&
						   configurationService.HasCustomSecurityClearance(Id) &&
						   (!requiresChangingWorkspace || Workspace.Privileges.HasPrivilege(Privilege.ChangeWorkspace));
				}

				return configurationService.HasPrivilege(Id) && FeatureAvailabilityManager.Instance.IsAvailable(Id);
			}

			// An uninitialized workspace passes once the report type and connection checks
			// succeed, without the service and privilege checks.
			return true;
		}

		#endregion
	}
}
