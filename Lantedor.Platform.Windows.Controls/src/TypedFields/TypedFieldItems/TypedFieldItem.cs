using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems
{
    /// <summary>
    /// The value of one custom field as an editor shows it: its identity and type, how it is configured (mandatory,
    /// read-only, default, value list) and whether the current value is valid. Subclasses hold the value of one
    /// field type.
    /// </summary>
    public abstract class TypedFieldItem : DependencyObject, IDisposable
    {
        #region Dependency properties

        public static readonly DependencyProperty IsMandatoryProperty =
            DependencyProperty.Register(nameof(IsMandatory), typeof(bool), typeof(TypedFieldItem), new PropertyMetadata(false, OnPropertyIsMandatoryChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(TypedFieldItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(nameof(IsValid), typeof(bool), typeof(TypedFieldItem), new PropertyMetadata(true, OnPropertyIsValidChanged));

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(TypedFieldItem), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty HasCurrentlyDefaultForbiddenValueProperty =
            DependencyProperty.Register(nameof(HasCurrentlyDefaultForbiddenValue), typeof(bool), typeof(TypedFieldItem), new PropertyMetadata(false));

        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register(nameof(GroupName), typeof(string), typeof(TypedFieldItem), new PropertyMetadata(null));

        public static readonly DependencyProperty GroupPriorityProperty =
            DependencyProperty.Register(nameof(GroupPriority), typeof(int), typeof(TypedFieldItem), new PropertyMetadata(0));

        #endregion

        private bool m_isConfigurationMode;
        private bool m_isDisposed;

        /// <summary>
        /// Raised when the value changed.
        /// </summary>
        public event EventHandler<TypedFieldEventArgs> ValueChanged;

        /// <summary>
        /// Raised when the value became valid or invalid.
        /// </summary>
        public event EventHandler<TypedFieldEventArgs> IsValidChanged;

        protected TypedFieldItem(Guid guidValue, CustomFieldType type)
        {
            GuidValue = guidValue;
            Type = type;
        }

        #region Properties

        /// <summary>
        /// The GUID of the custom field.
        /// </summary>
        public Guid GuidValue { get; }

        public CustomFieldType Type { get; }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public bool IsMandatory
        {
            get { return (bool)GetValue(IsMandatoryProperty); }
            set { SetValue(IsMandatoryProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// True once the user has set the value through the edit command, so neither the default value nor the
        /// "not set" marker (e.g. MinValue for a date) replaces it.
        /// </summary>
        public bool HasCurrentlyDefaultForbiddenValue
        {
            get { return (bool)GetValue(HasCurrentlyDefaultForbiddenValueProperty); }
            set { SetValue(HasCurrentlyDefaultForbiddenValueProperty, value); }
        }

        /// <summary>
        /// Set once the item is configured from its custom field.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// The entity type (or entity) the custom field belongs to.
        /// </summary>
        public Guid Owner { get; set; }

        /// <summary>
        /// The group the field is listed under (a dependency property, so that views can group and sort by it).
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// The field's rank within its group.
        /// </summary>
        public int GroupPriority
        {
            get { return (int)GetValue(GroupPriorityProperty); }
            set { SetValue(GroupPriorityProperty, value); }
        }

        /// <summary>
        /// The entity whose value the item edits (empty in a filter).
        /// </summary>
        public Guid EntityGuid { get; set; }

        /// <summary>
        /// The configured default value of the custom field.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// True when the field offers a list of values to choose from.
        /// </summary>
        public bool HasDefaultValueList { get; protected set; }

        /// <summary>
        /// Fields edited in the configuration of the custom field (rather than on an entity).
        /// </summary>
        public virtual bool IsConfigurationMode
        {
            get { return m_isConfigurationMode; }
            set { m_isConfigurationMode = value; }
        }

        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// The value the item holds.
        /// </summary>
        public abstract object Value { get; }

        /// <summary>
        /// The value that stands for "not set"; null when every value is allowed.
        /// </summary>
        public virtual object DefaultForbiddenValue => null;

        public virtual string ValueAsText => Value?.ToString() ?? string.Empty;

        protected bool IsDisposed => m_isDisposed;

        #endregion

        #region Methods

        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Gives the item its value to the configured default.
        /// </summary>
        public abstract void ResetToDefaultValue();

        /// <summary>
        /// The condition the item stands for in a query.
        /// </summary>
        public abstract ITypedFieldRange ToTypedFieldRange();

        /// <summary>
        /// Receives the values a field with a value list offers.
        /// </summary>
        public virtual void SetValueList(List<string> values)
        {
        }

        /// <summary>
        /// Called when the user asks to give a value to a field that has none yet.
        /// </summary>
        protected internal virtual void OnEditValueClicked()
        {
        }

        protected virtual void OnIsMandatoryChanged()
        {
        }

        protected virtual void OnValueChanged()
        {
            ValueChanged?.Invoke(this, new TypedFieldEventArgs(this));
        }

        /// <summary>
        /// The change callback of the value properties of the subclasses.
        /// </summary>
        protected static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TypedFieldItem item && !item.m_isDisposed)
            {
                item.OnValueChanged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            if (disposing)
            {
                ValueChanged = null;
                IsValidChanged = null;
            }
        }

        private static void OnPropertyIsMandatoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TypedFieldItem item)
            {
                item.OnIsMandatoryChanged();
            }
        }

        private static void OnPropertyIsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TypedFieldItem item)
            {
                item.IsValidChanged?.Invoke(item, new TypedFieldEventArgs(item));
            }
        }

        #endregion
    }
}
