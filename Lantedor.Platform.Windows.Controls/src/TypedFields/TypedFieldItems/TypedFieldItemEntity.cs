using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// TypedFieldItemEntity is business object that model one Entity field
    /// It is offering edit capacities and Typed field display supports
    /// </summary>
    internal class TypedFieldItemEntity : TypedFieldItemValueBase
    {
        #region Public Dependency properties

        #region Public Static Fields

        /// <summary>
        /// Identifies the Entity dependency property.
        /// </summary>
        /// <returns>Returns:The property registered as
        /// Entity.</returns>
        internal static readonly DependencyProperty EntityValueProperty = DependencyProperty.Register(
            "EntityValue", typeof(Guid), typeof(TypedFieldItemEntity),
            new PropertyMetadata(OnPropertyValueChanged));

        /// <summary>
        /// Identifies the Workspace dependency property.
        /// </summary>
        public static readonly DependencyProperty WorkspaceProperty = DependencyProperty.Register(
            "Workspace", typeof(IWorkspace), typeof(TypedFieldItemEntity), new PropertyMetadata(null));

        #endregion

        #endregion Public Dependency properties

        #region Public constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guidValue">guid of the property</param>
        public TypedFieldItemEntity(System.Guid guidValue)
            : base(guidValue, CustomFieldType.Entity)
        {
            // Guid.Empty means no entity is linked; validation and ValueAsText test for it.
            EntityValue = Guid.Empty;
        }

        #endregion

        /// <summary>
        /// Initialize the workspace object
        /// </summary>
        /// <param name="workspace">base object Workspace</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            // Kept so ValueAsText can resolve the entity name.
            Workspace = workspace;
        }

        /// <summary>
        /// Convert the default value and set the value
        /// </summary>
        public override void ResetToDefaultValue()
        {
            // Only a Guid default is applied; any other default leaves the current value
            // untouched.
            if (DefaultValue is Guid)
            {
                SetValue((Guid)DefaultValue);
            }
        }

        /// <summary>
        /// Check if the guid value of the entity is mandatory and empty then it would be false else TypedField base class is validated for consistency
        /// </summary>
        /// <returns>true if the field value is valid, false if not</returns>
        public override bool IsValueValid()
        {
            // A mandatory field is valid only when an entity is set, and the base checks are
            // skipped in that case.
            if (IsMandatory)
            {
                return EntityValue != Guid.Empty;
            }
            // check all the basic rule not the model ones
            return base.IsValueValid();
        }

        /// <summary>
        /// Get the name of the referenced entity from the workspace
        /// </summary>
        public override string ValueAsText
        {
            get
            {
                // Needs Workspace set by Initialize first, or a non-empty value fails here; an
                // unknown entity gives null.
                return EntityValue == Guid.Empty ? null : Workspace.Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity>(EntityValue)?.Name;
            }
        }

        #region Public properties

        /// <summary>
        /// Get or set the Entity value
        /// </summary>
        internal Guid EntityValue
        {
            get
            {
                return (Guid)GetValue(EntityValueProperty);
            }

            set
            {
                SetValue(EntityValueProperty, value);
            }
        }

        public override object Value
        {
            get
            {
                return EntityValue;
            }
        }

        /// <summary>
        /// Get or set the workspace used to look up the entity
        /// </summary>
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

        #endregion

        /// <summary>
        /// set the value for Entity business object from core structure value
        /// </summary>
        /// <param name="keyPair">reference on structure containing the field value</param>
        public override void SetValue(XmlCustomField.ColumnKeyPair keyPair)
        {
            EntityValue = keyPair.GuidValue;
        }

        /// <summary>
        /// Set a Guid value in the class
        /// </summary>
        /// <param name="value">value to set</param>
        public override void SetValue(object value)
        {
            // Only a boxed Guid is accepted; a Guid string throws.
            if (value is Guid)
            {
                EntityValue = (Guid)value;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Send the guid value to a structure asssigned
        /// </summary>
        /// <param name="keyPair">reference on structure containing the field value</param>
        protected override void GetValue(ref XmlCustomField.ColumnKeyPair keyPair)
        {
            keyPair.GuidValue = this.EntityValue;
        }
    }
}
