using System;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Marks a member of an extension interface with the capability (a media player capability flag) that an
    /// extension must report before the player uses that member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = true)]
    public sealed class ExtensionCapabilityAttribute : Attribute
    {
        public ExtensionCapabilityAttribute(object capability)
        {
            Capability = (Enum)capability;
        }

        public Enum Capability { get; }
    }
}
