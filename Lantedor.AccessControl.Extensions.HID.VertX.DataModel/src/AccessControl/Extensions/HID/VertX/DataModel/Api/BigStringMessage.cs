namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Message structure passed by DevComWrapper.dll, received from Core server.
    /// </summary>
    [Obfuscation(StripAfterObfuscation = true, ApplyToMembers = true, Exclude = true)]
    public struct BigStringMessage
    {
        /// <summary>
        /// The length must match the native buffer exactly (4097 bytes), since marshalling copies a
        /// fixed-size array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4097)]
        public byte[] Message;
    }
}
