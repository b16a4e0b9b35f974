using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A value of one of a device's custom fields to send to the unit.
    /// </summary>
    public sealed class DeviceCustomPropertyUpdate
    {
        public DeviceCustomPropertyUpdate(Guid deviceGuid, string propertyName, string value)
        {
            DeviceGuid = deviceGuid;
            PropertyName = propertyName;
            Value = value;
        }

        public Guid DeviceGuid { get; }

        public string PropertyName { get; }

        public string Value { get; }

        public override string ToString() => $"{DeviceGuid}.{PropertyName} = {Value}";
    }
}
