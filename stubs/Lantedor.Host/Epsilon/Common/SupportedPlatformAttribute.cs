// Stand-in for the host platform's Lantedor.Epsilon.Common.SupportedPlatformAttribute (the operating systems a type runs on).
using System;
using System.Linq;
using System.Reflection;

namespace Lantedor.Epsilon.Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class SupportedPlatformAttribute : Attribute
    {
        public SupportedPlatformAttribute(params PlatformID[] platforms)
        {
            Platforms = platforms ?? new PlatformID[0];
        }

        public PlatformID[] Platforms { get; }

        /// <summary>Whether the type runs here: it has no such attribute, or one names the current platform.</summary>
        public static bool IsSupported(Type type)
        {
            var attributes = type.GetCustomAttributes<SupportedPlatformAttribute>(true).ToList();
            return attributes.Count == 0 || attributes.Any(a => a.Platforms.Contains(Environment.OSVersion.Platform));
        }
    }
}
