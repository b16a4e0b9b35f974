/*
 * Inherits every inch conversion but uses RatioToInches 25.4, so 96 pixels at 96 dpi becomes 25.4
 * millimeters, still with two decimal digits.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using Lantedor.Sentinel.Resources;

    using JetBrains.Annotations;

    internal class MillimetersCroppingUnit : InchesCroppingUnit
    {
        #region Public properties

        [NotNull]
        public override string Name => TLanguage.GetString(3832);

        #endregion Public properties

        #region Protected properties

        protected override double RatioToInches => 25.4;

        #endregion Protected properties
    }
}
