// Stand-in for the host platform's named text ids (Lantedor.Sentinel.Resources.ETextResID); the host's text table is not in this tree, so each name has its own number here.
namespace Lantedor.Sentinel.Resources
{
    public static class ETextResID
    {
        public const int MEANINGFUL_LABEL_TIME = 1;
        public const int MEANINGFUL_LABEL_TIMESTAMP = 2;
        public const int PROTECT_READS_BUTTON_TOOLTIP = 3;
        public const int UNPROTECT_READS_BUTTON_TOOLTIP = 4;
    }
}
