using System;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;

namespace Lantedor.Platform.Windows.Data.StateColors
{
    /// <summary>
    /// A model to deal with the colors of a specific state.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class State : DependencyObject
    {

        /// <summary>
        /// StateColor Property
        /// </summary>
        public static readonly DependencyProperty StateColorProperty =
            DependencyProperty.Register(nameof(StateColor), typeof(Color), typeof(State), new PropertyMetadata(default(Color), OnPropertyStateColorChanged));

        /// <summary>
        /// Defaults to true, so a State built by the parameterless constructor, or one whose JSON
        /// lacks the field, stays visible.
        /// </summary>
        public static readonly DependencyProperty IsStateVisibleProperty =
            DependencyProperty.Register(nameof(IsStateVisible), typeof(bool), typeof(State), new PropertyMetadata(true, OnPropertyStateVisibilityChanged));

        /// <summary>
        /// StateValue Property
        /// </summary>
        public static readonly DependencyProperty StateValueProperty =
            DependencyProperty.Register(nameof(StateValue), typeof(object), typeof(State), new PropertyMetadata(null));



        public State()
        {

        }

        public State(Enum item, int index)
          : this(item, index,Colors.Transparent, true)
        {

        }

        /// <summary>
        /// StateEnumType is not set here, so setting ValueAsInt later needs StateEnumType assigned
        /// first.
        /// </summary>
        public State(Enum item, int index, Color color, bool isStateVisible)
        {
            StateValue = item;
            // SetCurrentValue keeps any binding on StateColor and still fires the change callback,
            // so Changed is raised during construction when the colour differs from the default.
            SetCurrentValue(StateColorProperty, color);
            StateIndex = index;
            IsStateVisible = isStateVisible;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the state is visible in the dropdown.
        /// </summary>
        [JsonProperty]
        public bool IsStateVisible
        {
            get => (bool)GetValue(IsStateVisibleProperty);
            set => SetValue(IsStateVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets the state color.
        /// </summary>
        [JsonProperty]
        public Color StateColor
        {
            get => (Color)GetValue(StateColorProperty);
            set => SetValue(StateColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the state's Enum type.
        /// </summary>
        [JsonProperty]
        public Type StateEnumType { get; set; }

        /// <summary>
        /// Gets or sets the index of the state.
        /// </summary>
        public int StateIndex { get; set; }

        /// <summary>
        /// Gets or sets the value for the state.
        /// </summary>
        public Enum StateValue
        {
            get => (Enum)GetValue(StateValueProperty);
            set => SetValue(StateValueProperty, value);
        }

        /// <summary>
        /// ValueAsInt - convenience property for serialization purposes
        /// </summary>
        [JsonProperty]
        public int ValueAsInt
        {
            // Convert.ToInt32 on a null StateValue yields 0, so an unset value saves as 0.
            get { return Convert.ToInt32(StateValue);}
            set
            {
                // StateEnumType must be set before this runs; during JSON reading that depends on
                // property order, and a null type makes Enum.ToObject throw. An int with no
                // matching member still becomes an enum of that type, for example 7 on an enum
                // with values 0 to 3.
                StateValue = (Enum)Enum.ToObject(StateEnumType, value);
            }
        }

        /// <summary>
        /// Colour and visibility changes both raise the single Changed event; StateValue and
        /// StateIndex changes do not.
        /// </summary>
        private static void OnPropertyStateColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is State item)
            {
                item.OnItemPropertyChanged();
            }
        }

        private static void OnPropertyStateVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is State item)
            {
                item.OnItemPropertyChanged();
            }
        }
        /// <summary>
        /// Raised when the state value is changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised with an empty payload, so listeners must read the sender to learn which State
        /// changed.
        /// </summary>
        private void OnItemPropertyChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
