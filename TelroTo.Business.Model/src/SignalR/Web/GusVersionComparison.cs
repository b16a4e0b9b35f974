/*
 * Master version comparison results: equal is 0, greater 1, lesser 2.
 */
namespace TelroTo.Business.Model.SignalR.Web
{
    public enum GusVersionComparison
    {
        MasterVersionEqual = 0,
        MasterVersionGreater = 1,
        MasterVersionLesser = 2
    }
}
