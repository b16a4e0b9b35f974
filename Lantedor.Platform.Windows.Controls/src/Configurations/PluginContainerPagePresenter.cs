/*
 * Wraps an externally supplied IEntityConfigurationPage as a configuration tab, forwarding edit,
 * activation, refresh, save, reset and rollback calls to it, and falling back to plugin defaults
 * while no page is set. SetContent stores the page in a read-only dependency property, whose
 * change callback copies the page's Identifier, and then subscribes to the page's commit, modify
 * and rollback events. Those events drive the presenter's own commit, change notification and
 * rollback. Tab visibility is decided by PrivilegeSecurityAttribute on the page's type, and
 * Dispose unhooks, disposes and clears the page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Platform.Interfaces.UI.Pages;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// A configuration tab that can embed another SDK plugin page.
    /// </summary>
    public sealed class PluginContainerPagePresenter : ConfigurationSubPagePresenter, ISubConfigurationTabPage
    {
        /// <summary>
        /// The embedded page property identifier.
        /// </summary>
        private static readonly DependencyPropertyKey EmbeddedPagePropertyKey = DependencyProperty.RegisterReadOnly(
            "EmbeddedPage",
            typeof(IEntityConfigurationPage),
            typeof(PluginContainerPagePresenter),
            new PropertyMetadata(null, OnPropertyEmbeddedPageChanged));

        #region Properties

        /// <summary>
        /// Gets the page embedded in this tab page.
        /// </summary>
        public IEntityConfigurationPage EmbeddedPage
        {
            get => (IEntityConfigurationPage)GetValue(EmbeddedPagePropertyKey.DependencyProperty);
            // Setting through the key keeps the property read-only to callers, and each change of
            // value runs OnPropertyEmbeddedPageChanged, which refreshes Identifier.
            private set => SetValue(EmbeddedPagePropertyKey, value);
        }

        /// <inheritdoc/>
        public override bool HasConfigurationChanged
        {
            get => base.HasConfigurationChanged;
            protected set
            {
                // The base value is stored first and then pushed to the embedded page, so both
                // report the same flag; with no page only the base holds it.
                base.HasConfigurationChanged = value;
                if (EmbeddedPage != null)
                {
                    EmbeddedPage.HasConfigurationChanged = HasConfigurationChanged;
                }
            }
        }

        /// <inheritdoc/>
        protected override ValidFlags MonitoredValidFlags
        {
            get
            {
                // With no page embedded, only configuration invalidations are monitored.
                if (EmbeddedPage != null)
                {
                    return EmbeddedPage.MonitoredValidFlags;
                }
                return ValidFlags.Configuration;
            }
        }

        /// <inheritdoc />
        public IBOEntity? SubEntity
        {
            get
            {
                IBOEntity? subEntity = null;
                // Pages that do not implement ISubEntityConfigurationPage have no sub-entity: the
                // getter returns null and the setter ignores the value.
                var test = EmbeddedPage as ISubEntityConfigurationPage;
                if (test != null)
                {
                    subEntity = test.SubEntity;
                }
                return subEntity;
            }
            set
            {
                var test = EmbeddedPage as ISubEntityConfigurationPage;
                if (test != null)
                {
                    test.SubEntity = value;
                }
            }
        }

        /// <inheritdoc />
        public override int Priority
        {
            get
            {
                if (EmbeddedPage != null)
                {
                    return EmbeddedPage.Priority;
                }
                // Without a page the tab sorts with the default priority 0.
                return 0;
            }
        }

        /// <inheritdoc />
        public override string TabText
        {
            get
            {
                if (EmbeddedPage != null)
                {
                    return EmbeddedPage.Text;
                }
                // Without a page, this falls back to the same localized string the constructor
                // assigns to Name.
                return TLanguage.GetString(1492);
            }
        }

        /// <inheritdoc />
        public override ImageSource TabImage
        {
            get
            {
                if (EmbeddedPage != null)
                {
                    return EmbeddedPage.Icon;
                }
                return ImageProvider.GetImageSource(Images.SmallImage.Plugin);
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginContainerPagePresenter"/> class.
        /// </summary>
        public PluginContainerPagePresenter()
        {
            // Name and Icon hold the plugin defaults; TabText and TabImage prefer the embedded
            // page's own text and icon once one is set.
            Name = TLanguage.GetString(1492);
            Icon = ImageProvider.GetImageSource(Images.SmallImage.Plugin);
        }

        /// <inheritdoc/>
        public override IConfigurationSubPageView CreateView()
        {
            return new PluginContainerPage();
        }

        public bool IsSubEntitySupported(Guid entityId)
        {
            // Returns false when no page is embedded or when the page does not support
            // sub-entities.
            return EmbeddedPage is ISubEntityConfigurationPage iSubEntityConfigurationPage && iSubEntityConfigurationPage.IsSubEntitySupported(entityId);
        }

        /// <inheritdoc/>
        public override void RefreshData()
        {
            if (EmbeddedPage != null)
            {
                EmbeddedPage.RefreshPage();
            }
        }

        /// <summary>
        /// Sets the content of this configuration tab.
        /// </summary>
        /// <param name="pluginPage">The page to display in this tab.</param>
        public void SetContent(IEntityConfigurationPage pluginPage)
        {
            // The page must be assigned before subscribing, because SubscribeConfigPage hooks
            // whatever EmbeddedPage holds; passing null stores null and subscribes nothing.
            EmbeddedPage = pluginPage;
            SubscribeConfigPage();
        }

        /// <inheritdoc/>
        public override string? GetDebugSummary()
        {
            // With no page the null-conditional yields null, which concatenates as empty, giving
            // TabText followed by empty parentheses.
            return TabText + " (" + EmbeddedPage?.GetDebugSummary() + ")";
        }

        /// <summary>
        /// Subscribes to some events on the SDK page.
        /// </summary>
        private void SubscribeConfigPage()
        {
            // Maps page events onto the presenter: a commit calls CommitConfiguration(false),
            // Modified calls FireConfigurationChanged, and a rollback calls RollbackConfiguration.
            if (EmbeddedPage != null)
            {
                EmbeddedPage.CommitConfiguration += OnExternalConfigPageCommitConfiguration;
                EmbeddedPage.Modified += OnExternalConfigPageModified;
                EmbeddedPage.RollbackConfiguration += OnExternalConfigPageRollback;
            }
        }

        /// <summary>
        /// Unsubscribes from the events on the SDK page.
        /// </summary>
        private void UnsubscribeConfigPage()
        {
            // Must run while EmbeddedPage still refers to the subscribed page, which is why
            // Dispose calls it before clearing the property.
            if (EmbeddedPage != null)
            {
                EmbeddedPage.CommitConfiguration -= OnExternalConfigPageCommitConfiguration;
                EmbeddedPage.Modified -= OnExternalConfigPageModified;
                EmbeddedPage.RollbackConfiguration -= OnExternalConfigPageRollback;
            }
        }

        /// <inheritdoc/>
        protected override void BeginEdit()
        {
            // The presenter enters edit mode before the embedded page does; EndEdit follows the
            // same order.
            base.BeginEdit();

            if (EmbeddedPage != null)
            {
                EmbeddedPage.BeginEdit();
            }
        }

        /// <inheritdoc/>
        protected override void EndEdit()
        {
            base.EndEdit();

            if (EmbeddedPage != null)
            {
                EmbeddedPage.EndEdit();
            }
        }

        /// <inheritdoc/>
        protected override bool IsRollbackNeeded(EntityInvalidatedEventArgs e)
        {
            var isRollbackNeeded = false;

            foreach (var update in e.Updates)
            {
                // A rollback is proposed only when an update targets this tab's entity, there are
                // unsaved changes, the update came from elsewhere, and its flag is not a status
                // flag; the first match ends the scan.
                if (EntityGuid.Equals(update.EntityGuid) && HasConfigurationChanged && !e.IsLocalUpdate && !update.ValidFlag.IsStatus())
                {
                    isRollbackNeeded = true;
                    break;
                }
            }

            if (EmbeddedPage != null)
            {
                // The page receives the proposal and its answer wins, so it can turn false into
                // true or the reverse; for example, a remote configuration update to this entity
                // with pending edits proposes true, yet the page may return false.
                isRollbackNeeded = EmbeddedPage.IsRollbackNeeded(e, isRollbackNeeded);
            }

            return isRollbackNeeded;
        }

        /// <inheritdoc/>
        protected override void RefreshVisibility()
        {
            var isTabVisible = false;
            // The tab stays hidden without a page, a workspace, or a non-empty entity GUID.
            if (EmbeddedPage != null && Workspace != null && EntityGuid != Guid.Empty)
            {
                var type = EmbeddedPage.GetType();
                // Inherited attributes count too. Several attributes act as alternatives: with
                // {A,B} on one attribute and {C} on another, holding A and B shows the tab, while
                // holding only A and C does not.
                var attributes = type.GetCustomAttributes(typeof(PrivilegeSecurityAttribute), true);

                if (attributes.Any())
                {
                    // at least 1 privilege attribute exist
                    foreach (PrivilegeSecurityAttribute privilegeAttribute in attributes)
                    {
                        // if all privileges exist
                        if (privilegeAttribute.RequiredPrivileges.All(privilege => Workspace.Privileges.HasPrivilege(EntityGuid, privilege)))
                        {
                            isTabVisible = true;
                            break;
                        }
                    }
                }
                else // if no privilege attribute, then show config tab
                {
                    isTabVisible = true;
                }
            }

            IsTabVisible = isTabVisible;
        }

        /// <inheritdoc />
        protected override bool ResetState(bool removeFromCache)
        {
            var resetState = base.ResetState(removeFromCache);
            // The page is reset only when the base reset succeeded, so the result is the page's
            // answer in that case and false otherwise.
            if (EmbeddedPage != null && resetState)
            {
                resetState = EmbeddedPage.ResetState(removeFromCache);
            }

            return resetState;
        }

        /// <inheritdoc />
        protected override bool SaveState(bool beforeUnloading)
        {
            var shouldCloseForm = true;
            if (EmbeddedPage != null)
            {
                // The order is the reverse of ResetState: the page saves first, and a false from
                // it skips the base save and keeps the form open.
                shouldCloseForm = EmbeddedPage.SaveState(beforeUnloading);
            }
            if (shouldCloseForm)
            {
                shouldCloseForm = base.SaveState(beforeUnloading);
            }

            return shouldCloseForm;
        }

        private void OnEmbeddedPageChanged()
        {
            // Identifier follows the page's identifier and returns to Guid.Empty once the page is
            // cleared, as Dispose does.
            var identifier = Guid.Empty;
            if (EmbeddedPage != null)
            {
                identifier = EmbeddedPage.Identifier;
            }
            Identifier = identifier;
        }

        /// <inheritdoc />
        protected override void OnActivated()
        {
            // The base activates first and then the page; OnDeactivated keeps the same
            // base-then-page order.
            base.OnActivated();
            if (EmbeddedPage != null)
            {
                EmbeddedPage.Activate();
            }
        }

        /// <inheritdoc />
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            if (EmbeddedPage != null)
            {
                EmbeddedPage.Deactivate();
            }
        }

        private static void OnPropertyEmbeddedPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback required by the property metadata; it routes the change to the
            // owning instance.
            if (d is PluginContainerPagePresenter tab)
            {
                tab.OnEmbeddedPageChanged();
            }
        }

        #region Embedded Page Event Subscription

        private void OnExternalConfigPageCommitConfiguration(object? sender, EventArgs e)
        {
            CommitConfiguration(false);
        }

        private void OnExternalConfigPageModified(object? sender, EventArgs e)
        {
            FireConfigurationChanged();
        }

        private void OnExternalConfigPageRollback(object? sender, EventArgs e)
        {
            RollbackConfiguration();
        }

        #endregion Embedded Page Event Subscription

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The page's handlers are removed before the page is disposed, so its events no longer
            // reach this presenter.
            base.Dispose(disposing);
            if (EmbeddedPage != null)
            {
                UnsubscribeConfigPage();
                if (EmbeddedPage is IDisposable disposable)
                {
                    disposable.Dispose();
                }
                // Clearing the property runs the change callback, which resets Identifier to
                // Guid.Empty.
                EmbeddedPage = null;
            }
        }
    }
}
