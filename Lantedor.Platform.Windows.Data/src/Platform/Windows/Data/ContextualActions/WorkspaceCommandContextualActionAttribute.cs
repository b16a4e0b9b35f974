using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Data.ContextualActions
{

    /// <summary>
    /// Base attribute class, to be used in conjunction with <see cref="IContextualAction"/>,
    /// to decorate its implementations and determine when the action should be available.
    /// </summary>
    public class WorkspaceCommandContextualActionAttribute : Attribute
    {
        /// <summary>
        /// The action group.
        /// </summary>
        public Guid Group { get; set; }

        /// <summary>
        /// The contexts supported by the action.
        /// </summary>
        public IList<Guid> SupportedContexts { get; set; }

        /// <summary>
        /// Custom WorkspaceCommandContextualActionAttribute constructor
        /// </summary>
        /// <param name="group">Group</param>
        /// <param name="supportedContexts">Supported contexts</param>
        public WorkspaceCommandContextualActionAttribute(string group, params string[] supportedContexts)
        {
            Guid temp;
            // A group string that is not a valid GUID leaves Group as Guid.Empty, with no error
            // raised.
            if (Guid.TryParse(group, out temp))
            {
                Group = temp;
            }

            SupportedContexts = new List<Guid>();
            // An explicit null array is allowed and gives an empty list.
            if (supportedContexts != null)
            {
                foreach (string context in supportedContexts)
                {
                    // Context strings that cannot be parsed are skipped silently, so an action
                    // given only bad strings supports no context.
                    if (Guid.TryParse(context, out temp))
                    {
                        SupportedContexts.Add(temp);
                    }
                }
            }
        }
    }
}
