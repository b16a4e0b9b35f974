// Stand-in for the host platform's metadata field of a licence plate read.
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IMetadata
    {
        string FieldName { get; }

        CustomFieldType ValueType { get; }
    }
}
