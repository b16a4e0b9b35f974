/*
 * Loads settings and returns them; TSerialization appears in neither member.
 */
namespace TelroTo.Common.Managers
{
    public interface ISettingsManager<TSettings, TSerialization>
    {
        void Load();
        
        TSettings GetSettings();
    }
}
