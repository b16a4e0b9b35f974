/*
 * A WPF user control that lets an entity be chosen from a list. Setting the Workspace dependency
 * property is the only trigger for setup: its change callback hands the workspace to the entity
 * list and rebuilds the list's allowed entity types. Entity is a Guid dependency property that
 * defaults to Guid.Empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.DataSet.Helper;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls.Macro
{
	/// <summary>
	/// Interaction logic for ExecutionParameterEntity.xaml
	/// </summary>
	public partial class ExecutionParameterEntity : UserControl
	{
		public IWorkspace Workspace
		{
			get
			{
				return (IWorkspace)GetValue(WorkspaceProperty);
			}

			set
			{
				SetValue(WorkspaceProperty, value);
			}
		}

		public Guid Entity
		{
			get
			{
				return (Guid)GetValue(EntityProperty);
			}

			set
			{
				SetValue(EntityProperty, value);
			}
		}

		public ExecutionParameterEntity()
		{
			InitializeComponent();
		}

		/// <summary>
		/// This static callback is registered on WorkspaceProperty. It forwards to the instance
		/// method only when the sender is an ExecutionParameterEntity.
		/// </summary>
		protected static void OnWorkspacePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as ExecutionParameterEntity)?.OnWorkspaceChanged();
		}

		/// <summary>
		/// This runs on every Workspace change. Workspace is dereferenced directly, so setting it
		/// to null throws a NullReferenceException here.
		/// </summary>
		private void OnWorkspaceChanged()
		{
			IDatastoreProxy proxy = Workspace.Proxy;

			m_entitiesList.Initialize(Workspace);
			// The list is cleared before it is refilled, so a second workspace does not append
			// duplicates of the first one's types.
			m_entitiesList.EntityTypes.Clear();

			// Which types are returned depends on the proxy's administrator flag and its security
			// manager.
			foreach (EntityType entityType in EntityQueryHelper.GetVisibleEntityTypes(proxy.IsAdministrator, proxy.SecurityManager))
			{
				m_entitiesList.EntityTypes.Add(entityType);
			}

			// These three types are appended after the filtered ones on every change, whatever the
			// security filter returned.
			m_entitiesList.EntityTypes.Add(EntityType.AccessRule);
			m_entitiesList.EntityTypes.Add(EntityType.MacroExecutionHistoryItem);
			m_entitiesList.EntityTypes.Add(EntityType.ReportExecutionHistoryItem);
		}

		public static readonly DependencyProperty EntityProperty = DependencyProperty.Register(nameof(Entity), typeof(Guid), typeof(ExecutionParameterEntity), new PropertyMetadata(Guid.Empty));
		public static readonly DependencyProperty WorkspaceProperty = DependencyProperty.Register(nameof(Workspace), typeof(IWorkspace), typeof(ExecutionParameterEntity), new PropertyMetadata(null, OnWorkspacePropertyChanged));
	}
}
