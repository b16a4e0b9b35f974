using System;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Names, on a member of one of this SDK's public enumerations, the value of the media player's own
    /// enumeration it stands for (for example <c>[EnumerationConverter(Lantedor.Media.Events.VideoFeedCapabilities.Snapshot)]</c>).
    /// Read by <see cref="EnumerationConverter{T}"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumerationConverterAttribute : Attribute
    {
        public EnumerationConverterAttribute(object internalValue)
        {
            InternalValue = (Enum)internalValue;
        }

        /// <summary>The media player's value.</summary>
        public Enum InternalValue { get; }
    }
}
