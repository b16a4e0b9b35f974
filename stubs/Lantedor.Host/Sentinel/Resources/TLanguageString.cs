// Stand-in for the host platform's named text ids of the licence tools (members as the code names them). TLanguage answers a named id with its name.
namespace Lantedor.Sentinel.Resources
{
    public enum TLanguageString
    {
        IDS_BAD_LICENCE_ENTRY,
        IDS_BAD_LICENCE_FORMAT,
        IDS_BUTTON_CANCEL,
        IDS_CLIPBOARD_COPY_KEY,
        IDS_CLIPBOARD_PASTE_LICENSE,
        IDS_EVALUATION_LICENSE_EXPIRING,
        IDS_LICENSE_HAS_CHANGED,
        IDS_LICENSE_IS_EXPIRED,
        IDS_LICENSE_IS_VALID,
        IDS_LICENSE_STATUS_NO_LICENSE,
        IDS_OPEN_FAILED,
        IDS_SAVE_FAILED,
    }
}
