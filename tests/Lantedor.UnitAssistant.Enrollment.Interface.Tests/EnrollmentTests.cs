/*
 * Checks the enrollment contracts by round trip. A rule read from XML gives back its strategy and
 * a strategy configuration that is itself serialized XML. It keeps elements it does not model, and
 * it compares equal after being serialized again. A copied rule must share nothing mutable with
 * its source. The product-type response is sent through the data-contract helper and then indexed
 * by product key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.UnitAssistant.Enrollment.Interface.Products;
using Lantedor.UnitAssistant.Enrollment.Interface.Routables;
using Lantedor.UnitAssistant.Enrollment.Interface.Xml;
using Lantedor.UnitAssistant.Interface.Helper;
using Xunit;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Tests
{
    public class EnrollmentTests
    {
        /// <summary>
        /// Two fixed archiver ids let the group test check that both the order and the content
        /// survive the nested serialization.
        /// </summary>
        private static readonly Guid s_archiverA = new Guid("0b7a3c55-8f2e-4a51-9a3f-6f1c2d8e4b10");
        private static readonly Guid s_archiverB = new Guid("5d2e9f01-1c4b-4e7a-8b6d-3a9c0f2e7d21");

        [Fact]
        public void An_enrollment_rule_read_from_xml_gives_its_strategy_and_keeps_unknown_elements()
        {
            var group = new EnrollmentStrategyGroup { ArchiverIds = new[] { s_archiverA, s_archiverB }, GroupName = "Lobby" };
            // The group's XML is escaped so that it sits inside StrategyConfig as text, not as
            // child elements; rule.StrategyConfig then gives back the plain string that
            // EnrollmentStrategyGroup.Deserialize reads.
            var xml = "<EnrollmentRule><Strategy>GroupSpecific</Strategy><StrategyConfig>"
                      + System.Security.SecurityElement.Escape(group.Serialize())
                      + "</StrategyConfig><AddedLater>7</AddedLater></EnrollmentRule>";

            var rule = EnrollmentRule.Deserialize(xml);

            Assert.Equal(EnrollmentStrategy.GroupSpecific, rule.Strategy);
            var config = EnrollmentStrategyGroup.Deserialize(rule.StrategyConfig);
            Assert.Equal("Lobby", config.GroupName);
            Assert.Equal(new[] { s_archiverA, s_archiverB }, config.ArchiverIds);
            // AddedLater is not a rule property, so this passes only if the element is carried
            // through deserialization and written out again.
            Assert.Contains("<AddedLater>7</AddedLater>", rule.Serialize());
            // Rule equality must hold across a second serialize and deserialize cycle, carried
            // element included.
            Assert.True(rule.Equals(EnrollmentRule.Deserialize(rule.Serialize())));
        }

        [Fact]
        public void A_copied_rule_is_detached_from_its_source()
        {
            var rule = new EnrollmentRule { Strategy = EnrollmentStrategy.Specific, StrategyConfig = new EnrollmentStrategySpecific { ArchiverId = s_archiverA }.Serialize() };

            var copy = new EnrollmentRule(rule);
            // Changing the source after the copy is made shows that the copy holds its own
            // Strategy value.
            rule.Strategy = EnrollmentStrategy.Any;

            Assert.Equal(EnrollmentStrategy.Specific, copy.Strategy);
            Assert.Equal(s_archiverA, EnrollmentStrategySpecific.Deserialize(copy.StrategyConfig).ArchiverId);
        }

        [Fact]
        public void The_product_catalogue_travels_as_a_data_contract_and_is_looked_up_by_product_key()
        {
            var response = new GetProductTypesResponse(new List<ProductType>
            {
                new ProductType { Manufacturer = "Axis", Name = "P1448-LE", ExtensionId = 2 },
                new ProductType { Manufacturer = "Bosch", Name = "Dinion 5000", ExtensionId = 1 },
            });

            // The response crosses the data-contract serializer as a string, so the list must
            // survive that round trip.
            var received = DataContractSerializationHelper.Deserialize<GetProductTypesResponse>(response.Serialize());

            // ToDictionary throws on a repeated key, so the two product types must yield distinct
            // ProductKey values.
            var byKey = received.ProductTypes.ToDictionary(p => p.ProductKey);
            // The key is the manufacturer and the name joined by " - " in lower case, as this
            // lookup of the second entry shows.
            Assert.Equal(1, byKey["bosch - dinion 5000"].ExtensionId);
            // ToString puts the requested unit type into its sentence.
            Assert.Equal("Get VideoUnit units from all manufacturers.", new GetProductTypesRequest(UnitType.VideoUnit).ToString());
        }
    }
}
