using System;

namespace Lantedor.UnitAssistant.Interface.Command
{
    /// <summary>
    /// A unit assistant's protobuf compatible message model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public sealed class UarMessageModelAttribute : Attribute
    {
    }
}
