using System;
using System.Globalization;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters
{
    /// <summary>
    /// Properly translates intrusion input type definition configuration audits.
    /// </summary>
    class AuditFormatterIntrusionInputTypeDefinitionConfiguration : AuditFormatterIAuditableList
    {
        /// <summary>
        /// Property id of the custom-icon setting on an input type definition; ItemModified
        /// compares against it.
        /// </summary>
        private static readonly Guid CustomIconProperyId = Guid.Parse("516AB230-F73D-46BB-8617-E54D8D46F79E");

        #region Methods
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
        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute,
            CultureInfo culture = null)
        {
            // Only list additions and removals get a message; every other change type returns null
            // below.
            var itemListAddition = GetListItemAddition(data);
            switch (itemListAddition.ChangeType)
            {
                case ListItemAdditionType.Add:
                    return new AuditDataDisplay(data)
                    {
                        Message = string.Format(GetResourceString(11965, culture), GetResourceString(15060, culture), itemListAddition.ItemName)
                    };

                case ListItemAdditionType.Remove:
                    return new AuditDataDisplay(data)
                    {
                        Message = string.Format(GetResourceString(11966, culture), GetResourceString(15060, culture), itemListAddition.ItemName)
                    };

                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a list item audit corresponding to the given item
        /// </summary>
        /// <param name="entityId">entity id</param>
        /// <param name="listItem">list item</param>
        /// <param name="listItemAdditionType">Additional information to troubleshoot item in list creation</param>
        /// <param name="auditAttribute">audit attribute</param>
        protected override AuditDataListItemAddition CreateItemListAudit(Guid entityId, IAuditableListItem listItem, ListItemAdditionType listItemAdditionType, AuditAttribute auditAttribute)
        {
            // The item is named by its translated input type name, so the text in the audit
            // depends on the culture active when it is recorded.
            return new AuditDataListItemAddition(entityId, ((IntrusionInputTypeDefinitionXml) listItem).GetInputTypeNameTranslated(), listItemAdditionType);
        }

        /// <summary>
        /// An item was modified in the origianl list
        /// </summary>
        /// <param name="auditData">audit data to modify</param>
        /// <param name="oldListItem">old list item</param>
        /// <param name="newListItem">new list item</param>
        /// <param name="auditAttribute">audit attribute</param>
        protected override void ItemModified(AuditData auditData, IAuditableListItem oldListItem, IAuditableListItem newListItem, AuditAttribute auditAttribute)
        {
            // When the icon changes, the entry shows the type's name instead of the raw icon
            // value.
            if (auditData.PropertyId == CustomIconProperyId)
            {
                auditData.ValueEx = ((IntrusionInputTypeDefinitionXml) newListItem).GetInputTypeNameTranslated();
            }
        }
        #endregion
        #endregion
    }
}
