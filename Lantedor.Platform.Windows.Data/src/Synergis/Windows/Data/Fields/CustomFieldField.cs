using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Platform.Common.Resources.Names;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Directory.Proxy.Helpers;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Represent a custom field with an associated entity type
    /// </summary>
    public class CustomFieldField : Field
    {   
        #region Properties

        /// <summary>
        /// Set only by the constructor and by CloneCore; the constructor never leaves it null.
        /// </summary>
        public ICustomField CustomField
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets if this field is a custom field
        /// </summary>
        public override bool IsCustomField
        {
            get
            {
                return true;
            }
        }

        public override Type PrintedType
        {
            get
            {
                // Falls back to Type, which the constructor sets to CustomFieldValueWrapper.
                if (CustomField == null)
                {
                    return Type;
                }
                switch (CustomField.ValueType)
                {
                    // Link, Regex and Image values are printed as strings or raw bytes, not as the
                    // custom field's own type; every other kind uses CustomField.Type.
                    case CustomFieldType.Link:
                        {
                            return typeof(string);
                        }
                    case CustomFieldType.Regex:
                        {
                            return typeof(string);
                        }
                    case CustomFieldType.Image:
                        {
                            return typeof(byte[]);
                        }
                }
                return CustomField.Type;
            }
            // Assignments are ignored. The printed type always comes from the custom field, so the
            // base PrintedType setter has no effect here.
            set
            {
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldField"/> class.
        /// </summary>
        /// <param name="customField"></param>
        /// <param name="displayEntityTypeInTitle"></param>
        public CustomFieldField(ICustomField customField, bool displayEntityTypeInTitle = true)
            : base("cf", typeof(object), true)
        {
            if (customField == null)
            {
                throw new ArgumentNullException("customField");
            }

            CustomField = customField;
            // The column name is built from the custom field and its entity type, which keeps the
            // same field name unique across entity types.
            this.Name = CustomFieldHelper.GetCustomFieldUniqueColumnName(customField, customField.EntityType);
            // Cell values for this column are wrapped, and the wrapper carries its own comparison
            // and equality rules.
            this.Type = typeof(CustomFieldValueWrapper);

            // Format of custom fields title: "{custom field name} ({entity type name})".
            if (displayEntityTypeInTitle)
            {   
                // For example, field "Badge" on entity type name "Cardholder" gives the title
                // "Badge (Cardholder)".
                Title = FormatTitle(customField.FieldName, customField.EntityType.GetName());
            }
            else
            {
                Title = customField.FieldName;
            }

            // The header icon is taken from the entity type, not from the custom field.
            Icon = customField.EntityType.GetSmallImageSource();
        }

        #endregion  

        #region Methods

        /// <summary>
        /// Create a copy of the current field.
        /// </summary>
        /// <returns>The field copy.</returns>
        public override object Clone()
        {
            // The constructor already sets the name, type, title and icon. CloneCore then copies
            // the base state from the source.
            CustomFieldField clone = new CustomFieldField(CustomField, true);
            clone.CloneCore(this);

            return clone;
        }

        /// <summary>
        /// Returns the title of the custom field (name + entity type).
        /// </summary>
        /// <param name="languageModule">Reference to the language module to get the localized strings</param>
        /// <returns></returns>
        public override string GetTitle(TLanguage languageModule)
        {
            // The localized title uses m_titleResourceId, which stays -1 unless base CloneCore
            // copied another value. It does not use the entity type name passed to the
            // constructor.
            return FormatTitle(languageModule, CustomField.FieldName, m_titleResourceId);
        }

        protected override void CloneCore(Field source)
        {
            base.CloneCore(source);

            // Throws InvalidCastException if the source is not a CustomFieldField.
            CustomFieldField customFieldSource = (CustomFieldField)source;
            this.Icon = customFieldSource.Icon;
            this.Title = customFieldSource.Title;
            this.CustomField = customFieldSource.CustomField;
        }

        /// <summary>
        /// Returns a localized string with the format {customfieldname} ({entityTypeName})
        /// </summary>
        /// <param name="language">Language module interface</param>
        /// <param name="customFieldName">Custom field name</param>
        /// <param name="entityTypeResourceId">Entity type resource id</param>
        /// <returns></returns>
        private static string FormatTitle(TLanguage language, string customFieldName, int entityTypeResourceId)
        {
            // Renders as "{name} ({localized entity type})", the same shape as the constructor's
            // title.
            return string.Format("{0} ({1})", customFieldName, language.GetStringBase(entityTypeResourceId));
        }

        private static string FormatTitle(string customFieldName, string entityTypeName)
        {
            return string.Format("{0} ({1})", customFieldName, entityTypeName);
        }

        #endregion        
    }   
}
