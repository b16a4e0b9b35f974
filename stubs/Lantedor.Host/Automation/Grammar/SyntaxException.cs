// Stand-in for the host's rule grammar syntax error.
using System;

namespace Lantedor.Automation.Grammar
{
    public class SyntaxException : Exception
    {
        public SyntaxException(string message, int position)
            : base($"{message} (at {position})")
        {
            Position = position;
        }

        /// <summary>Character offset in the rule text where the error was found.</summary>
        public int Position { get; }
    }
}
