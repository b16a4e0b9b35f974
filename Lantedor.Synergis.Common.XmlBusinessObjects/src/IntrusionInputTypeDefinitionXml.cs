/*
 * Describes one kind of intrusion input as an XML-serializable record: a Guid id, an input type,
 * an optional custom icon, an extension id and image, and a display name. Static instances give
 * fixed ids to nine built-in types, which are gathered into a read-only list, plus a separate
 * default with an empty id. Equality and hashing look only at Id, CustomIconGuid and ExtensionId.
 * The type, the icon and extension fields together decide which image GetInputTypeImage loads
 * through the datastore proxy's file cache or the ImageProvider, and which string
 * GetInputTypeNameTranslated returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using Lantedor.IntrusionDetection.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters;
using Lantedor.Platform.Audit;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Represents the intrusion channel type information.
    /// </summary>
    [Serializable]
    [XmlRoot]
    public class IntrusionInputTypeDefinitionXml :
        IEquatable<IntrusionInputTypeDefinitionXml>,
        IAuditableListItem
    {
        #region Properties

        #region Required
        /// <summary>
        /// The defined input's unique id.
        /// </summary>
        [XmlElement]
        public Guid Id { get; set; }

        /// <summary>
        /// Specifies what type of input this represents.
        /// </summary>
        [XmlElement]
        public IntrusionInputType IntrusionInputType { get; set; }

        #endregion

        #region Optional

        /// <summary>
        /// The unique guid of the input's custom icon.
        /// </summary>
        [XmlElement]
        [CustomAudit("516AB230-F73D-46BB-8617-E54D8D46F79E", 2309, typeof(AuditFormatterIntrusionInputTypeDefinitionCustomIcon))]
        public Guid CustomIconGuid { get; set; }

        /// <summary>
        /// Extension Id that defines the input's manifest.
        /// </summary>
        [XmlElement]
        public Guid? ExtensionId { get; set; }

        /// <summary>
        /// The Guid of the image that corresponds to an extension input type.
        /// </summary>
        [XmlElement]
        public Guid ExtensionImageGuid { get; set; }

        /// <summary>
        /// The input's display name.
        /// </summary>
        [XmlElement]
        [StringAudit("37C5B9D7-BF46-4C9B-AD32-C1039CAD8462", 159)]
        public string Name { get; set; }
        #endregion

        #region IAuditableListItem

        /// <summary>
        /// Explicitly implemented, so it is reachable only through an IAuditableListItem reference;
        /// definitions with the same Id produce the same key.
        /// </summary>
        [XmlIgnore]
        string IAuditableListItem.Key => Id.ToString();

        #endregion

        #endregion

        #region DefaultInstances

        /// <summary>
        /// The private constructor sets only Id and type, so each built-in instance keeps an empty
        /// CustomIconGuid and ExtensionImageGuid, a null ExtensionId and a null Name.
        /// </summary>
        public static readonly IntrusionInputTypeDefinitionXml BurglaryInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{7FEE1C84-0E41-4B0B-B531-CDADBE1722BE}"), IntrusionInputType.Burglary);

        /// <summary>
        /// Has an empty Id and type None, is not in the system list, and makes GetInputTypeImage
        /// return null.
        /// </summary>
        public static readonly IntrusionInputTypeDefinitionXml DefaultInputTypeDefinition = new IntrusionInputTypeDefinitionXml();

        public static readonly IntrusionInputTypeDefinitionXml DoorInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{B34B640C-F452-4E04-9C74-0CE1F09EF0AA}"), IntrusionInputType.Door);

        public static readonly IntrusionInputTypeDefinitionXml FenceInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{1F6358CF-CE5E-464A-BF30-D4B84DC7D71A}"), IntrusionInputType.Fence);

        public static readonly IntrusionInputTypeDefinitionXml FireInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{0BE15D35-F723-47CB-BE19-685359386B1D}"), IntrusionInputType.Fire);

        public static readonly IntrusionInputTypeDefinitionXml GasInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{707C2DBF-E63A-4FE1-A50F-3607EBFC4382}"), IntrusionInputType.Gas);

        public static readonly IntrusionInputTypeDefinitionXml MotionSensorInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{C20476B7-6D73-4B4D-AE7B-21C71AA4622D}"), IntrusionInputType.MotionSensor);

        public static readonly IntrusionInputTypeDefinitionXml PanicInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{2286A082-1B00-4B2B-97D6-E145990DD418}"), IntrusionInputType.Panic);

        public static readonly IntrusionInputTypeDefinitionXml VirtualInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{814883A1-0BBE-45EA-BDF2-822525BA584B}"), IntrusionInputType.Virtual);

        public static readonly IntrusionInputTypeDefinitionXml WindowInputTypeDefinition = new IntrusionInputTypeDefinitionXml(new Guid("{562433FE-F874-4DBA-A9FE-9CC55B384A03}"), IntrusionInputType.Window);


        /// <summary>
        /// The order here is the order callers see when enumerating SystemInputTypeDefinitions.
        /// </summary>
        private static readonly List<IntrusionInputTypeDefinitionXml> s_systemInputTypeDefinitions = new List<IntrusionInputTypeDefinitionXml>()
        {
            FireInputTypeDefinition,
            DoorInputTypeDefinition,
            MotionSensorInputTypeDefinition,
            GasInputTypeDefinition,
            BurglaryInputTypeDefinition,
            PanicInputTypeDefinition,
            WindowInputTypeDefinition,
            FenceInputTypeDefinition,
            VirtualInputTypeDefinition
        };

        /// <summary>
        /// The read-only wrapper stops callers from adding or removing entries through this
        /// property.
        /// </summary>
        public static IReadOnlyCollection<IntrusionInputTypeDefinitionXml> SystemInputTypeDefinitions { get; } = s_systemInputTypeDefinitions.AsReadOnly();

        #endregion

        #region Constructor

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build instances while
        /// deserializing; Name and the extension fields keep their defaults.
        /// </summary>
        public IntrusionInputTypeDefinitionXml()
        {
            Id = Guid.Empty;
            CustomIconGuid = Guid.Empty;
            IntrusionInputType = IntrusionInputType.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionInputTypeDefinitionXml"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="intrusionInputType">Type of the intrusion input.</param>
        private IntrusionInputTypeDefinitionXml(Guid id, IntrusionInputType intrusionInputType)
        {
            // All other properties keep their default values.
            Id = id;
            IntrusionInputType = intrusionInputType;
        }
        #endregion

        #region Methods

        #region Equality Members

        /// <summary>
        /// Name, IntrusionInputType and ExtensionImageGuid are not compared, so a copy of
        /// DoorInputTypeDefinition with a different Name still equals it.
        /// </summary>
        public bool Equals(IntrusionInputTypeDefinitionXml other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // With two arguments, Equals resolves to the static object.Equals, so two null
            // ExtensionIds count as equal.
            return object.Equals(Id, other.Id) && Equals(CustomIconGuid, other.CustomIconGuid) && Equals(ExtensionId, other.ExtensionId);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base-class instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((IntrusionInputTypeDefinitionXml)obj);
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal instances get equal hashes;
        /// changing any of them while the instance is a key in a hashed collection changes its
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Lets the multiplications wrap around instead of throwing under checked arithmetic.
            unchecked
            {
                int hashCode = Id.GetHashCode();

                hashCode = (hashCode * 397) ^ CustomIconGuid.GetHashCode();

                // A null ExtensionId contributes 0, matching Equals treating two nulls as equal.
                hashCode = (hashCode * 397) ^ (ExtensionId?.GetHashCode() ?? 0);

                return hashCode;
            }
        }

        #region Class Methods

        /// <summary>
        /// Gets the input type image associated with this specific input type.
        /// </summary>
        /// <param name="proxy">The datastore proxy</param>
        /// <param name="size">The desired image size</param>
        /// <returns>Returns the input type's image at the specified size</returns>
        public Image GetInputTypeImage(IDatastoreProxy proxy, ImageSize size = ImageSize.Small)
        {
            // Type None returns null even when a custom icon is set, because this check comes
            // first.
            if (IntrusionInputType == IntrusionInputType.None)
            {
                return null;
            }

            // A custom icon takes priority over both the extension image and the built-in images,
            // and the requested size is ignored for it.
            if (CustomIconGuid != Guid.Empty)
            {
                return proxy.FileCacheManager.GetPicture(CustomIconGuid);
            }

            // Extension types load their image from the file cache by ExtensionImageGuid, again
            // ignoring size.
            if (IntrusionInputType == IntrusionInputType.Extension)
            {
                return proxy.FileCacheManager.GetPicture(ExtensionImageGuid);
            }

            // ExtraLarge falls through several sizes: it tries the large image, then the medium
            // one, then the small one. For example, a type with no large image but a medium image
            // returns the medium image.
            if (size == ImageSize.ExtraLarge)
            {
                LargeImage channelTypeLargeImage = IntrusionInputType.GetLargeImage();

                if (channelTypeLargeImage != LargeImage.None)
                {
                    return ImageProvider.GetImage(channelTypeLargeImage);
                }
            }

            // Medium requests start here, and so do ExtraLarge requests whose large image was
            // None.
            if (size == ImageSize.Medium || size == ImageSize.ExtraLarge)
            {
                MediumImage channelTypeMediumImage = IntrusionInputType.GetEnumerationAttribute().MediumImage;

                if (channelTypeMediumImage != MediumImage.None)
                {
                    return ImageProvider.GetImage(channelTypeMediumImage);
                }
            }

            // Small requests, and any other size or earlier fallback, end here; the method returns
            // null when the type has no small image either.
            SmallImage channelTypeSmallImage = IntrusionInputType.GetSmallImage();
            return channelTypeSmallImage != SmallImage.None ? ImageProvider.GetImage(channelTypeSmallImage) : null;
        }

        /// <summary>
        /// Gets the name of the input type translated.
        /// </summary>
        /// <returns>Returns the input type's name translated</returns>
        public string GetInputTypeNameTranslated()
        {
            // Custom types return the stored Name untranslated, which may be null.
            if (IntrusionInputType == IntrusionInputType.Custom)
            {
                return Name;
            }

            if (IntrusionInputType == IntrusionInputType.Extension)
            {
                // Extension types get an empty string rather than a looked-up resource.
                return "";
            }

            // Built-in types translate the resource id found on their enumeration attribute.
            return TLanguage.GetString(IntrusionInputType.GetEnumerationAttribute().ResourceId);
        }
        #endregion
        #endregion
        #endregion
    }
}
