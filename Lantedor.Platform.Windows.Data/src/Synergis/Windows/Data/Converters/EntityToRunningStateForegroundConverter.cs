using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Brushes are public fields that can be set per instance in XAML. A null field falls back to
    /// its static default.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ValueConversion(typeof(Guid), typeof(string))]
    public class EntityToRunningStateForegroundConverter : WorkspaceConverter
    {

        #region Member variables

        /// <summary>
        /// The solid color brush for warning foreground color
        /// </summary>
        public SolidColorBrush WarningBrush;
        /// <summary>
        /// The solid color brush for error foreground color
        /// </summary>
        public SolidColorBrush NotRunningBrush;
        /// <summary>
        /// The solid color brush for normal foreground color
        /// </summary>
        public SolidColorBrush NormalBrush;

        #endregion

        #region public staic members

        /// <summary>
        /// Set the default foreground if this converter is not used.
        /// </summary>
        public static readonly SolidColorBrush DefaultNotRunningBrush = new SolidColorBrush(Color.FromArgb(255, 255, 51, 51));
        private static readonly SolidColorBrush DefaultNormalBrush = new SolidColorBrush(Colors.White);
        private static readonly SolidColorBrush DefaultWarningBrush = new SolidColorBrush(Colors.Yellow);

        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Returns the foreground brush matching the running state of the specified entity.
        /// </summary>
        /// <param name="value">The value being converter.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The not-running brush is also the result for an empty Guid, a missing proxy, or an
            // unknown entity, so unresolved items look stopped.
            SolidColorBrush solidColorBrush = NotRunningBrush ?? DefaultNotRunningBrush;

            if (Proxy != null && value is Guid && (Guid)value != Guid.Empty)
            {
                Guid objGuid = (Guid)value;

                SolidColorBrush scWarningBrush = WarningBrush ?? DefaultWarningBrush;
                SolidColorBrush scNormalBrush = NormalBrush ?? DefaultNormalBrush;

                var objBoEntity = Proxy.EntityManager.GetEntity<IBOEntity>(objGuid);
                if (objBoEntity == null)
                {
                    return solidColorBrush;
                }
                switch (objBoEntity.RunningState)
                {
                    case RunningState.NotRunning:
                        return solidColorBrush;
                    case RunningState.ConfigurationWarning:
                        return scWarningBrush;
                    // Every state other than NotRunning and ConfigurationWarning is drawn with the
                    // normal brush, including states that may be added later.
                    default:
                        return scNormalBrush;
                }
            }

            return solidColorBrush;
        }
        #endregion
    }
}
