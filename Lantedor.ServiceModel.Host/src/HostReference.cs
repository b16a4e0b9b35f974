namespace Lantedor.ServiceModel.Host
{
    /// <summary>
    /// Used to help the build system reference the assembly that will be copied in the host folder.
    /// </summary>
    public static class HostReference
    {
        /// <summary>
        /// This method doesn't do a thing.
        /// </summary>
        public static void Reference()
        {

        }
    }
}
