/*
 * Security Center installation kinds, each member set explicitly, with the numbers 0 to 38 used
 * once each and none skipped.
 */
namespace TelroTo.Common
{
    public enum SecurityCenterInstallationType
    {
        All = 0,
        Client = 1,
        ConfigTool = 2,
        Directory = 3,
        SecurityDesk = 4,
        /// <summary>
        /// Here Server is 5 and Directory 3, while InstallationType has Server at 4, so casting
        /// between the two enums by number gives the wrong member.
        /// </summary>
        Server = 5,
        ExpansionServer = 6,
        SimpleServer = 7,
        CompPacks = 8,
        CompPack46 = 9,
        CompPack47 = 10,
        CompPack48 = 11,
        // Members below are the ones the other update-service parts use; they are appended so the values above stay.
        AllInOne = 12,
        /// <summary>
        /// Appended values carry on from CompPack48 (11), so a new member would take 39.
        /// </summary>
        AllIntegrateWithRemoteDirectory = 13,
        AllMerged = 14,
        AllSeparated = 15,
        AnalyticsService = 16,
        Archiver = 17,
        AutoTagging = 18,
        ClientCamera = 19,
        ClientConfig = 20,
        ClientNative = 21,
        ClientServer = 22,
        DirectorySeparate = 23,
        Engine = 24,
        EngineWatchdog = 25,
        Head = 26,
        LantedorObjectDetection = 27,
        Media = 28,
        MediaCore = 29,
        MediaRouting = 30,
        /// <summary>
        /// None is 31, not 0, so an unset value is All rather than None.
        /// </summary>
        None = 31,
        SecurityCenterDirectory = 32,
        SecurityCenterDirectoryFailover = 33,
        ServerAdmin = 34,
        ServerAssist = 35,
        StandaloneDirectory = 36,
        TycoAvigilonObjectDetection = 37,
        WebPage = 38
    }
}
