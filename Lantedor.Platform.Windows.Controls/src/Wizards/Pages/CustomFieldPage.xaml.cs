/*
 * A wizard page that collects custom field values for the entity type being created. The
 * constructor asks CustomFieldHelper for the custom fields related to that type. It turns each
 * field into an editor item and keeps only those for which an item is created. It subscribes to
 * each item's ValueChanged so that any edit is raised as a page state change. IsStateValid
 * requires every item to be valid. Dispose undoes the subscriptions, disposes the items and drops
 * the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Windows.Controls.CustomFields;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls.Wizards;

namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    /// <summary>
    /// Interaction logic for CustomFieldPage.xaml
    /// </summary>
    public partial class CustomFieldPage : WizardPageBase
    {
        #region Properties

        public ObservableCollection<TypedFieldItemValueBase> CustomFields
        {
            get;
            private set;
        }


        public override bool IsStateValid
        {
            // All returns true on an empty collection, so a type with no custom fields always
            // gives a valid page.
            get { return CustomFields.All(item => item.IsValueValid()); }
        }

        public bool HasCustomFields
        {
            // False when no related field produced an item, including when none exist.
            get { return CustomFields.Count > 0; }
        }

        #endregion

        #region Constructor

        public CustomFieldPage(
            WizardStateMachine stateMachine,
            EntityTypeData entityTypeToCreate,
            GetPageDelegate goBack,
            GetPageDelegate goNext)
            : base(stateMachine, goBack, goNext)
        {
            // Created before InitializeComponent so the collection exists when the markup is
            // loaded.
            CustomFields = new ObservableCollection<TypedFieldItemValueBase>();

            StepTitle = TLanguage.GetString(1823);
            InitializeComponent();

            var relatedCustomFields = CustomFieldHelper.GetRelatedCustomFields(Proxy, entityTypeToCreate);

            foreach (var item in relatedCustomFields)
            {
                var fieldItem = CustomFieldItemHelper.CreateCustomFieldItem(Workspace, item, Guid.Empty);

                // A null item is skipped, so that field takes no part in validation or state
                // changes.
                if (fieldItem != null)
                {
                    fieldItem.ValueChanged += OnCustomFieldItemChanged;
                    CustomFields.Add(fieldItem);
                }
            }
            m_panel.Initialize(Workspace);
        }


        protected override void Dispose(bool disposing)
        {
            // CustomFields is set to null below, so this check makes a second Dispose(true) skip
            // the loop instead of dereferencing null.
            if (disposing && CustomFields != null)
            {
                foreach (var item in CustomFields)
                {
                    // Unsubscribing before disposing stops a late ValueChanged from reaching this
                    // page and means the items no longer hold a reference to it.
                    item.ValueChanged -= OnCustomFieldItemChanged;
                    item.Dispose();
                }

                CustomFields.Clear();
                CustomFields = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void OnCustomFieldItemChanged(object sender, TypedFieldEventArgs e)
        {
            // Every field edit is forwarded as a page state change, so listeners can re-read
            // IsStateValid.
            RaiseStateChanged();
        }
        #endregion
    }
}
