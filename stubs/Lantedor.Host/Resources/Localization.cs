// Stand-in for the host platform's resource id constants: each constant is the id its name starts with.
namespace Lantedor.Resources
{
    public static class Localization
    {
        public const int _118_Description = 118;
        public const int _316_Time_zone = 316;
        public const int _841_Event_type = 841;
        public const int _1450_Camera_name = 1450;
        public const int _1893_Event = 1893;
        public const int _2045_Source = 2045;
        public const int _2332_Timestamp = 2332;
        public const int _2528_Camera_name = 2528;
        public const int _2564_Motion_percentage = 2564;
        public const int _8268_Camera = 8268;
        public const int _17100_Camera_events = 17100;
        public const int _268435636_Media_type = 268435636;
    }
}
