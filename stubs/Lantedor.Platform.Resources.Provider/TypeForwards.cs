// Stand-in for the host's Lantedor.Platform.Resources.Provider: its TLanguage and TLanguageExtension (Lantedor.Sentinel.Resources) are forwarded to Lantedor.Host's.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(Lantedor.Sentinel.Resources.TLanguage))]
[assembly: TypeForwardedTo(typeof(Lantedor.Sentinel.Resources.TLanguageExtension))]
