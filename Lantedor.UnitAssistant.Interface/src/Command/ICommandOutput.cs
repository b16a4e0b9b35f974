namespace Lantedor.UnitAssistant.Interface.Command
{
    using global::Lantedor.UnitAssistant.Interface.Model;

    /// <summary>
    /// What a role command returns once executed.
    /// </summary>
    public interface ICommandOutput
    {
        /// <summary>
        /// How the command ended.
        /// </summary>
        CommandResult Result { get; }
    }
}
