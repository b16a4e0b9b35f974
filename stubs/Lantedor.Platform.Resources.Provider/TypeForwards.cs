// Stand-in for the host's Lantedor.Platform.Resources.Provider: its TLanguage (Lantedor.Sentinel.Resources) is forwarded to Lantedor.Host's.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(Lantedor.Sentinel.Resources.TLanguage))]
