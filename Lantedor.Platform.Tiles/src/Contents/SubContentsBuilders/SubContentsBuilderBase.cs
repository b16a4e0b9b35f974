/*
 * Base class for builders that turn one entity into tile sub-contents. Initialize must run first:
 * it stores the workspace and takes its proxy for subclasses, and it throws ArgumentNullException
 * on a null workspace. Build appends to the caller's list, and CurrentTileContent can be set only
 * by subclasses.
 */
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents.SubContentsBuilders
{
    public abstract class SubContentsBuilderBase
    {
        protected IWorkspace Workspace { get; private set; }
        protected IDatastoreProxy Proxy { get; private set; }

        public ITileContent CurrentTileContent { get; protected set; }

        public void Initialize(IWorkspace workspace)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException(nameof(workspace), "The workspace should be set to build a sub content");
            }

            Workspace = workspace;
            Proxy = Workspace.Proxy;
        }

        public abstract void Build(IBOEntity source, FieldsCollection fields, ref List<ITileContent> contents);
    }
}
