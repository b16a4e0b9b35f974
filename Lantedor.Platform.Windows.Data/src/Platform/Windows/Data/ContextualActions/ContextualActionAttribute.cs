using System;

namespace Lantedor.Platform.Windows.Data.ContextualActions
{
    /// <summary>
    /// Base attribute class, to be used in conjunction with <see cref="IContextualAction"/>, to decorate its implementations
    /// and determine when the action should be available.
    /// </summary>
    public class ContextualActionAttribute : Attribute
    {
        /// <summary>
        /// Gets the action's group.
        /// </summary>
        public Guid Group { get; set; }

        /// <summary>
        /// Gets the order in which to include the action.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="priority">Priority</param>
        public ContextualActionAttribute(int priority)
            : this(priority, string.Empty)
        {
            // Default constructor
        }

        /// <summary>
        /// Custom ContextualActionAttribute constructor
        /// </summary>
        /// <param name="priority">Priority</param>
        /// <param name="group">Group</param>
        public ContextualActionAttribute(int priority, string group)
        {
            Priority = priority;
            Guid temp;
            // Both braced and plain GUID formats parse; anything else leaves Group as Guid.Empty.
            if (Guid.TryParse(group, out temp))
            {
                Group = temp;
            }
        }
    }

    /// <summary>
    /// Contexts used to banish from the declaration of supported contexts from individual contextual actions.
    /// </summary>
    public static class ContextualActionContextGuids
    {
        /// <summary>
        /// Add entity context string
        /// </summary>
        public const string AddEntityString = "{CBF7DEE6-ED9C-4015-8474-7CA22F930BF4}";
        /// <summary>
        /// Configuration context string
        /// </summary>
        public const string ConfigurationString = "{0C45F6A3-03CE-4753-B2EE-393DB54666A8}";
        /// <summary>
        /// Entity browser context string
        /// </summary>
        public const string EntityBrowserString = "{13F2FA1C-7B27-4AEE-B840-7BE5F1E681F4}";
        /// <summary>
        /// System status context string
        /// </summary>
        public const string SystemStatusString = "{647CC991-AB32-4485-A514-246F0FEC4106}";
        /// <summary>
        /// Tile string
        /// </summary>
        public const string TileString = "{B2E991D3-A40D-45CF-89D3-79CFF25395ED}";
        /// <summary>
        /// Map string
        /// </summary>
        public const string MapString = "{53E56221-8912-42BE-84B7-12238BE18A17}";

        /// <summary>
        /// Add entity context
        /// </summary>
        public static readonly Guid AddEntity = new Guid(AddEntityString);
        /// <summary>
        /// Configuration context
        /// </summary>
        public static readonly Guid Configuration = new Guid(ConfigurationString);
        /// <summary>
        /// Entity browser context
        /// </summary>
        public static readonly Guid EntityBrowser = new Guid(EntityBrowserString);
        /// <summary>
        /// System status context
        /// </summary>
        public static readonly Guid SystemStatus = new Guid(SystemStatusString);
        /// <summary>
        /// Tile
        /// </summary>
        public static readonly Guid Tile = new Guid(TileString);
        /// <summary>
        /// Map
        /// </summary>
        public static readonly Guid Map = new Guid(MapString);
    }

    /// <summary>
    /// Base attribute class, at application/BU level
    /// </summary>
    public class ContextualActionGroupAttribute : Attribute
    {
        /// <summary>
        /// Gets the order in which to include the action.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// The action group.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="priority">Priority</param>
        public ContextualActionGroupAttribute(int priority)
            : this(priority, string.Empty)
        {
            // Default constructor
        }

        /// <summary>
        /// Custom ContextualActionGroupAttribute constructor
        /// </summary>
        /// <param name="priority">Priority</param>
        /// <param name="group">Group</param>
        public ContextualActionGroupAttribute(int priority, string group)
        {
            // Unlike ContextualActionAttribute, the group is kept as the raw string and is not
            // parsed or validated here.
            Priority = priority;
            Group = group;
        }
    }
}
