/*
 * Holds the settings of a privacy-protection video processor, moves them to and from XML, and
 * flattens them into path/value pairs for a processing engine. Zones are polygons whose Vector
 * vertices are fractions of a 1x1 square, and they are scaled to pixels only when the pairs are
 * built for a given width and height. PrivacyProtectionSettings keeps its enums and color as int
 * and string properties, so the XML holds plain numbers and text, with typed wrappers marked
 * XmlIgnore. Serialize, ExtractKiwiConfig and ExtractResolutionRelatedKiwiConfig each run
 * ValidateConfig first and throw on out-of-range values, while Deserialize does no checking.
 * PrivacyProtectorGConfig exposes a global configuration section, fetched once in its static
 * constructor, that carries restart delays and a default settings object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Configuration;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.PrivacyProtector.Settings
{
    /// <summary>
    /// A polygon vertex in relative coordinates, where 0 and 1 are the edges of the image; ToKvp
    /// multiplies X by the width and Y by the height.
    /// </summary>
    [XmlType("Vector")]
    public class Vector
    {
        [XmlElement]
        public double X { get; set; }
        [XmlElement]
        public double Y { get; set; }

        /// <summary>
        /// XmlSerializer uses this constructor and then the property setters, so values read from
        /// XML skip the 0..1 check of the other constructor.
        /// </summary>
        public Vector()
        {
        }

        public Vector(double x, double y)
        {
            // Bounds are inclusive, so 0 and 1 are accepted and 1.0001 throws.
            if (x < 0 || x > 1)
                throw new InvalidOperationException("Vectors are relative to a 1x1 square: " + x);
            if (y < 0 || y > 1)
                throw new InvalidOperationException("Vectors are relative to a 1x1 square: " + y);
            X = x;
            Y = y;
        }

        /// <summary>
        /// Compares coordinates exactly, so 0.5 and 0.5000001 count as different vertices.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Vector;
            return other != null &&
                   Equals(X, other.X) &&
                   Equals(Y, other.Y);
        }

        public override int GetHashCode()
        {
            // The anonymous type hashes both coordinates, so vectors equal under Equals get equal
            // hashes.
            return new { X, Y }.GetHashCode();
        }
    }

    /// <summary>
    /// A polygon zone whose vertex order is kept and matters for both equality and hashing.
    /// </summary>
    [XmlType("PrivacyZone")]
    public class PrivacyZone
    {
        /// <summary>
        /// No constructor sets this list, so it stays null unless XML or a caller fills it;
        /// GetHashCode allows for null.
        /// </summary>
        [XmlArray("VectorsArray")]
        [XmlArrayItem("Vector")]
        public List<Vector> Vectors
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PrivacyZone;
            // Equal only when both vertex sequences match in order, so the same polygon listed
            // from a different starting vertex is not equal.
            return other != null && Vectors.SafeSequenceEquals(other.Vectors);
        }

        public override int GetHashCode()
        {
            // Folds each vertex hash into 17 with factor 23; one vertex with hash h gives 17 * 23
            // + h = 391 + h, and a null or empty list gives 17.
            var hash = 17;
            if (Vectors != null)
                foreach (var vector in Vectors)
                    hash = hash * 23 + vector.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// The numeric value of each member is written as is into the engine key
    /// BlockBasedScrambler/method, so the numbers must stay as set.
    /// </summary>
    public enum PrivacyMethod
    {
        [Enumeration(ResourceId = 268436000)]
        Pixelation = 0, //value must be 0
        [Enumeration(ResourceId = 268436002)] // Obscure area  value must be 2
        Colorize = 2,
        [Enumeration(ResourceId = 268437808)] // Blend background
        Transparency = 4, //value must be 4
    }

    /// <summary>
    /// Indoor takes the value 2 implicitly after Outdoor = 1, and that int form is what goes to
    /// XML.
    /// </summary>
    public enum ScenePreset {
        [Enumeration(ResourceId = 268435998)]
        Outdoor = 1,
        [Enumeration(ResourceId = 268435999)]
        Indoor
    }

    /// <summary>
    /// Settings for one processing job; XmlSerializer writes them under the root
    /// PrivacyProtectorSettings, with the zone and vector types registered for it.
    /// </summary>
    [XmlRoot("PrivacyProtectorSettings")]
    [XmlInclude(typeof (PrivacyZone))][XmlInclude(typeof (Vector))]
    [ConfigurationClass(DefaultName = "PrivacyProtectorSettings")]
    public class PrivacyProtectionSettings
    {
        public static readonly Version CurrentConfigurationVersion = new Version(1, 0);

        private const bool DefaultFixedGrid = true;
        private const bool DefaultIsFastPreviewEnabled = true;
        private const double DefaultBlockSizeFactor = 0.2;
        private const PrivacyMethod DefaultPrivacyMethod = PrivacyMethod.Pixelation;
        private const int DefaultIntensityLevel = 5;
        private const int DefaultHighlightIntensity = 0;
        private const string DefaultPrivacyColor = "#FF000000";
        private const int DefaultTolerance = 25;
        private const ScenePreset DefaultScenePreset = ScenePreset.Indoor;
        public const int DefaultInitialLearningPeriod = 60;
        private const int DefaultContinuousLearningPeriod = 200;
        private const int DefaultContrastThreshold = 15;
        private const int DefaultNumberIlluminationStates = 1;
        private const int DefaultIlluminationChangeTolerance = 80;
        private const int DefaultPrecision = 80;

        /// <summary>
        /// Serialized backing store for PrivacyMethod; the enum wrapper below is ignored by XML, so
        /// this element holds the number.
        /// </summary>
        [XmlElement(ElementName = "PrivacyMethod")]
        [ConfigurationProperty(DefaultValue = (int)DefaultPrivacyMethod)]
        public int __SerializationPrivacyMethod { get; set; }

        /// <summary>
        /// Serialized backing store for PrivacyColor, kept as a color string such as the ARGB hex
        /// form of the default.
        /// </summary>
        [XmlElement(ElementName = "PrivacyColor")]
        [ConfigurationProperty(DefaultValue = DefaultPrivacyColor)]
        public string __SerializationPrivacyColor { get; set; }

        [XmlElement(ElementName = "ScenePreset")]
        [ConfigurationProperty(DefaultValue = (int)DefaultScenePreset)]
        public int __SerializationScenePreset { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultFixedGrid)]
        public bool FixedGrid { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultBlockSizeFactor)]
        public double BlockSizeFactor { get; set; }
        
        [XmlIgnore]
        public PrivacyMethod PrivacyMethod
        {
            // A plain cast with no range check, so any integer read from XML comes back as a
            // PrivacyMethod and goes to the engine unchanged.
            get { return (PrivacyMethod) __SerializationPrivacyMethod; }
            set { __SerializationPrivacyMethod = (int) value; }
        }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultIntensityLevel)]
        public int IntensityLevel { get; set; }

        [XmlIgnore]
        public Color PrivacyColor
        {
            // Parses the stored string on every read; a string ColorConverter cannot read makes
            // the getter throw, which also breaks ExtractKiwiConfig.
            get { return (Color) ColorConverter.ConvertFromString(__SerializationPrivacyColor); }
            // Stores the color's own text form, which the getter can parse back.
            set { __SerializationPrivacyColor = value.ToString(); }
        }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultHighlightIntensity)]
        public int HighlightIntensity {get;set;}

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultTolerance)]
        public int Tolerance { get; set; }
        
        [XmlIgnore]
        public ScenePreset ScenePreset
        {
            // Like PrivacyMethod, this is an unchecked cast; only Outdoor changes the
            // ExtractKiwiConfig output, and every other value is treated as not outdoor.
            get { return (ScenePreset) __SerializationScenePreset; }
            set { __SerializationScenePreset = (int)value; }
        }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultInitialLearningPeriod)]
        public int InitialLearningPeriod { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultContinuousLearningPeriod)]
        public int ContinuousLearningPeriod { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultContrastThreshold)]
        public int ContrastThreshold {get;set;}

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultNumberIlluminationStates)]
        public int NumberIlluminationStates { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultIlluminationChangeTolerance)]
        public int IlluminationChangeTolerance { get; set; }
        
        /// <summary>
        /// Zones that are always scrambled; their vertices become the Regions/AlwaysScrambled keys.
        /// </summary>
        [XmlArray("AlwaysBlurArray")]
        [XmlArrayItem("PrivacyZone")]
        public List<PrivacyZone> AlwaysBlur { get; set; }

        /// <summary>
        /// Zones that stay visible; their vertices become the Regions/AlwaysVisible keys.
        /// </summary>
        [XmlArray("NeverBlurArray")]
        [XmlArrayItem("PrivacyZone")]
        public List<PrivacyZone> NeverBlur { get; set; }

        /// <summary>
        /// Collects XML elements that no property matches and writes them back on Serialize, so
        /// unknown elements survive a read and write.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Unknowns { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultIsFastPreviewEnabled)]
        public bool IsFastPreviewEnabled { get; set; }

        /// <summary>
        /// Has no default constant, so it starts as false.
        /// </summary>
        [XmlElement]
        [ConfigurationProperty]
        public bool ShowExclusionZoneBoundaries { get; set; }

        [XmlElement]
        [ConfigurationProperty(DefaultValue = DefaultPrecision)]
        public int Precision { get; set; }

        /// <summary>
        /// XmlSerializer calls this constructor before reading elements, so any element missing
        /// from the XML keeps the default set here.
        /// </summary>
        public PrivacyProtectionSettings()
        {
            FixedGrid = DefaultFixedGrid;
            IsFastPreviewEnabled = DefaultIsFastPreviewEnabled;

            BlockSizeFactor = DefaultBlockSizeFactor;

            PrivacyMethod = DefaultPrivacyMethod;
            IntensityLevel = DefaultIntensityLevel;
            HighlightIntensity = DefaultHighlightIntensity;
            // Sets the string directly, so building the defaults needs no color parsing.
            __SerializationPrivacyColor = DefaultPrivacyColor;
            Tolerance = DefaultTolerance;

            ScenePreset = DefaultScenePreset;
            InitialLearningPeriod = DefaultInitialLearningPeriod;
            ContinuousLearningPeriod = DefaultContinuousLearningPeriod;
            ContrastThreshold = DefaultContrastThreshold;
            NumberIlluminationStates = DefaultNumberIlluminationStates;
            IlluminationChangeTolerance = DefaultIlluminationChangeTolerance;
            Precision = DefaultPrecision;
            
            // Empty lists let ValidateConfig, GetHashCode and ToKvp iterate when no zones exist.
            AlwaysBlur = new List<PrivacyZone>();
            NeverBlur = new List<PrivacyZone>();
        }

        public static PrivacyProtectionSettings Deserialize(string xml)
        {
            // Null or empty input yields the defaults instead of an error.
            if (string.IsNullOrEmpty(xml)) {
                return new PrivacyProtectionSettings();
            }

            var serializer = new XmlSerializer(typeof(PrivacyProtectionSettings));

            using (var input = new StringReader(xml)) {
                // Malformed XML makes XmlSerializer throw InvalidOperationException; the result is
                // not validated here.
                return (PrivacyProtectionSettings) serializer.Deserialize(input);
            }
        }

        public String Serialize()
        {
            // Runs before writing, so settings that fail any ValidateConfig rule cannot be
            // serialized and the call throws.
            ValidateConfig();
            var serializer = new XmlSerializer(typeof(PrivacyProtectionSettings));

            string result;
            using (var sw = new StringWriter()) {
                serializer.Serialize(sw, this);
                result = sw.ToString();
            }

            return result;
        }

        public override string ToString()
        {
            // Returns the full XML, so it throws whenever ValidateConfig does.
            return Serialize();
        }

        public override int GetHashCode()
        {
            // Uses the same 17/23 fold as PrivacyZone over every scalar setting and then each
            // zone; with FixedGrid true the first step gives 17 * 23 + 1 = 392. Zone order
            // matters.
            int hash = 17;
            hash = hash * 23 + (FixedGrid ? 1 : 0);
            hash = hash * 23 + BlockSizeFactor.GetHashCode();
            hash = hash * 23 + __SerializationPrivacyMethod;
            hash = hash * 23 + IntensityLevel;
            // Hashes the stored string, not the parsed color, matching Equals, which also compares
            // the text.
            hash = hash * 23 + __SerializationPrivacyColor.GetHashCode();
            hash = hash * 23 + HighlightIntensity;
            hash = hash * 23 + Tolerance;
            hash = hash * 23 + __SerializationScenePreset;
            hash = hash * 23 + InitialLearningPeriod;
            hash = hash * 23 + ContinuousLearningPeriod;
            hash = hash * 23 + ContrastThreshold;
            hash = hash * 23 + NumberIlluminationStates;
            hash = hash * 23 + IsFastPreviewEnabled.GetHashCode();
            hash = hash * 23 + ShowExclusionZoneBoundaries.GetHashCode();
            hash = hash * 23 + IlluminationChangeTolerance;
            hash = hash * 23 + Precision.GetHashCode();

            foreach (var zone in AlwaysBlur)
                hash = hash * 23 + zone.GetHashCode();
            foreach (var zone in NeverBlur)
                hash = hash * 23 + zone.GetHashCode();

            return hash;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a PrivacyProtectionSettings gives null and so false.
            return Equals(obj as PrivacyProtectionSettings);
        }

        public bool Equals(PrivacyProtectionSettings other)
        {
            // Two objects are equal when their serialized XML is identical; because Serialize
            // validates, comparing settings that fail ValidateConfig throws.
            return other != null && other.Serialize() == Serialize();
        }

        /// <summary>
        /// Builds the keys that depend on frame size: the width and height themselves, the block
        /// size from ComputeBlockSize, and both zone lists scaled to pixels.
        /// </summary>
        public List<KeyValuePair<string, object>> ExtractResolutionRelatedKiwiConfig(int width, int height)
        {
            ValidateConfig();

            var result = new List<KeyValuePair<string, object>> {
                new KeyValuePair<string, object>("Processing/configWidth", width),
                new KeyValuePair<string, object>("Processing/configHeight", height)
            };

            var blockSize = ComputeBlockSize(width, height);
            // The same computed size goes to both the perspective minimum and the regular block
            // size keys.
            result.Add(new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/perspectiveMinBlockSize", blockSize));
            result.Add(new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/regularBlockSize", blockSize));

            // ToKvp is lazy, and AddRange runs it here, always-scrambled zones first and then
            // always-visible ones.
            result.AddRange(ToKvp("Processing/Regions/AlwaysScrambled/", AlwaysBlur, width, height));
            result.AddRange(ToKvp("Processing/Regions/AlwaysVisible/", NeverBlur, width, height));

            return result;
        }
      
        /// <summary>
        /// Returns the complete engine configuration: fixed tuning constants, values taken from the
        /// settings, then the resolution-related entries.
        /// </summary>
        public List<KeyValuePair<string, object>> ExtractKiwiConfig(int width, int height)
        {
            ValidateConfig();

            // Outdoor turns on the gradient model and forces one background state; otherwise
            // NumberIlluminationStates is used. IlluminationChangeTolerance goes from percent to a
            // fraction, so 80 becomes 0.8. minIntensityDiffForStateCheck takes the
            // DefaultTolerance constant, not Tolerance. usePerspective is FixedGrid inverted, and
            // since ValidateConfig requires FixedGrid it is 0 whenever this list is built. The
            // color channels come from parsing PrivacyColor.
            var result = new List<KeyValuePair<string, object>> { 
                new KeyValuePair<string, object>("ActivityCalculator/cameraNoiseLevel", 0.3),
                new KeyValuePair<string, object>("ActivityCalculator/gain", 1.0),
                new KeyValuePair<string, object>("ActivityCalculator/intensitySubtractionValue", 10),
                new KeyValuePair<string, object>("ActivityCalculator/learnRate", 0.02),
                new KeyValuePair<string, object>("ActivityCalculator/offset", 0.0),
                new KeyValuePair<string, object>("ActivityCalculator/resizeFactor", 4.0),
                new KeyValuePair<string, object>("Logging/categories", "ALL"),
                new KeyValuePair<string, object>("Logging/console", 1),
                new KeyValuePair<string, object>("Logging/level", "INFO"),
                new KeyValuePair<string, object>("Processing/BackgroundModel/enableGradientModel", ScenePreset == ScenePreset.Outdoor ? 1 : 0),
                new KeyValuePair<string, object>("Processing/BackgroundModel/framesToLearnSceneInLearningPhase", 1500),
                new KeyValuePair<string, object>("Processing/BackgroundModel/framesToLearnSceneNormal", 5000),
                new KeyValuePair<string, object>("Processing/BackgroundModel/nrOfStates", ScenePreset == ScenePreset.Outdoor ? 1 :  NumberIlluminationStates),
                new KeyValuePair<string, object>("Processing/BackgroundModel/secToLearnSceneInLearningPhase", InitialLearningPeriod),
                new KeyValuePair<string, object>("Processing/BackgroundModel/secToLearnSceneNormal", ContinuousLearningPeriod),
                new KeyValuePair<string, object>("Processing/BackgroundModel/GradientModel/adaptiveMedianThreshold", 50),
                new KeyValuePair<string, object>("Processing/BackgroundModel/GradientModel/contrastThreshold", ContrastThreshold),
                new KeyValuePair<string, object>("Processing/BackgroundModel/GradientModel/smoothness", 2.0),
                new KeyValuePair<string, object>("Processing/BackgroundModel/MixedModels/changeStateThreshold",  IlluminationChangeTolerance / 100.0),

                // Background model constants
                new KeyValuePair<string, object>("Processing/BackgroundModel/MixedModels/minIntensityDiffForStateCheck", DefaultTolerance),
                new KeyValuePair<string, object>("Processing/BackgroundModel/MixedModels/weightUpdateFactor", 1e-5),

                // Block based scrambler configuration
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/intensityDifferenceThreshold", Tolerance),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/method", __SerializationPrivacyMethod),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/oscillatingRedShift", HighlightIntensity),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/Blur/maskSize", IntensityLevel), 
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/Blur/scaleFactor", 0.15),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PresetColor/red", (int) PrivacyColor.R),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PresetColor/green", (int) PrivacyColor.G),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PresetColor/blue", (int) PrivacyColor.B),

                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/perspectiveBlockSizeFactor", BlockSizeFactor),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/perspectiveRowRange", 1),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/usePerspective", FixedGrid ? 0 : 1),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/LinearPerspectiveCalculator/object0Height", 50.0),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/LinearPerspectiveCalculator/object0PosY", 100.0),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/LinearPerspectiveCalculator/object1Height", 150.0),
                new KeyValuePair<string, object>("Processing/BlockBasedScrambler/PrivacyGrid/LinearPerspectiveCalculator/object1PosY", 300.0),

                // Region configuration
                new KeyValuePair<string, object>("Processing/Regions/visualizeRegions", ShowExclusionZoneBoundaries ? 1 : 0),

                new KeyValuePair<string, object>("Processing/ResizeParameter/interpolation", "LINEAR"),
                new KeyValuePair<string, object>("Processing/ResizeParameter/resizeFactor", 0.0),
                new KeyValuePair<string, object>("Processing/ResizeParameter/targetHeight", 0),
                new KeyValuePair<string, object>("Processing/ResizeParameter/targetWidth", 160),
                new KeyValuePair<string, object>("Processing/SceneChange/relativeScrambledAreaThreshold", 70),
                new KeyValuePair<string, object>("Processing/SceneChange/sceneChangeThreshold", 50),
                new KeyValuePair<string, object>("VideoSource/colorFormat", 0),
                new KeyValuePair<string, object>("VideoSource/type", 1),
                new KeyValuePair<string, object>("VideoSource/VideoModifications/repeatSequence", 0),
                new KeyValuePair<string, object>("VideoSource/VideoModifications/useBlocking", 0),
                new KeyValuePair<string, object>("VideoSource/VideoModifications/useCropping", 0),
                new KeyValuePair<string, object>("VideoSource/VideoModifications/useFrameRateThrotteling", 0),
                new KeyValuePair<string, object>("VideoSource/VideoModifications/useFrameSkipping", 0),
                new KeyValuePair<string, object>("VideoSource/VideoModifications/useRealTime", 0)
            };

            // Appended last, so those keys follow the constants; ValidateConfig runs a second time
            // inside.
            result.AddRange(ExtractResolutionRelatedKiwiConfig(width, height));

            return result;
        }

        // Create a shallow copy of the current object, serialization settings will be copied
        public PrivacyProtectionSettings ShallowCopy()
        {
            // The clone shares the AlwaysBlur, NeverBlur and Unknowns lists and their zones, so
            // editing a zone through one object changes the other; value-type and string settings
            // are independent.
            return MemberwiseClone() as PrivacyProtectionSettings;
        }

        /// <summary>
        /// Checks every setting and throws on the first one out of range; the bounds are inclusive
        /// except that BlockSizeFactor must be above 0.
        /// </summary>
        public void ValidateConfig()
        {
            // Only the fixed grid passes; a false FixedGrid throws NotImplementedException rather
            // than InvalidDataException.
            if (!FixedGrid)
                throw new NotImplementedException("For now, we only support fixed grid");
            if (Precision < 0 || Precision > 100)
                throw new InvalidDataException(string.Format("Precision must be between 0 and 100 (current: {0})", Precision));
            if (BlockSizeFactor <= 0 || BlockSizeFactor > 1)
                throw new InvalidDataException(string.Format("Block size factor (for perspective grid) must be between 0 and 1 (current: {0})", BlockSizeFactor));
            if (IntensityLevel < 1 || IntensityLevel > 5)
                throw new InvalidDataException(string.Format("Intensity level must be between 1 and 5 (current {0})", IntensityLevel));
            if (HighlightIntensity < 0 || HighlightIntensity > 255)
                throw new InvalidDataException(string.Format("Highlight intensity level must be between 0 and 255 (current {0})", HighlightIntensity));
            if (Tolerance < 0 || Tolerance > 100)
                throw new InvalidDataException(string.Format("Tolerance level must be between 0 and 100 percents (current {0})", Tolerance));
            if (InitialLearningPeriod < 1 || InitialLearningPeriod > 1000)
                throw new InvalidDataException(string.Format("Initial learning period must be between 1 and 1000 seconds (current {0})", InitialLearningPeriod));
            if (ContinuousLearningPeriod < 1 || ContinuousLearningPeriod > 1000)
                throw new InvalidDataException(string.Format("Continuous learning period must be between 1 and 1000 seconds (current {0})", ContinuousLearningPeriod));
            if (ContrastThreshold < 0 || ContrastThreshold > 255)
                throw new InvalidDataException(string.Format("Constrast threshold must be between 0 and 255 (current {0})", ContrastThreshold));
            if (NumberIlluminationStates < 1 || NumberIlluminationStates > 10)
                throw new InvalidDataException(string.Format("Number of illumination states must be between 1 and 10 (current {0})", NumberIlluminationStates));
            if (IlluminationChangeTolerance < 1 || IlluminationChangeTolerance > 100)
                throw new InvalidDataException(string.Format("Illumination change tolerance must be between 1 and 100 percents (current {0})", IlluminationChangeTolerance));
            // With more than one illumination state, the lower bound rises from 1 to 30, so 20
            // passes with one state and fails with two.
            if (NumberIlluminationStates > 1 && (IlluminationChangeTolerance < 30 || IlluminationChangeTolerance > 100))
                throw new InvalidDataException(string.Format("Illumination change tolerance must be between 30 and 100 percents when Number of illumination states > 1 (current {0})", IlluminationChangeTolerance));
            // A zone needs at least three vertices to form a polygon; a zone with two throws.
            foreach (var zone in AlwaysBlur.Concat(NeverBlur))
                if (zone.Vectors.Count < 3)
                    throw new InvalidDataException(string.Format("Zones must have at least 3 vertices (zone: {0})", zone));
        }

        /// <summary>
        /// Computes the block size in pixels from Precision and the width; higher Precision gives
        /// smaller blocks, with 4 as the minimum.
        /// </summary>
        private int ComputeBlockSize(int width, int height)
        {
            // Uses the DefaultBlockSizeFactor constant rather than the BlockSizeFactor property.
            // Precision 80 gives 0.80 + 0.8 * 0.2 = 0.96; at width 640, 0.96 * 640 = 614.4
            // truncates to 614 and the size is 640 - 614 = 26. Precision 0 gives 128, and
            // Precision 100 gives 0, which is raised to 4.
            var maxBlockSizeWidthRatio = 0.80 + Precision / 100.0 * DefaultBlockSizeFactor; // 80% to 100% of the image size
            
            return Math.Max(4, width - (int) (maxBlockSizeWidthRatio * width));
        }

        /// <summary>
        /// Emits a region count under the path, then for each zone an invert flag of 0, a vertex
        /// count and each vertex in pixels, with keys such as path plus region0/vertex1/x.
        /// </summary>
        private IEnumerable<KeyValuePair<string, object>> ToKvp(string path, List<PrivacyZone> listZones, int width, int height)
        {
            yield return new KeyValuePair<string, object>(path + "numberOfRegions", listZones.Count);
            int i = 0;
            foreach (var region in listZones)
            {
                yield return new KeyValuePair<string, object>(path + string.Format("region{0}/invert", i), 0);
                yield return new KeyValuePair<string, object>(path + string.Format("region{0}/vertexCount", i), region.Vectors.Count);
                int j = 0;
                foreach (var vertex in region.Vectors)
                {
                    // Fractions are scaled by the frame size and truncated toward zero, so X 0.5
                    // on a 641 pixel width gives 320.
                    yield return new KeyValuePair<string, object>(path + string.Format("region{0}/vertex{1}/x", i, j), (int)(vertex.X * width));
                    yield return new KeyValuePair<string, object>(path + string.Format("region{0}/vertex{1}/y", i, j), (int)(vertex.Y * height));
                    ++j;
                }
                ++i;
            }
        }
    }

    /// <summary>
    /// The Privacy Protector Gconfig section
    /// </summary>
    [ConfigurationClass(DefaultName = "PrivacyProtector")]
    public class PrivacyProtectorGConfig
    {
        /// <summary>
        /// Name of the global configuration file the section is read from.
        /// </summary>
        private const string GconfigFileName = "MediaProcessor";
        /// <summary>
        /// Set once by the static constructor; Instance reads its current Section on every access.
        /// </summary>
        private static readonly Lantedor.Configuration.Core.SectionContainer<PrivacyProtectorGConfig> s_section;
        public static PrivacyProtectorGConfig Instance
        {
            get { return s_section.Section; }
        }

        static PrivacyProtectorGConfig()
        {
            // Runs once, before the first use of the type, and asks the global manager for this
            // section in the named file.
            s_section = Lantedor.Configuration.GlobalConfigurationManager.Instance.GetSectionContainer<PrivacyProtectorGConfig>(GconfigFileName);
        }

        /// <summary>
        /// The failed job restart delay
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:00:10")]
        public TimeSpan FailedJobRestartDelay { get; set; }
        /// <summary>
        /// The no server matching constraints restart delay
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:01:00")]
        public TimeSpan NoServerMatchingConstraintsRestartDelay { get; set; }
        /// <summary>
        /// The no running server restart delay
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:00:30")]
        public TimeSpan NoRunningServerRestartDelay { get; set; }
        /// <summary>
        /// The unexpected completion job restart delay
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:01:00")]
        public TimeSpan UnexpectedCompletionJobRestartDelay { get; set; }
        /// <summary>
        /// The default parameters used by Kiwi
        /// </summary>
        [ConfigurationProperty(Name = "DefaultPrivacyProtectionSettings")]
        public PrivacyProtectionSettings DefaultPrivacyProtectionSettings { get; set; }
        /// <summary>
        /// The Delay before queuing missing jobs
        /// </summary>
        [ConfigurationProperty(DefaultValue = "00:01:00")]
        public TimeSpan QueueMissingJobsDelay { get; set; }
    }
}
