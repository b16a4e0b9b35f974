/*
 * Read-only component description (enabled flag, assembly and type name) that
 * IComponentProvider.CreateInstance accepts.
 */
namespace Lantedor.UnitAssistant.Interface.Common
{
    public interface IComponentInfo
    {
        bool IsEnabled { get; }

        string AssemblyName { get; }

        string TypeName { get; }
    }
}
