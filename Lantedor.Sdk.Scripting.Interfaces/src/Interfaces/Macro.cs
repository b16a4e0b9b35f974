namespace Lantedor.Sdk.Scripting.Interfaces
{
    using Lantedor.Sdk.Scripting.Interfaces.Attributes;
    using System;
    using System.Reflection;

    /// <summary>
    /// Macro base class.
    /// </summary>
    public abstract class Macro : IMacro, IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether execution is in a script environment.
        /// </summary>
        public static bool InExecutionEnvironment { get; set; } = true;

        /// <summary>
        /// Gets the macro attributes.
        /// </summary>
        [Obsolete("Use MacroParameters")]
        public MacroAttributesAttribute MacroAttributes => MacroParameters as MacroAttributesAttribute;

        /// <summary>
        /// Gets the macro execution options.
        /// </summary>
        /// <remarks>
        /// This option can be defined via a custom runtime option attribute like <see cref="MacroAttributesAttribute"/>.
        /// </remarks>
        public MacroParametersAttribute MacroParameters { get; }

        /// <summary>
        /// Gets a value indicating whether this instance single instance or multiple
        /// instance; Default: false.
        /// </summary>
        /// <remarks>
        /// This option can be defined via a custom runtime option attribute like
        /// <see cref="MacroAttributesAttribute"/>
        /// </remarks>
        [Obsolete("This property is obsolete. Use MacroAttributesAttribute to specify custom runtime options instead.")]
        public virtual bool SingleInstance => false;

        /// <summary>
        /// Aborts the script.
        /// Method is called when the script is forced to terminate.
        /// </summary>
        public abstract void Abort();

        /// <summary>
        /// Execute entry point of the script.
        /// After this method terminates the script runtime terminates the script.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Initializes a new instance of the <see cref="Macro"/> class.
        /// </summary>
        protected Macro()
        {
            // The attribute is looked up with inheritance, so a subclass inherits its base macro's
            // parameters and the obsolete MacroAttributesAttribute also matches. A macro without
            // the attribute gets default values: all flags false and a null group.
            MacroParameters = GetType().GetCustomAttribute<MacroParametersAttribute>(true) ?? new MacroParametersAttribute();
            // The instance comes from reflection and may be shared, so it is locked before any
            // script code runs. A later setter call throws InvalidOperationException.
            MacroParameters.MakeReadOnly();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Clean up a Macro instance.
        /// </summary>
        protected virtual void CleanUp()
        {
        }
    }
}
