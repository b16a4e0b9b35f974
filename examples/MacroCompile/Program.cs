using System;
using System.IO;
using Lantedor.Sdk.Scripting.Compiler;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace MacroCompile
{
    /// <summary>
    /// The macro host's part: compiles macro sources with <see cref="MacroCompiler"/> (Roslyn) and prints the
    /// status, the macro's parameters and the errors that come back.
    /// Usage: MacroCompile [macro.cs ...]; without files it compiles two sample macros, one with a syntax error.
    /// The SDK folder is found next to this program or through the GSC_SDK variable.
    /// </summary>
    internal static class Program
    {
        private const string SampleMacro = @"using System;
using Lantedor.Sdk.Scripting.Interfaces;
using Lantedor.Sdk.Scripting.Interfaces.Attributes;

[MacroParameters(SingleInstance = true, MacroGroup = ""Doors"")]
public sealed class UnlockDoors : Macro
{
    public string DoorName { get; set; }
    public int Seconds { get; set; }
    public Guid Area { get; private set; }

    public override void Execute() { Console.WriteLine(""Unlocking "" + DoorName + "" for "" + Seconds + "" s""); }
    public override void Abort() { }
}
";

        private const string BrokenMacro = @"using Lantedor.Sdk.Scripting.Interfaces;

public sealed class Broken : Macro
{
    public override void Execute() { int x = ; }
    public override void Abort() { }
}
";

        private static int Main(string[] args)
        {
            var compiler = new MacroCompiler();
            int failures = 0;

            if (args.Length == 0)
            {
                failures += Print("sample macro", compiler.Compile(SampleMacro)) ? 0 : 1;
                // The broken sample is expected to fail.
                Print("macro with a syntax error", compiler.Compile(BrokenMacro));
            }

            foreach (var file in args)
                failures += Print(file, compiler.Compile(File.ReadAllText(file))) ? 0 : 1;

            return failures;
        }

        private static bool Print(string name, ICompilationDetails details)
        {
            Console.WriteLine($"{name}: {details.CompilationStatus}");
            if (details.IsSuccess)
            {
                Console.WriteLine($"  group '{details.MacroGroup}', single instance {details.SingleInstance}, 64-bit {details.Run64Bit}, admin {details.RequestAdminRights}");
                foreach (var parameter in details.ExecutionParameters)
                    Console.WriteLine($"  parameter {parameter.Name} : {parameter.TypeName} = '{parameter.Value}'");
            }
            if (!string.IsNullOrEmpty(details.ErrorDetails))
                Console.WriteLine($"  details: {details.ErrorDetails}");
            foreach (var error in details.Errors)
                Console.WriteLine($"  {error.Severity} {error.Id} line {error.Line}, column {error.Column}: {error.Message}");
            return details.IsSuccess;
        }
    }
}
