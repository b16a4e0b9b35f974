/*
 * Checks the relation managers that EntityRelation.GetManager returns for a parent entity type:
 * whether a drop is allowed (SupportsAdd) and what AddChild and RemoveChild change. Every entity
 * is a Moq mock built by Entity, and its Children is a real list that the mocked AddChild and
 * RemoveChild edit, so a test can read back what a relation did. The mocked security manager
 * answers from m_administered each time it is asked, so a test can grant rights part way through,
 * as the user-group move test does.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.EntityRelations;
using Lantedor.Workspace;
using Moq;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class EntityRelationTests
    {
        /// <summary>
        /// The one partition every mock entity reports unless Entity is given another, so entities
        /// share a partition by default.
        /// </summary>
        private readonly Guid m_partition = Guid.NewGuid();

        /// <summary>The entities the logged-on user may administrate.</summary>
        private readonly HashSet<Guid> m_administered = new HashSet<Guid>();

        private readonly HostWorkspace m_workspace;

        public EntityRelationTests()
        {
            var security = new Mock<ISecurityManager>();
            // The access level asked for is ignored: the answer is only whether the entity Guid is
            // in m_administered, read on each call.
            security.Setup(s => s.AreAccessLevelsOnLoggedOnUserSufficient(It.IsAny<EntityAccessLevel>(), It.IsAny<Guid>()))
                    .Returns((EntityAccessLevel level, Guid entity) => m_administered.Contains(entity));
            var proxy = new Mock<IDatastoreProxy>();
            proxy.SetupGet(p => p.SecurityManager).Returns(security.Object);
            // The relations are created with this workspace, whose proxy carries the mocked
            // security manager.
            m_workspace = new HostWorkspace(ApplicationType.ConfigTool, proxy.Object);
        }

        /// <summary>
        /// Builds a mock with a new Guid (or id), one partition and a live child list. AddChild
        /// always appends and returns true, even for a Guid already present, while RemoveChild
        /// returns false for a Guid not in the list. With administered true the Guid also joins
        /// m_administered.
        /// </summary>
        private Mock<T> Entity<T>(EntityType type, bool administered = true, Guid? partition = null, Guid? id = null) where T : class, IBOEntity
        {
            var entity = new Mock<T>();
            var guid = id ?? Guid.NewGuid();
            var children = new List<Guid>();
            entity.SetupGet(e => e.EntityGuid).Returns(guid);
            entity.SetupGet(e => e.Type).Returns(type);
            entity.SetupGet(e => e.Partitions).Returns(new List<Guid> { partition ?? m_partition });
            entity.SetupGet(e => e.Children).Returns(children);
            entity.Setup(e => e.AddChild(It.IsAny<Guid>())).Returns((Guid g) => { children.Add(g); return true; });
            entity.Setup(e => e.RemoveChild(It.IsAny<Guid>())).Returns((Guid g) => children.Remove(g));
            if (administered)
            {
                m_administered.Add(guid);
            }
            return entity;
        }

        [Fact]
        public void FolderTakesASubFolderOfItsPartitionAndGivesItBack()
        {
            var relation = EntityRelation.GetManager(EntityType.NamedFolder, m_workspace);
            var folder = Entity<IBOFolder>(EntityType.NamedFolder);
            var sub = Entity<IBOEntity>(EntityType.CCTVFolder);

            Assert.True(relation.SupportsAdd(folder.Object, sub.Object));
            Assert.True(relation.AddChild(folder.Object, sub.Object));
            Assert.True(relation.RemoveChild(folder.Object, sub.Object));
            // Verify passes when the relation called these folder methods at least once with the
            // sub-folder's Guid.
            folder.Verify(f => f.AddHierarchicalChildren(sub.Object.EntityGuid));
            folder.Verify(f => f.RemoveHierarchicalChildren(sub.Object.EntityGuid));
        }

        [Fact]
        public void FolderRefusesAnotherTypeAnotherPartitionOrAChildTheUserCannotAdministrate()
        {
            var relation = EntityRelation.GetManager(EntityType.NamedFolder, m_workspace);
            var folder = Entity<IBOFolder>(EntityType.NamedFolder).Object;

            // Each call changes one thing from the accepted case: a camera instead of a folder
            // type, a folder in a new partition, an unrelated Guid as the last argument, and a
            // folder the user may not administrate.
            Assert.False(relation.SupportsAdd(folder, Entity<IBOEntity>(EntityType.Camera).Object));
            Assert.False(relation.SupportsAdd(folder, Entity<IBOEntity>(EntityType.CCTVFolder, partition: Guid.NewGuid()).Object));
            Assert.False(relation.SupportsAdd(folder, Entity<IBOEntity>(EntityType.CCTVFolder).Object, null, Guid.NewGuid()));
            Assert.False(relation.SupportsAdd(folder, Entity<IBOEntity>(EntityType.CCTVFolder, administered: false).Object));
        }

        [Fact]
        public void MovingAUserNeedsAdministrateRightsOnTheGroupsAndNoSyncedGroup()
        {
            var relation = EntityRelation.GetManager(EntityType.UserGroup, m_workspace);
            var user = Entity<IBOUser>(EntityType.User).Object;
            var source = Entity<IBOUserGroup>(EntityType.UserGroup).Object;
            var destination = Entity<IBOUserGroup>(EntityType.UserGroup, administered: false);

            // The destination is not in m_administered, so the move is refused and the out flag
            // marks the refusal as a privilege one.
            Assert.False(relation.SupportsAdd(destination.Object, user, source, null, out var insufficientPrivilege));
            Assert.True(insufficientPrivilege);

            // Granting the destination now is enough because the mocked security manager reads the
            // set on every call.
            m_administered.Add(destination.Object.EntityGuid);
            Assert.True(relation.SupportsAdd(destination.Object, user, source, null, out insufficientPrivilege));
            Assert.False(insufficientPrivilege);
            // A user whose id is Guids.Administrator is refused although both groups are
            // administered.
            Assert.False(relation.SupportsAdd(destination.Object, Entity<IBOUser>(EntityType.User, id: Guids.Administrator).Object, source));

            // A synced parent on the destination refuses the same move that was allowed above.
            destination.Setup(g => g.HasSyncedParent()).Returns(true);
            Assert.False(relation.SupportsAdd(destination.Object, user, source));
        }

        [Fact]
        public void TheUserGroupRelationRefusesADropOntoAnotherEntity()
        {
            var relation = EntityRelation.GetManager(EntityType.UserGroup, m_workspace);

            // The parent is a partition, not a user group, so the user-group relation refuses it.
            Assert.False(relation.SupportsAdd(Entity<IBOPartition>(EntityType.Partition).Object, Entity<IBOUser>(EntityType.User).Object));
        }

        [Fact]
        public void UserGroupAddsAChildOnceAndKeepsItOnAMoveWithinTheGroup()
        {
            var relation = EntityRelation.GetManager(EntityType.UserGroup, m_workspace);
            var group = Entity<IBOUserGroup>(EntityType.UserGroup).Object;
            var user = Entity<IBOUser>(EntityType.User).Object;

            Assert.True(relation.AddChild(group, user));
            // The mocked AddChild would append a second copy, so the false result and the single
            // entry checked below show the relation refuses a child it already holds.
            Assert.False(relation.AddChild(group, user));
            // Passing the group itself as the third argument is a move within the same group:
            // nothing is removed and the call returns false.
            Assert.False(relation.RemoveChild(group, user, group));
            Assert.Equal(new[] { user.EntityGuid }, group.Children);
            Assert.True(relation.RemoveChild(group, user));
            Assert.Empty(group.Children);
        }

        [Fact]
        public void DeviceTakesOnlyCamerasAndPartitionFollowsAMoveToAnotherPartition()
        {
            var relation = EntityRelation.GetManager(EntityType.Device, m_workspace);
            var device = Entity<IBODevice>(EntityType.Device);
            var camera = Entity<IBOCamera>(EntityType.Camera).Object;
            var partition = Entity<IBOPartition>(EntityType.Partition);
            var other = Entity<IBOPartition>(EntityType.Partition).Object;

            Assert.False(relation.AddChild(device.Object, Entity<IBODoor>(EntityType.Door).Object));
            // Given a partition, the relation also lists the camera in that partition's children.
            Assert.True(relation.AddChild(device.Object, camera, partition.Object));
            Assert.Equal(new[] { camera.EntityGuid }, partition.Object.Children);
            // A move that stays on the same device but goes from partition to other keeps the
            // camera under the device and takes it out of the old partition's children.
            Assert.True(relation.RemoveChild(device.Object, camera, device.Object, partition.Object, other));
            Assert.Equal(new[] { camera.EntityGuid }, device.Object.Children);
            Assert.Empty(partition.Object.Children);
        }

        [Fact]
        public void AFederatedDoorGivesBackTheLocalCameraItHoldsItself()
        {
            var relation = EntityRelation.GetManager(EntityType.Door, m_workspace);
            var door = Entity<IBODoor>(EntityType.Door);
            door.SetupGet(d => d.IsFederated).Returns(true);
            var camera = Entity<IBOCamera>(EntityType.Camera).Object;

            Assert.True(relation.AddChild(door.Object, camera));
            Assert.True(relation.RemoveChild(door.Object, camera));
            // For a federated door, RemoveChild goes through the door's RemoveCamera with the
            // camera's Guid.
            door.Verify(d => d.RemoveCamera(camera.EntityGuid));
        }

        [Fact]
        public void CardholderRefusesASynchronisedCredential()
        {
            var relation = EntityRelation.GetManager(EntityType.Cardholder, m_workspace);
            var cardholder = Entity<IBOCardholder>(EntityType.Cardholder).Object;
            var credential = Entity<IBOEntity>(EntityType.Credential);

            Assert.True(relation.SupportsAdd(cardholder, credential.Object));
            // The credential was accepted just above; setting Synchronised true is the only
            // change, and it turns the answer to false.
            credential.SetupGet(c => c.Synchronised).Returns(true);
            Assert.False(relation.SupportsAdd(cardholder, credential.Object));
        }
    }
}
