/*
 * Checks the audit formatters for intrusion input type settings. Registered attributes are looked
 * up by property id, their formatters turn before and after values into audit entries, and
 * Translate picks the message for each entry. The definitions-list formatter splits one change
 * into an entry per added, removed or changed definition, and hands icon changes over to the
 * custom icon property.
 */
using System;
using System.Linq;
using Lantedor.IntrusionDetection.Common.Enumerations;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters;
using Xunit;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Tests
{
    // The host's texts are not here: the string stand-in gives each resource as its id, so a message names the
    // resource the formatter chose.
    public class AuditFormattersTests
    {
        /// <summary>
        /// Property ids of the three audited settings; Registered finds each attribute by one of
        /// them.
        /// </summary>
        private static readonly Guid Definitions = Guid.Parse("6435BC1D-F6BB-44D4-9AEE-DA0B9197B853");
        private static readonly Guid CustomIcon = Guid.Parse("516AB230-F73D-46BB-8617-E54D8D46F79E");
        private static readonly Guid InputType = Guid.Parse("28B2E21A-4F78-41D6-B10D-048FBDD5F0E0");

        private static CustomAuditAttribute Registered(Guid propertyId)
        {
            // A fresh loader per call fills its attribute list; Single fails if the id is missing
            // or registered twice.
            var loader = new AuditFormatterLoader();
            loader.AddAuditAttributes();
            return (CustomAuditAttribute)loader.AuditAttributes.Single(a => a.PropertyId == propertyId);
        }

        /// <summary>
        /// The icon defaults to Guid.Empty, so a definition made without one has no custom icon.
        /// </summary>
        private static IntrusionInputTypeDefinitionXml Custom(Guid id, string name, Guid icon = default(Guid))
            => new IntrusionInputTypeDefinitionXml { Id = id, IntrusionInputType = IntrusionInputType.Custom, Name = name, CustomIconGuid = icon };

        [Fact]
        public void Definition_list_changes_are_audited_and_formatted()
        {
            Guid entity = Guid.NewGuid(), hose = Guid.NewGuid(), glass = Guid.NewGuid(), icon = Guid.NewGuid();
            // Before: Hose with no icon. After: Hose with an icon, plus Glass break. The expected
            // result is one addition followed by one icon change.
            var before = new IntrusionInputTypeDefinitionCollection { Custom(hose, "Hose") };
            var after = new IntrusionInputTypeDefinitionCollection { Custom(hose, "Hose", icon), Custom(glass, "Glass break") };
            var attribute = Registered(Definitions);
            var formatter = attribute.CreateFormatter();

            var entries = formatter.GetAuditData(new AuditDataStorage(entity, Definitions, before, after), attribute).ToList();

            Assert.Equal(2, entries.Count);
            var added = entries[0];
            Assert.Contains("Glass break", added.ValueEx);
            Assert.Equal("11965", formatter.Translate(added, attribute).Message);

            var iconChange = entries[1];
            Assert.Equal(CustomIcon, iconChange.PropertyId);
            Assert.Equal(icon.ToString(), iconChange.NewValue);
            Assert.Equal("Hose", iconChange.ValueEx);
            // The list formatter gives no message for the icon change; that entry carries the
            // custom icon property id and is formatted by that property's own formatter below.
            Assert.Null(formatter.Translate(iconChange, attribute));

            var iconAttribute = Registered(CustomIcon);
            Assert.Equal("15102", iconAttribute.CreateFormatter().Translate(iconChange, iconAttribute).Message);

            // Swapping before and after turns the addition into a removal, which comes first.
            var removed = formatter.GetAuditData(new AuditDataStorage(entity, Definitions, after, before), attribute).First();
            Assert.Equal("11966", formatter.Translate(removed, attribute).Message);
        }

        [Fact]
        public void Input_type_change_is_audited_only_when_it_differs_and_unreadable_entries_fall_back()
        {
            Guid entity = Guid.NewGuid();
            var attribute = Registered(InputType);
            var formatter = attribute.CreateFormatter();

            // Going from nothing to the default definition produces no entry; going to the door
            // definition below produces one.
            Assert.Empty(formatter.GetAuditData(new AuditDataStorage(entity, InputType, null, IntrusionInputTypeDefinitionXml.DefaultInputTypeDefinition), attribute));

            var entry = formatter.GetAuditData(new AuditDataStorage(entity, InputType, null, IntrusionInputTypeDefinitionXml.DoorInputTypeDefinition), attribute).Single();
            // The new value is stored in serialized form and reads back with the same definition
            // id.
            Assert.Equal(IntrusionInputTypeDefinitionXml.DoorInputTypeDefinition.Id,
                AuditData.Deserialize<IntrusionInputTypeDefinitionXml>(entry.NewValue).Id);
            Assert.Equal("11962", formatter.Translate(entry, attribute).Message);

            // Values that do not deserialize still translate, but to a different message.
            Assert.Equal("13429", formatter.Translate(new AuditData(entity, InputType, "bad", "bad"), attribute).Message);
        }

        [Fact]
        public void Custom_icon_values_that_are_no_guid_are_recorded_empty()
        {
            var attribute = Registered(CustomIcon);
            var icon = Guid.NewGuid();

            var entry = attribute.CreateFormatter().GetAuditData(new AuditDataStorage(Guid.NewGuid(), CustomIcon, "not a guid", icon), attribute).Single();

            Assert.Equal(string.Empty, entry.OldValue);
            Assert.Equal(icon.ToString(), entry.NewValue);
        }
    }
}
