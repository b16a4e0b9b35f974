// Stand-in for the SDK's custom field value of an entity.
namespace Lantedor.Sdk.Entities.CustomFields
{
    public class CustomFieldValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
