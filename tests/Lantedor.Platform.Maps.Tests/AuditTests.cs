/*
 * Checks that the maps audit loader registers a layers attribute, and that the attribute's
 * formatter turns a before/after pair of layer lists into one audit entry per changed layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Maps.Audit;
using Lantedor.Synergis.Common.XmlBusinessObjects.Map;
using Xunit;

namespace Lantedor.Platform.Maps.Tests
{
    public class AuditTests
    {
        // The audit host takes each plug-in's formatter loader; 032's registers its map formatters by property id.
        [Fact]
        public void TheMapsAuditLoaderFormatsALayerShownAndAnOpacityChangedAsTwoEntries()
        {
            var loader = new AuditFormatterLoader();
            loader.AddAuditAttributes();
            // The attribute is found by its property id. Single throws unless exactly one
            // attribute carries that id.
            var layers = (CustomAuditAttribute)loader.AuditAttributes.Single(a => a.PropertyId == Guid.Parse("C265B6DD-6AB8-4FD5-A1FB-0FF3B290EC94"));
            Guid map = Guid.NewGuid(), shown = Guid.NewGuid(), faded = Guid.NewGuid();
            var before = new List<LayerXml> { new LayerXml { Id = shown }, new LayerXml { Id = faded, IsDisplayed = true } };
            // shown goes from hidden to displayed. faded stays displayed and gains an opacity of
            // 0.5; its entry reports the old value as 1.
            var after = new List<LayerXml> { new LayerXml { Id = shown, IsDisplayed = true }, new LayerXml { Id = faded, IsDisplayed = true, Opacity = 0.5 } };

            var entries = layers.CreateFormatter().GetAuditData(new AuditDataStorage(map, layers.PropertyId, before, after), layers).ToList();

            Assert.Equal(2, entries.Count);
            // Entries come out in the order of the layers in the list.
            Assert.Contains("MapLayer," + shown, entries[0].ValueEx);
            Assert.Contains("MapLayer," + faded + ",Opacity,1,0.5", entries[1].ValueEx);
        }
    }
}
