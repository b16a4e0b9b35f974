// Stand-in for the host platform's component type ids. The product's ids are not in this tree: each id here is made from
// the component type's name (an MD5 of "Components.<name>"), distinct and stable, and matches nothing real.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Synergis.Common.Interfaces.Components
{
    public static class Components
    {
        public static readonly Guid CustomActionBuilder = Named("CustomActionBuilder");

        public static readonly Guid PinnableContentBuilder = Named("PinnableContentBuilder");

        public static readonly Guid WidgetBuilder = Named("WidgetBuilder");


        public static readonly Guid TimelineProviderBuilder = Named("TimelineProviderBuilder");

        private static Guid Named(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("Components." + name)));
            }
        }

        public static readonly Guid SearchProvider = Named("SearchProvider");

        public static readonly Guid MapNotificationViewBuilder = Named("MapNotificationViewBuilder");

        public static readonly Guid ContentBuilder = Named("ContentBuilder");

        public static readonly Guid TileWidgetBuilder = Named("TileWidgetBuilder");

        public static readonly Guid TilePropertyBuilder = Named("TilePropertyBuilder");

        public static readonly Guid TileViewBuilder = Named("TileViewBuilder");

        public static readonly Guid MapLayerBuilder = Named("MapLayerBuilder");
    }
}
