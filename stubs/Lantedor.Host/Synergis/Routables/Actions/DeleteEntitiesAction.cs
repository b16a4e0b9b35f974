// Stand-in for the host platform's action asking a role to delete some of its entities (and, for cameras, their archives).
using System;
using System.Collections.Generic;
using Lantedor.Archiver.Common;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class DeleteEntitiesAction : RoutableAction
    {
        /// <summary>The entities the action deletes.</summary>
        public List<DeleteEntity> Entities { get; } = new List<DeleteEntity>();

        /// <summary>One entity to delete.</summary>
        public class DeleteEntity
        {
            public DeleteEntity(Guid entityGuid, EntityType entityType, bool deleteRelatedArchives, Guid videoEncoderId, CameraType cameraType)
            {
                EntityGuid = entityGuid;
                EntityType = entityType;
                DeleteRelatedArchives = deleteRelatedArchives;
                VideoEncoderId = videoEncoderId;
                CameraType = cameraType;
            }

            public Guid EntityGuid { get; }
            public EntityType EntityType { get; }
            public bool DeleteRelatedArchives { get; }
            public Guid VideoEncoderId { get; }
            public CameraType CameraType { get; }
        }
    }
}
