// Stand-in for the host platform's macro agent configuration section
// (Lantedor.Synergis.Configuration.Settings.Sections.MacroAgentConfigSection). No configuration file
// exists here: the section holds its default values, which a caller may change.
namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public class MacroAgentConfigSection
    {
        public static MacroAgentConfigSection Default { get; } = new MacroAgentConfigSection();

        /// <summary>When true, C# macros are built with the CodeDom compiler instead of Roslyn. Default false.</summary>
        public bool ForceOldCodeDomCompiler { get; set; }
    }
}
