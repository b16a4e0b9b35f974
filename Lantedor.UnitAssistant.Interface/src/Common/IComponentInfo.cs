namespace Lantedor.UnitAssistant.Interface.Common
{
    /// <summary>
    /// Holds details about an UnitAssistant module
    /// </summary>
    public interface IComponentInfo
    {
        /// <summary>
        /// Filename of the module assembly
        /// </summary>
        string AssemblyName { get; set; }

        /// <summary>
        /// Entry Type name
        /// </summary>
        string TypeName { get; set; }

        /// <summary>
        /// Determines whether module is enabled
        /// </summary>
        bool IsEnabled { get; set; }
        
        /// <summary>
        /// Returns true if the info is a valid one to load a module.
        /// </summary>
        bool IsValid();
    }
}
