/*
 * Immutable holder for the extension's GuardsState; With returns a new instance that keeps the
 * current guards when given null.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public class ExtensionState
    {
        public GuardsState Guards { get; }

        public ExtensionState(GuardsState Guards)
        {
            this.Guards = Guards;
        }
        // copy
        public ExtensionState With(GuardsState Guards = null)
        {
            return new ExtensionState(Guards ?? this.Guards);
        }
    }
}
