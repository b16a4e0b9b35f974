/*
 * Produces audit entries only for settings keys that carry no audit attribute, comparing the old
 * and new key-value dictionaries held in the audit storage. GetAuditData first reflects over
 * UnitAssistantSettings, recursing into nested settings types, to collect the names of unaudited
 * properties. It filters both dictionaries down to those keys and splits them into added, removed
 * and changed sets. Each set becomes AuditData records whose ValueEx holds the key, and Translate
 * turns one record into a localized line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Resources;
using Lantedor.UnitAssistant.Interface.Settings;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    internal class AuditFormatterUnauditedUnitAssistantSettings : AuditFormatter
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            var auditdatas = new List<AuditData>();

            //get the old and new dic
            var unAuditedProperties = FindUnauditedProperties(typeof(UnitAssistantSettings));
            // A missing value, or one that is not a string dictionary, is treated as empty, so a
            // first save reports every unaudited key as added.
            var oldDic = FilterAuditedProperties((auditDataStorage.OldValue as IDictionary<string, string>) ?? new Dictionary<string, string>(), unAuditedProperties);
            var newDic = FilterAuditedProperties((auditDataStorage.NewValue as IDictionary<string, string>) ?? new Dictionary<string, string>(), unAuditedProperties);

            //get added keys ignore removed ones
            var addedElementsKeys = newDic.Where(e => !oldDic.ContainsKey(e.Key)).ToList();

            //get removed elements
            var removedElementsKeys = oldDic.Where(e => !newDic.ContainsKey(e.Key)).ToList();

            //we match old and new dataset minus those we know since we have already seen them
            var remainingKeys = newDic.Keys.Except(addedElementsKeys.Select(e => e.Key).ToList());

            //we change dictionary value
            var modifiedKeys = remainingKeys.Where(k => oldDic[k] != newDic[k]).ToList();

            //we generate audit datas from these dictionary
            auditdatas.AddRange(GetAddedAuditDatas(addedElementsKeys, auditDataStorage));
            // Removed keys come from the old side only, so each entry carries the old value and an
            // empty new value.
            auditdatas.AddRange(GetRemovedAuditDatas(removedElementsKeys, auditDataStorage));
            // Modified keys are those present in both filtered dictionaries with different
            // strings. For example, old {A:1,B:2} and new {A:1,B:3,C:4} yield C as added, B as
            // modified from 2 to 3, and nothing for A.
            auditdatas.AddRange(GetModifiedAuditDatas(modifiedKeys, oldDic, newDic, auditDataStorage));

            return auditdatas;
        }

        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            // Resource string 11961 is filled with the attribute's property description, the key
            // prefixed by a dash, then the old and new values.
            var translatedString = TLanguage.GetString(11961, culture).Format(auditAttribute.GetPropertyDescription(culture),
                    $" - {data.ValueEx}", data.OldValue, data.NewValue);

            return new AuditDataDisplay(data, translatedString);
        }

        /// <summary>
        /// Will return the list of settings properties which don't use the <see cref="AuditAttribute"/>.
        /// </summary>
        /// <param name="type">Initial type of settings.</param>
        /// <returns>List with the non audited properties</returns>
        private static List<string> FindUnauditedProperties(Type type)
        {
            var unauditedProperties = new List<string>();

            //Gets all the Non-audited properties
            foreach (PropertyInfo parameterProperty in type.GetProperties())
            {
                // Properties whose type derives from Settings.Settings are not listed themselves;
                // their own properties are collected instead, so names from nested settings land
                // in one flat list.
                if (typeof(Settings.Settings).IsAssignableFrom(parameterProperty.PropertyType))
                {
                    //Recursive
                    unauditedProperties.AddRange(FindUnauditedProperties(parameterProperty.PropertyType));
                }
                else if (!parameterProperty.CustomAttributes.Any(attr => typeof(AuditAttribute).IsAssignableFrom(attr.AttributeType)))
                {
                    // Only the bare property name is kept, without any parent path, so dictionary
                    // keys are matched by simple name.
                    unauditedProperties.Add(parameterProperty.Name);
                }
            }

            return unauditedProperties;
        }

        private IDictionary<string, string> FilterAuditedProperties(IDictionary<string, string> dictionary, IEnumerable<string> unauditedProperties)
        {
            // Keeps only entries whose key is an unaudited property name; keys of audited
            // properties are dropped here.
            return dictionary.Where(e => unauditedProperties.Contains(e.Key)).ToDictionary(e => e.Key, e => e.Value);
        }

        private IEnumerable<AuditData> GetAddedAuditDatas(IEnumerable<KeyValuePair<string, string>> addedElements, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();
            // Added entries have an empty old value and the key in ValueEx.
            addedElements.ForEach(e => auditDatas.Add(new AuditData(storage.EntityId, storage.PropertyId, "", e.Value) { ValueEx = e.Key }));
            return auditDatas;
        }

        private IEnumerable<AuditData> GetRemovedAuditDatas(IEnumerable<KeyValuePair<string, string>> removedElements, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();
            removedElements.ForEach(e => auditDatas.Add(new AuditData(storage.EntityId, storage.PropertyId, e.Value, "") { ValueEx = e.Key }));
            return auditDatas;
        }

        private IEnumerable<AuditData> GetModifiedAuditDatas(IEnumerable<string> modifiedKeys, IDictionary<string, string> oldDic, IDictionary<string, string> newDic, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();
            modifiedKeys.ForEach(k => auditDatas.Add(new AuditData(storage.EntityId, storage.PropertyId, oldDic[k], newDic[k]) { ValueEx = k }));
            return auditDatas;
        }
    }
}
