/*
 * Adapts one ICustomConfigPage to the configuration sub-page lifecycle. The constructor copies the
 * page's name, image, category and view, then subscribes to its Modified and VisibilityChanged
 * events. The overrides pass activation, entity changes, refresh, reset and save on to the page,
 * and the page's IsDirty flag decides whether the configuration is reported as changed or
 * unchanged. Dispose unsubscribes and drops both the page and the view; after that, the calls that
 * forward to the page are skipped.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.Configurations.CustomConfigPage
{
    public sealed class CustomConfigPageContainerPresenter : ConfigurationSubPagePresenter
    {
        #region Fields

        /// <summary>
        /// Becomes null only in Dispose; the constructor reads from the page directly, so a null
        /// argument throws there.
        /// </summary>
        private ICustomConfigPage m_configPage;

        #endregion

        #region Properties

        public ICustomConfigPage ConfigPage => m_configPage;

        /// <summary>
        /// Falls back to 0 once the page has been released.
        /// </summary>
        public override int Priority => m_configPage?.Priority ?? 0;

        public override ImageSource TabImage => m_configPage?.Image;

        public override string TabText => m_configPage != null ? m_configPage.Name : string.Empty;

        /// <summary>
        /// A read-only dependency property backed by ViewPropertyKey, so bindings are notified of
        /// changes while only this class can set it.
        /// </summary>
        public UIElement View
        {
            get { return (UIElement)GetValue(ViewPropertyKey.DependencyProperty); }
            private set { SetValue(ViewPropertyKey, value); }
        }

        protected override ValidFlags MonitoredValidFlags { get; } = ValidFlags.None;

        #endregion

        #region Constructors

        public CustomConfigPageContainerPresenter(ICustomConfigPage configPage)
        {
            m_configPage = configPage;
            View = configPage.View;
            SubscribeConfigPage();

            Name = configPage.Name;
            Icon = m_configPage.Image;

            Category = ConfigPage.Category;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Base disposal runs first; the null check turns a second Dispose call into a no-op for
        /// the page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (m_configPage != null)
            {
                UnsubscribeConfigPage();
                m_configPage = null;
                View = null;
            }
        }

        /// <summary>
        /// Base activation runs before the page is activated, and OnDeactivated deactivates the
        /// page before the base, so the page's active period sits inside the presenter's.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            if (m_configPage != null)
            {
                m_configPage.Activate();
            }
        }

        protected override void OnDeactivated()
        {
            if (m_configPage != null)
            {
                m_configPage.Deactivate();
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Pushes the new entity's Guid to the page before base handling; with no Entity, the page
        /// keeps its previous Guid.
        /// </summary>
        protected override void OnEntityGuidChanged()
        {
            if (m_configPage != null && Entity != null)
            {
                m_configPage.Entity = Entity.EntityGuid;
            }

            base.OnEntityGuidChanged();
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Reports unchanged only when the sender is a page that is no longer dirty; any other
        /// sender, including one that is not an ICustomConfigPage, is reported as a change.
        /// </summary>
        private void OnConfigPageModified(object sender, EventArgs e)
        {
            var eSource = sender as ICustomConfigPage;
            if (eSource != null && !eSource.IsDirty)
                FireConfigurationUnchanged();
            else
                FireConfigurationChanged();
        }

        /// <summary>
        /// Copies the page's IsVisible onto the tab's visibility.
        /// </summary>
        private void OnConfigPageVisibilityChanged(object sender, EventArgs e)
        {
            if (m_configPage != null)
                IsTabVisible = m_configPage.IsVisible;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call builds a new container view over the same page.
        /// </summary>
        public override IConfigurationSubPageView CreateView()
        {
            return new CustomConfigPageContainer(m_configPage);
        }

        public override void RefreshData()
        {
            m_configPage?.Refresh();
        }

        /// <summary>
        /// Acts only when the state is Active, sending changed or unchanged from the page's
        /// IsDirty; other states raise nothing, and the base method is not called.
        /// </summary>
        protected override void OnStateChanged()
        {
            if ((m_configPage != null) && (State == ModelState.Active))
            {
                if (m_configPage.IsDirty)
                    FireConfigurationChanged();
                else
                    FireConfigurationUnchanged();
            }
        }

        /// <summary>
        /// Resets the base first, then reloads the page and clears its dirty flag; the base result
        /// is returned as is.
        /// </summary>
        protected override bool ResetState(bool removeFromCache)
        {
            var forceAllSave = base.ResetState(removeFromCache);

            if (m_configPage != null)
            {
                m_configPage.Refresh();
                m_configPage.IsDirty = false;
            }

            return forceAllSave;
        }

        /// <summary>
        /// BeforeSave can veto the save. If it sets abort to true, Save is skipped, IsDirty is left
        /// unchanged, and false is returned without calling the base SaveState; otherwise the page
        /// saves, is marked clean, and the base result is returned.
        /// </summary>
        protected override bool SaveState(bool beforeUnloading)
        {
            var abort = false;
            if (m_configPage != null)
            {
                m_configPage.BeforeSave(beforeUnloading, out abort);
                if (!abort)
                {
                    m_configPage.Save();
                    m_configPage.IsDirty = false;
                }
            }

            return !abort && base.SaveState(beforeUnloading);
        }

        /// <summary>
        /// Pairs with UnsubscribeConfigPage, which Dispose calls while m_configPage still refers to
        /// the same page, before clearing it.
        /// </summary>
        private void SubscribeConfigPage()
        {
            if (m_configPage != null)
            {
                m_configPage.Modified += OnConfigPageModified;
                m_configPage.VisibilityChanged += OnConfigPageVisibilityChanged;
            }
        }

        private void UnsubscribeConfigPage()
        {
            if (m_configPage != null)
            {
                m_configPage.Modified -= OnConfigPageModified;
                m_configPage.VisibilityChanged -= OnConfigPageVisibilityChanged;
            }
        }

        #endregion
        
        #region Private Fields

        /// <summary>
        /// Registered under the name View for this type; the key stays private, so only the View
        /// setter can write the property.
        /// </summary>
        private static readonly DependencyPropertyKey ViewPropertyKey = DependencyProperty.RegisterReadOnly("View", typeof(UIElement), typeof(CustomConfigPageContainerPresenter), new PropertyMetadata(null));
        
        #endregion
    }
}
