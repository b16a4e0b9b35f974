/*
 * Wraps a correlation data source registration as an event type item, taking its name, icon and
 * unique id from the registration. With a null registration it falls back to a localized name and
 * the information icon.
 */
using System;

using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Windows.Data.Events
{
    public class CorrelationEventTypeItem : EventTypeItem
    {
        #region Public Properties

        public IDataSourceRegistration Registration { get; }

        /// <summary>
        /// Callers read UniqueId through this override, so the Guid computed in the base
        /// constructor is not what they see; it is set only when a registration is given.
        /// </summary>
        public override Guid UniqueId { get; }

        #endregion Public Properties

        #region Public Constructors

        public CorrelationEventTypeItem(IDataSourceRegistration registration)
            : base(null, SmallImage.Information)
        {
            if (registration is null)
            {
                Name = TLanguage.GetString(16012);
            }
            else
            {
                Registration = registration;
                Name = registration.DataTypeName;
                Icon = registration.Icon;
                UniqueId = registration.DataType;
            }
        }

        #endregion Public Constructors
    }
}
