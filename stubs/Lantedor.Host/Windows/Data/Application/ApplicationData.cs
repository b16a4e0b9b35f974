// Stand-in for the host platform's application information (Lantedor.Windows.Data.Application): title, edition,
// versions and updates of a workspace application, by default read from its entry assembly.
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Windows.Data.Application
{
    public abstract class ApplicationData
    {
        private static Assembly EntryAssembly => Assembly.GetEntryAssembly() ?? typeof(ApplicationData).Assembly;

        public virtual string Title => EntryAssembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? EntryAssembly.GetName().Name;

        public virtual string ShortTitle => Title;

        public virtual string Copyright => EntryAssembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

        public virtual string Edition => string.Empty;

        public virtual IList<ProductUpdate> Updates => new List<ProductUpdate>();

        public virtual string ProductVersion => EntryAssembly.GetName().Version.ToString();

        public virtual string ReleaseVersion => EntryAssembly.GetName().Version.ToString(2);

        public virtual string ReleaseVersionPrefix => ReleaseVersion;

        public virtual string VersionString => ProductVersion;

        /// <summary>The application's logo. The product's images are not in this tree: none.</summary>
        public virtual System.Windows.Media.ImageSource Logo => null;
    }
}
