namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Home page group priorities.
    /// </summary>
    internal static class HomeGroupPriorities
    {
        /// <summary>
        /// External tools group.
        /// </summary>
        public static readonly int ExternalTools = 4;

        /// <summary>
        /// Private tasks group.
        /// </summary>
        public static readonly int PrivateTasks = 1;

        /// <summary>
        /// Public tasks group.
        /// </summary>
        public static readonly int PublicTasks = 2;

        /// <summary>
        /// System tasks group.
        /// </summary>
        public static readonly int Tasks = 0;

        /// <summary>
        /// Tools group.
        /// </summary>
        public static readonly int Tools = 3;
    }
}
