// Stand-in for the host platform's full path of an entity (its place in the area tree).
using System.Collections.Generic;

namespace Lantedor.Platform.Common.Core
{
    public class FullPathResult
    {
        public FullPathResult(string fullPath, IList<string> allPaths)
        {
            FullPath = fullPath;
            AllPaths = allPaths;
        }

        /// <summary>The path through the first parent ("A/B"), empty when the entity has no parent.</summary>
        public string FullPath { get; }

        /// <summary>The path through each parent.</summary>
        public IList<string> AllPaths { get; }
    }
}
