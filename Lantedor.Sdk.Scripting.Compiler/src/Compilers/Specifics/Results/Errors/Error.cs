/*
 * Serializable, immutable compiler diagnostic; the id defaults to empty and line and column to 0
 * when unknown.
 */
using System;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results.Errors
{
    [Serializable]
    public class Error : IError
    {
        public int Column { get; }
        public string Id { get; }
        public int Line { get; }
        public string Message { get; }
        public ErrorSeverity Severity { get; }

        internal Error(
            ErrorSeverity severity, 
            string message,
            string id = "",
            int line = 0,
            int column = 0)
        {
            Severity = severity;
            Message = message;
            Id = id;
            Line = line;
            Column = column;
        }

        public override string ToString()
        {
            return $"{Severity}: {Message} At Line {Line} and Character {Column}.";
        }
    }
}
