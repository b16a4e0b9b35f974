using System;

namespace TelroTo.Common.Annotations
{
    /// <summary>
    ///   Indicates that the marked parameter or member is a path to a file or folder, relative to
    ///   <see cref="BasePath"/> when one is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute()
        {
        }

        public PathReferenceAttribute([PathReference] string basePath)
        {
            BasePath = basePath;
        }

        /// <summary>
        ///   Gets the folder the path is relative to, or null.
        /// </summary>
        public string BasePath { get; private set; }
    }
}
