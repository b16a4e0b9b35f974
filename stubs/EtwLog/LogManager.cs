// Stand-in for the product's ETW logging library: loggers of the platform logging stand-in, named after
// the class, instance or namespace (and the unit MAC address when one is given). The ETW event source
// passed in is not written to.
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;

namespace EtwLog
{
    public static class LogManager
    {
        public static IInstanceLogger NullLogger => GlobalLogManager.NullLogger;

        public static ILogger GetClassLogger(Type type) => GlobalLogManager.GetClassLogger(type);

        public static ILogger GetClassLogger<T>(Type type, T etw) where T : IEtwLogger
            => GlobalLogManager.GetClassLogger(type);

        public static IInstanceLogger CreateInstanceLogger(object instance, string name = null)
            => GlobalLogManager.CreateInstanceLogger(instance, name);

        public static IInstanceLogger CreateInstanceLogger<T>(object instance, T etw, IMacAddressProvider mac = null) where T : IEtwLogger
            => GlobalLogManager.CreateInstanceLogger(instance, Name(instance?.GetType().FullName, mac));

        public static IInstanceLogger CreateInstanceLogger<T>(object instance, string name, T etw, IMacAddressProvider mac = null) where T : IEtwLogger
            => GlobalLogManager.CreateInstanceLogger(instance, Name(name, mac));

        public static IInstanceLogger GetNamespaceLogger<T>(string name, T etw, IMacAddressProvider mac = null) where T : IEtwLogger
            => GlobalLogManager.CreateInstanceLogger(null, Name(name, mac));

        private static string Name(string name, IMacAddressProvider mac)
            => mac?.MacAddress == null ? name : name + "[" + mac.MacAddress + "]";
    }
}
