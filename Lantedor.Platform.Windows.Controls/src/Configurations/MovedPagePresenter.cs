/*
 * Shows a notice that the page for a task or entity type has moved. It also provides texts for
 * going to the new location and for hiding the notice. Setup must run first: it stores the moved
 * item and the attribute's flag name, builds the three display texts, and reads the current flag
 * value from the system's advanced settings. Navigate then asks the workspace configuration
 * service to display the stored item. ApplyFlagToRemoveAsync writes the flag back into the
 * advanced settings and copies the saved value into DoNotShowAgain only when the save succeeds.
 */
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.Interfaces;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Platform.Windows.Data.Tasks;
using Lantedor.Platform.Resources.Provider.Source;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Presenter  for the moved pages view
    /// </summary>
    public sealed class MovedPagePresenter : ConfigurationSubPagePresenter, ISubConfigurationTabPage
    {
        #region Dependency properties

        /// <summary>
        /// Dependency property for <see cref="MoveDescriptionText"/>.
        /// </summary>
        public static readonly DependencyProperty MoveDescriptionTextProperty = DependencyProperty.Register(
            nameof(MoveDescriptionText),
            typeof(string),
            typeof(MovedPagePresenter));

        /// <summary>
        /// Dependency property for <see cref="NavigateText"/>.
        /// </summary>
        public static readonly DependencyProperty NavigateTextProperty = DependencyProperty.Register(
            nameof(NavigateText),
            typeof(string),
            typeof(MovedPagePresenter));

        /// <summary>
        /// Dependency property for <see cref="RemoveText"/>.
        /// </summary>
        public static readonly DependencyProperty RemoveTextProperty = DependencyProperty.Register(
            nameof(RemoveText),
            typeof(string),
            typeof(MovedPagePresenter));

        /// <summary>
        /// Dependency property for <see cref="DoNotShowAgain"/>.
        /// </summary>
        public static readonly DependencyProperty DoNotShowAgainProperty = DependencyProperty.Register(
            nameof(DoNotShowAgain),
            typeof(bool),
            typeof(MovedPagePresenter));
        #endregion

        #region Variables
        /// <summary>
        /// current item moved to
        /// </summary>
        private Enum m_item;

        /// <summary>
        /// Name of the advanced setting that records the do-not-show-again choice, copied from the
        /// moved attribute in Setup; when it is null or empty, ApplyFlagToRemoveAsync saves
        /// nothing.
        /// </summary>
        private string m_flag;
        #endregion
        #region Dependencies properties
        /// <summary>
        /// Get the move description text
        /// </summary>
        public string MoveDescriptionText
        {
            get { return (string)GetValue(MoveDescriptionTextProperty); }
            // Only Setup assigns the three description texts, so a view can read them but not
            // change them.
            private set { SetValue(MoveDescriptionTextProperty, value); }
        }

        /// <summary>
        /// Get the navigation text
        /// </summary>
        public string NavigateText
        {
            get { return (string)GetValue(NavigateTextProperty); }
            private set { SetValue(NavigateTextProperty, value); }
        }

        /// <summary>
        /// Get the remove text
        /// </summary>
        public string RemoveText
        {
            get { return (string)GetValue(RemoveTextProperty); }
            private set { SetValue(RemoveTextProperty, value); }
        }

        /// <summary>
        /// Check wether it shows again
        /// </summary>
        public bool DoNotShowAgain
        {
            get { return (bool)GetValue(DoNotShowAgainProperty); }
            // The public setter allows two-way binding, while ApplyFlagToRemoveAsync assigns it
            // only after a successful save.
            set { SetValue(DoNotShowAgainProperty, value); }
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Multi-entity pages don't contain IBOEntity
        /// </summary>
        public IBOEntity SubEntity
        {
            // Always returns null, and the setter discards its value, so this page never carries a
            // sub-entity.
            get { return null; }
            set { }
        }

        public override int Priority
        {
            get
            {
                return 0;
            }
        }

        protected override ValidFlags MonitoredValidFlags
        {
            // Returns the zero value of ValidFlags, so no flag bits are monitored for this page.
            get { return 0; }
        }
        #endregion
        #region overrides
        /// <summary>
        /// Called to create the corresponding view
        /// </summary>
        /// <returns></returns>
        public override IConfigurationSubPageView CreateView()
        {
            return new MovedPage();
        }

        /// <summary>
        /// Check wether the sub entity is supported
        /// </summary>
        /// <param name="entityId">entity Id</param>
        /// <returns></returns>
        public bool IsSubEntitySupported(Guid entityId)
        {
            // Always false, which matches SubEntity always being null.
            return false;
        }

        /// <summary>
        /// Refresh data 
        /// </summary>
        public override void RefreshData()
        {

        }
        #endregion

        

        /// <summary>
        /// Apply settings
        /// </summary>
        /// <param name="value">wether do not show gain</param>
        /// <returns></returns>
        internal async Task<bool> ApplyFlagToRemoveAsync(bool value)
        {
            bool success = false;
            // Without a flag name there is no setting to write, so the method returns false and
            // DoNotShowAgain stays unchanged.
            if (!String.IsNullOrEmpty(m_flag))
            {


                try
                {
                    var gds = Proxy.EntityManager.SystemConfiguration;


                    // Loads the advanced settings, creating them when absent, through the same
                    // helper Setup uses to read the flag.
                    var settings = MovedTasksHelper.GetOrCreateAdvancedSettings(Proxy);

                    // Setting names match case-insensitively, so a stored name that differs only
                    // in case is updated rather than duplicated. The value is stored as
                    // bool.ToString(), which gives "True" or "False".
                    var advSetting = settings.Settings.FirstOrDefault(x => StringComparer.InvariantCultureIgnoreCase.Equals(x.Name, m_flag));
                    if (advSetting != null)
                    {
                        advSetting.Value = value.ToString();
                    }
                    else
                    {
                        advSetting = new AdvancedSetting(m_flag, value.ToString());
                        settings.Settings.Add(advSetting);
                    }

                    // Serialization and the write to the system configuration are placed in this
                    // action and handed to DoUpdateAsync, so the serialized xml reflects the
                    // setting changed above.
                    var SaveConfigCleanup = new Action(() =>
                    {
                        string xml = settings.Serialize();
                        gds.AddOrUpdateSystemConfigElement(
                             SystemConfigurationType.AdvancedSettings, Guid.Empty, Guid.Empty, xml, -1);
                    });

                    var result = await Proxy.EntityManager.DoUpdateAsync(SaveConfigCleanup);
                    // A null result counts as success, as does one whose ErrorType is None; any
                    // other error type yields false.
                    success = result == null || result.ErrorType == ErrorType.None;
                }
                catch (Exception ex)
                {
                    // Failures are only traced; success stays false, so the caller gets false and
                    // DoNotShowAgain keeps its previous value.
                    Lantedor.Windows.Data.Diagnostics.ApplicationDiagnostic.Trace("Error occured when applying the system setting flag", ex);
                }
            }

            if (success)
            {
                DoNotShowAgain = value;
            }

            return success;
        }

        internal bool Navigate()
        {
            bool success = false;

            // Returns false only when no configuration service is registered; otherwise the
            // display request is handed over and counted as success without checking its outcome.
            var configService = Workspace.Services.Get<Synergis.Windows.Data.Interfaces.IConfigurationService>();

            if(configService != null)
            {
                configService.DisplayPage(m_item);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Setup view depending on wether teh moved page is a task or a sb entity
        /// </summary>
        /// <param name="item">moved page</param>
        /// <param name="currentPage">current page</param>
        /// <param name="movedAttribute">move attributes</param>
        public void Setup(Enum item, IConfigurationPage currentPage, MovedPageAttribute movedAttribute)
        {
            // Dereferences movedAttribute, and later currentPage and Proxy, so all of them must be
            // available when Setup is called.
            m_flag = movedAttribute.Flag;

            //Entity name or the task name
            string itemName = string.Empty;

            //Set icon.
            Icon = movedAttribute.Icon.GetImageSource();

            //Destination page.
            string movedToPageName = TLanguage.GetString(movedAttribute.DestinationResourceId);

            // Only a TaskCustomItem or an EntityType sets m_item and itemName; any other enum
            // leaves m_item as it was and itemName empty, so the texts are formatted with an empty
            // name.
            if (item is TaskCustomItem)
            {

                TaskCustomItem task = (TaskCustomItem)item;

                m_item = task;

                var enumAttribute = task.GetEnumerationAttribute();

                // When the task has no enumeration attribute, its name stays empty.
                if (enumAttribute != null)
                {
                    itemName = TLanguage.GetString(enumAttribute.ResourceId);
                }
            }
            else if (item is EntityType)
            {
                var entityType = (EntityType)item;

                m_item = entityType;
                var entityDefinition = GlobalTypes.GetEntityDefinition(entityType);

                itemName = TLanguage.GetString(entityDefinition.PluralNameUpperCaseResourceID);
            }

            // Each text is a localized format string filled with the item name, the destination
            // page name, or the current page name, in the order passed.
            MoveDescriptionText = string.Format(TLanguage.GetString(17553), itemName, movedToPageName);

            NavigateText = string.Format(TLanguage.GetString(17554), movedToPageName);

            RemoveText = string.Format(TLanguage.GetString(17555), itemName, currentPage.Name);

            var advanceSettings = MovedTasksHelper.GetOrCreateAdvancedSettings(this.Proxy);

            // When the helper yields no value for the flag, DoNotShowAgain starts as false.
            DoNotShowAgain = MovedTasksHelper.GetFlagValue(advanceSettings, m_flag) ?? false;
        }
    }
}
