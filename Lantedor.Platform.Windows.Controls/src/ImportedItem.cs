/*
 * Represents one imported entity in the conflict dialog's list. Its GUID and type are fixed at
 * construction, while its name and merge flag are dependency properties that bound controls can
 * observe. A shared icon table built once per type makes Icon a plain lookup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    public sealed class ImportedItem : DependencyObject
    {
        #region Dependency Properties

        /// <summary>
        /// Set by the dialog when a local entity is paired with this item; only flagged items are
        /// written to the manifest.
        /// </summary>
        public static readonly DependencyProperty IsMergeEntitySelectedProperty = DependencyProperty.Register(
            "IsMergeEntitySelected",
            typeof(bool),
            typeof(ImportedItem));
        /// <summary>
        /// Registered as "ImportedEntityName" while the wrapper property is Name. Both GetValue and
        /// SetValue use this field, so the wrapper is unaffected by the differing name.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            "ImportedEntityName",
            typeof(string),
            typeof(ImportedItem));

        #endregion

        #region Member Variables

        private static readonly Dictionary<EntityType, ImageSource> s_dicIcons;
        private readonly Guid m_guid;
        private readonly EntityType m_type;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once before first use and stores an icon for every defined EntityType value, so
        /// Icon finds a key for any defined type. A numeric type outside the enum would make the
        /// Icon lookup throw.
        /// </summary>
        static ImportedItem()
        {
            s_dicIcons = new Dictionary<EntityType, ImageSource>();
            foreach(EntityType type in Enum.GetValues(typeof(EntityType)))
            {
                var image = ImageProvider.GetImageSource(type.GetSmallImage());
                s_dicIcons.Add(type, image);
            }
        }

        /// <summary>
        /// Creates an instance of the <see cref="ImportedItem"/> class.
        /// </summary>
        public ImportedItem(Guid guid, string name, EntityType type)
        {
            m_guid = guid;
            Name = name;
            m_type = type;
            // Each item starts unpaired; the dialog flags it once a merge target is chosen.
            IsMergeEntitySelected = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The entity's GUID.
        /// </summary>
        public Guid EntityGuid => m_guid;

        /// <summary>
        /// The image for the item's type.
        /// </summary>
        public ImageSource Icon => s_dicIcons[m_type];

        /// <summary>
        /// If a matching item is/will be selected by the user.
        /// </summary>
        public bool IsMergeEntitySelected
        {
            get { return (bool)GetValue(IsMergeEntitySelectedProperty); }
            set { SetValue(IsMergeEntitySelectedProperty, value); }
        }

        /// <summary>
        /// The name of the entity.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// The entity's type.
        /// </summary>
        public EntityType Type => m_type;

        #endregion

    }

}
