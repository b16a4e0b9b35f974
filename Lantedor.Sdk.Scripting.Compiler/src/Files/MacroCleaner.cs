namespace Lantedor.Sdk.Scripting.Compiler.Files
{
    /// <summary>
    /// Class MacroCleaner.
    /// </summary>
    public static class MacroCleaner
    {
        /// <summary>
        /// The folder cache in MacroFileManager is static, so this clears macro files written by
        /// any compiler in the process.
        /// </summary>
        private static readonly MacroFileManager MacroFileManager = new MacroFileManager();

        /// <summary>
        /// Clears the macro folder.
        /// </summary>
        public static void ClearMacroFolder()
        {
            MacroFileManager.ClearMacroFolder();
        }
    }
}
