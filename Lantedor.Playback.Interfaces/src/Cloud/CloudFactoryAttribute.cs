/*
 * Tags a class, repeatably and without inheritance, as a factory for Type, which defaults to
 * ICloudService, with IsDefault defaulting to true.
 */
using System;

namespace Lantedor.Playback.Interfaces.Cloud
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class CloudFactoryAttribute : Attribute
    {
        public bool IsDefault { get; set; } = true;

        public Type Type = typeof(ICloudService);
    }
}
