using System;
using System.Windows;
using Lantedor.Platform.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Components;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base implementation of the contract used to create pinnable popup content.
    /// </summary>
    public abstract class PinnableContentBuilder : ComponentBase, IPinnablePopupContentBuilder
    {
        #region Properties

        /// <summary>
        /// Gets the type of this component.
        /// </summary>
        public override Guid Type => Components.PinnableContentBuilder;

        #endregion

        #region Public methods


        /// <summary>
        /// Creates the pinnable content.
        /// </summary>
        /// <returns>A <see cref="FrameworkElement"/> containing the content.</returns>
        public abstract FrameworkElement CreateContent();

        #endregion
    }
}
