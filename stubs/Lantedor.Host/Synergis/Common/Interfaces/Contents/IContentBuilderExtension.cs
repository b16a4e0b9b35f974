// Stand-in for the host platform's builder of tile contents.
using System;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public interface IContentBuilderExtension : IWorkspaceExtension
    {
    }
}
