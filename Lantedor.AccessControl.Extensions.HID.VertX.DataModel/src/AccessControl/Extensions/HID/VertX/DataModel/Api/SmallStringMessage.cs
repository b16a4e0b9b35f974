namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Message structure passed by DevComWrapper.dll, received from Core server.
    /// </summary>
    [Obfuscation(StripAfterObfuscation = true, ApplyToMembers = true, Exclude = true)]
    public struct SmallStringMessage
    {
        /// <summary>
        /// Fixed at 140 bytes, which is the same size as HereIAmMessage; the native side must use
        /// this same length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 140)]
        public byte[] Message;
    }
}
