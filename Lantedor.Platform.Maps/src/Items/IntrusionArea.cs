/*
 * Shows an intrusion area entity on the map as an item whose background and state colours come
 * from its map object. Each constructor ends in InitIntrusionArea, which sets a starting
 * background and fills in default state colours when none were supplied. Initialize loads the
 * business entity. Later invalidations copy colours, link and background from the map object.
 * Event updates reload the icon and refresh the background state, but only when that entity was
 * found during Initialize.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Data.StateColors;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

#endregion

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Holds a clickable icon on the map that represents a <see cref="IBOIntrusionArea"/>.
    /// </summary>
    [MapLayer("{D73719E6-6D0C-4DDD-8007-58F2D590CC1F}", 5001, 1200), FeatureAvailability(new[] { "9fa21823-d7a7-4926-960c-1e43dce203cb" })]
    public class IntrusionArea : EntityMapItem
    {
        #region Fields

        // Set by Initialize and stays null when no workspace was given; Update checks it and stops
        // after the base update while it is null.
        private IBOIntrusionArea m_boIntrusionArea;

        #endregion Fields

        #region EntityItem Members

        /// <summary>
        /// Gets the id of the map layer associated with this kind of entity map item.
        /// </summary>
        public override Guid LayerId => MapsHelper.GetLayerIdForEntityType(EntityType.IntrusionArea);

        // A new single-entry list is built on each read.
        public override IList<EntityType> SupportedEntityTypes { get { return new List<EntityType> { EntityType.IntrusionArea }; } }

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        public override Guid Type { get { return EntityTypeId.IntrusionArea; } }

        #endregion EntityItem Members

        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="IntrusionArea"/> class.
        /// </summary>
        static IntrusionArea()
        {
            // Registers this type as the WPF default style key, so the theme style keyed to
            // IntrusionArea is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntrusionArea), new FrameworkPropertyMetadata(typeof(IntrusionArea)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionArea"/> class.
        /// </summary>
        public IntrusionArea()
        {
            InitIntrusionArea();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionArea"/> class.
        /// </summary>
        /// <param name="entityId">The entity Id.</param>
        public IntrusionArea(Guid entityId)
          : base(entityId)
        {
            InitIntrusionArea();
        }

        public IntrusionArea(MOIntrusionArea intrusionArea)
          : base(intrusionArea)
        {
            InitIntrusionArea(intrusionArea);
        }

        #endregion Constructors

        #region IMapObjectView Members

        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);
            // Only a map object of the intrusion area type is read; for any other object only the
            // base invalidation runs.
            if (MapObject is MOIntrusionArea mo)
            {
                ItemStateColors = mo.StateColors;
                // A missing link gives the default value, so EntityId becomes Guid.Empty rather
                // than throwing.
                EntityId = mo.Link.GetValueOrDefault();
                // The background is taken from the map object here only in designer mode;
                // InitIntrusionArea does the opposite and sets it only outside designer mode. The
                // brush is frozen so it can no longer be changed.
                if (IsInDesignerMode)
                {
                    Background = new SolidColorBrush(mo.Background);
                    ((SolidColorBrush)Background).Freeze();
                }
                UpdateBackgroundState();
            }
        }

        /// <summary>
        /// Initialize the map item
        /// </summary>
        /// <param name="workspace">The workspace Proxy to use</param>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            if (workspace != null)
                m_boIntrusionArea = workspace.Proxy.EntityManager.GetEntity<IBOIntrusionArea>(EntityId);
        }

        /// <summary>
        /// Verifies the required update notification from event
        /// </summary>
        /// <param name="updateData">The update Data ot the event</param>
        /// <returns>the required update notification</returns>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            var result = base.IsUpdateRequired(updateData);
            // For events about this item's own entity, a State valid flag forces an update even
            // when the base check says no. For example, a State-only change on another entity is
            // left to the base result.
            if (updateData.EntityGuid == m_entityId)
            {
                result = result || updateData.ValidFlag.HasFlag(ValidFlags.State);
            }

            return result;
        }

        /// <summary>
        /// Update the Item.
        /// </summary>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);
            if (m_boIntrusionArea == null)
                return;
            // The icon is assigned later on the UI thread. The two calls after it run right away
            // and do not wait for the icon.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false);
            }));
            RefreshCustomIcon();
            UpdateBackgroundState();
        }

        #endregion IMapObjectView Members

        #region EntityMapItem Overrides

        protected override IMapObject CreateMapObject()
        {
            return new MOIntrusionArea();
        }
        #endregion EntityMapItem Overrides

        #region Private Methods
        private void InitIntrusionArea(MOIntrusionArea intrusionArea = null)
        {
            // With no map object the item starts with a blue background and an empty colour list,
            // so the check below always adds the defaults.
            if (intrusionArea == null)
            {
                Background = new SolidColorBrush(Colors.Blue);
                ItemStateColors = new List<IStateColor>();
            }
            else
            {
                ItemStateColors = intrusionArea.StateColors;
                if (!IsInDesignerMode)
                {
                    Background = new SolidColorBrush(intrusionArea.Background);
                    ((SolidColorBrush)Background).Freeze();

                    IsStateVisible = intrusionArea.IsStateVisible;
                }
            }
            // Defaults are added to whatever list ItemStateColors now returns, including a list
            // that came empty from the map object.
            if (ItemStateColors.Count == 0)
            {
                SetItemState();
            }
        }

        private void SetItemState()
        {
            foreach (var intrusionAreaState in Enum<IntrusionAreaState>.GetValues())
            {
                StateColor stateColor = IntrusionAreaStatesHelper.GetStateColor(intrusionAreaState);
                // States for which the helper has no colour are skipped, so the list can hold
                // fewer entries than the enum has values.
                if (stateColor != null)
                {
                    ItemStateColors.Add(stateColor);
                }
            }
        }
        #endregion
    }
}
