using System.Windows;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// Generic base class for conditions.
    /// </summary>
    public abstract class ConditionModel<T> : ConditionModel
    {
        /// <summary>
        /// The Value DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(ConditionModel<T>), new PropertyMetadata(default(T), OnPropertyValueChanged));

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="field">The condition's field.</param>
        protected ConditionModel(IFieldDescriptor field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets or sets the value of the condition.
        /// </summary>
        public new T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Implementation associating the methods and the property.
        /// </summary>
        /// <returns>The condition's value.</returns>
        protected override object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Implementation associating the method and the property while validating the type.
        /// </summary>
        /// <param name="value">The value to assign to the condition.</param>
        protected override void SetValue(object value)
        {
            // A value of the wrong type, or null for a reference T, is ignored without error, so
            // the previous value is kept.
            if (value is T t)
            {
                Value = t;
            }
        }

        protected virtual void OnValueChanged()
        {
            OnModified();
        }

        /// <summary>
        /// Fires on every real change of ValueProperty, including changes made through the base
        /// Value setter.
        /// </summary>
        protected static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ConditionModel<T>)?.OnValueChanged();
        }
    }
}
