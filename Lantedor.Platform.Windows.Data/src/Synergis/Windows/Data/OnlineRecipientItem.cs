using System;
using System.Windows.Media;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// Represents a recipient item for a task.
    /// Essentially a wrapper over an <see cref="IBOEntity"/> that highlights the name of the user/monitor
    /// and the name of the application (one or multiple). For example, for a user, the name will be the login name
    /// of the application and the application will contain the name of the workspace he is working in.
    /// </summary>
    public class OnlineRecipientItem
    {
        /// <summary>
        /// Creates an OnlineRecipientItem
        /// </summary>
        /// <param name="entityGuid">Guid of the recipient</param>
        /// <param name="name">Name of the recipient (user or monitor name)</param>
        /// <param name="applicationName">Name of the workspace applications where this recipient is attached to</param>
        /// <param name="entityType">Entity type of the recipient</param>
        /// <param name="logicalId">Logical ID of the recipient</param>
        public OnlineRecipientItem(Guid entityGuid, string name, string applicationName, EntityType entityType, int? logicalId)
        {
            Name = name;
            Guid = entityGuid;
            DisplayName = name;
            // Only the text before the first space is kept. For example, "Workspace 2" becomes
            // "Workspace" and "Main" stays "Main". DisplayName below still uses the full name.
            ApplicationName = applicationName.Split(' ')[0]; // Only get basic app definition (to match users or monitors defined in wbSettings config file)
            Icon = ImageProvider.GetImageSource(Extension.GetSmallImage(entityType));
            // Users show the full application name, and other types show their logical ID. A
            // non-user without a logical ID keeps the plain name.
            if (entityType == EntityType.User)
            {
                DisplayName = $"{name} - ({applicationName})";
            }
            else if (logicalId != null)
            {
                // For example, a monitor "Lobby" with logical ID 12 is shown as "Lobby (12)".
                DisplayName = string.Format("{0} ({1})", name, logicalId.Value);
            }
        }

        /// <summary>
        /// Adds application name to an existing OnlineRecipient
        /// </summary>
        /// <param name="applicationName">Name of the workspace applications where this recipient is attached to</param>
        public void AddApplication(string applicationName)
        {
            // A null or empty name is ignored, so no dangling ", " is appended.
            if (string.IsNullOrEmpty(applicationName))
            {
                return;
            }

            var strArray = applicationName.Split(' ');
            // Duplicates are not checked. For example, "A" followed by AddApplication("B 3") gives
            // "A, B", and adding "A" again gives "A, B, A".
            ApplicationName = ApplicationName + ", " + strArray[0];
        }

        /// <summary>
        /// Online recipient name 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Display name of online recipient
        /// </summary>
        /// <remarks>
        /// If the recipient is a user, then the display name follow the convention "User_Name - (Application_Name)"
        /// in all other cases is "Entity_name (logical_id)"
        /// </remarks>
        public string DisplayName { get; set; }

        /// <summary>
        /// Entity guid of recipient
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// One or more applications owning the recipient
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Icon used for the list view element
        /// </summary>
        public ImageSource Icon { get; private set; }
    }
}
