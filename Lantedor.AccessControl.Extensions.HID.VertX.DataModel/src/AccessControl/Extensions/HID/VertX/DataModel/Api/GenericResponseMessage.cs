namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    using System.Reflection;

    /// <summary>
    /// Event handler prototype for Request/Response events raised by the VertX device.
    /// </summary>
    /// <param name="rspType">The response type.</param>
    [Obfuscation(StripAfterObfuscation = true, ApplyToMembers = true, Exclude = true)]
    public delegate void ResponseFP(ResponseMessage rspType);
}
