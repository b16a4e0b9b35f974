using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents a class that serves as presentation object for Availability selection modes.
    /// </summary>
    public class SelectionSchedule : DependencyObject
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="SelectionSchedule.IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(SelectionSchedule), new PropertyMetadata(false));

        #endregion Dependency Properties

        #region Properties

        /// <summary>
        /// Gets the brush color of the Availability
        /// </summary>
        public SolidColorBrush Color { get; private set; }

        /// <summary>
        /// Gets or sets the value indicating the Coverage represented
        /// </summary>
        public CoverageBase Coverage { get; set; }

        /// <summary>
        /// Gets the id of the Availability
        /// </summary>
        public byte Id { get; private set; }

        /// <summary>
        /// Gets or sets the selected value of this control.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // The value lives in the WPF property system, so bindings are notified when it
                // changes; it defaults to false.
                return (bool)GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Gets the name of the Availability
        /// </summary>
        public string Name { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SelectionMode class
        /// </summary>
        /// <param name="id">Id of the availability</param>
        /// <param name="name">Name of the availability</param>
        /// <param name="color">Color of the selection mode</param>
        /// <param name="coverage">CoverageBase Availability represents</param>
        public SelectionSchedule(byte id, string name, SolidColorBrush color, CoverageBase coverage)
        {
            // Id, Name and Color are set only here, so a clone is the one way to get another
            // instance with the same values.
            Id = id;
            Name = name;
            Color = color;
            Coverage = coverage;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns cloned object of this object
        /// </summary>
        /// <returns></returns>
        public SelectionSchedule Clone()
        {
            // The clone shares the same Color brush and Coverage objects and starts with
            // IsSelected false, because the constructor does not copy selection state.
            return new SelectionSchedule(Id, Name, Color, Coverage);
        }

        #endregion Public Methods
    }
}
