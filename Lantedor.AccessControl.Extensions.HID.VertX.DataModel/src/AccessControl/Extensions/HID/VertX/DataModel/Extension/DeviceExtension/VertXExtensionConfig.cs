/*
 * Supplies the VertX settings read by the extension host: one discovery port, a section id equal
 * to the VertX ExtensionType value, and the type name passed to the constructor.
 */
using Lantedor.AccessControl.Extensions;
using Lantedor.Platform;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension
{
   /// <summary>
   /// Configuration parameter for the VertX extension
   /// </summary>
   public class VertXExtensionConfig : IExtensionConfig
   {
      private readonly string m_sTypeFullName;

      public ushort[] DiscoveryPorts
      {
         // A new one-element array is built on each read, so a caller changing it does not affect
         // later reads.
         get { return new [] { VertXDiscovery.VERTX_DISCOVERYPORT }; }
      }

      public int ExtensionSectionId
      {
         get { return (int)Synergis.Common.Enumerations.ExtensionType.VertX; }
      }

      public string FullName
      {
         get
         {
            return m_sTypeFullName;
         }
      }

      public VertXExtensionConfig(string sTypeFullName)
      {
         m_sTypeFullName = sTypeFullName;
      }
   }
}
