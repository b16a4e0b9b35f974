/*
 * Holds one custom field's definition: the entity type it belongs to, its name, data type, default
 * value, mandatory and unique flags, and its group and priority within that group.
 */
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    [Serializable]
    public sealed class CustomFieldDefinition
    {
        public EntityType EntityType { get; set; }
        public string FieldName { get; set; }
        public CustomFieldType CustomFieldType { get; set; }
        public string DefaultValue { get; set; }
        public bool IsMandatory { get; set; }  
        public bool IsUnique { get; set; }  
        public string GroupName { get; set; }
        public int GroupPriority { get; set; }

        /// <summary>
        /// Leaves strings null, flags false, GroupPriority zero and both enums at their default
        /// values.
        /// </summary>
        public CustomFieldDefinition() { }

        /// <summary>
        /// Copies every argument unchecked, so null or empty names pass through unchanged.
        /// </summary>
        public CustomFieldDefinition(EntityType EntityType, string FieldName, CustomFieldType CustomFieldType, 
            string DefaultValue, bool IsMandatory, bool IsUnique, string GroupName, int GroupPriority)
        {
            // Parameters share the property names, so the "this." qualifier is needed to assign
            // the properties instead of the parameters.
            this.EntityType = EntityType;
            this.FieldName = FieldName;
            this.CustomFieldType = CustomFieldType;
            this.DefaultValue = DefaultValue;
            this.IsMandatory = IsMandatory;
            this.IsUnique = IsUnique;
            this.GroupName = GroupName;
            this.GroupPriority = GroupPriority;
        }
    }
}
