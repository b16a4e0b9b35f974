namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Interface that can be implemented to signal to Bindings that the implementing class
    /// can be downloaded from the appliance if it's needed for an operation.
    /// If appliance is too old or downloadNativeLibraries is false, download should only be done if using CADProxy.
    /// </summary>
    public interface IPointable
    {
        /// <summary>
        /// Returns the href of the IPointableLibrary.
        /// </summary>
        string Href { get; }
    }
}
