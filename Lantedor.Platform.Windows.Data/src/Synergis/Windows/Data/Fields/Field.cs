using Lantedor.Platform.Windows.Data.Fields;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Describes one report or grid column. It is a DependencyObject so that IsVisible can be bound
    /// in WPF, which ties instances to the thread that created them.
    /// </summary>
    public class Field : DependencyObject, IField, ICloneable
    {
        /// <summary>
        /// Backing value for IsVisible. It is kept in step with the dependency property by the
        /// setter and by OnVisibleChanged.
        /// </summary>
        private bool m_isVisible;
        private string m_headerTemplateKey;
        private DataTemplate m_headerTemplate;
        private string m_dataTemplateKey;
        private DataTemplate m_dataTemplate;
        private Type m_printedType;
        private FieldConverter m_printValueConverter;
        private FieldConverter m_displayValueConverter;
        private string m_sortFieldName;
        /// <summary>
        /// Each instance gets its own copy of every ApplicationType, so editing it never touches
        /// the shared static list.
        /// </summary>
        private readonly List<ApplicationType> m_supportedApplicationTypes;
        /// <summary>
        /// Filled once, lazily, from the ApplicationType enum.
        /// </summary>
        private static List<ApplicationType> s_allApplicationTypes;

        public static readonly DependencyProperty IsVisibleProperty;

        #region Properties

        /// <summary>
        /// Gets/Sets the DataTemplate, retrieved from embedded resources
        /// </summary>
        public DataTemplate DataTemplate
        {
            get
            {
                // The template is resolved by key on first read and cached. A key that resolves to
                // something other than a DataTemplate leaves it null, and the lookup is retried on
                // the next read.
                if (m_dataTemplate == null && !string.IsNullOrEmpty(m_dataTemplateKey))
                {
                    m_dataTemplate = FieldResourcesProvider.GetResource(m_dataTemplateKey) as DataTemplate;
                }

                return m_dataTemplate;
            }
            set
            {
                // A template assigned directly takes precedence over the key, because the key is
                // only used while the template is null.
                m_dataTemplate = value;
            }
        }

        /// <summary>
        /// Gets / Sets the description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the header template, retrieved from embedded resources
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get
            {
                // Same lazy, cached key lookup as DataTemplate.
                if (m_headerTemplate == null && !string.IsNullOrEmpty(m_headerTemplateKey))
                {
                    m_headerTemplate = FieldResourcesProvider.GetResource(m_headerTemplateKey) as DataTemplate;
                }

                return m_headerTemplate;
            }
        }

        /// <summary>
        /// Gets the header content
        /// </summary>
        public object HeaderTemplateContent
        {
            get
            {
                // With no header template, a fresh TextBlock bound to "Title" is created on each
                // call. The binding resolves through the DataContext the header supplies.
                if (HeaderTemplate == null)
                {
                    TextBlock textBlock = new TextBlock();
                    textBlock.SetBinding(TextBlock.TextProperty, new Binding("Title"));
                    textBlock.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                    textBlock.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);

                    return textBlock;
                }
                else
                {
                    // LoadContent builds a new visual tree on each call, so every header gets its
                    // own instance.
                    return HeaderTemplate.LoadContent();
                }
            }
        }

        /// <summary>
        /// Gets/Sets the header image
        /// </summary>
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Gets / Sets the width of the field when is initially displayed.
        /// </summary>
        public double? InitialWidth { get; set; }

        /// <summary>
        /// Gets if this field is a custom field
        /// </summary>
        public virtual bool IsCustomField
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets/Sets if this field is a custom report field
        /// </summary>
        public bool IsCustomReportField { get; set; }

        /// <summary>
        /// Gets if this field is displayable
        /// </summary>
        public bool IsDisplayable { get; private set; }

        /// <summary>
        /// Gets/Sets if the field is image
        /// </summary>
        public bool IsImage { get; set; }

        /// <summary>
        /// Gets/Sets if this field is printable
        /// </summary>
        public bool IsPrintable { get; set; }

        /// <summary>
        /// Gets/Sets if this field is sortable in the Query Wizard
        /// </summary>
        public bool IsSortable { get; set; }

        /// <summary>
        /// Gets/Sets if this field is visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // A non-displayable field always reports hidden, whatever value was set.
                if (!IsDisplayable)
                {
                    return false;
                }
                return m_isVisible;
            }
            set
            {
                m_isVisible = value;
                // The dependency property is only updated on the owning thread. From another
                // thread only the backing field changes, and bindings are not notified.
                if (CheckAccess())
                {
                    SetValue(IsVisibleProperty, value);
                }
            }
        }

        /// <summary>
        /// The field name should indicate the name of the property of the entity to be read.
        /// It should also be used as the PropertyGroupDescription name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets the field security
        /// </summary>
        public FieldSecurity Security { get; set; }

        /// <summary>
        /// Gets/Sets the privilege required to view the field
        /// </summary>
        public Guid RequiredPrivilege { get; protected set; }

        /// <summary>
        /// Gets or Sets the comparer used for this column in MosaicDataGrid.
        /// </summary>
        public IComparer SortComparer { get; set; }

        /// <summary>
        /// Gets the sort field name
        /// </summary>
        public string SortFieldName
        {
            get
            {
                // Falls back to Name when no sort name is set; setting null restores the fallback.
                return m_sortFieldName ?? Name;
            }
            set
            {
                m_sortFieldName = value;
            }
        }

        /// <summary>
        /// Gets/Sets the column display title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The type.
        /// </summary>
        public Type Type { get; protected set; }

        /// <summary>
        /// Gets/Sets the type used during the printing and exporting. If not set, Type property is used during the printing/exporting.        
        /// </summary>
        /// <remarks>
        /// This property is used for instance for the ConnectionStatus, we want the string "Connected" or "Disconnected" be printed while the type of the value is bool.
        /// </remarks>        
        public virtual Type PrintedType
        {
            get
            {
                // With no explicit printed type, printing and export use Type.
                if (m_printedType == null)
                {
                    return Type;
                }
                return m_printedType;
            }
            set
            {
                m_printedType = value;
            }
        }

        /// <summary>
        /// Gets / Sets the IValueConverter value converter. 
        /// If not set, the field will NOT be printable
        /// </summary>
        public FieldConverter PrintValueConverter
        {
            get
            {
                return m_printValueConverter;
            }
            set
            {
                m_printValueConverter = value;
            }
        }

        /// <summary>
        /// Gets / Sets the IValueConverter display converter. This 
        /// IValueConverter is used to display fields that are not
        /// intrinsically displayable.
        /// </summary>
        public FieldConverter DisplayValueConverter
        {
            get
            {
                return m_displayValueConverter;
            }
            set
            {
                m_displayValueConverter = value;
            }
        }

        /// <summary>
        /// Gets/Sets the width of the field in the printable and exportable output.
        /// </summary>
        public double Width { get; set; }

        public List<ApplicationType> SupportedApplicationTypes
        {
            get
            {
                return m_supportedApplicationTypes;
            }
        }
        #endregion

        #region Constructors

        static Field()
        {
            // The change callback pushes dependency-property changes, such as those from bindings,
            // back into m_isVisible.
            IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(Field),
                                                            new PropertyMetadata(OnVisiblePropertyChanged));

            // Fills the shared application type list before any instance is built.
            GetAllApplicationTypes();
        }

        /// <summary>
        /// Used only by Clone, which fills the state through CloneCore.
        /// </summary>
        private Field()
        {
            m_supportedApplicationTypes = GetAllApplicationTypes();
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name">The name, unique for each field in a data source</param>
        /// <param name="type">The type</param>
        /// <param name="isDisplayable">Boolean value determines if the field is dispalyable</param>
        public Field(string name, Type type, bool isDisplayable)
        {
            // Each field starts out supporting every application type.
            m_supportedApplicationTypes = GetAllApplicationTypes();
            Name = name;
            IsDisplayable = isDisplayable;
            IsPrintable = true;
            IsSortable = true;
            IsCustomReportField = false;
            Title = name;
            Type = type;
            // Starts visible only if displayable. The setter also sets the dependency property,
            // which triggers OnVisibleChanged.
            IsVisible = isDisplayable;
        }

        public Field(string name, Type type, bool isDisplayable, Guid requiredPrivilege) : this(name, type, isDisplayable)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// -1 means the title is not localized; GetTitle then returns Title as it is.
        /// </summary>
        protected int m_titleResourceId = -1;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="resourceId"></param>
        public Field(string name, Type type, bool isDisplayable, int resourceId)
            : this(name, type, isDisplayable)
        {
            m_titleResourceId = resourceId;
            // A negative resource id gives an empty title rather than the name set by the chained
            // constructor.
            if (resourceId >= 0)
            {
                this.Title = TLanguage.GetString(resourceId);
            }
            else
            {
                this.Title = string.Empty;
            }
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="resourceId"></param>
        /// <param name="requiredPrivilege"></param>
        public Field(string name, Type type, bool isDisplayable, int resourceId, Guid requiredPrivilege) : this(name, type, isDisplayable, resourceId)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="title"></param>
        public Field(string name, Type type, bool isDisplayable, string title)
            : this(name, type, isDisplayable)
        {
            Title = title;
        }

        public Field(string name, Type type, bool isDisplayable, string title, Guid requiredPrivilege) : this(name, type, isDisplayable, title)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="title"></param>
        /// <param name="strDataTemplateKey"></param>
        public Field(string name, Type type, bool isDisplayable, string title, string strDataTemplateKey)
            : this(name, type, isDisplayable, title)
        {
            m_dataTemplateKey = strDataTemplateKey;
        }

        public Field(string name, Type type, bool isDisplayable, string title, string strDataTemplateKey, Guid requiredPrivilege) : this(name, type, isDisplayable, title, strDataTemplateKey)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="resourceId"></param>
        /// <param name="strDataTemplateKey"></param>
        public Field(string name, Type type, bool isDisplayable, int resourceId, string strDataTemplateKey)
            : this(name, type, isDisplayable, resourceId)
        {
            m_dataTemplateKey = strDataTemplateKey;
        }

        public Field(string name, Type type, bool isDisplayable, int resourceId, string strDataTemplateKey, Guid requiredPrivilege) : this(name, type, isDisplayable, resourceId, strDataTemplateKey)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="resourceId"></param>
        /// <param name="strDataTemplateKey"></param>
        /// <param name="strHeaderTemplateKey"></param>
        public Field(string name, Type type, bool isDisplayable, int resourceId,
            string strDataTemplateKey, string strHeaderTemplateKey)
            : this(name, type, isDisplayable, resourceId, strDataTemplateKey)
        {
            m_headerTemplateKey = strHeaderTemplateKey;
        }

        public Field(string name, Type type, bool isDisplayable, int resourceId,
    string strDataTemplateKey, string strHeaderTemplateKey, Guid requiredPrivilege) : this(name, type, isDisplayable, resourceId,
            strDataTemplateKey, strHeaderTemplateKey)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="title"></param>
        /// <param name="template"></param>
        public Field(string name, Type type, bool isDisplayable, string title, DataTemplate template)
            : this(name, type, isDisplayable, title)
        {
            // Set after the chained constructor, so this template is used in place of any key
            // lookup.
            m_dataTemplate = template;
        }

        public Field(string name, Type type, bool isDisplayable, string title, DataTemplate template, Guid requiredPrivilege) : this(name, type, isDisplayable, title, template)
        {
            RequiredPrivilege = requiredPrivilege;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="resourceId"></param>
        /// <param name="template"></param>
        public Field(string name, Type type, bool isDisplayable, int resourceId, DataTemplate template)
            : this(name, type, isDisplayable, resourceId)
        {
            m_dataTemplate = template;
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isDisplayable"></param>
        /// <param name="resourceId"></param>
        /// <param name="template"></param>
        /// <param name="headerTemplate"></param>
        public Field(string name, Type type, bool isDisplayable, int resourceId, DataTemplate template,
            DataTemplate headerTemplate)
            : this(name, type, isDisplayable, resourceId, template)
        {
            // A header template set here is returned as it is, with no key lookup.
            m_headerTemplate = headerTemplate;
        }

        public Field(string name, Type type, bool isDisplayable, int resourceId, DataTemplate template, Guid requiredPrivilege) : this(name, type, isDisplayable, resourceId, template)
        {
            RequiredPrivilege = requiredPrivilege;
        }
        #endregion

        /// <summary>
        /// Cast a field to its name
        /// </summary>
        /// <param name="field"></param>
        public static implicit operator string(Field field)
        {
            // Throws NullReferenceException when the field is null.
            return field.Name;
        }

        #region Methods
        /// <summary>
        /// Creates a new Field object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            var clone = new Field();
            clone.CloneCore(this);

            return clone;
        }

        /// <summary>
        /// Convert a Field name to respect XML standards.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string ConvertToCLSCompliant(string fieldName)
        {
            // EncodeNmToken escapes characters that are not valid in an XML name token and returns
            // null for null input. Hyphen, period and colon are valid there and pass through
            // unchanged.
            var encodedName = System.Xml.XmlConvert.EncodeNmToken(fieldName);
            if (encodedName != null)
            {
                // Each run of '-', ',', '.' or ':' becomes "x" plus the four-digit hex code of its
                // first character only. For example, "a--b" becomes "ax002Db", and "a.-b" becomes
                // "ax002Eb".
                encodedName = System.Text.RegularExpressions.Regex.Replace(encodedName,
                                                                           @"[-,.,:]+",
                                                                           r => String.Format("x{0:X4}",
                                                                                              System.Text.Encoding.ASCII.GetBytes(
                                                                                                  r.ToString())[0]));
            }
            return encodedName;
        }

        /// <summary>
        /// Get the entity type for a field.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static EntityType GetEntityTypeFromField(string fieldName)
        {
            // Matching is exact and case-sensitive. Any other name gives Unknown.
            switch (fieldName)
            {
                case "AccessPointGroupGuid":
                    return EntityType.AccessPointGroup;
                case "UnitGuid":
                    return EntityType.Unit;
                case "CardholderGuid":
                    return EntityType.Cardholder;
                case "CardholderGroupGuid":
                    return EntityType.CardholderGroup;
                case "CredentialGuid":
                    return EntityType.Credential;
                case "AccessPointGuid":
                    return EntityType.AccessPoint;
                case "RuleGuid":
                    return EntityType.Rule;
                case "CameraGuid":
                    return EntityType.Camera;
                case "CashRegisterGuid":
                    return EntityType.CashRegister;
                case "GuestGuid":
                    return EntityType.Guest;
                case "DeviceGuid":
                    return EntityType.Device;
                case "TilePluginGuid":
                    return EntityType.TilePlugin;
                case "MapGuid":
                    return EntityType.Map;
                case "PatrollerGuid":
                    return EntityType.Patroller;
                case "IntrusionUnitGuid":
                    return EntityType.IntrusionUnit;
                case "IntrusionAreaGuid":
                    return EntityType.IntrusionArea;
                case "LprUnitGuid":
                    return EntityType.LprUnit;
                case "UserGuid":
                    return EntityType.User;
                case "AlarmGuid":
                    return EntityType.Alarm;
                case "AssetGuid":
                    return EntityType.Asset;
                case "AnalogMonitorGuid":
                    return EntityType.AnalogMonitor;
                case "ScheduleGuid":
                    return EntityType.Schedule;
                // This key has no "Guid" suffix; it must match the string returned by
                // GetFieldFromEntityType.
                case "ParkingZone":
                    return EntityType.ParkingZone;
                case "CustomEntityGuid":
                    return EntityType.CustomEntity;
                // A second credential column maps to the same entity type; the reverse lookup
                // returns only "CredentialGuid".
                case "CredentialGuid2":
                    return EntityType.Credential;
            }
            return EntityType.Unknown;
        }

        public static string GetFieldFromEntityType(EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.Alarm:
                    return "AlarmGuid";
                case EntityType.LprUnit:
                    return "LprUnitGuid";
                case EntityType.Unit:
                    return "UnitGuid";
                case EntityType.Cardholder:
                    return "CardholderGuid";
                case EntityType.CardholderGroup:
                    return "CardholderGroupGuid";
                case EntityType.Credential:
                    return "CredentialGuid";
                case EntityType.AccessPoint:
                    return "AccessPointGuid";
                case EntityType.Rule:
                    return "RuleGuid";
                case EntityType.Camera:
                    return "CameraGuid";
                case EntityType.CashRegister:
                    return "CashRegisterGuid";
                // Several group-like entity types share one column name, so a round trip through
                // GetEntityTypeFromField returns AccessPointGroup for all of them.
                case EntityType.AccessPointGroup:
                case EntityType.Area:                
                case EntityType.Zone:
                case EntityType.SecurityDeskZone:
                    return "AccessPointGroupGuid";
                case EntityType.ParkingZone:
                    return "ParkingZone";
                case EntityType.Map:
                    return "MapGuid";
                case EntityType.Guest:
                    return "GuestGuid";
                case EntityType.Device:
                    return "DeviceGuid";
                case EntityType.TilePlugin:
                    return "TilePluginGuid";
                case EntityType.Patroller:
                    return "PatrollerGuid";
                // "LprRuleGuid" and "SequenceGuid" have no reverse mapping and give Unknown in
                // GetEntityTypeFromField.
                case EntityType.PatrollerGroup:
                case EntityType.ImmobilizeZone:
                case EntityType.SeizeZone:
                case EntityType.NoParkingZone:
                case EntityType.EnforcementSector:
                case EntityType.EnforcementZone:
                    return "LprRuleGuid";
                case EntityType.Sequence:
                    return "SequenceGuid";
                case EntityType.IntrusionUnit:
                    return "IntrusionUnitGuid";
                case EntityType.IntrusionArea:
                    return "IntrusionAreaGuid";
                case EntityType.Asset:
                    return "AssetGuid";
                case EntityType.AnalogMonitor:
                    return "AnalogMonitorGuid";
                case EntityType.Schedule:
                    return "ScheduleGuid";
                case EntityType.CustomEntity:
                    return "CustomEntityGuid";
            }
            // Returns null for any entity type not listed.
            return null;
        }

        /// <summary>
        /// If a field contains a localizable title (ResourceId), this method will translate it to a localized string.
        /// Otherwise, field.Title is simply returned.
        /// </summary>
        /// <param name="languageModule"></param>
        /// <returns></returns>
        public virtual string GetTitle(TLanguage languageModule)
        {
            // A localized title is looked up again on each call, so it follows the given language
            // and not the Title stored at construction.
            if (m_titleResourceId >= 0)
            {
                return languageModule.GetStringBase(m_titleResourceId);
            }

            return Title;
        }

        /// <summary>
        /// Returns true if the field is visible and its privilege check passes. This method should be used when filling datagrids,
        /// to ensure we do not load unecessary data.
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns></returns>
        public bool IsVisibleWithPrivileges(IDatastoreProxy proxy)
        {
            return IsVisible && VerifyPrivileges(proxy);
        }

        /// <summary>
        /// Checks if the current user is allowed to view this field.
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns></returns>
        public bool VerifyPrivileges(IDatastoreProxy proxy)
        {
            // With no proxy, the field is never shown.
            if (proxy == null)
            {
                return false;
            }

            // Custom report fields skip the feature and privilege checks.
            if (IsCustomReportField)
            {
                return true;
            }

            return VerifyPrivilegesToView(proxy, proxy.EntityManager.CurrentUser, this);
        }

        /// <summary>
        /// Check if given field has enough privileges to display it according to give user 
        /// and proxy
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="boUser"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool VerifyPrivilegesToView(IDatastoreProxy proxy, IBOUser boUser, Field field)
        {
            // Starts false, so without a proxy the static check always fails, even for fields with
            // no special rule.
            var result = false;
            if (proxy != null)
            {
                result = FeatureAvailabilityManager.Instance.IsAvailable(field);
            }

            var fieldName = field.Name;
            // The credential code column also needs the advanced credential privilege. A null user
            // fails this check. The AND means it can only narrow the feature result, never grant
            // access.
            if (fieldName == "CredentialCode")
            {
                result &= boUser != null && boUser.IsGranted(Privilege.ViewAdvancedCredentialInformation);
            }
            return result;
        }

        /// <summary>
        /// Overrides the Object.ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The "IsAvailable" label prints IsVisible.
            return string.Format("Name:{0}, IsDisplayable:{1}, IsAvailable:{2}", Name, IsDisplayable, IsVisible);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// The core implementation of cloning. 
        /// </summary>
        /// <param name="source">The source.</param>
        protected virtual void CloneCore(Field source)
        {
            // Security, SortComparer, Description, ExportSettings and SupportCharts are not
            // copied. A clone keeps its own defaults for these.
            Name = source.Name;
            Type = source.Type;
            IsSortable = source.IsSortable;
            RequiredPrivilege = source.RequiredPrivilege;
            m_printedType = source.m_printedType;
            m_supportedApplicationTypes.Clear();
            m_supportedApplicationTypes.AddRange(source.m_supportedApplicationTypes);
            IsDisplayable = source.IsDisplayable;
            IsPrintable = source.IsPrintable;
            IsCustomReportField = source.IsCustomReportField;
            m_headerTemplate = source.m_headerTemplate;
            m_headerTemplateKey = source.m_headerTemplateKey;
            m_dataTemplate = source.m_dataTemplate;
            m_dataTemplateKey = source.m_dataTemplateKey;
            m_displayValueConverter = source.m_displayValueConverter;
            m_printValueConverter = source.m_printValueConverter;
            m_titleResourceId = source.m_titleResourceId;
            Title = source.Title;
            // Copied through the setter, so the clone's dependency property is updated as well
            // when on the owning thread.
            IsVisible = source.IsVisible;
            IsImage = source.IsImage;
            InitialWidth = source.InitialWidth;
            Width = source.Width;
            m_sortFieldName = source.m_sortFieldName;
            Icon = source.Icon;
        }

        /// <summary>
        /// Called when the IsVisible property has changed;
        /// </summary>
        /// <param name="newValue"></param>
        protected virtual void OnVisibleChanged(bool newValue)
        {
            // Only the backing field is updated here, so a change from a binding does not feed
            // back into the dependency property.
            m_isVisible = newValue;
        }
        #endregion

        #region Properties holders

        /// <summary>
        /// Each field gets its own settings instance; Clone does not copy it.
        /// </summary>
        public FieldExportSettings ExportSettings { get; set; } = new FieldExportSettings();

        public bool SupportCharts { get; set; } = true;

        #endregion
        #region Helpers
        private static List<ApplicationType> GetAllApplicationTypes()
        {
            // The lazy fill is not locked. It is first called from the static constructor, which
            // the runtime runs once.
            if (s_allApplicationTypes == null)
            {
                s_allApplicationTypes = new List<ApplicationType>();

                var allTypes = Enum.GetValues(typeof(ApplicationType));
                foreach (ApplicationType type in allTypes)
                {
                    s_allApplicationTypes.Add(type);
                }
            }
            return new List<ApplicationType>(s_allApplicationTypes);//Returns a copy to prevent modification of the common list
        }
        #endregion


        #region DP event handlers

        private static void OnVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var field = d as Field;
            if (field != null)
            {
                // The cast is valid because the property is registered as bool.
                field.OnVisibleChanged((bool)e.NewValue);
            }
        }

        #endregion
    }
}
