using System;
using System.Collections.Generic;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain
{
    /// <summary>
    /// The interface for DomainDetails
    /// </summary>
    interface IDomainDetails
    {
        /// <summary>
        /// Gets or sets the compilation status of the Macro script.
        /// </summary>
        CompilationStatus CompilationStatus { get; set; }

        /// <summary>
        /// Gets or sets a list of IError that populated when the Macro script is not able to compile.
        /// </summary>
        List<IError> Errors { get; set; }

        /// <summary>
        /// Gets or sets the exception message when an exception is thrown during macro instance load or initialization.
        /// </summary>
        string Exception { get; set; }

        /// <summary>
        /// Gets or sets the MacroGroup of the Macro script.
        /// </summary>
        string MacroGroup { get; set; }

        /// <summary>
        /// Gets or sets the list of MacroParameters in an IMacro script.
        /// </summary>
        List<IExecutionParameter> Parameters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether admin rights are required to execute the Macro script.
        /// </summary>
        bool RequestAdminRights { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Macro script is required to run on a 64 bit environment.
        /// </summary>
        bool Run64Bit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Macro script is a single instance.
        /// </summary>
        bool SingleInstance { get; set; }
    }

    /// <summary>
    /// The class to pass the information back and forth between two appdomains 
    /// </summary>
    [Serializable]
    class DomainDetails : IDomainDetails
    {
        /// <summary>
        /// Gets or sets the compilation status of the Macro script.
        /// </summary>
        public CompilationStatus CompilationStatus { get; set; }

        /// <summary>
        /// Gets or sets a list of IError that populated when the Macro script is not able to compile.
        /// </summary>
        public List<IError> Errors { get; set; } = new List<IError>();

        /// <summary>
        /// Gets or sets the exception message when an exception is thrown during macro instance load or initialization.
        /// </summary>
        public string Exception { get; set; }

        /// <summary>
        /// Gets or sets the MacroGroup of the Macro script.
        /// </summary>
        public string MacroGroup { get; set; }

        /// <summary>
        /// Gets or sets the list of MacroParameters in an IMacro script.
        /// </summary>
        public List<IExecutionParameter> Parameters { get; set; } = new List<IExecutionParameter>();

        /// <summary>
        /// Gets or sets a value indicating whether admin rights are required to execute the Macro script.
        /// </summary>
        public bool RequestAdminRights { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Macro script is required to run on a 64 bit environment.
        /// </summary>
        public bool Run64Bit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Macro script is a single instance.
        /// </summary>
        public bool SingleInstance { get; set; }
    }
}
