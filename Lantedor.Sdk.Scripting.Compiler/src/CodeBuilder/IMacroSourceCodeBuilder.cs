using System;

namespace Lantedor.Sdk.Scripting.Compiler.CodeBuilder
{
    /// <summary>
    /// A builder to build the source code of a new macro.
    /// </summary>
    public interface IMacroSourceCodeBuilder
    {
        /// <summary>
        /// Adds a new property as a string.
        /// </summary>
        /// <param name="propertyAsString">The new token to add to the code.</param>
        IMacroSourceCodeBuilder AddProperty(string propertyAsString);

        /// <summary>
        /// Adds a new property as a string.
        /// </summary>
        /// <param name="type">The property data type.</param>
        /// <param name="name">The property name.</param>
        /// <returns>The current instance of the <see cref="MacroSourceCodeBuilder"/>.</returns>
        IMacroSourceCodeBuilder AddProperty(Type type, string name);

        /// <summary>
        /// Adds a new using statement.
        /// </summary>
        /// <param name="usingNamespace">The new namespace to appear in using statement.</param>
        IMacroSourceCodeBuilder AddUsing(string usingNamespace);

        /// <summary>
        /// Builds the source code from <see cref="MacroSourceCodeBuilder"/>.
        /// </summary>
        /// <returns>The new generated source code.</returns>
        string Build();

        /// <summary>
        /// Hides <see cref="MacroClassAttribute"/> from the source code.
        /// </summary>
        /// <param name="hideClassAttribute">True to hide the attribute, false otherwise.</param>
        IMacroSourceCodeBuilder HideClassAttribute(bool hideClassAttribute = true);

        /// <summary>
        /// Removes macro parameter attribute using statement.
        /// </summary>
        /// <param name="removeNewUsing">True if remove the macro parameter attribute using statement from source code, by default true.</param>
        IMacroSourceCodeBuilder RemoveMacroParameterAttributeUsing(bool removeNewUsing = true);

        /// <summary>
        /// Sets the <see cref="MacroClassAttribute"/> parameters.
        /// </summary>
        /// <param name="singleInstance">Value indicating whether to allow the macro to execute only once.</param>
        /// <param name="run64Bit">Value indicating whether Macro should be executed with a 64bit configuration.</param>
        /// <param name="macroGroup">The name of the macro group the Macro script should be accessible from.</param>
        /// <param name="requestAdminRights">Value indicating whether the script may be executed with an administrator privilege.</param>
        /// <param name="keepRunningAfterExecute">Value indicating whether a macro that completes its OnExecute function without being aborted should be restarted.</param>
        IMacroSourceCodeBuilder SetClassAttributeParameters(bool? singleInstance = null, bool? run64Bit = null, string macroGroup = null, bool? requestAdminRights = null, bool? keepRunningAfterExecute = null);

        /// <summary>
        /// Sets the class name.
        /// </summary>
        /// <param name="className">The string to set the class name to.</param>
        IMacroSourceCodeBuilder SetClassName(string className);

        /// <summary>
        /// Sets the cleanup method content.
        /// </summary>
        /// <param name="cleanupMethodContent">The string to fill in the Cleanup method.</param>
        IMacroSourceCodeBuilder SetCleanupMethodContent(string cleanupMethodContent);

        /// <summary>
        /// Sets the execute method content.
        /// </summary>
        /// <param name="executeMethodContent">The string to fill in the Execute method.</param>
        IMacroSourceCodeBuilder SetExecuteMethodContent(string executeMethodContent);

        /// <summary>
        /// Sets old <see cref="MacroClassAttribute"/> for backward compatibility.
        /// </summary>
        IMacroSourceCodeBuilder SetOldClassAttribute(bool oldClassAttribute = true);
    }
}
