namespace Lantedor.Synergis.Windows.Data.Fields
{
    using System;
    using Lantedor.Platform.Interfaces.LicensePlateManagement;
    using Lantedor.Sentinel.Common.Interfaces.CustomFields;

    /// <summary>
    /// Represents a column for a LPR metadata
    /// </summary>
    public class MetadataField : Field
    {
        /// <summary>
        /// Gets the metadata info of this column
        /// </summary>
        public IMetadata Metadata { get; private set; }

        /// <summary>
        ///  Initializes a column for the LPR metadata cached in the synergis provider
        /// </summary>
        /// <param name="metadata"></param>
        public MetadataField(IMetadata metadata) : this(metadata, GetTypeFromValueType(metadata.ValueType))
        {
        }
        
        /// <summary>
        /// The Name given to the base is replaced below with the generated metadata name.
        /// </summary>
        public MetadataField(IMetadata metadata, Type type) : base("metadata", type, true)
        {
            if (metadata is null)
                throw new ArgumentNullException(nameof(metadata));

            Metadata = metadata;
            // The MD_ prefix keeps metadata column names apart from other column names.
            Name = GenerateMetaDataName(metadata.FieldName);
            Title = metadata.FieldName;
        }

        public static Type GetTypeFromValueType(CustomFieldType type)
        {
            // Only Int maps to int; every other custom field type is shown as string.
            if (type == CustomFieldType.Int)
            {
                return typeof(int);
            }
            return typeof(string);
        }

        /// <summary>
        /// Clones this object - that is, create a deep copy of it.
        /// </summary>
        /// <returns>An cloned object</returns>
        public override object Clone()
        {
            // The one-argument constructor recomputes the type from Metadata.ValueType, and
            // CloneCore then copies this column's state.
            MetadataField newField = new MetadataField(this.Metadata);
            newField.CloneCore(this);
            return newField;
        }

        /// <summary>
        /// Generate a metadata name
        /// </summary>
        /// <param name="name">metadata name</param>
        /// <returns></returns>
        public static string GenerateMetaDataName(string name)
        {
            string tmpName = ConvertToCLSCompliant(name);
            return string.Format("MD_{0}", tmpName);
        }
    }
}
