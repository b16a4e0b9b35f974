/*
 * Builds the list of features the user can switch on and off, and writes every change to the
 * shared FeatureAvailabilityManager instance. LoadFeatures fills a private sortable list through
 * GetFeatures, which reads the public fields of FeaturesGuid by reflection and uses each field's
 * FeatureAttributes to create a parent feature with its declared children. It may then append a
 * fixed set of extra entries, and finally sorts the list by name. Views read the list only through
 * the read-only FeatureList wrapper. ChangeAvailability spreads a change between parents and
 * children in that list before it applies the change to the requested feature. The nested Feature
 * class holds the bindable name, description, image, guid and checked state of each entry.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;

using Lantedor.Collections;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Features;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.FeatureAvailability
{
    /// <summary>
    /// This is the presenter handling the Feature Availability settings of the Appliance.
    /// </summary>
    public class FeatureManagementPresenter : DependencyObject
    {
        #region Properties
        /// <summary>
        /// Gets the list of the features.
        /// </summary>
        public ReadOnlyObservableCollection<Feature> FeatureList
        {
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should hide or show hidden features
        /// </summary>
        public bool LoadHiddenFeatures
        {
            // Read only by LoadFeatures, and only when it is not initializing to defaults, so it
            // must be set before LoadFeatures is called to have any effect.
            get;
            set;
        }
        #endregion Properties

        #region Members
        /// <summary>
        /// Backing store for FeatureList; every clear, add and sort in this class goes through it.
        /// </summary>
        private readonly SortableObservableCollection<Feature> m_featureList = new SortableObservableCollection<Feature>();
        #endregion Members

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public FeatureManagementPresenter()
        {
            // The wrapper is created once and tracks later Clear, Add and Sort calls on
            // m_featureList, so bindings keep working across reloads without replacing this
            // object.
            FeatureList = new ReadOnlyObservableCollection<Feature>(m_featureList);
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Change the flag of a given feature.
        /// </summary>
        /// <param name="featureGuid">Feature guid to change.</param>
        /// <param name="isAvailable">New flag value.</param>
        public void ChangeAvailability(Guid featureGuid, bool isAvailable)
        {
            // The warning hook runs before anything changes and cannot cancel the change; the
            // update below always proceeds.
            OnChangingAvailability(featureGuid, isAvailable);

            // Only the top-level entries of m_featureList are scanned and children are reached
            // through each item's Children, so the cascade goes down one level only.
            foreach (var item in m_featureList)
            {
                //When we're disabling a feature we need to also disable its children
                if (!isAvailable && item.FeatureGuid == featureGuid && item.Children.Count > 0)
                {
                    foreach (var child in item.Children)
                    {
                        FeatureAvailabilityManager.Instance.ChangeAvailability(child.FeatureGuid, false);
                        child.IsChecked = false;
                    }
                }

                //When we're enabling a parent feature we enable the children if their are checked
                if (isAvailable && item.Children.Count > 0)
                {
                    foreach (var child in item.Children)
                    {
                        //Back to front, this is for handling the parent
                        if (item.IsChecked && item.FeatureGuid == featureGuid)
                        {
                            FeatureAvailabilityManager.Instance.ChangeAvailability(child.FeatureGuid, true);
                            child.IsChecked = true;
                        }
                    }
                    foreach (var child in item.Children)
                    {
                        //This is for handling the children
                        if (child.FeatureGuid == featureGuid)
                        {
                            FeatureAvailabilityManager.Instance.ChangeAvailability(item.FeatureGuid, true);
                            item.IsChecked = true;
                        }
                    }

                }
            }

            // The requested feature is applied last, after the cascade; when a child is enabled,
            // its parent has already been switched on by this point.
            FeatureAvailabilityManager.Instance.ChangeAvailability(featureGuid, isAvailable);
        }

        /// <summary>
        /// Loads the features.
        /// </summary>
        public void LoadFeatures(bool shouldInitializeToDefault)
        {
            // Defaults are applied only when the caller asks for them and the manager reports that
            // flag as available; otherwise each Feature reads its current state from the manager.
            GetFeatures(shouldInitializeToDefault && FeatureAvailabilityManager.Instance.IsAvailable("10402F15-FA8C-4274-B81E-515B393A04FE"));
            // The extra entries are added only outside default initialization and only when
            // LoadHiddenFeatures is set. Their names are plain strings that do not go through
            // TLanguage, and their descriptions are empty.
            if (shouldInitializeToDefault == false && LoadHiddenFeatures)
            {
                m_featureList.Add(new Feature("AdvanceSearch", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Advanced), new Guid("CCAE7CF2-F837-4CDD-85E9-4DE1EF55FCA9")));
                m_featureList.Add(new Feature("NetworkInterfaceConfiguration", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Network), new Guid("9DE81582-7A8F-4C4F-AF7A-9D44B947C502")));
                m_featureList.Add(new Feature("ViewApplications", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.AccreditationAdministrator), new Guid("5CBCA5EB-5E4F-4C04-A5DD-B459CFB50F7B")));
                m_featureList.Add(new Feature("ViewRoles", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.UserGroup), new Guid("7F81A431-EEA7-4392-BBD7-1601C2BBCD8B")));
                m_featureList.Add(new Feature("ViewSchedules", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.ManagePermArea), new Guid("22FF6D50-71BF-4E32-8961-904AAB1A02AF")));
                m_featureList.Add(new Feature("ViewNetworks", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Network), new Guid("923DE1DD-E5EF-4396-9F03-9B7E7ED55352")));
                m_featureList.Add(new Feature("ViewLicenseInformations", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Card), new Guid("8501AB32-4592-4170-9E93-465C90955DF8")));
                m_featureList.Add(new Feature("VideoAnalytics", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Advanced), new Guid("8F3D8354-C176-4E10-95CC-6A473C860875")));
                m_featureList.Add(new Feature("CameraBlocking", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Camera), new Guid("B9D54698-EF67-42E4-BBAB-16A4409DE9E4")));
                m_featureList.Add(new Feature("ArchivingEvents", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Area), new Guid("80446DDB-1A73-4A36-B272-5B48691981D7")));
                m_featureList.Add(new Feature("PlaybackSourceSelection", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Archiver), new Guid("DA59FB01-D840-4505-9290-4984B137821C")));
                m_featureList.Add(new Feature("TemporaryCardholderAccess", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Cardholder), new Guid("335094A7-7F14-464F-9216-64A20E434042")));
                m_featureList.Add(new Feature("AudioAnalytics", "", Sentinel.Resources.ImageProvider.GetImageUriString(Sentinel.Common.Enumerations.Images.SmallImage.Advanced), new Guid("580A1918-559D-4BC6-A800-3F0766F88542")));
            }

            // Sorting by Name after all additions places the extra entries in alphabetical order
            // among the others rather than at the end; the children of each feature are not
            // sorted.
            m_featureList.Sort(c => { return c.Name; }, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Called when we are changing the specific features availability.
        /// </summary>
        /// <param name="featureId">Id of the features.</param>
        /// <param name="isAvailable">Boolean describing if the feature is available or not.</param>
        protected void OnChangingAvailability(Guid featureId, bool isAvailable)
        {
            // The warning appears only when this one feature id is being disabled; enabling it
            // shows nothing.
            if (!isAvailable && featureId == new Guid("76D96D56-E691-4484-9C03-FEBD327E2E7D"))
            {
                EmoMessageBox.Show(TLanguage.GetString(17257), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Scan the assembly and generate a list of features.
        /// </summary>
        /// <param name="isApplianceDefault"> Flag indicates if this is running in Appliance </param>
        private void GetFeatures(bool isApplianceDefault)
        {
            // Clearing first lets LoadFeatures be called again without piling up entries; the
            // local list records the guids handled during this pass.
            m_featureList.Clear();
            var features = new System.Collections.Generic.List<Guid>();

            // Each field is read below with a null target, so only static fields yield values, and
            // each value's string form has to parse as a Guid or the Guid constructor throws.
            FieldInfo[] fieldInfos = typeof(FeaturesGuid).GetFields();

            foreach (var fieldInfo in fieldInfos)
            {

                var value = fieldInfo.GetValue(null).ToString();
                var featureGuid = new Guid(value);

                // Only guids for which IsFeatureFlagFiltered returns true become features; all
                // other fields are skipped entirely.
                if (FeatureAvailabilityManager.Instance.IsFeatureFlagFiltered(featureGuid))
                {
                    var attributes = fieldInfo.GetCustomAttributes(typeof(FeatureAttributes), false) as FeatureAttributes[];
                    // A field must carry exactly one FeatureAttributes to become a feature; fields
                    // with none are ignored.
                    if (attributes != null && attributes.Length == 1)
                    {
                        var attr = attributes[0];
                        var feature = GenerateFeature(isApplianceDefault, attr, featureGuid);

                        // Children are found by scanning every field again and matching its string
                        // value against the parent attribute's Children list, so a match depends
                        // on the exact string format. The cost grows with the square of the field
                        // count.
                        foreach (var fieldInfo2 in fieldInfos)
                        {
                            if (attr.Children.Contains(fieldInfo2.GetValue(null).ToString()))
                            {
                                var attributes2 = fieldInfo2.GetCustomAttributes(typeof(FeatureAttributes), false) as FeatureAttributes[];
                                if (attributes2 != null && attributes2.Length == 1)
                                {
                                    var attr2 = attributes2[0];
                                    var childrenValue = fieldInfo2.GetValue(null).ToString();
                                    var childrenGuid = new Guid(childrenValue);
                                    // When isApplianceDefault is true, GenerateFeature uses the
                                    // constructor that writes the initial value to the manager.
                                    // That write happens here, before the license check below
                                    // decides whether the child is attached.
                                    var child = GenerateFeature(isApplianceDefault, attr2, childrenGuid);

                                    // A child is attached only if it has no license check or the
                                    // manager reports that check as available.
                                    if (string.IsNullOrEmpty(attr2.LicenseCheck) || FeatureAvailabilityManager.Instance.IsAvailable(attr2.LicenseCheck))
                                    {
                                        feature.AddChildren(child);
                                        if (!features.Contains(featureGuid))
                                        {
                                            features.Add(child.FeatureGuid);
                                        }
                                    }
                                }
                            }
                        }

                        // The parent passes through the same license gate; a parent that fails it
                        // is not listed, and the children attached to it are left out with it.
                        if (string.IsNullOrEmpty(attr.LicenseCheck) || FeatureAvailabilityManager.Instance.IsAvailable(attr.LicenseCheck))
                        {
                            // The guid list keeps the same parent guid from being added to
                            // m_featureList twice within one load.
                            if (!features.Contains(featureGuid))
                            {
                                m_featureList.Add(feature);
                                features.Add(featureGuid);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Localizes the name and description through TLanguage. With isApplianceDefault, the
        /// five-argument constructor takes the attribute's appliance initial value and stores it in
        /// the manager; otherwise the checked state is read from the manager.
        /// </summary>
        private Feature GenerateFeature(bool isApplianceDefault, FeatureAttributes attribute, Guid featureGuid)
        {
            var image = Sentinel.Resources.ImageProvider.GetImageUriString(attribute.Image);
            var feature = isApplianceDefault ? new Feature(TLanguage.GetString(attribute.Name), TLanguage.GetString(attribute.Description), image, featureGuid, attribute.ApplianceInitialValue) : new Feature(TLanguage.GetString(attribute.Name), TLanguage.GetString(attribute.Description), image, featureGuid);

            return feature;
        }
        #endregion Methods

        /// <summary>
        /// Defines the features that can be enabled/disabled.
        /// </summary>
        public class Feature : DependencyObject
        {
            #region Properties
            /// <summary>
            /// Registered without metadata, so the description defaults to null until it is set.
            /// </summary>
            public static readonly DependencyProperty DescriptionProperty = System.Windows.DependencyProperty.Register("Description", typeof(string), typeof(Feature));

            public static readonly DependencyProperty FeatureGuidProperty = DependencyProperty.Register("FeatureGuid", typeof(Guid), typeof(Feature));
            public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(string), typeof(Feature));
            /// <summary>
            /// IsChecked defaults to true until a constructor sets it.
            /// </summary>
            public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(Feature), new UIPropertyMetadata(true));
            public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(Feature));

            /// <summary>
            /// Children of the feature.
            /// </summary>
            public ReadOnlyObservableCollection<Feature> Children
            {
                get;
            }

            /// <summary>
            /// Gets or sets the description of the feature.
            /// </summary>
            public string Description
            {
                get => (string)GetValue(DescriptionProperty);
                set => SetValue(DescriptionProperty, value);
            }

            /// <summary>
            /// Feature GUID.
            /// </summary>
            public Guid FeatureGuid
            {
                get => (Guid)GetValue(FeatureGuidProperty);
                set => SetValue(FeatureGuidProperty, value);
            }

            /// <summary>
            /// Gets or sets the image of the feature.
            /// </summary>
            public string Image
            {
                get => (string)GetValue(ImageProperty);
                set => SetValue(ImageProperty, value);
            }

            /// <summary>
            /// Gets or sets if the feature is available or not.
            /// </summary>
            public bool IsChecked
            {
                get => (bool)GetValue(IsCheckedProperty);
                set => SetValue(IsCheckedProperty, value);
            }

            /// <summary>
            /// Gets or sets the feature name.
            /// </summary>
            public string Name
            {
                get => (string)GetValue(NameProperty);
                set => SetValue(NameProperty, value);
            }
            #endregion Properties

            #region Members
            /// <summary>
            /// Only AddChildren changes this collection; Children exposes it read-only.
            /// </summary>
            private readonly ObservableCollection<Feature> m_children = new ObservableCollection<Feature>();
            #endregion Members

            #region Construction

            /// <summary>
            /// Default ctor.
            /// </summary>
            public Feature()
            {
                // Both initializing constructors chain here, so Children is never null.
                Children = new ReadOnlyObservableCollection<Feature>(m_children);
            }
            /// <summary>
            /// Contructor with initialization
            /// </summary>
            /// <param name="name">Name of the feature.</param>
            /// <param name="image">The image value.</param>
            /// <param name="featureGuid">The feature guid.</param>
            public Feature(string name, string description, string image, Guid featureGuid)
                : this()
            {
                Name = name;
                Image = image;
                FeatureGuid = featureGuid;
                Description = description;
                // Reads the current availability without changing it.
                IsChecked = FeatureAvailabilityManager.Instance.IsAvailable(featureGuid);
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="name">Name of the feature.</param>
            /// <param name="description">Description of the feature</param>
            /// <param name="image">The image value.</param>
            /// <param name="featureGuid">The feature GUID.</param>
            /// <param name="isChecked">Boolean describing if the feature is available or not.</param>
            public Feature(string name, string description, string image, Guid featureGuid, bool isChecked)
                : this()
            {
                Name = name;
                Image = image;
                FeatureGuid = featureGuid;
                IsChecked = isChecked;
                Description = description;
                // Unlike the four-argument constructor, this one writes the given state to the
                // manager, so constructing a Feature this way changes its availability.
                FeatureAvailabilityManager.Instance.ChangeAvailability(FeatureGuid, isChecked);
            }

            #endregion Construction

            #region Methods

            /// <summary>
            /// Add a children to the feature
            /// </summary>
            /// <param name="feature"></param>
            public void AddChildren(Feature feature)
            {
                // No duplicate check is made here; the caller decides what gets added.
                m_children.Add(feature);
            }
            #endregion Methods
        }
    }
}
