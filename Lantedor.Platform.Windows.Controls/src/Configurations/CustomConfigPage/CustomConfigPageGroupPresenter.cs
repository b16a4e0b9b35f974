/*
 * Hosts several ICustomConfigPage instances as tabs of one CustomConfigPageGroup view, taking the
 * group's tab name, image and priority from a PageGroupDescriptor. CreateView must run before
 * AddCustomConfigPage, which adds a tab and subscribes to the page's events. The page list is read
 * back from the view, so before a view exists every loop over pages does nothing. The overrides
 * pass activation, entity changes, refresh, reset and save on to each page, and visibility events
 * show or hide the matching tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.Configurations.CustomConfigPage
{
    public sealed class CustomConfigPageGroupPresenter : ConfigurationSubPagePresenter
    {
        #region Fields

        private CustomConfigPageGroup m_view;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the view's page collection, or a new empty read-only list when there is no view
        /// or the view's collection is null, so callers never get null.
        /// </summary>
        public IReadOnlyCollection<ICustomConfigPage> ConfigPages => m_view?.CustomConfigPages ?? Enumerable.Empty<ICustomConfigPage>().ToList().AsReadOnly();

        public PageGroupDescriptor PageGroupDescriptor { get; }

        /// <summary>
        /// Falls back to 0 when no descriptor was given.
        /// </summary>
        public override int Priority => PageGroupDescriptor?.Priority ?? 0;

        public override ImageSource TabImage => PageGroupDescriptor.TabImage;

        /// <summary>
        /// A group without a name shows empty tab text.
        /// </summary>
        public override string TabText => PageGroupDescriptor.Name ?? string.Empty;

        public UIElement View
        {
            get { return (UIElement)GetValue(ViewPropertyKey.DependencyProperty); }
            private set { SetValue(ViewPropertyKey, value); }
        }

        protected override ValidFlags MonitoredValidFlags { get; } = ValidFlags.None;

        #endregion

        #region Constructors

        public CustomConfigPageGroupPresenter(PageGroupDescriptor descriptor)
        {
            PageGroupDescriptor = descriptor;
        }

        #endregion

        #region Public Methods

        public void AddCustomConfigPage(ICustomConfigPage customConfigPage)
        {
            Guard.ArgumentNotNull(customConfigPage, nameof(customConfigPage));
            // Pages are stored only in the view, so adding one before CreateView has nowhere to go
            // and throws.
            if (m_view == null) throw new InvalidOperationException("View must be created before adding pages.");
            
            m_view.AddTab(customConfigPage);
            SubscribeConfigPage(customConfigPage);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Unsubscribing walks the view's page list; m_view itself is not cleared here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            UnsubscribeConfigPages();
            View = null;
        }

        /// <summary>
        /// Base activation runs before the pages are activated; OnDeactivated deactivates the pages
        /// before the base.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            foreach (var customPage in ConfigPages)
            {
                customPage.Activate();
            }
        }

        protected override void OnDeactivated()
        {
            foreach (var customPage in ConfigPages)
            {
                customPage.Deactivate();
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// With no Entity, the pages keep their previous Guid; otherwise every page receives the
        /// same Guid.
        /// </summary>
        protected override void OnEntityGuidChanged()
        {
            if (Entity != null)
            {
                foreach (var customPage in ConfigPages)
                {
                    customPage.Entity = Entity.EntityGuid;
                }
            }

            base.OnEntityGuidChanged();
        }
        
        /// <summary>
        /// A modification from any page re-activates every page in the group, then reports the
        /// configuration as changed without checking IsDirty.
        /// </summary>
        private void OnConfigPageModified(object sender, EventArgs e)
        {
            ConfigPages.ForEach(o =>
            {
                o.Activate();
            });

            FireConfigurationChanged();
        }

        /// <summary>
        /// Senders that are not an ICustomConfigPage are ignored, and nothing happens when there is
        /// no view.
        /// </summary>
        private void OnConfigPageVisibilityChanged(object sender, EventArgs e)
        {
            if (sender is ICustomConfigPage customConfigPage)
            {
                if (customConfigPage.IsVisible)
                {
                    m_view?.ShowTab(customConfigPage);
                }
                else
                {
                    m_view?.HideTab(customConfigPage);
                }
            }
        }

        /// <summary>
        /// Each call replaces m_view, so ConfigPages then lists only the pages added to the new
        /// view.
        /// </summary>
        public override IConfigurationSubPageView CreateView()
        {
            m_view = new CustomConfigPageGroup();
            return m_view;
        }

        public override void RefreshData()
        {
            foreach (var customPage in ConfigPages)
            {
                customPage.Refresh();
            }
        }

        /// <summary>
        /// Resets the base first, then refreshes each page; the base result is returned as is.
        /// </summary>
        protected override bool ResetState(bool removeFromCache)
        {
            var forceAllSave = base.ResetState(removeFromCache);

            foreach (var customConfigPage in ConfigPages)
            {
                customConfigPage.Refresh();
            }

            return forceAllSave;
        }

        /// <summary>
        /// Each page gets its own BeforeSave: a page that aborts skips its own Save, and the group
        /// does not save if any page aborts.
        /// </summary>
        protected override bool SaveState(bool beforeUnloading)
        {
            // Each BeforeSave call overwrites abort, while anyAbort keeps any earlier veto. With
            // three pages where only the second aborts, the first and third save, the second does
            // not, and false is returned without the base save.
            var abort = false;
            var anyAbort = false;
            foreach (var customConfigPage in ConfigPages)
            {
                customConfigPage.BeforeSave(beforeUnloading, out abort);
                if (!abort)
                {
                    customConfigPage.Save();
                }
                else
                {
                    anyAbort = true;
                }
            }

            // Short-circuits, so the base save runs only when no page aborted.
            return !anyAbort && base.SaveState(beforeUnloading);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Does nothing for a null page.
        /// </summary>
        private void SubscribeConfigPage(ICustomConfigPage customPage)
        {
            if (customPage != null)
            {
                customPage.Modified += OnConfigPageModified;
                customPage.VisibilityChanged += OnConfigPageVisibilityChanged;
            }
        }

        /// <summary>
        /// Detaches both handlers from every page in ConfigPages; with no view there is nothing to
        /// detach.
        /// </summary>
        private void UnsubscribeConfigPages()
        {
            foreach (var customPage in ConfigPages)
            {
                customPage.Modified -= OnConfigPageModified;
                customPage.VisibilityChanged -= OnConfigPageVisibilityChanged;
            }
        }

        #endregion
        
        #region Private Fields

        /// <summary>
        /// Registered under the name View for this type; the key stays private, so only the View
        /// setter can write the property.
        /// </summary>
        private static readonly DependencyPropertyKey ViewPropertyKey = DependencyProperty.RegisterReadOnly("View", typeof(UIElement), typeof(CustomConfigPageGroupPresenter), new PropertyMetadata(null));
        
        #endregion
    }
}
