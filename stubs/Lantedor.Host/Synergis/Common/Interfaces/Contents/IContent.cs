// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Contents.IContent (what a tile shows).
namespace Lantedor.Synergis.Common.Interfaces.Contents
{
    public interface IContent : System.IDisposable, System.ICloneable
    {
        string Title { get; set; }

        bool IsSerializable { get; }

        bool IsValid { get; }

        /// <summary>Attaches the content to its workspace.</summary>
        void Initialize(Lantedor.Workspace.IWorkspace workspace);

        /// <summary>Whether the content has a field of that name.</summary>
        bool Contains(string fieldName);

        object this[string fieldName] { get; }
    }
}
