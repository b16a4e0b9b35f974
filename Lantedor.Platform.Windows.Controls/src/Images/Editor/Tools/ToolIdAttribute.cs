namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    using System;

    /// <summary>
    /// Defines the ToolId of a specific tool
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public class ToolIdAttribute : Attribute
    {
        /// <summary>
        /// Gets the Tool's Id.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolIdAttribute"/> class.
        /// </summary>
        /// <param name="guid">Id of the tool</param>
        public ToolIdAttribute(string guid)
        {
            Guid id;

            // An invalid string throws when the attribute is constructed, which happens when
            // reflection reads it in GetId, not at compile time.
            if (Guid.TryParse(guid, out id))
            {
                Id = id;
            }
            else
            {
                // The message embeds the rejected text so the offending tool can be found.
                throw new ArgumentException(string.Format("ToolIdAttribute requires a valid Guid and {0} is not valid.", guid), guid);
            }
        }
    }
}
