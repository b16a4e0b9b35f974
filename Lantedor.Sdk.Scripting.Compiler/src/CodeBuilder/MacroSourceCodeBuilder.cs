using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Sdk.Scripting.Compiler.CodeBuilder
{
    /// <summary>
    /// Fluent builder for the source of a sealed class deriving from UserMacro. Each setter changes
    /// this instance in place and returns it, so one instance accumulates all calls.
    /// </summary>
    internal class MacroSourceCodeBuilder : IMacroSourceCodeBuilder
    {
        /// <summary>
        /// Computed once when the type is initialised: the localized text when resource 2336 is
        /// non-empty, otherwise the English fallback. Later language changes do not affect it.
        /// </summary>
        private static readonly string DefaultCleanupContent = "// " + (string.IsNullOrEmpty(TLanguage.GetString(2336)) ? "Release objects created by the Execute method, unhook events, and so on." : TLanguage.GetString(2336));
        /// <summary>
        /// Build sorts the usings, so the order of this list has no effect on the output.
        /// </summary>
        private static readonly IReadOnlyList<string> DefaultHeaders = new List<string>()
        {
            "Lantedor.Sdk",
            "Lantedor.Sdk.Entities",
            "Lantedor.Sdk.Enumerations",
            "Lantedor.Sdk.Queries",
            "Lantedor.Sdk.Scripting",
            "Lantedor.Sdk.Scripting.Interfaces.Attributes",
            "System",
            "System.Data",
            "System.Linq",
            "System.Xml",
        };

        /// <summary>
        /// Matches one entry of DefaultHeaders; RemoveMacroParameterAttributeUsing removes or
        /// restores exactly this namespace.
        /// </summary>
        private const string NewClassAttributeHeader = "Lantedor.Sdk.Scripting.Interfaces.Attributes";
        private const string ClassDefinition = "public sealed class";
        private const string DefaultClassName = "myMacro";
        private const string DefaultMacroCommentCleanup = "Called when the macro needs to clean up. ";
        private const string DefaultMacroCommentExecute = "Entry point of the macro. Provide an implementation of this method.";
        private const string DefaultExecuteMethodContent = "throw new NotImplementedException();";
        private const string AbstractClass = "UserMacro";

        private const string Tab = "    ";
        private readonly List<string> m_properties = new List<string>();
        private string m_className = DefaultClassName;
        private string m_cleanupMethodContent = DefaultCleanupContent;
        private string m_executeMethodContent = DefaultExecuteMethodContent;
        private bool m_hideClassAttribute;
        /// <summary>
        /// For these nullable flags, null means the parameter is left out of the attribute
        /// entirely, which is not the same as false.
        /// </summary>
        private bool? m_keepRunningAfterExecute;
        private string m_macroGroup = null;
        private bool m_oldClassAttribute;
        private bool? m_requestAdminRights = null;
        private bool? m_run64Bit = null;
        private bool? m_singleInstance = null;
        /// <summary>
        /// A copy, so AddUsing and removals never alter the shared static list.
        /// </summary>
        private List<string> m_usingNamespaces = DefaultHeaders.ToList();

        /// <summary>
        /// Adds the property to the class.
        /// </summary>
        /// <param name="propertyAsString">The property fully formatted as string.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder AddProperty(string propertyAsString)
        {
            // Inserted verbatim as one member line; not validated, and duplicates are kept.
            return ReturnSelf(() => m_properties.Add(propertyAsString));
        }

        /// <summary>
        /// Adds a property to the class.
        /// </summary>
        /// <param name="type">Type of the property.</param>
        /// <param name="name">The name.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder AddProperty(Type type, string name)
        {
            return AddProperty(FormatProperty(type, name));
        }

        /// <summary>
        /// Adds using statement headers to the file.
        /// </summary>
        /// <param name="usingNamespace">The using namespace to add at the beginning of the file.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder AddUsing(string usingNamespace)
        {
            // Duplicates are not checked; adding an existing namespace emits the same using twice.
            return ReturnSelf(() => m_usingNamespaces.Add(usingNamespace));
        }

        /// <summary>
        /// Builds this instance.
        /// </summary>
        /// <returns>System.String.</returns>
        public string Build()
        {
            var stringBuilder = new StringBuilder();
            // Sorting is stored back into the field, so repeated Build calls give the same order.
            // Example: "System" sorts before "System.Data".
            m_usingNamespaces = m_usingNamespaces.OrderBy(x => x).ToList();
            m_usingNamespaces.ForEach(x => stringBuilder.AppendLine("using " + x + ";"));
            stringBuilder.AppendLine();

            var parameters = GetMacroParameters();
            // Hiding only works when no parameter is set. With HideClassAttribute() and run64Bit
            // true the output is still [MacroParameters(Run64Bit = true)]; with nothing set and
            // not hidden it is [MacroParameters()].
            if (!m_hideClassAttribute || parameters != string.Empty)
            {
                stringBuilder.AppendLine("[" + GetMacroAttributeName() + "(" + parameters + ")]");
            }

            stringBuilder.AppendLine(ClassDefinition + " " + m_className + " : " + AbstractClass);
            stringBuilder.AppendLine("{");
            // Properties are sorted by their full text, so the type name decides first: "public
            // Int32 Z" comes before "public String A".
            m_properties.OrderBy(x => x).ToList().ForEach(x =>
            {
                stringBuilder.AppendLine(Tab + x);
                stringBuilder.AppendLine();
            });

            // Looked up on every Build, unlike the cleanup body default, which is fixed at type
            // initialisation.
            var executeComment = TLanguage.GetString(2334);
            if (string.IsNullOrEmpty(executeComment))
            {
                executeComment = DefaultMacroCommentExecute;
            }

            stringBuilder.AppendLine("    /// <summary>");
            stringBuilder.AppendLine("    /// " + executeComment);
            stringBuilder.AppendLine("    /// </summary>");
            stringBuilder.AppendLine("    public override void Execute()");
            stringBuilder.AppendLine("    {");
            // The body is placed on one line at eight spaces; further lines of a multi-line body
            // keep whatever indentation they carry.
            stringBuilder.AppendLine("        " + m_executeMethodContent);
            stringBuilder.AppendLine("    }");
            stringBuilder.AppendLine();

            var cleanupComment = TLanguage.GetString(2335);
            if (string.IsNullOrEmpty(cleanupComment))
            {
                cleanupComment = DefaultMacroCommentCleanup;
            }

            stringBuilder.AppendLine("    /// <summary>");
            stringBuilder.AppendLine("    /// " + cleanupComment);
            stringBuilder.AppendLine("    /// </summary>");
            stringBuilder.AppendLine("    protected override void CleanUp()");
            stringBuilder.AppendLine("    {");
            stringBuilder.AppendLine("        " + m_cleanupMethodContent);
            stringBuilder.AppendLine("    }");
            stringBuilder.AppendLine("}");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Hides the class attribute.
        /// </summary>
        /// <param name="hideClassAttribute">If set to <c>true</c> [hide class attribute].</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder HideClassAttribute(bool hideClassAttribute = true)
        {
            return ReturnSelf(() => m_hideClassAttribute = hideClassAttribute);
        }

        /// <summary>
        /// Removes all using to keep code minimal.
        /// </summary>
        /// <param name="removeNewUsing">if set to <c>true</c> remove new using.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder RemoveMacroParameterAttributeUsing(bool removeNewUsing = true)
        {
            return ReturnSelf(() =>
            {
                if (removeNewUsing)
                {
                    // List.Remove drops only the first occurrence, so a namespace added twice
                    // through AddUsing still appears once.
                    m_usingNamespaces.Remove(NewClassAttributeHeader);
                }
                else
                {
                    // Passing false makes sure the namespace is present without adding a second
                    // copy.
                    if (!m_usingNamespaces.Contains(NewClassAttributeHeader))
                    {
                        m_usingNamespaces.Add(NewClassAttributeHeader);
                    }
                }
            });
        }

        /// <summary>
        /// Sets the class attribute parameters.
        /// </summary>
        /// <param name="singleInstance">The single instance.</param>
        /// <param name="run64Bit">The run64 bit.</param>
        /// <param name="macroGroup">The macro group.</param>
        /// <param name="requestAdminRights">The request admin rights.</param>
        /// <param name="keepRunningAfterExecute">The keep running after execute.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder SetClassAttributeParameters(bool? singleInstance = null, bool? run64Bit = null, string macroGroup = null, bool? requestAdminRights = null,
                                                                   bool? keepRunningAfterExecute = null)

        {
            // All five values are replaced on each call; an omitted argument resets that parameter
            // to null rather than keeping its earlier value.
            return ReturnSelf(() =>
            {
                m_singleInstance = singleInstance;
                m_run64Bit = run64Bit;
                m_macroGroup = macroGroup;
                m_requestAdminRights = requestAdminRights;
                m_keepRunningAfterExecute = keepRunningAfterExecute;
            });
        }

        /// <summary>
        /// Sets the name of the class.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder SetClassName(string className)
        {
            return ReturnSelf(() => m_className = className);
        }

        /// <summary>
        /// Sets the content of the method body for CleanUp method.
        /// </summary>
        /// <param name="cleanupMethodContent">Content of the method body.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder SetCleanupMethodContent(string cleanupMethodContent)
        {
            return ReturnSelf(() => m_cleanupMethodContent = cleanupMethodContent);
        }

        /// <summary>
        /// Sets the content of the method body for Execute method.
        /// </summary>
        /// <param name="executeMethodContent">Content of the method body.</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder SetExecuteMethodContent(string executeMethodContent)
        {
            return ReturnSelf(() => m_executeMethodContent = executeMethodContent);
        }

        /// <summary>
        /// Sets using the old class attribute.
        /// </summary>
        /// <param name="oldClassAttribute">if set to <c>true</c> [old class attribute].</param>
        /// <returns>Self instance for method chaining.</returns>
        public IMacroSourceCodeBuilder SetOldClassAttribute(bool oldClassAttribute = true)
        {
            return ReturnSelf(() => m_oldClassAttribute = oldClassAttribute);
        }

        private static string DecideComa(StringBuilder stringBuilder)
        {
            // The separator is added only after something has already been written, so the list
            // has no leading comma.
            return stringBuilder.Length == 0 ? string.Empty : ", ";
        }

        private static string FormatProperty(Type type, string name)
        {
            // Type.Name is the short name without namespace, so the type's namespace must be among
            // the usings for the generated code to compile.
            return "public " + type.Name + " " + name + " { get; set; }";
        }

        private string GetMacroAttributeName()
        {
            // Selects between the two attribute names that macros may carry; the parameter text is
            // the same for both.
            return m_oldClassAttribute ? "MacroAttributes" : "MacroParameters";
        }

        private string GetMacroParameters()
        {
            var parameters = new StringBuilder();

            if (m_singleInstance != null)
            {
                // A bool? renders as "True" or "False"; lowering gives the C# literals true and
                // false.
                parameters.Append(DecideComa(parameters) + "SingleInstance = " + m_singleInstance.ToString().ToLower());
            }

            if (m_run64Bit != null)
            {
                parameters.Append(DecideComa(parameters) + "Run64Bit = " + m_run64Bit.ToString().ToLower());
            }

            if (m_macroGroup != null)
            {
                // The group is placed between quotes without escaping, so it must not contain a
                // quote or a backslash. An empty string still emits MacroGroup = "".
                parameters.Append(DecideComa(parameters) + "MacroGroup = \"" + m_macroGroup + "\"");
            }

            if (m_requestAdminRights != null)
            {
                parameters.Append(DecideComa(parameters) + "RequestAdminRights = " + m_requestAdminRights.ToString().ToLower());
            }

            if (m_keepRunningAfterExecute != null)
            {
                parameters.Append(DecideComa(parameters) + "KeepRunningAfterExecute = " + m_keepRunningAfterExecute.ToString().ToLower());
            }

            return parameters.ToString();
        }

        private MacroSourceCodeBuilder ReturnSelf(Action action)
        {
            // Runs the change and then returns this, which lets every setter be a single chained
            // expression.
            action.Invoke();
            return this;
        }
    }
}
