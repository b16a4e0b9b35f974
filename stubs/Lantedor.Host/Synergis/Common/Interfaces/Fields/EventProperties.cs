// Stand-in for the host platform's names of event fields (Lantedor.Synergis.Common.Interfaces.Fields.EventProperties); each name is the field's own name.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    public static class EventProperties
    {
        public const string OWNERPROPERTYSTR_AlarmGuid = "AlarmGuid";

        public const string OWNERPROPERTYSTR_LprDevice = "LprDevice";

        public const string OWNERPROPERTYSTR_LprCameraDeviceId = "LprCameraDeviceId";
    }
}
