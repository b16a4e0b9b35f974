/*
 * Tests PrivacyProtectionSettings: turning zones and precision into per-resolution configuration
 * keys, rejecting invalid settings, and serializing to XML and back. Triangle builds a
 * three-vertex zone in 0-to-1 coordinates whose first vertex's x is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantedor.PrivacyProtector.Settings;
using Xunit;

public class PrivacyProtectionSettingsTests
{
    private static PrivacyZone Triangle(double x) =>
        new PrivacyZone { Vectors = new List<Vector> { new Vector(x, 0), new Vector(1, 0.5), new Vector(0.5, 1) } };

    [Fact]
    public void ResolutionKeys_GiveBlockSizeAndZonesInPixels()
    {
        var settings = new PrivacyProtectionSettings();
        settings.AlwaysBlur.Add(Triangle(0.5));

        // Path-like key names mapped to their values for a 640 by 480 frame.
        var keys = settings.ExtractResolutionRelatedKiwiConfig(640, 480).ToDictionary(k => k.Key, k => k.Value);

        // Precision 80 keeps 96% of the width: 640 - 614 = 26 pixels.
        Assert.Equal(26, keys["Processing/BlockBasedScrambler/PrivacyGrid/regularBlockSize"]);
        Assert.Equal(1, keys["Processing/Regions/AlwaysScrambled/numberOfRegions"]);
        Assert.Equal(3, keys["Processing/Regions/AlwaysScrambled/region0/vertexCount"]);
        // Zone coordinates are scaled by the frame size: an x of 0.5 of 640 gives 320, and the
        // third vertex's y of 1 over 480 gives 480.
        Assert.Equal(320, keys["Processing/Regions/AlwaysScrambled/region0/vertex0/x"]);
        Assert.Equal(480, keys["Processing/Regions/AlwaysScrambled/region0/vertex2/y"]);
        Assert.Equal(0, keys["Processing/Regions/AlwaysVisible/numberOfRegions"]);
    }

    [Fact]
    public void BlockSize_NeverBelowFourPixels()
    {
        // At this precision, the perspective minimum block size is expected to come out as 4.
        var settings = new PrivacyProtectionSettings { Precision = 100 };

        var keys = settings.ExtractResolutionRelatedKiwiConfig(640, 480).ToDictionary(k => k.Key, k => k.Value);

        Assert.Equal(4, keys["Processing/BlockBasedScrambler/PrivacyGrid/perspectiveMinBlockSize"]);
    }

    [Fact]
    public void Validation_RejectsOutOfRangeSettings()
    {
        // Each invalid setting gives its own exception. A non-fixed grid is not implemented. The
        // illumination pair and a two-vertex zone give InvalidDataException. A coordinate above 1
        // is refused as soon as the Vector is built.
        Assert.Throws<NotImplementedException>(() => new PrivacyProtectionSettings { FixedGrid = false }.ValidateConfig());
        Assert.Throws<InvalidDataException>(() => new PrivacyProtectionSettings { NumberIlluminationStates = 2, IlluminationChangeTolerance = 20 }.ValidateConfig());
        var twoVertices = new PrivacyProtectionSettings();
        twoVertices.NeverBlur.Add(new PrivacyZone { Vectors = new List<Vector> { new Vector(0, 0), new Vector(1, 1) } });
        Assert.Throws<InvalidDataException>(() => twoVertices.ValidateConfig());
        Assert.Throws<InvalidOperationException>(() => new Vector(1.5, 0));
    }

    [Fact]
    public void Xml_RoundTripKeepsZonesAndUnknownElements()
    {
        var settings = new PrivacyProtectionSettings { Tolerance = 40, PrivacyMethod = PrivacyMethod.Transparency };
        settings.NeverBlur.Add(Triangle(0.25));
        // Inserts an element the class does not know before Tolerance, to check that it survives
        // the round trip.
        var xml = settings.Serialize().Replace("<Tolerance>", "<FutureSetting>7</FutureSetting><Tolerance>");

        var loaded = PrivacyProtectionSettings.Deserialize(xml);

        Assert.Equal(PrivacyMethod.Transparency, loaded.PrivacyMethod);
        Assert.Equal(settings.NeverBlur, loaded.NeverBlur);
        Assert.Contains("<FutureSetting>7</FutureSetting>", loaded.Serialize());
        // Deserializing null yields default settings, with an initial learning period of 60.
        Assert.Equal(60, PrivacyProtectionSettings.Deserialize(null).InitialLearningPeriod);
    }

    [Fact]
    public void GConfig_TakesDefaultsFromItsAttributes()
    {
        // The expected 30 seconds comes from the attribute default, with nothing configured.
        Assert.Equal(TimeSpan.FromSeconds(30), PrivacyProtectorGConfig.Instance.NoRunningServerRestartDelay);
    }
}
