namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An enumeration of the available views showed by the entity browser
    /// </summary>
    /// <remarks>
    /// <para>
    /// The labels to use are as follow:
    /// </para>
    /// Custom: Star
    /// Entities: Hierarchical
    /// Groups: Person
    /// Networks: Network
    /// Partitions: Partition
    /// People counting: Person counting
    /// Virtual entities
    /// Hardware
    /// Plugins: Plugin
    /// </remarks>
    public enum EntityBrowserViews
    {
        /// <summary>
        /// None view
        /// </summary>
        None,

        /// <summary>
        /// Custom view, typically the default custom view provided by the host.
        /// </summary>
        Custom,

        /// <summary>
        /// Hierarchical view
        /// </summary>
        Hierarchical,

        /// <summary>
        /// Role view
        /// </summary>
        Role,

        /// <summary>
        /// Network view
        /// </summary>
        Network,

        /// <summary>
        /// Partition view
        /// </summary>
        Partition,

        /// <summary>
        /// People counting view
        /// </summary>
        PeopleCounting,

        /// <summary>
        /// Virtual view
        /// </summary>
        Virtual,

        /// <summary>
        /// Doors and hardware view
        /// </summary>
        DoorHardware,

        /// <summary>
        /// Plugin view
        /// </summary>
        Plugin,

        /// <summary>
        /// Access control unit view
        /// </summary>
        AccessControlUnit,

        /// <summary>
        /// Hardware interface module view
        /// </summary>
        HardwareInterfaceModule
    }
}
