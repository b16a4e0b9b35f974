// Stand-in for the SDK's collection of an entity's custom field values.
using System.Collections.Generic;

namespace Lantedor.Sdk.Entities.CustomFields
{
    public class CustomFieldValueCollection : List<CustomFieldValue>
    {
    }
}
