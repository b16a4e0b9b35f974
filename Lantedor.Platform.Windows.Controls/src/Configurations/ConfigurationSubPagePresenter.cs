using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Status;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Themes;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Forms;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    using ControlBehavior = Lantedor.Windows.Controls.ControlBehavior;
    /// <summary>
    /// Represents the bridge between the ViewModel and the View for a configuration sub-page.
    /// </summary>
    /// <remarks>Depends on the Datastore.</remarks>
    public abstract class ConfigurationSubPagePresenter : DependencyObject, IConfigurationTabPage, ITabPage, ICommittableControl, IDisposable
    {
        #region Fields

        /// <summary>
        /// Whether the model subscribed to proxy events or not.
        /// </summary>
        protected bool m_isProxySubscribed;

        /// <summary>
        /// Whether the model is active or not.
        /// </summary>
        private bool m_isActive;

        /// <summary>
        /// Whether the model is disposed or not.
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// Whether the model subscribed to proxy events or not.
        /// </summary>
        private bool m_isSubscribed;

        /// <summary>
        /// Indicates whether the tab page should be visible.
        /// </summary>
        private bool m_isTabPageVisible = true;

        #endregion

        #region ConfigurationSubPagePresenter - Implementation

        /// <summary>
        /// The model state.
        /// </summary>
        public enum ModelState
        {
            /// <summary>
            /// The model is refreshing its state.
            /// </summary>
            Refreshing,

            /// <summary>
            /// The model is in an active state.
            /// </summary>
            Active,

            /// <summary>
            /// The model is in an invalid state.
            /// </summary>
            Invalid
        }

        /// <summary>
        /// Initializes a new instance of the ConfigurationSubPagePresenter class.
        /// </summary>
        protected ConfigurationSubPagePresenter()
        {
            // A fresh identifier per instance, so two presenters for the same entity and page type
            // are still told apart.
            Identifier = Guid.NewGuid();
            Logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        /// <summary>
        /// Gets the priority of the sub page.
        /// </summary>
        public abstract int Priority { get; }

        /// <summary>
        /// Creates the actual view instance.
        /// </summary>
        /// <returns>Returns the actual <see cref="ConfigurationSubPageView"/>.</returns>
        public abstract IConfigurationSubPageView CreateView();

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        public abstract void RefreshData();

        /// <summary>
        /// Gets or sets the entity associated with the sub page.
        /// </summary>
        public IBOEntity Entity
        {
            get
            {
                // The entity is looked up by guid on each read and is null while logged off, so
                // callers must handle null after any logoff.
                if (Proxy?.Login.IsLoggedOn != true)
                {
                    return null;
                }

                // Only the guid is stored, so this always returns the datastore's current copy of
                // the entity rather than a reference held from an earlier read.
                return Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid);
            }
            set
            {
                try
                {
                    if (value != null)
                    {
                        // Setting the guid raises OnEntityGuidChanged, which refreshes state and
                        // raises EntityChanged before visibility and read-only are applied below.
                        EntityGuid = value.EntityGuid;

                        // The guid change handler only refreshes when active; this call covers the
                        // case where the same guid is assigned again, since the dependency
                        // property raises no change then.
                        if (IsActive)
                        {
                            //// Force latest state refresh
                            SetState(MonitoredValidFlags, null);
                        }

                        RefreshVisibility();
                        SetReadOnly(value.IsReadOnly);
                    }
                    else
                    {
                        // A null entity clears the guid instead of throwing, which drives the page
                        // through the same change path as a new entity.
                        ResetEntity();
                    }
                }
                catch (Exception)
                {
                    // Any failure while binding the entity hides the tab before rethrowing, so a
                    // half-configured page is never left visible.
                    IsTabVisible = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the entity guid associated with the configuration sub page.
        /// </summary>
        public Guid EntityGuid
        {
            get { return (Guid) GetValue(EntityGuidProperty); }
            // The setter uses the read-only key, so only this class can assign the guid; outside
            // code has to go through Entity or ResetEntity.
            private set { SetValue(EntityGuidPropertyKey, value); }
        }

        /// <summary>
        /// Gets whether the tab item is flashing.
        /// </summary>
        public bool Flashing => false;

        /// <summary>
        /// Gets the tab group.
        /// </summary>
        public ITabGroup Group => null;

        /// <summary>
        /// Occurs when the commit configuration is completed.
        /// </summary>
        public event EventHandler CommitConfigurationCompleted;

        /// <summary>
        /// Occurs when the configuration has changed.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        /// <summary>
        /// Occurs when the configuration is unmodified.
        /// </summary>
        public event EventHandler ConfigurationUnchanged;

        /// <summary>
        /// Occurs when the entity is changed. (after a merge updates if needed)
        /// </summary>
        public event EventHandler EntityChanged;

        /// <summary>
        /// Occurs when the IsActive property has been modified.
        /// </summary>
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Occurs when the tab item state has been changed.
        /// </summary>
        public event EventHandler TabStateChanged;

        /// <summary>
        /// Occurs when the visibility of the configuration sub page is modified.
        /// </summary>
        public event EventHandler IsVisibleChanged;

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public Guid Category { get; set; } = Guid.Empty;

        /// <summary>
        /// Gets whether the user has done changes in the UI.
        /// </summary>
        public virtual bool HasConfigurationChanged { get; protected set; }

        /// <summary>
        /// Gets the sub page icon.
        /// </summary>
        public ImageSource Icon
        {
            get { return (ImageSource) GetValue(IconPropertyKey.DependencyProperty); }
            protected set { SetValue(IconPropertyKey, value); }
        }

        /// <summary>
        /// Gets the unique identifier of the configuration sub page.
        /// </summary>
        public Guid Identifier { get; protected set; }

        /// <summary>
        /// Gets the sub page inner control.
        /// </summary>
        public System.Windows.Forms.Control InnerControl => null;

        /// <summary>
        /// Gets whether this configuration sub page is access control based.
        /// </summary>
        public virtual bool IsAccessControlRelated => false;

        /// <summary>
        /// Gets or sets whether this configuration sub page is active.
        /// </summary>
        public bool IsActive
        {
            get { return m_isActive; }
            set
            {
                // Assigning the current value does nothing, so OnActivated and OnDeactivated
                // always alternate and subscriptions are never doubled.
                if (m_isActive != value)
                {
                    m_isActive = value;

                    if (value)
                    {
                        // Activation subscribes to invalidations and refreshes; deactivation only
                        // unsubscribes, so an inactive page ignores server updates until it is
                        // activated again.
                        OnActivated();
                    }
                    else
                    {
                        OnDeactivated();
                    }

                    if (IsActiveChanged != null)
                    {
                        IsActiveChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether this configuration sub page is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            private set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user interface for the tab page is visible.
        /// </summary>
        public bool IsTabVisible
        {
            get { return m_isTabPageVisible; }
            protected internal set
            {
                // Only a real change raises TabStateChanged, and OnTabStateChanged copies this
                // value into IsVisible.
                if (m_isTabPageVisible != value)
                {
                    m_isTabPageVisible = value;
                    OnTabStateChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the configuration sub page is visible or not.
        /// </summary>
        public bool IsVisible
        {
            get { return (bool) GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Gets the sub page name.
        /// </summary>
        public string Name
        {
            get { return (string) GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets the form context menu.
        /// </summary>
        public object TabContextMenu => null;

        /// <summary>
        /// Gets the tab image.
        /// </summary>
        public virtual ImageSource TabImage => Icon;

        /// <summary>
        /// Gets the tab text.
        /// </summary>
        public virtual string TabText => Name;

        /// <summary>
        /// Gets the tab tool tip.
        /// </summary>
        public string TabToolTip => TabText;

        /// <summary>
        /// Gets or sets the proxy instance.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets or sets the view associated to the presenter.
        /// </summary>
        public UserControl SpecificPage { get; private set; }

        /// <summary>
        /// Gets or sets the model state.
        /// </summary>
        public ModelState State
        {
            get { return (ModelState) GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the UI supports the common tasks.
        /// </summary>
        public virtual bool SupportCommonTasks
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the configuration sub page workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the logger instance.
        /// </summary>
        protected ILogger Logger { get; private set; }

        /// <summary>
        /// Gets the ValidFlag that this model monitors for changes.
        /// </summary>
        protected virtual ValidFlags MonitoredValidFlags => 0;

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            // The flag is set before Dispose(true), so a second call, or one made during disposal,
            // does nothing.
            if (!m_isDisposed)
            {
                m_isDisposed = true;
                Dispose(true);
            }
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);

                // The presenter owns the view it created and disposes it. Proxy unsubscription
                // happens here too, because the view's own UnsubscribeProxy does nothing by
                // default.
                if (SpecificPage is IDisposable disposableView)
                {
                    disposableView.Dispose();
                }

                Unsubscribe();
                UnsubscribeProxy();
            }
        }

        /// <summary>
        /// Brings the specific page to the foreground.
        /// </summary>
        public void BringToFocus()
        {
            SpecificPage?.Focus();
        }

        /// <summary>
        /// Commits the state
        /// </summary>
        /// <param name="beforeUnloading">Indicates if the command is run during a close operation.</param>
        /// <returns>True if the changes were applied, otherwise False</returns>
        public virtual bool CommitConfiguration(bool beforeUnloading)
        {
            return CommitConfiguration(beforeUnloading, IsCommitAsync);
        }

        /// <summary>
        /// Commits the state
        /// </summary>
        /// <param name="beforeUnloading">Indicates if the command is run during a close operation.</param>
        /// <param name="isAsync">Set to true if the commit should be made asynchronously.</param>
        /// <returns>True if the changes were applied, otherwise False</returns>
        public virtual bool CommitConfiguration(bool beforeUnloading, bool isAsync)
        {
            // Commits only from Active. A commit during a refresh, or before the state first
            // leaves Invalid, returns false without saving.
            if (State != ModelState.Active) { return false; }

            // Refreshing blocks re-entrant commits and makes FireConfigurationChanged ignore edits
            // raised while saving.
            State = ModelState.Refreshing;

            bool isResumableState = false;

            try
            {
                BeginEdit();
                isResumableState = SaveState(beforeUnloading, isAsync);
            }
            finally
            {
                // EndEdit runs even when SaveState throws. The exception still propagates past
                // this point, so State would then stay Refreshing.
                EndEdit();
            }

            // With an async commit, SaveState returns true as soon as the request starts, so the
            // page is marked unchanged before the server answers.
            if (isResumableState)
            {
                HasConfigurationChanged = false;

                if (ConfigurationUnchanged != null)
                {
                    ConfigurationUnchanged(Entity, EventArgs.Empty);
                }
            }

            // State is set back to Active only when no exception escaped SaveState.
            State = ModelState.Active;

            return isResumableState;
        }

        /// <summary>
        /// Commits the state
        /// </summary>
        /// <returns>True if the changes were applied, otherwise False</returns>
        public bool CommitConfiguration()
        {
            return CommitConfiguration(false);
        }

        /// <summary>
        /// Enables or disables the sub page.
        /// </summary>
        /// <param name="enable">True to enable the sub page, otherwise false.</param>
        public void EnablePage(bool enable)
        {
            if (SpecificPage != null)
            {
                SpecificPage.IsEnabled = enable;
            }
        }

        /// <summary>
        /// Fires the configuration changed event.
        /// </summary>
        public virtual void FireConfigurationChanged()
        {
            if (IsActive && State == ModelState.Active)
            {
                // Edits on a deleted entity or on a read-only view are not counted as changes. A
                // null entity still counts, so pages without an entity can report changes.
                if ((Entity == null || !Entity.Deleted) && !ControlBehavior.GetIsReadOnly(SpecificPage))
                {
                    HasConfigurationChanged = true;

                    if (ConfigurationChanged != null)
                    {
                        ConfigurationChanged(Entity, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the configuration unchanged event.
        /// </summary>
        public virtual void FireConfigurationUnchanged()
        {
            if (IsActive && State == ModelState.Active)
            {
                HasConfigurationChanged = false;

                if (ConfigurationUnchanged != null)
                {
                    ConfigurationUnchanged(Entity, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Forces the reactivation of the tab item presenter.
        /// </summary>
        public void ForceReactivation()
        {
            if (IsActive)
            {
                // Toggling off and on runs OnDeactivated and then OnActivated, which re-subscribes
                // and forces a full refresh.
                IsActive = false;
                IsActive = true;
            }
            else
            {
                IsActive = true;
            }
        }

        /// <summary>
        /// Initializes the configuration sub page.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            // Initialize may run more than once: proxy subscription is guarded, and the view is
            // created only the first time.
            Workspace = workspace ?? throw new ArgumentNullException();
            Proxy = workspace.Proxy;

            if (!m_isProxySubscribed)
            {
                SubscribeProxy();
            }

            if (SpecificPage == null)
            {
                // Creates the view and assigns it to SpecificPage
                var view = CreateView();
                // A view that is not a UserControl leaves SpecificPage null, so every
                // view-dependent member of this class then does nothing.
                SpecificPage = view as UserControl;
            }

            (SpecificPage as IConfigurationSubPageView)?.Initialize(workspace, this);
        }

        /// <summary>
        /// Refreshes the page display.
        /// </summary>
        public virtual void RefreshPage()
        {
            if (IsActive)
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Resets the page by removing the entity.
        /// </summary>
        public void ResetEntity()
        {
            EntityGuid = Guid.Empty;
        }

        /// <summary>
        /// Rollsback the state
        /// </summary>
        /// <param name="removeFromCache">Indicates if the entity should be removed from the datastore cache. Caution is advised in overriden methods, as the actual change result will not be communicated to the user interface</param>
        /// <returns>True if the changes were canceled, otherwise False</returns>
        public virtual bool RollbackConfiguration(bool removeFromCache)
        {
            // Unlike commit, rollback does not require Active; it always ends in Active, even from
            // Invalid.
            State = ModelState.Refreshing;

            bool isResumableState = ResetState(removeFromCache);

            if (isResumableState)
            {
                HasConfigurationChanged = false;

                if (ConfigurationUnchanged != null)
                {
                    ConfigurationUnchanged(Entity, EventArgs.Empty);
                }
            }

            State = ModelState.Active;

            return isResumableState;
        }

        /// <summary>
        /// Rollsback the state
        /// </summary>
        /// <returns>True if the changes were canceled, otherwise False</returns>
        public bool RollbackConfiguration()
        {
            return RollbackConfiguration(false);
        }

        /// <summary>
        /// Toggles the read only state.
        /// </summary>
        public void ToggleReadOnlyState()
        {
            IsReadOnly = !IsReadOnly;
        }

        /// <summary>
        /// Gets a summary of the page configuration state for debugging purposes.
        /// </summary>
        public virtual string GetDebugSummary()
        {
            return TabText + " (" + GetType().AssemblyQualifiedName + ")";
        }

        /// <summary>
        /// Asks if the user wants to save its modification. Used when the tab is closing.
        /// </summary>
        public virtual bool? EndModifications()
        {
            // Prompts only for unsaved changes on an existing, non-deleted entity; otherwise
            // returns true to let the close go ahead.
            if (HasConfigurationChanged && Entity != null && !Entity.Deleted)
            {
                string name = Entity == null ? string.Empty : Entity.Name;
                string message = string.Format(TLanguage.GetString(200), name);

                EmoMessageBoxResult result = EmoMessageBox.Show(message, string.Empty, 
                    TLanguage.GetString(17), TLanguage.GetString(18), TLanguage.GetString(3380), EmoMessageBoxImage.Question);

                // The session can end while the dialog is open; if so the close is refused and no
                // commit or rollback is attempted.
                if (!Proxy.Login.IsLoggedOn)
                {
                    return false;
                }

                switch (result.Input)
                {
                    case EmoMessageBoxInput.Yes:
                        try
                        {
                            // True marks a commit during close, so a failed synchronous save is
                            // rolled back by SaveState(bool).
                            return CommitConfiguration(true);
                        }
                        catch (DirectoryProxyException dpx)
                        {
                            EntityConfigurationHelper.HandleProxyException(dpx, this);
                        }
                        catch (Exception)
                        {
                        }

                        // Any save failure refuses the close, leaving the page open with its
                        // changes.
                        return false;

                    // Cancel keeps the page open and brings it into view.
                    case EmoMessageBoxInput.Cancel:
                        BringToFocus();
                        if (Workspace.ActiveMonitor.Window is MonitorWindowBase window)
                            window.HideHomePage();
                        return false;

                    default:
                        // Any other answer discards the changes; the close goes ahead only if the
                        // rollback succeeds.
                        return RollbackConfiguration();
                }
            }

            return true;
        }

        /// <summary>
        /// Coerces value for IsEnabled.
        /// </summary>
        /// <param name="sender">Source of the value.</param>
        /// <param name="value">Value that needs to be coerced.</param>
        /// <returns></returns>
        protected static object CoerceIsEnabled(DependencyObject sender, object value)
        {
            bool result = (bool)value;
            ConfigurationSubPagePresenter model = sender as ConfigurationSubPagePresenter;
            // A read-only presenter forces IsEnabled to false whatever value is requested.
            if (model != null && model.IsReadOnly)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Coerces value for IsReadOnly.
        /// </summary>
        /// <param name="sender">Source of the value.</param>
        /// <param name="value">Value that needs to be coerced.</param>
        /// <returns></returns>
        protected static object CoerceIsReadOnly(DependencyObject sender, object value)
        {
            bool result = (bool)value;
            ConfigurationSubPagePresenter model = sender as ConfigurationSubPagePresenter;
            if (model != null && model.IsReadOnly)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Prepares the entity to be modified.
        /// </summary>
        protected virtual void BeginEdit()
        {
            Entity?.BeginEdit();
        }

        /// <summary>
        /// Indicates the end of the planned modifications.
        /// </summary>
        protected virtual void EndEdit()
        {
            var entity = Entity;
            if (entity != null)
            {
                try
                {
                    // EndEdit errors are swallowed so that commit can still finish and reset the
                    // state.
                    entity.EndEdit();
                }
                catch
                {
                    //// Problem with some entities that are not editable
                }
            }
        }

        /// <summary>
        /// Returns whether the configuration sub page is in read only mode or not.
        /// </summary>
        protected virtual bool GetReadOnly()
        {
            return ControlBehavior.GetIsReadOnly(SpecificPage);
        }

        /// <summary>
        /// Checks if a rollback is needed for the current entity.
        /// </summary>
        protected virtual bool IsRollbackNeeded(EntityInvalidatedEventArgs e)
        {
            foreach (EventUpdateData update in e.Updates)
            {
                // A rollback is needed only when a remote update on this entity changes
                // configuration, not just status, while local edits are pending.
                if (EntityGuid.CompareTo(update.EntityGuid) == 0
                    && HasConfigurationChanged
                    && !e.IsLocalUpdate
                    && !update.ValidFlag.IsStatus())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Refreshes the state of the tab visibility.
        /// Call RefreshTabVisibility of the parent ConfigurationPage
        /// </summary>
        protected virtual void RefreshVisibility()
        {
        }

        /// <summary>
        /// Resets the state
        /// </summary>
        /// <param name="removeFromCache">Indicates if the entity should be removed from the datastore cache. Caution is advised in overriden methods, as the actual change result will not be communicated to the user interface</param>
        protected virtual bool ResetState(bool removeFromCache)
        {
            // The removeFromCache flag is ignored here; this rolls back every pending change in
            // the entity manager, not only this page's.
            return Proxy.EntityManager.Rollback();
        }

        /// <summary>
        /// Saves the state to the server.
        /// </summary>
        /// <param name="beforeUnloading">Indicates if the command is run during a close operation.</param>
        /// <param name="isAsync">Indicates if the command should be run in an asynchronous thread.</param>
        protected virtual bool SaveState(bool beforeUnloading, bool isAsync)
        {
            if (isAsync)
            {
                // The async path reports success at once; the real result arrives in
                // OnUpdateDSCompleted, and beforeUnloading travels as the async state.
                Proxy.EntityManager.BeginUpdateDS(OnUpdateDSCompleted, beforeUnloading);
                return true;
            }

            bool success = false;

            try
            {
                success = SaveState(beforeUnloading);
            }
            catch (DirectoryProxyException dpx)
            {
                EntityConfigurationHelper.HandleProxyException(dpx, this);
            }
            catch (Exception ex)
            {
                // Non-proxy errors are only logged and give false, so the caller keeps the page as
                // changed.
                Logger.Error?.Trace("Could not commit changes", ex);
            }

            return success;
        }

        /// <summary>
        /// Saves the state.
        /// </summary>
        /// <param name="beforeUnloading">Indicates if the command is run during a close operation.</param>
        protected virtual bool SaveState(bool beforeUnloading)
        {
            bool result = EntityConfigurationHelper.UpdateDS(Workspace);

            // A failed save during close is rolled back so that no unsaved edits outlive the page.
            if (!result && beforeUnloading)
            {
                RollbackConfiguration();
            }

            return result;
        }

        /// <summary>
        /// Sets the read only flag.
        /// </summary>
        protected virtual void SetReadOnly(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Sets the model state.
        /// </summary>
        /// <param name="eValidFlag">Represents the flags to be checked.</param>
        /// <param name="isLocalUpdate">Indicates if the update was caused by the local client.</param>
        protected void SetState(ValidFlags eValidFlag, bool? isLocalUpdate)
        {
            // Inactive pages skip refreshing entirely; OnActivated refreshes them later.
            if (!IsActive) { return; }

            try
            {
                State = ModelState.Refreshing;

                // A null isLocalUpdate only toggles State through Refreshing and back, with no
                // query and no RefreshPage call.
                if (isLocalUpdate != null)
                {
                    if ((MonitoredValidFlags & eValidFlag) != 0)
                    {
                        // Only a remote update clears the dirty markers shown to listeners;
                        // HasConfigurationChanged itself is left unchanged.
                        if (ConfigurationUnchanged != null && (bool)isLocalUpdate == false)
                        {
                            ConfigurationUnchanged(Entity, EventArgs.Empty);
                        }

                        var queryGuid = GetPreRenderQuery();

                        // No query is built when there is no entity or no monitored flags (for
                        // example, flags 0).
                        if (queryGuid != null)
                        {
                            Proxy.EntityManager.EntityQuery(queryGuid);
                        }
                    }

                    RefreshPage();
                }
            }
            finally
            {
                // Always returns to Active, even when the refresh throws, so commits are not
                // blocked afterwards.
                State = ModelState.Active;
            }
        }

        /// <summary>
        /// Subscribes to events.
        /// Inheritors need to call their base class.
        /// </summary>
        protected virtual void Subscribe()
        {
            // Needs Proxy, so calling this before Initialize does nothing and activation gets no
            // updates.
            if (!m_isSubscribed && Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                m_isSubscribed = true;
            }
        }

        /// <summary>
        /// Subscribes to to current proxy events.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
            if (!m_isProxySubscribed && Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLoggedOn;
                Proxy.LoggedOff += OnProxyLoggedOff;
                m_isProxySubscribed = true;
            }
        }

        /// <summary>
        /// Unsubscribes from the Proxy events.
        /// </summary>
        protected virtual void Unsubscribe()
        {
            if (m_isSubscribed && Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                m_isSubscribed = false;
            }
        }

        /// <summary>
        /// Unsubscribes from the current proxy events.
        /// </summary>
        protected virtual void UnsubscribeProxy()
        {
            if (m_isProxySubscribed && Proxy != null)
            {
                Proxy.LoggedOn -= OnProxyLoggedOn;
                Proxy.LoggedOff -= OnProxyLoggedOff;
                m_isProxySubscribed = false;
            }
        }

        /// <summary>
        /// Gets the post update query that needs to be sent to the server.
        /// </summary>
        /// <returns>The EntityQuery instance.</returns>
        private EntityGuidQuery GetPreRenderQuery()
        {
            EntityGuidQuery query = null;
            IBOEntity entity = Entity;
            if (entity != null && MonitoredValidFlags != 0)
            {
                query = new EntityGuidQuery();
                // A single-entry query for the current entity, asking for all monitored flags.
                query.QueryData.Add(entity.EntityGuid,
                    new EntityGuidQueryData(entity.EntityGuid, entity.Type, MonitoredValidFlags));
            }

            return query;
        }

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Identifies the Name dependency property.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ConfigurationSubPagePresenter));

        /// <summary>
        /// Identifies the State dependency property.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(ModelState), typeof(ConfigurationSubPagePresenter), 
                new PropertyMetadata(ModelState.Invalid, OnPropertyStateChanged));

        /// <summary>
        /// Default Guid.Empty means "no entity"; change callbacks fire only on a real value change.
        /// </summary>
        private static readonly DependencyPropertyKey EntityGuidPropertyKey =
            DependencyProperty.RegisterReadOnly("EntityGuid", typeof(Guid), typeof(ConfigurationSubPagePresenter),
                new PropertyMetadata(Guid.Empty, OnPropertyEntityGuidChanged));

        /// <summary>
        /// Identifies the EntityGuid dependency property.
        /// </summary>
        public static readonly DependencyProperty EntityGuidProperty = EntityGuidPropertyKey.DependencyProperty;


        private static readonly DependencyPropertyKey IconPropertyKey =
            DependencyProperty.RegisterReadOnly("Icon", typeof(ImageSource), typeof(ConfigurationSubPagePresenter),
                new PropertyMetadata(null));


        /// <summary>
        /// Identifies the IsReadOnly dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ConfigurationSubPagePresenter),
            new PropertyMetadata(false, OnPropertyIsReadOnlyChanged));

        /// <summary>
        /// Identifies the IsVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(ConfigurationSubPagePresenter),
                new PropertyMetadata(true, OnPropertyIsVisibleChanged));

        /// <summary>
        /// DependencyProperty Changed Handler for the EntityGuid property
        /// </summary>
        /// <param name="d">Object that has changed.</param>
        /// <param name="e">The event parameters.</param>
        private static void OnPropertyEntityGuidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationSubPagePresenter model = d as ConfigurationSubPagePresenter;
            if (model != null)
            {
                model.OnEntityGuidChanged();
            }
        }

        /// <summary>
        /// DependencyProperty Changed Handler for the State property
        /// </summary>
        /// <param name="d">Object that has changed.</param>
        /// <param name="e">The event parameters.</param>
        private static void OnPropertyStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationSubPagePresenter model = d as ConfigurationSubPagePresenter;
            if (model != null)
            {
                model.OnStateChanged();
            }
        }

        /// <summary>
        /// Handles the read only state change of the model.
        /// </summary>
        private void OnIsReadOnlyChanged()
        {
            var view = SpecificPage;
            if (view != null)
            {
                ControlBehavior.SetIsReadOnly(view, IsReadOnly);
            }
        }

        /// <summary>
        /// DependencyProperty Changed Handler for the IsReadOnly property
        /// </summary>
        /// <param name="d">Object that has changed.</param>
        /// <param name="e">The event parameters.</param>
        private static void OnPropertyIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationSubPagePresenter model = d as ConfigurationSubPagePresenter;
            if (model != null)
            {
                model.OnIsReadOnlyChanged();
            }
        }

        /// <summary>
        /// Called when the IsVisible dependency property is changed.
        /// </summary>
        protected virtual void OnIsVisibleChanged()
        {
            if (SpecificPage != null)
            {
                // Hidden pages are collapsed, so they take no layout space.
                SpecificPage.Visibility = IsVisible ? Visibility.Visible : Visibility.Collapsed;
            }

            // This raises the event with null arguments, unlike the other events, which pass
            // EventArgs.Empty.
            IsVisibleChanged?.Invoke(this, null);
        }

        /// <summary>
        /// DependencyProperty Changed Handler for the IsVisible property
        /// </summary>
        /// <param name="d">Object that has changed.</param>
        /// <param name="e">The event parameters.</param>
        private static void OnPropertyIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationSubPagePresenter configurationPage = d as ConfigurationSubPagePresenter;

            if (configurationPage != null)
            {
                configurationPage.OnIsVisibleChanged();
            }
        }

        /// <summary>
        /// Called when the IsActive property has been set to true.
        /// </summary>
        protected virtual void OnActivated()
        {
            Subscribe();
            SetState(MonitoredValidFlags, true);
        }

        /// <summary>
        /// Called when a DataStore invalidation event is received
        /// </summary>
        /// <param name="update">The data carried to update the tab page after the event.</param>
        /// <param name="isLocalUpdate">Indicates if the event was generated by the local proxy instance.</param>
        protected virtual void OnCurrentEntityInvalidated(EventUpdateData update, bool isLocalUpdate)
        {
            // Only updates that share at least one monitored flag cause a refresh.
            if (update.ValidFlag.HasAtLeastOneFlag(MonitoredValidFlags))
            {
                SetState((ValidFlags)update.ValidFlag, isLocalUpdate);
            }
        }

        /// <summary>
        /// Called when the IsActive property has been set to false.
        /// </summary>
        protected virtual void OnDeactivated()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Called when the entity guid has changed.
        /// </summary>
        protected virtual void OnEntityGuidChanged()
        {
            // Passing a null isLocalUpdate means an entity switch only cycles State and does not
            // refresh data.
            SetState(MonitoredValidFlags, null);

            if (EntityChanged != null)
            {
                EntityChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the DataStore invalidation events are starting to be triggerd.
        /// </summary>
        protected virtual void OnEntityInvalidationBegins()
        {
        }

        /// <summary>
        /// Called when the DataStore invalidation events are ending to be triggerd.
        /// </summary>
        protected virtual void OnEntityInvalidationEnds()
        {
        }

        /// <summary>
        /// Called when a DataStore invalidation event is received
        /// </summary>
        /// <param name="update">The data carried to update the tab page after the event.</param>
        /// <param name="isLocalUpdate">Indicates if the event was generated by the local proxy instance.</param>
        /// <param name="isLast">Indicates if this situation is the last update of the batch received from the proxy.</param>
        protected virtual void OnOtherEntityInvalidated(EventUpdateData update, bool isLocalUpdate, bool isLast)
        {
        }

        /// <summary>
        /// Called when a DataStore invalidation event is received.
        /// Do not override this method but the update one.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Updates caused by a rollback are ignored, so the rollback below does not re-enter
            // this handler.
            if (e.IsRollbackUpdate) { return; }

            bool isLocalUpdate = e.IsLocalUpdate;
            var updates = e.Updates;

            if (IsActive && EntityGuid != Guid.Empty && updates.Count > 0)
            {
                // The guid is copied before dispatching, because a handler may change EntityGuid
                // while the loop runs.
                Guid entityGuid = EntityGuid;

                OnEntityInvalidationBegins();

                if (HasConfigurationChanged && !isLocalUpdate && IsRollbackNeeded(e))
                {
                    // Remote edits to this entity discard local changes; the warning is queued on
                    // the dispatcher so the dialog does not block inside the event.
                    RollbackConfiguration(true);

                    Action action = () => EmoMessageBox.Show(TLanguage.GetString(322), string.Empty, TLanguage.GetString(19),
                                EmoMessageBoxImage.Warning, Workspace.ActiveMonitor.Window);

                    Dispatcher.BeginInvoke(action);
                    // This path returns before OnEntityInvalidationEnds, so Begins is not paired
                    // with an Ends call.
                    return;
                }
                else
                {
                    for (int i = 0; i < updates.Count; i++)
                    {
                        EventUpdateData update = updates[i];
                        // isLast lets handlers for other entities batch their work until the final
                        // update, for example i = 2 of 3 updates.
                        bool isLast = (i == updates.Count - 1);

                        // System configuration updates are checked first, even when the page's
                        // entity is the system configuration.
                        if (Guids.SystemConfiguration.CompareTo(update.EntityGuid) == 0)
                        {
                            try
                            {
                                State = ModelState.Refreshing;
                                OnSystemConfigurationInvalidated(update, isLocalUpdate);
                            }
                            finally
                            {
                                State = ModelState.Active;
                            }
                        }
                        else if (entityGuid.CompareTo(update.EntityGuid) == 0)
                        {
                            try
                            {
                                State = ModelState.Refreshing;
                                OnCurrentEntityInvalidated(update, isLocalUpdate);
                            }
                            finally
                            {
                                State = ModelState.Active;
                            }
                        }
                        else
                        {
                            try
                            {
                                State = ModelState.Refreshing;
                                OnOtherEntityInvalidated(update, isLocalUpdate, isLast);
                            }
                            finally
                            {
                                State = ModelState.Active;
                            }
                        }
                    }
                }

                OnEntityInvalidationEnds();
            }
        }

        /// <summary>
        /// Called when the Proxy is disconnected.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // Logoff clears the entity and the dirty flag without prompting, since the directory
            // cannot be reached.
            EntityGuid = Guid.Empty;
            HasConfigurationChanged = false;
        }

        /// <summary>
        /// Called when the Proxy is connected.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
        }

        /// <summary>
        /// Called when the State is changed.
        /// </summary>
        protected virtual void OnStateChanged()
        {
        }

        /// <summary>
        /// Called when a DataStore invalidation event is received
        /// </summary>
        /// <param name="update">The data carried to update the tab page after the event.</param>
        /// <param name="isLocalUpdate">Indicates if the event was generated by the local proxy instance.</param>
        protected virtual void OnSystemConfigurationInvalidated(EventUpdateData update, bool isLocalUpdate)
        {
        }

        /// <summary>
        /// Called when the TabState is changed.
        /// </summary>
        protected virtual void OnTabStateChanged()
        {
            // Tab visibility drives IsVisible, but IsVisible can also be set directly without
            // changing IsTabVisible.
            IsVisible = IsTabVisible;

            if (TabStateChanged != null)
            {
                TabStateChanged(this, EventArgs.Empty);
            }
        }

        private void OnUpdateDSCompleted(IAsyncResult ar)
        {
            // Runs on the async callback; result.Error can be null even when the save fails, in
            // which case no message is shown.
            var result = Proxy.EntityManager.EndUpdateDS(ar);
            var beforeUnloading = (bool)ar.AsyncState;

            CompleteAsyncSaveState(beforeUnloading, result.Success, result.Error);
        }

        protected void CompleteAsyncSaveState(bool beforeUnloading, bool success, SystemError error = null)
        {
            if (!success && error != null)
            {
                EntityConfigurationHelper.DisplayErrorMessage(Proxy, error);
            }

            // Mirrors the sync path: a failed save during close is rolled back.
            if (!success && beforeUnloading)
            {
                RollbackConfiguration();
            }

            CommitConfigurationCompleted?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region ConfigurationSubPagePresenter - ConfigurationTabPage
        /// <summary>
        /// Gets whether the configuration is committed asynchronously.
        /// </summary>
        public virtual bool IsCommitAsync => false;

        #endregion
    }

}
