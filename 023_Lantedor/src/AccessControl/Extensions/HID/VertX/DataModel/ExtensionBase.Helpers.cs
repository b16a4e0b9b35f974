using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase
    {
        /// <summary>One more step of the unit's initialisation, with the id of the text the add-unit wizard shows and its arguments.</summary>
        protected void OnInitializing(bool starting, int stringId, params string[] arguments)
        {
            OnInitializing(starting);
            m_creationProgressReport?.RaiseCreationProgress(ManualUnitEnrollmentState.Initializing, 0, m_nInitializingStepCount, stringId, arguments);
        }

        /// <summary>The text of a unit's configuration file made of these lines (the unit's line ends).</summary>
        protected static string Lines(params string[] lines) => string.Join("\n", lines) + "\n";
    }
}
