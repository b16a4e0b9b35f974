/*
 * Lets the user pick entities and recipients in two entity selectors, then on Share builds a
 * SecurityDeskAction that displays those entities to those recipients and launches it through the
 * workspace's IActionService. Initialize has to run first: it sets Workspace, wires both selectors
 * to it, shapes the recipient selector and optionally preselects entities and recipients. Every
 * selection change copies the selector's current list into Entities or Recipients and then calls
 * Validate. Recipient changes also recompute HasMobileRecipients. Validate sets IsValid only when
 * both lists are non-empty and the action service accepts the action that CreateDisplayAction
 * builds from Message and PlaybackTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Platform.Common;
using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Interfaces;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    public partial class ShareDlg : WorkspaceWindow
    {
        /// <summary>
        /// Cache behind ActionService; stays null until the getter first finds a workspace that
        /// provides the service.
        /// </summary>
        private IActionService m_actionService;

        public IActionService ActionService
        {
            get
            {
                // Resolved lazily because Workspace is only set by Initialize; while no service is
                // found the getter returns null and tries again on the next call.
                if (m_actionService is null)
                {
                    m_actionService = Workspace?.Services.Get<IActionService>();
                }

                return m_actionService;
            }
        }

        /// <summary>
        /// Set only by Initialize when recipients are passed as application ids;
        /// CheckForMobileRecipients then reports mobile recipients without inspecting them.
        /// </summary>
        public bool IsApplicationMode
        {
            get => (bool)GetValue(IsApplicationModeProperty);
            private set => this.SetValue(IsApplicationModeProperty, value);
        }

        public IEntityTypeCollectionData EntityTypes { get; private set; }
        public List<Guid> Entities { get; private set; }

        /// <summary>
        /// Written only by CheckForMobileRecipients, and always false when the feature check fails.
        /// </summary>
        public bool HasMobileRecipients
        {
            get => (bool)GetValue(HasMobileRecipientsProperty);
            set => SetValue(HasMobileRecipientsProperty, value);
        }

        /// <summary>
        /// Written only by Validate.
        /// </summary>
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        /// <summary>
        /// Copied onto the action by CreateDisplayAction at build time.
        /// </summary>
        public DateTime? PlaybackTime { get; set; }
        public List<Guid> Recipients { get; private set; }

        public static readonly DependencyProperty IsApplicationModeProperty = DependencyProperty.Register(
            nameof(IsApplicationMode), typeof(bool), typeof(ShareDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty HasMobileRecipientsProperty = DependencyProperty.Register(
            nameof(HasMobileRecipients), typeof(bool), typeof(ShareDlg));

        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            nameof(IsValid), typeof(bool), typeof(ShareDlg));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            nameof(Message), typeof(string), typeof(ShareDlg));

        public ShareDlg()
        {
            this.InitializeComponent();
            Entities = new List<Guid>();
            Recipients = new List<Guid>();
            // The entity selector only offers the types SecurityDeskAction supports, so every
            // chosen entity can be placed in the action.
            EntityTypes = new EntityTypeCollectionData(SecurityDeskAction.SupportedEntityTypes);
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so the caller sees a cancel rather than a share.
            DialogResult = false;
            e.Handled = true;
            Close();
        }

        private void OnButtonShareClick(object sender, RoutedEventArgs e)
        {
            // Message is read at click time, so the text the user typed is what the recipients
            // receive.
            SecurityDeskAction action = CreateDisplayAction(Message);
            ActionService.LaunchAction(action);

            DialogResult = true;
            e.Handled = true;
            Close();
        }

        private void OnSelectedEntitiesChanged(object sender, EventArgs e)
        {
            // Entities is replaced wholesale so it always mirrors the selector's current
            // selection.
            Entities.Clear();
            Entities.AddRange(m_selEntities.SelectedEntities);
            Validate();
        }

        private void OnSelectedRecipientsChanged(object sender, EventArgs e)
        {
            Recipients.Clear();
            Recipients.AddRange(m_selRecipients.SelectedEntities);
            CheckForMobileRecipients();
            Validate();
        }

        public override void Initialize(IWorkspace workspace)
        {
            // Base entry point: no preselected entities or recipients and normal recipient mode.
            this.Initialize(workspace, entities: null, recipients: null, useApplicationMode: false);
        }

        public void Initialize(IWorkspace workspace, IEnumerable<Guid> entities, IEnumerable<Guid> recipients, bool useApplicationMode)
        {
            // base.Initialize sets Workspace, which the selectors and the lazy ActionService then
            // use, so it has to come first; each selector gets its types and view before Refresh,
            // and preselected ids are added after it.
            base.Initialize(workspace);
            this.m_selEntities.Initialize(Workspace);
            this.m_selEntities.EntityTypes = this.EntityTypes;
            this.m_selEntities.ViewType = typeof(EntityBrowserVirtualView);
            this.m_selEntities.Refresh();
            if (entities != null)
            {
                this.m_selEntities.SelectedEntities.AddRange(entities);
                // Replaces Entities with a copy of the passed ids rather than appending to it.
                this.Entities = entities.ToList();
            }

            this.m_selRecipients.Initialize(Workspace);
            // The recipient browser shows user groups alongside users and applications, but the
            // SelectableEntityTypes set below lets only users and applications be picked.
            this.m_selRecipients.EntityTypes = new EntityTypeCollectionData
            {
                [EntityType.UserGroup] = Array.Empty<byte>(),
                [EntityType.User] = Array.Empty<byte>(),
                [EntityType.Application] = Array.Empty<byte>()
            };
            this.m_selRecipients.SelectableEntityTypes = new EntityTypeCollection
            {
                [EntityType.User] = Array.Empty<byte>(),
                [EntityType.Application] = Array.Empty<byte>()
            };

            this.m_selRecipients.ViewType = typeof(EntityBrowserLoggedOnUsersView);
            List<ApplicationType> entityTypeForApplication = new List<ApplicationType>
            {
                ApplicationType.ConfigTool,
                ApplicationType.PlanManager,
                ApplicationType.MobileSecurityDesk,
                ApplicationType.Web
            };
            ((EntityBrowserLoggedOnUsersView)this.m_selRecipients.Provider).ApplicationTypes = entityTypeForApplication; // applications in logged User column
            // Looks up the one search provider with this fixed unique id; if the workspace, the
            // component list or a match is missing, provider is null and the selector keeps its
            // own search.
            var provider = workspace?.Components.Get<IComponentEntitySearchProvider>(Components.SearchProvider)?.FirstOrDefault(p => p.UniqueId == new Guid("{DC2E3B4C-7D51-4D3E-ABAC-0A14F5E96349}"));

            if (provider is SearchProviderBase searchProvider)
            {
                // Limits searching to applications and users and ties it to the recipient
                // selector's provider.
                searchProvider.InitializeProvider(new List<EntityType> { EntityType.Application, EntityType.User }, this.m_selRecipients.Provider);
                this.m_selRecipients.SearchProvider = searchProvider;
            }
            
            this.m_selRecipients.Refresh();
            if (recipients != null)
            {
                // Here recipients are application ids. Each one is mapped to its logged user,
                // falling back to its last logged user, with duplicates dropped. Example: app A
                // logged in by U1 and app B with no current user but last user U1 seed the
                // selector with just U1. Ids that do not resolve to an application, or that have
                // no user at all, are skipped.
                if (useApplicationMode)
                {
                    this.IsApplicationMode = true;
                    List<Guid> list = new List<Guid>();
                    foreach (Guid recipient in recipients)
                    {
                        IBOApplication entity = Proxy?.EntityManager.GetEntity<IBOApplication>(recipient);
                        if (entity != null)
                        {
                            Guid guid = entity.LoggedUser;
                            if (guid == Guid.Empty)
                            {
                                guid = entity.LastLoggedUser;
                            }

                            if (guid != Guid.Empty && !list.Contains(guid))
                            {
                                list.Add(guid);
                            }
                        }
                    }

                    this.m_selRecipients.SelectedEntities.AddRange(list);
                }
                else
                {
                    this.m_selRecipients.SelectedEntities.AddRange(recipients);
                }

                // Recipients keeps the ids exactly as passed, which are application ids in
                // application mode, while the selector shows users; the next recipient selection
                // change overwrites Recipients with the selector's ids.
                this.Recipients = recipients.ToList();
                // Runs after IsApplicationMode is set, so in application mode the check returns
                // true without looking the recipients up.
                CheckForMobileRecipients();
            }

            // Runs even with nothing preselected, so IsValid starts true only when both lists were
            // supplied and the action service accepts the action.
            this.Validate();
        }

        /// <summary>
        /// Builds the display action from the current Recipients, Entities and message. It returns
        /// null when there is no action service or the service says it cannot execute the action;
        /// Validate treats that null as invalid.
        /// </summary>
        private SecurityDeskAction CreateDisplayAction(string message)
        {
            SecurityDeskAction displayEntity = ActionHelper.CreateActionDisplayEntity(Workspace?.Proxy, Recipients, Entities, false, message);
            displayEntity.PlaybackTime = PlaybackTime;

            if (ActionService?.CanExecute(displayEntity) != true)
            {
                return null;
            }

            return displayEntity;
        }

        private void CheckForMobileRecipients()
        {
            // When the feature with this fixed id is unavailable, no recipient counts as mobile.
            if (FeatureAvailabilityManager.Instance.IsAvailable("{70D1C2F8-A54E-4F9D-98BC-5CC7FA95B654}") is false)
            {
                HasMobileRecipients = false;
                return;
            }

            if (IsApplicationMode)
            {
                HasMobileRecipients = true;
                return;
            }

            // The first match wins. Any user group counts as mobile without its members being
            // checked. A user counts only if one of its logged applications resolves to
            // MobileSecurityDesk. Ids that resolve to no entity are skipped.
            foreach (var recipient in Recipients)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOPrivilegedEntity>(recipient);
                if (entity != null)
                {
                    if (entity is IBOUserGroup)
                    {
                        HasMobileRecipients = true;
                        return;
                    }

                    if (entity is IBOUser user)
                    {
                        foreach (var appGuid in user.ApplicationLogged)
                        {
                            var app = Proxy.EntityManager.GetEntity<IBOApplication>(appGuid);
                            if (app != null && app.AppType == ApplicationType.MobileSecurityDesk)
                            {
                                HasMobileRecipients = true;
                                return;
                            }
                        }
                    }
                }
            }

            // Reached when no recipient qualifies, including when Recipients is empty.
            HasMobileRecipients = false;
        }

        private void Validate()
        {
            bool isValid = false;
            // The null-conditional comparison treats a null list the same as an empty one.
            if (Entities?.Count > 0)
            {
                if (Recipients?.Count > 0)
                {
                    // Builds a throwaway action solely to ask the action service whether it could
                    // execute.
                    isValid = CreateDisplayAction(this.Message) != null;
                }
            }

            this.IsValid = isValid;
        }
    }
}
