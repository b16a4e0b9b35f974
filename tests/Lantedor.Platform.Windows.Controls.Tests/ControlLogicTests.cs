/*
 * Tests control logic that runs without a window: the time-since and time-unit converters, the
 * empty-Guid converter, the username rule, file filter matching, remote folder chains, the
 * extension security settings view model, refresh interval conversion and XSL page rendering. The
 * converters are called directly with the invariant culture. Expected strings are compared exactly
 * as the converters return them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using Lantedor.Platform.Windows.Controls.RemoteBrowser;
using Lantedor.Platform.Windows.Controls.RemoteBrowser.IO;
using Lantedor.Platform.Windows.Controls.Toast.Converter;
using Lantedor.Platform.Windows.Controls.UnitExtensions;
using Lantedor.VideoSurveillance.BusinessObjects.Enums;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>The controls' logic that needs no window: converters, validation rules, view models and refresh intervals.</summary>
    public class ControlLogicTests
    {
        [Fact]
        public void ATimeSinceIsShownInTheLargestWholeUnit()
        {
            var converter = new DateTimeToTimeSinceStringConverter();
            // The local helper keeps each assertion to one input time plus an optional converter
            // parameter.
            string Since(DateTime time, object parameter = null) => (string)converter.Convert(time, typeof(string), parameter, CultureInfo.InvariantCulture);

            Assert.Equal("14566", Since(DateTime.UtcNow.AddSeconds(-30)));   // just now
            Assert.Equal("8031", Since(DateTime.UtcNow.AddSeconds(-90)));    // minutes
            // A false parameter measures against local time, so the input is built from
            // DateTime.Now.
            Assert.Equal("8032", Since(DateTime.Now.AddHours(-2), false));   // hours, against local time
            Assert.Equal("14560", Since(DateTime.UtcNow.AddDays(-3)));       // days
            Assert.Equal("14566", Since(DateTime.UtcNow.AddHours(1)));       // the future counts as now
            // A value that is not a DateTime yields an empty string.
            Assert.Equal(string.Empty, converter.Convert("yesterday", typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void APickerUnitMapsToTheSameRelativeUnitBothWays()
        {
            var converter = new TimeUnitToTimePickerUnitConverter();
            var picker = converter.Convert(RelativeTimeUnit.Hours, typeof(object), null, CultureInfo.InvariantCulture);

            Assert.Equal(RelativeTimeUnit.Hours, converter.ConvertBack(picker, typeof(RelativeTimeUnit), null, CultureInfo.InvariantCulture));
            // Weeks has no picker counterpart, so the answer is null.
            Assert.Null(converter.Convert(RelativeTimeUnit.Weeks, typeof(object), null, CultureInfo.InvariantCulture));
            // A string is not a picker unit, so it does not convert back.
            Assert.Null(converter.ConvertBack("Hours", typeof(RelativeTimeUnit), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AnEmptyGuidConverterAnswersForGuidsOnlyAndCanBeInverted()
        {
            var converter = new IsEmptyGuidToBooleanConverter();
            Assert.Equal(true, converter.Convert(Guid.Empty, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, converter.Convert(Guid.NewGuid(), typeof(bool), null, CultureInfo.InvariantCulture));
            converter.Inverted = true;
            Assert.Equal(false, converter.Convert(Guid.Empty, typeof(bool), null, CultureInfo.InvariantCulture));
            // A non-Guid gives DependencyProperty.UnsetValue, which tells a WPF binding to use its
            // fallback.
            Assert.Same(DependencyProperty.UnsetValue, converter.Convert("x", typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AUsernameMayHaveADomainOrALocalPrefix()
        {
            var rule = new UsernameValidationRule();
            bool Valid(object value) => rule.Validate(value, CultureInfo.InvariantCulture).IsValid;

            Assert.True(Valid(@"CORP\j.smith"));
            Assert.True(Valid(@".\admin"));
            Assert.True(Valid(string.Empty)); // required-ness is another rule's job
            Assert.False(Valid(@"x\admin"));  // a domain has two characters at least
            Assert.False(Valid("name with spaces"));
            // A 21-character name fails, so the length limit is at most 20.
            Assert.False(Valid(new string('a', 21)));
        }

        [Fact]
        public void AFileMatchesAFilterWhosePatternsAreSeparatedBySemicolons()
        {
            // The filter alternates description|pattern. Only the pattern parts are matched, and
            // each is split on semicolons into *.sfw, *.smc and *.gpack.
            var regex = new PathExtensionValidator().GetRegexFromFilter("Firmware (*.sfw, *.smc)|*.sfw;*.smc|Packages (*.gpack)|*.gpack");

            Assert.Matches(regex, @"C:\Firmware\unit.smc");
            Assert.Matches(regex, @"C:\Firmware\unit.sfw");
            Assert.Matches(regex, @"C:\Firmware\update.gpack");
            Assert.DoesNotMatch(regex, @"C:\Firmware\notes.txt");
        }

        [Fact]
        public void AStartingFolderOpensAsAChainOfItsOwnSegments()
        {
            var server = new RemoteFolder(null, null, false) { Name = "server", FullName = "server" };
            // Each segment becomes one child of the one before it. FullName is built with
            // Path.Combine, so the separator follows the platform.
            server.LoadRoot(new List<string> { "share", "video", "2024" });

            var share = server.Children[0];
            var video = share.Children[0];
            var year = video.Children[0];
            Assert.Equal(Path.Combine("server", "share"), share.FullName);
            Assert.Equal(Path.Combine("server", "share", "video"), video.FullName);
            Assert.Equal(Path.Combine("server", "share", "video", "2024"), year.FullName);
        }

        [Fact]
        public void SecuritySettingsExpandWhenAnyCheckIsRelaxedAndReportEachChange()
        {
            // The view model is disposed at the end of the test.
            using var settings = new ExtensionSecuritySettingsViewModel();
            var modified = 0;
            settings.Modified += (s, e) => modified++;

            // Both relaxed checks are set and the panel expands; each of those three changes
            // raises Modified once.
            settings.Initialize(CertificateSecurityOptions.IgnoreInvalidDate | CertificateSecurityOptions.IgnoreWeakSignature, false);

            var toggles = settings.CertificateSecurityOptionsViewModel;
            Assert.True(toggles.AllowInvalidDate && toggles.AllowWeakSignature && !toggles.AllowInvalidCommonName);
            Assert.Equal(CertificateSecurityOptions.IgnoreInvalidDate | CertificateSecurityOptions.IgnoreWeakSignature, settings.CertificateOptions);
            Assert.True(settings.IsExpanded);
            Assert.Equal(3, modified); // two toggles and the expander

            settings.Initialize(CertificateSecurityOptions.None, false);
            Assert.Equal(CertificateSecurityOptions.None, settings.CertificateOptions);
            Assert.False(settings.IsExpanded);
            // A true second argument expands the panel even when no check is relaxed.
            settings.Initialize(CertificateSecurityOptions.None, true);
            Assert.True(settings.IsExpanded);
        }

        [Fact]
        public void ARefreshIntervalIsKeptInTheLargestExactUnitAndSecondsNeedTheSetting()
        {
            RelativeTime Of(int seconds) => TimeUnitHelper.GetRelativeTimeFromSeconds(seconds);

            Assert.Equal((2, RelativeTimeUnit.Hours), (Of(7200).Interval, Of(7200).Unit));
            // 5400 s is 1.5 hours, not a whole number of hours, so it is kept as 90 minutes.
            Assert.Equal((90, RelativeTimeUnit.Minutes), (Of(5400).Interval, Of(5400).Unit));
            // 90 s is not a whole number of minutes; the remainder is dropped, giving 1 minute.
            Assert.Equal((1, RelativeTimeUnit.Minutes), (Of(90).Interval, Of(90).Unit)); // seconds are off by default
            Assert.Equal(2 * 86400, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Days, 2));
            // With seconds off, 30 seconds is raised to one minute, 60 s.
            Assert.Equal(60, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Seconds, 30));
            Assert.Equal(86400, TimeUnitHelper.GetRefreshIntervalInSec(RelativeTimeUnit.Weeks, 3)); // above the largest unit: one day
        }

        [Fact]
        public void AnXslPageTransformsXmlThatWasWrittenToAString()
        {
            const string xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template match=\"/\"><p><xsl:value-of select=\"order/@id\"/></p></xsl:template></xsl:stylesheet>";
            var page = new XslPage("<?xml version=\"1.0\" encoding=\"utf-16\"?><order id=\"PO-42\"/>", xsl); // what XmlWriter gives on a StringWriter

            // The template writes the order's id attribute inside a paragraph.
            Assert.Equal("<p>PO-42</p>", page.ConvertToHtml());
        }
    }
}
