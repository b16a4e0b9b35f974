/*
 * Round-trips the intrusion detection XML objects through their Serialize and Deserialize methods:
 * role settings, units, areas, inputs and input type definitions. It also checks the values that
 * are derived rather than stored. These are defaults for unset periods, parsed MAC addresses,
 * lookups by id, and images chosen through a datastore proxy. Unreadable input is expected to come
 * back as null or a None value, not as an exception. Pictures is a minimal proxy whose only
 * working member returns images from an in-memory dictionary, so the image choice can be checked
 * by object identity.
 */
using System;
using System.Net.NetworkInformation;
using Lantedor.IntrusionDetection.Common.Enumerations;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection;
using Xunit;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Tests
{
    public class XmlObjectsTests
    {
        [Fact]
        public void Role_settings_serialize_to_xml_and_read_back()
        {
            var extensionId = Guid.NewGuid();
            var role = new IntrusionDetectionXml
            {
                GracePeriod = TimeSpan.FromMinutes(20),
                ReconnectionDelay = TimeSpan.FromSeconds(30),
                KeepHistory = true,
                PhysicalAddressString = "00-11-22-33-44-55",
            };
            // The setting is stored as raw XML; after reading back, XSetting parses it so the port
            // attribute can be read.
            role.ExtensionsSettings.Add(new ExtensionSettings { ExtensionId = extensionId, Setting = "<Panel port=\"10001\" />" });
            role.IntrusionInputTypeDefinitions.Add(IntrusionInputTypeDefinitionXml.DoorInputTypeDefinition);

            string xml = role.Serialize();
            // The period is written as ticks: 20 minutes is 1,200 seconds times 10,000,000 ticks
            // per second, which is 12000000000.
            Assert.Contains("<GracePeriod>12000000000</GracePeriod>", xml);

            var back = IntrusionDetectionXml.Deserialize(xml);
            Assert.Equal(TimeSpan.FromMinutes(20), back.GracePeriod);
            // OfflineAlarmPeriod and LogRetentionDays were never set, so these are the values
            // deserialization yields by default.
            Assert.Equal(TimeSpan.FromHours(72), back.OfflineAlarmPeriod);
            Assert.Equal(TimeSpan.FromSeconds(30), back.ReconnectionDelay);
            Assert.Equal(90, back.LogRetentionDays);
            Assert.True(back.KeepHistory);
            // The MAC string is parsed on read, and PhysicalAddress equality compares the address
            // bytes, not the text.
            Assert.Equal(PhysicalAddress.Parse("00-11-22-33-44-55"), back.PhysicalAddress);
            // After reading back, extension settings are looked up by extension id and definitions
            // by definition id.
            Assert.Equal("10001", back.ExtensionsSettings[extensionId].XSetting.Attribute("port").Value);
            Assert.Equal(IntrusionInputType.Door, back.IntrusionInputTypeDefinitions[IntrusionInputTypeDefinitionXml.DoorInputTypeDefinition.Id].IntrusionInputType);
        }

        [Fact]
        public void Unit_area_and_input_serialize_to_xml_and_read_back()
        {
            // CommandPort is a ushort, so 10001 fits and reads back as the same unsigned value.
            var unit = new IntrusionUnitXml { CommandPort = 10001, Id = "panel-7", SerialPort = "COM3", IsActivated = false };
            var unitBack = IntrusionUnitXml.Deserialize(unit.Serialize());
            Assert.Equal((ushort)10001, unitBack.CommandPort);
            Assert.Equal("panel-7", unitBack.Id);
            Assert.False(unitBack.IsActivated);

            var input = Guid.NewGuid();
            var area = new IntrusionAreaXml { SynergisArea = Guid.NewGuid(), AlarmTriggeringInput = input };
            area.AddInput(input);
            var areaBack = IntrusionAreaXml.Deserialize(area.Serialize());
            Assert.Equal(new[] { input }, areaBack.Inputs);
            Assert.Equal(area.SynergisArea, areaBack.SynergisArea);
            // Caps is never set here, so this checks that its initial value survives the round
            // trip.
            Assert.Equal(area.Caps, areaBack.Caps);

            var camera = Guid.NewGuid();
            // InputType and InputTypeId are not set directly; after reading back, both must come
            // from the fire definition.
            var intrusionInput = new IntrusionInputXml { SerializedCapabilities = 5, InputTypeDefinition = IntrusionInputTypeDefinitionXml.FireInputTypeDefinition };
            intrusionInput.Cameras.Add(camera);
            var inputBack = IntrusionInputXml.Deserialize(intrusionInput.Serialize());
            Assert.Equal(new[] { camera }, inputBack.Cameras);
            // 5u because SerializedCapabilities is unsigned.
            Assert.Equal(5u, inputBack.SerializedCapabilities);
            Assert.Equal(IntrusionInputType.Fire, inputBack.InputType);
            Assert.Equal(IntrusionInputTypeDefinitionXml.FireInputTypeDefinition.Id, inputBack.InputTypeId);
        }

        [Fact]
        public void Unreadable_xml_reads_as_nothing_and_a_bad_mac_as_none()
        {
            // Truncated XML with a non-numeric port, and text that is not XML at all, both make
            // Deserialize return null instead of throwing.
            Assert.Null(IntrusionUnitXml.Deserialize("<IntrusionUnitXml><CommandPort>x</CommandPort>"));
            Assert.Null(IntrusionAreaXml.Deserialize("not xml"));
            // A MAC string that does not parse gives PhysicalAddress.None instead of an exception.
            Assert.Equal(PhysicalAddress.None, new IntrusionDetectionXml { PhysicalAddressString = "not-a-mac" }.PhysicalAddress);
        }

        [Fact]
        public void Area_keeps_inputs_unique()
        {
            var area = new IntrusionAreaXml();
            var input = Guid.NewGuid();
            Assert.True(area.AddInput(input));
            // A second add of the same Guid returns false and leaves a single entry.
            Assert.False(area.AddInput(input));
            Assert.Single(area.Inputs);
        }

        [Fact]
        public void Input_type_definitions_are_equal_by_id_icon_and_extension_not_by_name()
        {
            var id = Guid.NewGuid();
            // Same id and type but different names: equality and hash ignore the name, while a
            // custom icon makes two definitions unequal.
            var a = new IntrusionInputTypeDefinitionXml { Id = id, IntrusionInputType = IntrusionInputType.Custom, Name = "Hose" };
            var renamed = new IntrusionInputTypeDefinitionXml { Id = id, IntrusionInputType = IntrusionInputType.Custom, Name = "Water hose" };
            var withIcon = new IntrusionInputTypeDefinitionXml { Id = id, IntrusionInputType = IntrusionInputType.Custom, CustomIconGuid = Guid.NewGuid() };

            Assert.Equal(a, renamed);
            Assert.Equal(a.GetHashCode(), renamed.GetHashCode());
            Assert.NotEqual(a, withIcon);
            // For a custom type the translated name is the name as given; an extension type with
            // no name gives an empty string.
            Assert.Equal("Water hose", renamed.GetInputTypeNameTranslated());
            Assert.Equal("", new IntrusionInputTypeDefinitionXml { IntrusionInputType = IntrusionInputType.Extension }.GetInputTypeNameTranslated());
        }

        /// <summary>
        /// Datastore proxy that is also its own file cache manager. GetPicture answers from Files
        /// and returns null for an unknown id. Members that throw make any unexpected use by the
        /// tested code fail the test.
        /// </summary>
        private sealed class Pictures : Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy,
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IFileCacheManager
        {
            /// <summary>
            /// Keyed by file id; a test puts bitmaps here before asking a definition for its image.
            /// </summary>
            public readonly System.Collections.Generic.Dictionary<Guid, System.Drawing.Image> Files = new System.Collections.Generic.Dictionary<Guid, System.Drawing.Image>();
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IFileCacheManager FileCacheManager => this;
            public Guid ApplicationGuid => Guid.Empty;
            public bool IsAdministrator => false;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEntityManager EntityManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IAlarmManager AlarmManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMacroManager MacroManager => throw new System.NotSupportedException();
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IRequestManager RequestManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IEventManager EventManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IAuditTrailsManager AuditTrailsManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IActivityTrailsManager ActivityTrailsManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows.IWFCertificate WFCertificate => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IReportManager ReportManager => null;
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.RoutableReceivedEventArgs> RoutableReceived { add { } remove { } }
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ILoginManager Login => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ISecurityManager SecurityManager => null;
            public Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.IWFFeatureFlag FeatureFlagManager => null;
            public Guid CurrentUserGuid => Guid.Empty;
            public bool IsInBackwardCompatibilityMode => false;
            public System.Drawing.Image GetPicture(Guid fileId) => Files.TryGetValue(fileId, out var image) ? image : null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IVisitorManager VisitorManager => null;
            public Lantedor.Synergis.Common.Interfaces.FileChache.FileCacheInfo GetFile(Guid fileId) => null;
            public bool IsLoggedOn => false;
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs> LoggedOn { add { } remove { } }
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs> LoggedOff { add { } remove { } }
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs> BeforeLoggedOn { add { } remove { } }
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ISecurityTokenManager SecurityTokenManager => null;
            public Lantedor.Synergis.Common.Enumerations.ApplicationType ApplicationType => Lantedor.Synergis.Common.Enumerations.ApplicationType.Unknown;
            public bool ObfuscateEntityNames => false;
            public Lantedor.Platform.Interfaces.Correlation.ICorrelationManager CorrelationManager => null;
            public string ApplicationName => throw new NotImplementedException();
            public System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField> GetRelatedCustomFields(Lantedor.Synergis.Common.Enumerations.EntityType entityType, bool includeInherited) => throw new NotImplementedException();
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IIncidentManager IncidentManager => throw new NotImplementedException();
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ILicenseManager LicenseManager => throw new NotImplementedException();
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggingOffEventArgs> LoggingOff { add { } remove { } }
            public void RemoveFile(Guid fileId) => throw new NotImplementedException();
            public Guid SetCustomFieldPicture(Guid customField, Guid entity, System.Drawing.Image picture) => throw new NotImplementedException();
            public bool SetShrinkedCustomIcon(Guid owner, System.Drawing.Image image, Guid customIcon, bool overwrite) => throw new NotImplementedException();
            public System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField> GetRelatedCustomFields(Lantedor.Synergis.Common.Enumerations.EntityTypeData entityTypeData, bool includeInherited) => throw new NotImplementedException();
        }

        [Fact]
        public void Input_type_image_comes_from_the_custom_icon_first_then_the_extension_image()
        {
            var proxy = new Pictures();
            Guid icon = Guid.NewGuid(), extensionImage = Guid.NewGuid();
            // Two distinct bitmaps, so Assert.Same can tell which file was chosen.
            proxy.Files[icon] = new System.Drawing.Bitmap(1, 1);
            proxy.Files[extensionImage] = new System.Drawing.Bitmap(2, 2);

            var custom = new IntrusionInputTypeDefinitionXml { IntrusionInputType = IntrusionInputType.Extension, CustomIconGuid = icon, ExtensionImageGuid = extensionImage };
            var extension = new IntrusionInputTypeDefinitionXml { IntrusionInputType = IntrusionInputType.Extension, ExtensionImageGuid = extensionImage };

            // With both ids set and a size given, the custom icon is the file returned.
            Assert.Same(proxy.Files[icon], custom.GetInputTypeImage(proxy, Lantedor.Sentinel.Common.Config.Enumerations.ImageSize.ExtraLarge));
            // Without a custom icon, the extension image is returned as the same object, not a
            // copy.
            Assert.Same(proxy.Files[extensionImage], extension.GetInputTypeImage(proxy));
            // The default definition returns null even with no proxy, so it makes no datastore
            // lookup.
            Assert.Null(IntrusionInputTypeDefinitionXml.DefaultInputTypeDefinition.GetInputTypeImage(null));
        }
    }
}
