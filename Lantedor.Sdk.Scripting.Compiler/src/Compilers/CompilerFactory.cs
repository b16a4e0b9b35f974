/*
 * Maps a CodeLanguage to one of three concrete compilers and passes every one of them the same app
 * domain helper and the caller's arguments. The parameterless constructor creates its own
 * AppDomainHelper, and the other constructor accepts one from outside. A configuration flag can
 * force Roslyn requests onto the legacy compiler before the choice is made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain;
using Lantedor.Synergis.Configuration.Settings.Sections;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers
{
    internal class CompilerFactory : ICompilerFactory
    {
        private readonly IAppDomainHelper m_appDomainHelper;

        public CompilerFactory(IAppDomainHelper appDomainHelper)
        {
            m_appDomainHelper = appDomainHelper;
        }

        public CompilerFactory()
            : this(new AppDomainHelper())
        {
        }

        public ICompiler Create(CodeLanguage codeLanguage, IReadOnlyCollection<string> referenceAssemblies, string sourceFile, string tempFileName, bool inspectMacroInstance)
        {
            // Only CsharpRoslyn is rewritten here: when ForceOldCodeDomCompiler is set it becomes
            // CsharpLegacy, while CsharpLegacy and Visualbasic pass through unchanged.
            if (MacroAgentConfigSection.Default.ForceOldCodeDomCompiler && codeLanguage == CodeLanguage.CsharpRoslyn)
            {
                codeLanguage = CodeLanguage.CsharpLegacy;
            }

            switch (codeLanguage)
            {
                case CodeLanguage.CsharpLegacy:
                    return new CSharpLegacyCompiler(m_appDomainHelper, referenceAssemblies, sourceFile, tempFileName, inspectMacroInstance);

                case CodeLanguage.CsharpRoslyn:
                    return new CSharpRoslynCompiler(m_appDomainHelper, referenceAssemblies, sourceFile, tempFileName, inspectMacroInstance);

                case CodeLanguage.Visualbasic:
                    return new VisualBasicCompiler(m_appDomainHelper, referenceAssemblies, sourceFile, tempFileName, inspectMacroInstance);

                default:
                    // Unknown and any other value end here, so the caller gets an
                    // InvalidEnumArgumentException, never a null compiler.
                    throw new InvalidEnumArgumentException("Refer to the CodeLanguage Enum to give a valid enum value. No other languages are supported at the moment.");
            }
        }
    }
}
