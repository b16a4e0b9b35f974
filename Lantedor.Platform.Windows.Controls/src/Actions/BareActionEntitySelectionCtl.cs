using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Actions
{
    /// <summary>
    /// Bare action config control base class for controls allowing the selection of a resource or a source entity.
    /// </summary>
    public sealed class BareActionEntitySelectionCtl : ActionEntitySelectionCtl
    {
        #region Constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static BareActionEntitySelectionCtl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BareActionEntitySelectionCtl), new FrameworkPropertyMetadata(typeof(BareActionEntitySelectionCtl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BareActionEntitySelectionCtl"/> class.
        /// </summary>
        public BareActionEntitySelectionCtl()
            : base(true)
        { }

        #endregion
    }
}
