/*
 * Three collection settings, Off, Anonymous and On, numbered 0, 1 and 2.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public enum CollectionPolicy
    {
        Off = 0,
        Anonymous = 1,
        On = 2
    }
}
