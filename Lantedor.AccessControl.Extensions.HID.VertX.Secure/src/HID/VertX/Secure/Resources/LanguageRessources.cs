namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Resources
{
    /// <summary>
    /// Ids of the texts the secure driver reports while it connects (TLanguage looks them up). No file gives their
    /// values: the compiler numbers them (the tree's own).
    /// </summary>
    public enum LanguageRessources
    {
        STE_VERTX_ADMIN_ACCESS_ENCRYPTED,
        STE_VERTX_APPLYING_DISCOVERY_RESULTS,
        STE_VERTX_APPLYING_DISCOVERY_RESULTS_FINISHED,
        STE_VERTX_ENCRYPTED_PROTOCOLS_DETECTED,
        STE_VERTX_ENROLLMENT_DHCP_ERROR,
        STE_VERTX_ENROLLMENT_PRE_CONNECTION_TEST,
        STE_VERTX_UPDATING_READERS_DESCRIPTORS,
        STE_VERTX_UPDATING_READERS_DESCRIPTORS_DONE,
        STE_VERTX_VALIDATING_BOARD,
        STE_VERTX_VALIDATING_HOST_TABLE,
    }
}
