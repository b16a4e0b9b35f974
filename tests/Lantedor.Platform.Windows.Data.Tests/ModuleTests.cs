/*
 * Loads a sample module into a host workspace the way start-up does and checks what it registers
 * with the action, contextual action and widget services. The nested types are the extensions this
 * assembly declares: an action handler that records its workspace, a contextual action, and
 * widgets that differ only in the attributes that decide whether a type gets loaded. Each test
 * builds a fresh host through Host and reads the widget service it returns.
 */
using System;
using System.Linq;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.Application;
using Lantedor.Synergis.Windows.Data.Modules;
using Lantedor.Workspace;
using Lantedor.Workspace.Extensibility;
using Lantedor.Workspace.Services;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class ModuleTests
    {
        // The sample plug-in: the module and the extensions its assembly (this one) declares.
        public sealed class SampleModule : Lantedor.Synergis.Windows.Data.ModuleBase { }

        public sealed class SampleActionHandler : IActionHandler
        {
            /// <summary>
            /// Set by Initialize, so a test can check which workspace the handler was given.
            /// </summary>
            public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace;
            public ActionType ActionType => ActionType.None;
            public bool CanExecute(RoutableAction action) => true;
            public void Execute(RoutableAction action) { }
            public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace) => Workspace = workspace;
        }

        public sealed class SampleContextualAction : IContextualAction
        {
            /// <summary>
            /// Initialize is the only member that does not throw; the test only counts the
            /// registered instances.
            /// </summary>
            public void Initialize(Lantedor.Workspace.IWorkspace workspace) { }
            public System.Windows.Controls.ContextMenu SplitMenu => throw new NotImplementedException();
            public bool CanExecute(IContextualActionContext context) => throw new NotImplementedException();
            public void Execute(IContextualActionContext context) => throw new NotImplementedException();
            public string Name => throw new NotImplementedException();
            public System.Windows.Media.ImageSource Icon => throw new NotImplementedException();
            public int Priority => throw new NotImplementedException();
            public object Clone() => throw new NotImplementedException();
        }

        /// <summary>
        /// The abstract base lets each attribute variant below be a one-line sealed class; every
        /// member throws, and the tests look only at which widget types the service lists.
        /// </summary>
        public abstract class WidgetDouble : IWidget
        {
            public bool IsResizableVertically => throw new NotImplementedException();
            public bool IsResizableHorizontally => throw new NotImplementedException();
            public System.Windows.Size WidgetSize { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public System.Windows.Size MinWidgetSize => throw new NotImplementedException();
            public System.Windows.Size MaxWidgetSize => throw new NotImplementedException();
            public System.Windows.Point Position { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public Guid Id => throw new NotImplementedException();
            public bool IsPublic => throw new NotImplementedException();
            public string WidgetName => throw new NotImplementedException();
            public bool IsSelected { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public bool IsLoaded { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public bool IsRefreshable => throw new NotImplementedException();
            public bool IsPrivilegeGranted => throw new NotImplementedException();
            public string SpecificConfiguration { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public System.Windows.UIElement OptionsView => throw new NotImplementedException();
            public int ZOrder { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public Guid WidgetTypeId => throw new NotImplementedException();
            public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Lantedor.Platform.Interfaces.Dashboard.IDashboardContext dashboardContext) => throw new NotImplementedException();
        }

        public sealed class SampleWidget : WidgetDouble { }

        /// <summary>
        /// The host below is a Config Tool workspace, so this widget matches and SecurityDeskWidget
        /// does not.
        /// </summary>
        [SupportedApplicationType(ApplicationType.ConfigTool)]
        public sealed class ConfigToolWidget : WidgetDouble { }

        [SupportedApplicationType(ApplicationType.SecurityDesk)]
        public sealed class SecurityDeskWidget : WidgetDouble { }

        /// <summary>
        /// No machine running the tests is expected to bear this name, so the widget is left out.
        /// </summary>
        [AllowedMachines("NO-SUCH-MACHINE")]
        public sealed class OtherMachineWidget : WidgetDouble { }

        [FrontendMachines]
        public sealed class FrontendMachinesWidget : WidgetDouble { }

        /// <summary>
        /// Both this widget and AdminWidget are left out in this host, which is built without a
        /// datastore proxy, while AllowOfflineExecution lets OfflineAdminWidget in all the same.
        /// </summary>
        [PrivilegeSecurity(Privilege.AllowAlarmManagement)]
        public sealed class PrivilegedWidget : WidgetDouble { }

        [AccessReservedToAdmin]
        public sealed class AdminWidget : WidgetDouble { }

        [AccessReservedToAdmin, AllowOfflineExecution]
        public sealed class OfflineAdminWidget : WidgetDouble { }

        /// <summary>
        /// Builds the host the way start-up does: the services are registered first, then the
        /// module is added, initialized with the workspace and loaded, and then the workspace is
        /// initialized. The widget service is returned alongside the workspace, so tests read its
        /// list without looking it up.
        /// </summary>
        private static (HostWorkspace, WidgetService) Host()
        {
            // What the host does: a workspace with its services, the module added, initialized and loaded.
            // Config Tool: other application types make Initialize read FeatureAvailabilityManager, whose type initializer needs WPF.
            var workspace = new HostWorkspace(ApplicationType.ConfigTool);
            var widgets = new WidgetService();
            workspace.Services.Register(widgets);
            workspace.Services.Register(new ActionService());
            workspace.Services.Register(new ContextualActionsService());
            var module = new SampleModule();
            workspace.Modules.Add(module);
            module.Initialize(workspace);
            workspace.Modules.Load();
            workspace.Initialize();
            return (workspace, widgets);
        }

        [Fact]
        public void LoadedModuleRegistersWhatItDeclaresWithTheWorkspaceServices()
        {
            var (workspace, widgets) = Host();

            // Single fails if the handler was registered twice or not at all, and Same shows that
            // Initialize received this workspace.
            var handler = workspace.Services.Get<ActionService>().ActionHandlers.OfType<SampleActionHandler>().Single();
            Assert.Same(workspace, handler.Workspace);
            Assert.Single(workspace.Services.Get<ContextualActionsService>().Actions.OfType<SampleContextualAction>());
            Assert.Contains(typeof(SampleWidget), widgets.Widgets);
        }

        [Fact]
        public void TypesOfAnotherApplicationOrMachineOrNeedingALogonAreKeptOut()
        {
            var (_, widgets) = Host();

            Assert.Contains(typeof(ConfigToolWidget), widgets.Widgets);
            Assert.DoesNotContain(typeof(SecurityDeskWidget), widgets.Widgets);
            Assert.DoesNotContain(typeof(OtherMachineWidget), widgets.Widgets);
            Assert.DoesNotContain(typeof(PrivilegedWidget), widgets.Widgets);
            Assert.DoesNotContain(typeof(AdminWidget), widgets.Widgets);
            // This widget is kept although AdminWidget, with the same access attribute, is not;
            // AllowOfflineExecution is the only difference.
            Assert.Contains(typeof(OfflineAdminWidget), widgets.Widgets);
        }

        [Fact]
        public void TypeKeptOffTheFrontendMachinesLoadsOnAnotherMachine()
        {
            var (_, widgets) = Host();

            // FrontendMachines alone does not keep the widget out where the tests run, unlike
            // AllowedMachines naming another machine.
            Assert.Contains(typeof(FrontendMachinesWidget), widgets.Widgets);
        }
    }
}
