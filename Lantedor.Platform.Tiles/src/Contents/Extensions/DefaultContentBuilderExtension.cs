/*
 * Builds tile content groups from event and entity field collections, as a catch-all extension for
 * ContentTypes.All at priority 250. Build checks the fields in a fixed order: incident, activity,
 * access point group, access point, tile plugin, custom entity, audit source, custom event, then
 * source entity. The first check that matches decides the result. Several branches call back into
 * the workspace's ITileContentBuilderService to gather sub-contents or referenced tiles and merge
 * them in. BuildSubContents turns a tile plugin entity into map or web sub-contents through
 * MapSubContentsBuilder, BuildSpecialized expands small cardholder groups, and FillPrefetchQuery
 * adds custom entity data to a prefetch query.
 */
using Lantedor.Synergis.Reporting.Reports;
using Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Tiles.Contents.SubContentsBuilders;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Synergis.Tiles.Contents.Extensions
{
    public class DefaultContentBuilderExtension : ContentBuilderExtensionBase
    {
        public override ContentTypes ContentTypes => ContentTypes.All;

        public override int Priority => 250;

        /// <summary>
        /// Returns an empty list and leaves current null when source is Guid.Empty, the entity does
        /// not resolve, or it is not a tile plugin. Only tile plugins get a builder, and current is
        /// taken from that builder's CurrentTileContent after it has filled the list.
        /// </summary>
        public override IList<ITileContent> BuildSubContents(Guid source, ITileContentGroup parent, FieldsCollection fields, out ITileContent current)
        {
            current = null;
            var contentsToAdd = new List<ITileContent>();
            if (source != Guid.Empty)
            {
                SubContentsBuilderBase builder = null;
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(source);
                if (entity != null && entity.Type == EntityType.TilePlugin)
                {
                    builder = new MapSubContentsBuilder();
                }

                if (builder != null)
                {
                    // Initialize must come before Build so the builder has the workspace and its
                    // proxy; it throws ArgumentNullException if Workspace is null.
                    builder.Initialize(Workspace);
                    builder.Build(entity, fields, ref contentsToAdd);

                    current = builder.CurrentTileContent;
                }
            }
            return contentsToAdd;
        }

        /// <summary>
        /// Acts only when given an EntityGuidQuery, a non-empty entity, an available proxy and
        /// queryId 0; anything else returns without touching the query. For example, queryId 1 adds
        /// nothing even for a valid custom entity.
        /// </summary>
        public override void FillPrefetchQuery(IEntityQuery query, Guid entity, int queryId)
        {
            if (!(query is EntityGuidQuery entityQuery) || entity == Guid.Empty || Proxy == null || queryId != 0)
            {
                return;
            }

            // The entity is added as a CustomEntity with all custom information only when the
            // proxy resolves it as an IBOCustomEntity.
            var customEvent = Proxy.EntityManager.GetEntity<IBOCustomEntity>(entity);
            if (customEvent != null)
            {
                entityQuery.AddQuery(entity, EntityType.CustomEntity, CustomInformationValues.All);
            }
        }

        /// <summary>
        /// Resolves the name TileContentGroup to the TileContentGroup type and hands every other
        /// name to the base class.
        /// </summary>
        public override Type GetObjectType(string objectTypeName)
        {
            Type type;
            if (objectTypeName == "TileContentGroup")
            {
                type = typeof(TileContentGroup);
            }
            else
            {
                type = base.GetObjectType(objectTypeName);
            }

            return type;
        }

        /// <summary>
        /// The checks are tried in order, and a branch that matches but finds nothing leaves
        /// contents null rather than falling through to later checks. For example, data holding
        /// both IncidentGuid and SourceEntityGuid is only treated as an incident, and an
        /// AccessPointGuid without an elevator returns null even if SourceEntityGuid is also
        /// present.
        /// </summary>
        protected override ITileContentGroup Build(FieldsCollection data)
        {
            ITileContentGroup contents = null;

            if (data.Contains("IncidentGuid"))
            {
                var incidentContent = new IncidentContent(data);
                incidentContent.Initialize(Workspace);
                var tilerBuilder = Workspace.Services.Get<ITileContentBuilderService>();
                if (tilerBuilder != null)
                {
                    // Sub-contents are built with an empty source guid, so only the field data
                    // drives them; the incident content is passed as their parent.
                    var toAdd = tilerBuilder.BuildSubContents(Guid.Empty, incidentContent, data, out var _);

                    if (toAdd != null)
                    {
                        incidentContent.Merge(toAdd);
                    }
                }

                // GuidReference holds a string that IncidentReportResult.RetrieveReferences turns
                // into references. Each reference that builds as a Synergis tile with contents has
                // those contents merged into the incident.
                var guidReferences = incidentContent.GetValueOrDefault<string>("GuidReference");
                if (!string.IsNullOrEmpty(guidReferences) && tilerBuilder != null)
                {
                    var references = IncidentReportResult.RetrieveReferences(guidReferences);
                    if (references != null && references.Count > 0)
                    {
                        foreach (var reference in references)
                        {
                            var referenceContent = tilerBuilder.Build(reference, ContentTypes.Synergis);
                            if (referenceContent != null && referenceContent.Contents != null)
                            {
                                incidentContent.Merge(referenceContent.Contents);
                            }
                        }
                    }
                }

                // An incident that ends up with no merged contents yields null, so no tile is
                // produced for it.
                if (incidentContent.Contents.Count <= 0)
                {
                    return null;
                }

                return incidentContent;
            }
            // Activity data follows a similar path. It uses the two-argument BuildSubContents
            // overload and, only when that merged nothing, falls back to building a Synergis tile
            // for ImpactedEntityId.
            if (data.Contains("ActivityType"))
            {
                var activityContent = new ActivityTrailContent(data);
                activityContent.Initialize(Workspace);
                var tilerBuilder = Workspace.Services.Get<ITileContentBuilderService>();
                if (tilerBuilder != null)
                {
                    var toAdd = tilerBuilder.BuildSubContents(Guid.Empty, data);

                    if (toAdd != null)
                    {
                        activityContent.Merge(toAdd);
                    }
                }

                //try to build it from main id, person
                if (activityContent.Contents.Count == 0)
                {
                    var guidReference = activityContent.GetValueOrDefault<Guid>("ImpactedEntityId");
                    if (tilerBuilder != null)
                    {
                        var referenceContent = tilerBuilder.Build(guidReference, ContentTypes.Synergis);
                        if (referenceContent != null && referenceContent.Contents != null)
                        {
                            activityContent.Merge(referenceContent.Contents);
                        }
                    }
                }

                if (activityContent.Contents.Count <= 0)
                {
                    return null;
                }

                return activityContent;
            }

            else if (IsValidGuidField(data, "AccessPointGroupGuid"))
            {
                // The group content is built from the original fields without looking up the
                // entity here.
                contents = AccessPointGroupContent.Build(Workspace, data);
            }
            else if (IsValidGuidField(data, "AccessPointGuid"))
            {
                // An access point only yields content when it has an elevator. The elevator guid
                // is wrapped in new fields under AccessPointGroupGuid so the group builder handles
                // it. With Elevator empty or the entity unresolved, contents stays null.
                var guid = data.GetValueOrDefault<Guid>("AccessPointGuid");
                var accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(guid);

                if (accessPoint != null && accessPoint.Elevator != Guid.Empty)
                {
                    FieldsCollection newFields = new FieldsCollection();
                    newFields.Add("AccessPointGroupGuid", accessPoint.Elevator);
                    contents = AccessPointGroupContent.Build(Workspace, newFields);
                }
            }
            else if (IsValidGuidField(data, "TilePluginGuid"))
            {
                var tilePluginGuid = data.GetValueOrDefault<Guid>("TilePluginGuid");

                var tilePlugin = Proxy.EntityManager.GetEntity<IBOTilePlugin>(tilePluginGuid);
                if (tilePlugin != null)
                {
                    // Map needs a file and Web needs a URL, while Composite always builds a map
                    // content; any other display mode leaves contents null.
                    switch (tilePlugin.DisplayMode)
                    {
                        case TilePluginDisplayMode.Map:
                            if (tilePlugin.File != Guid.Empty)
                            {
                                var map = new MapContent(data);
                                contents = TileContentGroup.Build(Workspace, map);
                            }
                            break;
                        case TilePluginDisplayMode.Web:
                            if (!string.IsNullOrEmpty(tilePlugin.Url))
                            {
                                // The web content is created from the plugin guid alone, while the
                                // map contents receive the full field data.
                                var web = new WebContent(tilePluginGuid);
                                contents = TileContentGroup.Build(Workspace, web);
                            }
                            break;
                        case TilePluginDisplayMode.Composite:
                            {
                                var map = new MapContent(data);
                                contents = TileContentGroup.Build(Workspace, map);
                            }
                            break;
                    }
                }
            }
            else if (IsValidGuidField(data, "CustomEntityGuid"))
            {
                var customEvent = Proxy.EntityManager.GetEntity<IBOCustomEntity>((Guid)data["CustomEntityGuid"]);

                if (customEvent != null)
                {
                    // The group is keyed by the custom entity's own guid and initialized before
                    // any child content is merged into it.
                    contents = new CustomEntityContentGroup(customEvent.EntityGuid);
                    contents.Initialize(Workspace);

                    // Only hierarchical children that resolve to one of the two HID biometric
                    // template entity types are kept; unresolved children and children of other
                    // types are dropped.
                    var children = customEvent.HierarchicalChildren
                        .Select(c => new
                        {
                            guid = c,
                            bo = Proxy.EntityManager.GetEntity<IBOEntity>(c)
                        })
                        .Where(a => a.bo != null && (a.bo.Type == EntityType.HIDInnerBiometricTemplate || a.bo.Type == EntityType.HIDInnerBiometricFingerTemplate))
                        .Select(a => a.bo).ToList();

                    if (children.Count > 0)
                    {
                        var tilerBuilder = Workspace.Services.Get<ITileContentBuilderService>();
                        if (tilerBuilder != null)
                        {
                            var childrenGuids = children.Select(c => c.EntityGuid).ToList();
                            // All kept children are prefetched together in one call before the
                            // loop builds them one by one.
                            tilerBuilder.Prefetch(childrenGuids);
                            foreach (var cGuid in childrenGuids)
                            {
                                // Each child gets its own copy of the fields and this group as
                                // parent, and each returned sub-content is merged into the group
                                // individually.
                                var toAdd = tilerBuilder.BuildSubContents(cGuid, contents, new FieldsCollection(data), out _);
                                if (toAdd != null)
                                {
                                    foreach (var content in toAdd)
                                    {
                                        contents.Merge(content);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (IsValidGuidField(data, "AuditSourceId"))
            {
                // Audit sources are built through Build(Guid) only when the entity resolves;
                // otherwise contents stays null.
                var auditSourceId = data.GetValueOrDefault<Guid>("AuditSourceId");
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(auditSourceId);
                if (entity != null)
                {
                    contents = Build(auditSourceId);
                }
            }
            else if (data.GetValueOrDefault<EventType>("EventType") == EventType.CustomEvent)
            {
                // Custom events first try the serialized tile content string in the payload. The
                // flag is set once the builder has been called, even if Build returned null, and
                // that skips the fallback below.
                var builderContentCreated = false;
                if (data.Contains("CustomEventPayload"))
                {
                    if (data.GetValueOrDefault<CustomEventPayload>("CustomEventPayload") is { } customEventPayload)
                    {
                        var tileContentString = customEventPayload.TileContent;
                        if (!string.IsNullOrEmpty(tileContentString))
                        {
                            var tilerBuilder = Workspace.Services.Get<ITileContentBuilderService>();
                            if (tilerBuilder != null)
                            {
                                contents = tilerBuilder.Build(tileContentString);
                                builderContentCreated = true;
                            }
                        }
                    }
                }

                // The fallback applies only to negative CustomEventID values. A zero or positive
                // ID with no payload tile content returns null.
                if (builderContentCreated is false && data.GetValueOrDefault<int>("CustomEventID") < 0)
                {
                    // plugin defined custom event
                    contents = new CustomEventContent(data);
                    contents.Initialize(Workspace);

                    var tilerBuilder = Workspace.Services.Get<ITileContentBuilderService>();
                    if (tilerBuilder != null)
                    {
                        var sourceEntityId = data.GetValueOrDefault<Guid>("SourceEntityGuid");
                        // A full tile for the source entity is preferred; the two-argument
                        // BuildSubContents overload runs only when that returns null.
                        var toAddTile = tilerBuilder.Build(sourceEntityId);

                        // One of the sub content is a tile
                        if (toAddTile != null)
                        {
                            contents.Merge(toAddTile);
                        }
                        else
                        {
                            var toAdd = tilerBuilder.BuildSubContents(sourceEntityId, data);

                            if (toAdd != null)
                            {
                                contents.Merge(toAdd);
                            }
                        }
                    }
                }
            }
            else if (IsValidGuidField(data, "SourceEntityGuid"))
            {
                // With EventType Null a plain TileContentGroup is used, otherwise an EventContent
                // that carries the fields.
                var sourceEntityId = data.GetValueOrDefault<Guid>("SourceEntityGuid");

                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(sourceEntityId);
                if (entity != null)
                {
                    var eventType = data.GetValueOrDefault<EventType>("EventType");
                    var entityContents = eventType == EventType.Null ? new TileContentGroup() : new EventContent(data);
                    entityContents.Initialize(Workspace);

                    var tilerBuilder = Workspace.Services.Get<ITileContentBuilderService>();

                    if (tilerBuilder != null)
                    {
                        // IsNullOrEmpty treats a null and an empty list alike. The early null
                        // return applies only to the Null event type, so an event with no
                        // sub-contents still returns its EventContent.
                        var toAdd = tilerBuilder.BuildSubContents(sourceEntityId, data);

                        // When empty sub contents when building from entity no need to update tile.
                        if (toAdd.IsNullOrEmpty() && eventType == EventType.Null)
                        {
                            return null;
                        }

                        if (toAdd != null)
                        {
                            entityContents.Merge(toAdd);
                        }
                    }

                    // If the builder service is missing, the group is returned without any
                    // sub-contents.
                    return entityContents;
                }
            }
            // Null here means either that a branch matched but built nothing or that no check
            // matched at all.
            return contents;
        }

        /// <summary>
        /// Only cardholder groups other than the AllCardholders group and with fewer than 50
        /// children are expanded; every other entity returns null. For example, a group with 49
        /// children is expanded and one with 50 is not.
        /// </summary>
        protected override ITileContentGroup BuildSpecialized(IBOEntity boEntity)
        {
            TileContentGroup contents = null;
            if (boEntity.Type == EntityType.CardholderGroup)
            {
                if (boEntity is IBOCardholderGroup cardholderGroup && cardholderGroup.EntityGuid != Guids.AllCardholders && cardholderGroup.Children.Count < 50)
                {
                    IList<IContent> newContents = new List<IContent>(cardholderGroup.Children.Count);
                    foreach (var child in cardholderGroup.Children)
                    {
                        // Children whose Build returns null are skipped; for the others Build runs
                        // a second time, and that second result is the one added.
                        if (Build(child) != null)
                        {
                            newContents.Add(Build(child));
                        }
                    }

                    // The group is created even when no child produced content, and it is titled
                    // with the cardholder group name.
                    contents = new TileContentGroup();
                    contents.Initialize(Workspace);
                    contents.Title = cardholderGroup.Name;
                    contents.Merge(newContents);
                }
            }

            return contents;
        }
    }
}
