namespace Lantedor.UnitAssistant.Interface.Command
{
    /// <summary>
    /// A message a command or transaction reports (serialized to JSON by TransactionProgressHandler).
    /// </summary>
    public interface IMessage
    {
    }
}
