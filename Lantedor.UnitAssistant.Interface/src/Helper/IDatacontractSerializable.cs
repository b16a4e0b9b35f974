namespace Lantedor.UnitAssistant.Interface.Helper
{
    /// <summary>
    /// A data contract object that <see cref="DatacontractExtensions.Serialize"/> turns into XML.
    /// </summary>
    public interface IDatacontractSerializable
    {
    }
}
