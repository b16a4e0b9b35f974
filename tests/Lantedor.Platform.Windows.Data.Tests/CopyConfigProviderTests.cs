/*
 * Checks what ExpandDestination asks the entity manager for; the mocked manager records the query
 * it is given instead of answering it.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.CopyConfig.Providers;
using Moq;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class CopyConfigProviderTests
    {
        [Fact]
        public void ExpandingADestinationLoadsTheLiveInclusionEntitiesFirst()
        {
            var door = Guid.NewGuid();
            EntityGuidQuery asked = null;
            var manager = new Mock<IEntityManager>();
            // The callback captures the query; if EntityQuery is never called, asked stays null
            // and the final assertion throws.
            manager.Setup(m => m.EntityQuery(It.IsAny<EntityGuidQuery>())).Callback((EntityGuidQuery q) => asked = q);
            var proxy = new Mock<IDatastoreProxy>();
            proxy.SetupGet(p => p.EntityManager).Returns(manager.Object);

            new CopyConfigProvider().ExpandDestination(proxy.Object, new List<Guid> { door }, new List<Guid>());

            // One destination guid gives one query entry, which asks for it as a plain entity that
            // is not deleted.
            Assert.Equal(Tuple.Create(door, EntityType.Entity, ValidFlags.NotDeleted), Assert.Single(asked.QueryData));
        }
    }
}
