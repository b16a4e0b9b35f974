using Lantedor.Diagnostics.Logging;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers
{
    /// <summary>
    /// The language supported for macro module. It is also the language names used in macro settings in SC AD.
    /// </summary>
    public static class CodeLanguageExtractor
    {
        /// <summary>
        /// Extracts and returns the specified code language.
        /// </summary>
        /// <param name="codeLanguage">The code language.</param>
        /// <returns>The proper enum type value. If none is detected, it will return Unknown.</returns>
        public static CodeLanguage Extract(string codeLanguage)
        {
            // Exact, case-sensitive match; "csharp", null or any other value gives Unknown, which
            // CompilerFactory rejects. "CSharp" selects the legacy compiler, not Roslyn.
            switch (codeLanguage)
            {
                case "CSharp":
                    return CodeLanguage.CsharpLegacy;

                case "RoslynC#":
                    return CodeLanguage.CsharpRoslyn;

                case "VisualBasic":
                    return CodeLanguage.Visualbasic;

                default:
                    return CodeLanguage.Unknown;
            }
        }
    }
}
