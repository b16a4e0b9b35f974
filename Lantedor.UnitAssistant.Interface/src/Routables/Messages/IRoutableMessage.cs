/*
 * Extends IMessage with a MessageType tag that tells which kind of message it is.
 */
namespace Lantedor.UnitAssistant.Interface.Routables.Messages
{
    using global::Lantedor.UnitAssistant.Interface.Command;


    public interface IRoutableMessage : IMessage
    {
        MessageType MessageType { get; }
    }
}
