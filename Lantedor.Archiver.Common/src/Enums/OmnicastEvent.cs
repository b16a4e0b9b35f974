namespace Lantedor.Archiver.Common.Enums
{
    /// <summary>
    /// The events the archiver logs and raises about its archive files (raised, then cleared by their Clear_ pair).
    /// </summary>
    public enum OmnicastEvent
    {
        Delete,
        Application_TooOldExpiredFileFound,
        Application_Warning_Delete_File_Unsent,
        Application_Clear_Warning_Delete_File_Unsent,
        Application_Files_Deleted_By_Retention_Before_Cloud_Upload,
        Application_Clear_File_Deleted_By_Retention_Before_Cloud_Upload,
        Application_Clear_Files_Deleted_Before_Retention
    }
}
