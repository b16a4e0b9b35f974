using System;
using System.IO;
using System.Linq;
using Lantedor.Sdk.Scripting.Compiler;
using Lantedor.Sdk.Scripting.Compiler.Compilers;
using Lantedor.Sdk.Scripting.Compiler.Files;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Xunit;

namespace Lantedor.Sdk.Scripting.Compiler.Tests
{
    // One collection: ClearMacroFolder empties the compile folder that every compilation on this machine writes to.
    [Collection("Macro compile folder")]
    public class MacroCompilerTests
    {
        private const string Usings = "using System;\nusing System.Threading.Tasks;\nusing Lantedor.Sdk.Scripting.Interfaces;\nusing Lantedor.Sdk.Scripting.Interfaces.Attributes;\n";

        private static string MacroClass(string name, string body = "public override void Execute() { }")
            => $"public sealed class {name} : Macro\n{{\n    {body}\n    public override void Abort() {{ }}\n}}\n";

        private readonly MacroCompiler m_compiler = new MacroCompiler();

        [Fact]
        public void Compile_builds_a_macro_with_Roslyn_and_reads_its_parameters_back()
        {
            string source = Usings + "[MacroParameters(Run64Bit = true, MacroGroup = \"Doors\")]\n" + MacroClass("Unlock",
                "public string Door { get; set; } public double Delay { get; set; } public Guid Hidden { get; private set; } public object Unsupported { get; set; }\n    public override void Execute() { }");

            var details = m_compiler.Compile(source);

            Assert.True(details.IsSuccess, string.Join("\n", details.Errors));
            Assert.Equal(CompilationStatus.Success, details.CompilationStatus);
            Assert.True(details.Run64Bit);
            Assert.False(details.SingleInstance);
            Assert.Equal("Doors", details.MacroGroup);
            Assert.Equal(new[] { "Delay:System.Double:0", "Door:System.String:" },
                details.ExecutionParameters.Select(p => $"{p.Name}:{p.TypeName}:{p.Value}").OrderBy(x => x));
            // Compile only validates: the assembly is not kept.
            Assert.False(File.Exists(details.CompiledAssemblyFile));
        }

        [Fact]
        public void Syntax_error_comes_back_with_its_id_and_one_based_line()
        {
            var details = m_compiler.Compile(Usings + MacroClass("Broken", "public override void Execute() { int x = ; }"));

            Assert.False(details.IsSuccess);
            Assert.True(details.HasErrors);
            var error = Assert.Single(details.Errors, e => e.Severity == ErrorSeverity.Error);
            Assert.Equal("CS1525", error.Id);
            Assert.Equal(7, error.Line);
        }

        [Fact]
        public void Inspection_rejects_no_macro_two_macros_and_an_async_Execute()
        {
            // The inspection's own status is not passed on: every rejected macro comes back as FailedDetailed.
            var none = m_compiler.Compile(Usings + "public class NotAMacro { }");
            var two = m_compiler.Compile(Usings + MacroClass("One") + MacroClass("Two"));
            var async = m_compiler.Compile(Usings + MacroClass("Later", "public override async void Execute() { await Task.Delay(1); }"));

            Assert.All(new[] { none, two, async }, d => Assert.Equal(CompilationStatus.FailedDetailed, d.CompilationStatus));
            Assert.Equal("14916", Assert.Single(async.Errors, e => e.Severity == ErrorSeverity.Error).Message);
        }

        [Fact]
        public void CompileToFile_keeps_the_assembly_until_the_folder_is_cleared_and_throws_on_errors()
        {
            var file = m_compiler.CompileToFile(Usings + MacroClass("Kept"));

            Assert.True(file.Exists);
            Assert.Equal("SCMacroCompileOutput", file.Directory.Name);
            Assert.Equal(".lantedorSCmacro", file.Extension);

            MacroCleaner.ClearMacroFolder();
            Assert.False(File.Exists(file.FullName));

            Assert.Throws<InvalidOperationException>(() => m_compiler.CompileToFile(Usings + "public class ; "));
        }

        [Fact]
        public void The_setting_sends_Roslyn_requests_to_the_legacy_CodeDom_compiler()
        {
            string modern = Usings + MacroClass("Modern", "public override void Execute() { var n = 1 switch { 1 => \"one\", _ => \"other\" }; }");
            Assert.True(m_compiler.Compile(modern).IsSuccess);

            MacroAgentConfigSection.Default.ForceOldCodeDomCompiler = true;
            try
            {
                // The legacy compiler knows no switch expressions, but builds a plain macro.
                Assert.False(m_compiler.Compile(modern).IsSuccess);
                Assert.True(m_compiler.Compile(Usings + MacroClass("Plain")).IsSuccess);
            }
            finally
            {
                MacroAgentConfigSection.Default.ForceOldCodeDomCompiler = false;
            }
        }

        [Fact]
        public void Unknown_language_is_an_error_result_and_language_names_map_exactly()
        {
            var details = m_compiler.Compile(Usings + MacroClass("Any"), null, CodeLanguageExtractor.Extract("csharp"));

            Assert.False(details.IsSuccess);
            Assert.Contains("CodeLanguage", Assert.Single(details.Errors).Message);
            Assert.Equal(CodeLanguage.CsharpRoslyn, CodeLanguageExtractor.Extract("RoslynC#"));
            Assert.Equal(CodeLanguage.CsharpLegacy, CodeLanguageExtractor.Extract("CSharp"));
            Assert.Equal(CodeLanguage.Visualbasic, CodeLanguageExtractor.Extract("VisualBasic"));
        }
    }
}
