using System;
using System.Collections.ObjectModel;
using System.Windows;
using Newtonsoft.Json;

namespace Lantedor.Platform.Windows.Data.StateColors
{
    /// <summary>
    /// A model exposing a list of states with an associated color.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class StatesSection : DependencyObject
    {
        /// <summary>
        /// Section has no JsonProperty, so under OptIn only States is saved and Section is null
        /// after loading.
        /// </summary>
        public static readonly DependencyProperty SectionProperty =
            DependencyProperty.Register(nameof(Section), typeof(Enum), typeof(StatesSection), new PropertyMetadata(null));

        /// <summary>
        /// Not saved to JSON; callers must restore it after deserializing.
        /// </summary>
        public Enum Section
        {
            get => (Enum)GetValue(SectionProperty);
            set => SetValue(SectionProperty, value);
        }

        /// <summary>
        /// Gets the list of states for the section.
        /// </summary>
        [JsonProperty]
        public ObservableCollection<State> States { get; } = new ObservableCollection<State>();
    }
}
