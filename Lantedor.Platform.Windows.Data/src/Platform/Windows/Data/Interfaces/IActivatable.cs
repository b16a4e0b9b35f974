/*
 * Reports a two-state activation state and whether configuration is enabled.
 */
namespace Lantedor.Platform.Windows.Data.Interfaces
{
    public interface IActivatable
    {
        ActivationState ActivationState { get; }
        bool IsConfigurationEnabled { get; }
    }

    public enum ActivationState
    {
        Enabled,
        Disabled
    }
}
