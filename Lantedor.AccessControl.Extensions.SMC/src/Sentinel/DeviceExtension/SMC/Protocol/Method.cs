namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// HTTP method of a request to the unit; its name is the HTTP verb (Communicator sends <c>Method.ToString()</c>).
    /// </summary>
    public enum Method
    {
        Get,
        Post,
        Put,
        Delete,
        Patch,
    }
}
