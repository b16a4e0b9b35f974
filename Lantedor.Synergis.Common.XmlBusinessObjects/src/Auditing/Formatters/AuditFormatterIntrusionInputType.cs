using System.Collections.Generic;
using System.Globalization;
using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters
{
    internal class AuditFormatterIntrusionInputType : AuditFormatter
    {
        #region Methods

        #region GetAuditData
        /// <summary>
        /// Gets the audit data.
        /// </summary>
        /// <param name="auditDataStorage">The audit data storage.</param>
        /// <param name="auditAttribute">The audit attribute.</param>
        /// <returns>
        /// A list of audit data extracted from the specified data storage.
        /// </returns>
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // A null or non-definition value is replaced by the default definition, so setting or
            // clearing the type still compares and serializes two real objects.
            IntrusionInputTypeDefinitionXml oldValue = (auditDataStorage.OldValue as IntrusionInputTypeDefinitionXml ?? IntrusionInputTypeDefinitionXml.DefaultInputTypeDefinition);
            IntrusionInputTypeDefinitionXml newValue = (auditDataStorage.NewValue as IntrusionInputTypeDefinitionXml ?? IntrusionInputTypeDefinitionXml.DefaultInputTypeDefinition);
            
            // Only a change that is not Equals produces an entry. How equality is decided depends
            // on IntrusionInputTypeDefinitionXml.
            if (!Equals(oldValue, newValue))
            {
                AuditData data = new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId, AuditData.Serialize(oldValue), AuditData.Serialize(newValue));
                yield return data;
            }
        }

        #endregion

        #region Translate
        /// <summary>
        /// Translates the specified data.
        /// </summary>
        /// <param name="data">The audit data to translate.</param>
        /// <param name="auditAttribute">The audit attribute.</param>
        /// <param name="culture">The localized language to use</param>
        /// <returns>
        /// A display string of the audit data.
        /// </returns>
        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            AuditDataDisplay displayString = new AuditDataDisplay(data.EntityId, data.PropertyId);

            string displayMessage;
            try
            {
                var oldXml = AuditData.Deserialize<IntrusionInputTypeDefinitionXml>(data.OldValue);
                var newXml = AuditData.Deserialize<IntrusionInputTypeDefinitionXml>(data.NewValue);

                // Resource 11962 takes the entity names, the property description, and the old and
                // new type names.
                displayMessage = string.Format(TLanguage.GetString(11962, culture), GetNames(data, culture),
                                                            auditAttribute.GetPropertyDescription(culture), oldXml.GetInputTypeNameTranslated(), newXml.GetInputTypeNameTranslated());
            }
            catch
            {
                // Any failure, such as unreadable stored values, falls back to resource 13429,
                // which takes only the names and the property description.
                displayMessage = string.Format(TLanguage.GetString(13429, culture), GetNames(data, culture), auditAttribute.GetPropertyDescription(culture));
            }
            displayString.Message = displayMessage;
            return displayString;
        }
        #endregion
        #endregion
    }
}
