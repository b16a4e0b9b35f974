namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    using System.Reflection;

    /// <summary>
    /// The event handler function prototype for the Function Call Result event.
    /// </summary>
    /// <param name="macAddress"></param>
    /// <param name="functionName"></param>
    /// <param name="result">This can only be interpreted according to the function ID. 
    /// The result is NOT predictable according to a %-age chance.</param>
    [Obfuscation(StripAfterObfuscation = true, ApplyToMembers = true, Exclude = true)]
    public delegate void FunctionCallResultEventHandler(char[] macAddress, string functionName, int result);
}
