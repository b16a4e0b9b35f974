using System;
using System.Linq;
using System.Text;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.Interfaces;
using System.IO;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common;
using Lantedor.Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;
using Lantedor.Sentinel.Common;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.AccessControl.Interfaces;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    #region DeviceDescriptorBase
    [Serializable]
    public abstract class DeviceDescriptorBase : IInterfaceModuleInfo
    {
        /***************Constructors****************/
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDescriptorBase"/> class.
        /// </summary>
        public DeviceDescriptorBase(BoardType boardType, Descriptor.EvoModuleInfo evoModuleInfo, byte interfaceId)
        {
            m_boardType = boardType;
            m_nInterfaceID = interfaceId;
            m_evoModuleInfo = evoModuleInfo;
            // Must run after the fields are assigned, because it reads the board type, interface
            // id and evo module info; it runs only here, so later changes to InterfaceID or
            // EvoModule do not refresh the id or name.
            SetInterfaceModuleInfoIfNeeded();
        }

        #region Private Methods
        private void SetInterfaceModuleInfoIfNeeded()
        {
            // These board types get no interface module id, name or type, so the interface unique
            // id and name stay empty strings and the interface type stays at its default.
            if (m_boardType == BoardType.Edge_EVO ||
                m_boardType == BoardType.Edge_ECP ||
                m_boardType == BoardType.V200 ||
                m_boardType == BoardType.MV_400_L4)
                return;

            // Example: board V2000 with interface 3 gives the unique id "V2000_3".
            m_interfaceModuleUniqueId = $"{m_boardType}_{InterfaceID}";
            m_interfaceModuleType = m_boardType.GetAccessControlInterfaceType();
            if (m_evoModuleInfo != null)
            {
                // The evo module's type and group take precedence over the port-based name
                // whenever module info was supplied at construction.
                m_interfaceModuleName = $"{m_evoModuleInfo.ModuleType}-[GRP{m_evoModuleInfo.Group}][{InterfaceID}]";
            }
            else
            {
                // Interface ids below 16 are labelled "Port 1|2" and 16 or above "Port 3|4";
                // example: board V2000, interface 20 gives "V2000-Port 3|4-20".
                m_interfaceModuleName = $"{m_boardType}-{(InterfaceID < 16 ? "Port 1|2" : "Port 3|4")}-{InterfaceID}";
            }
        }
        #endregion

        /********************Attributes***********************/
        private BoardType m_boardType;

        private byte m_nInterfaceID;

        protected string m_interfaceModuleUniqueId = string.Empty;

        protected string m_interfaceModuleName = string.Empty;

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FirmwareVersion { get; set; }

		/// <summary>
		/// Gets or sets the security protocol.
		/// </summary>
		public string SecurityProtocol { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

		/// <summary>
		/// Gets or sets the IP address.
		/// </summary>
		public string IPAddress { get; set; }

		/// <summary>
		/// Gets or sets the model.
		/// </summary>
		public string Model { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [firmware upgrade supported].
        /// </summary>
        public bool IsUpgradeSupported { get; set; }

		/// <summary>
		/// Gets or sets the interface ID.
		/// </summary>
		[XmlElement("InterfaceID")]
        public byte InterfaceID
        {
            get { return m_nInterfaceID; }
            set { m_nInterfaceID = value; }
        }

        /// <summary>
        /// The interface module type.
        /// </summary>
        protected AccessControlInterfaceType m_interfaceModuleType;

        /// <summary>
        /// The evo module descriptor.
        /// </summary>
        protected Descriptor.EvoModuleInfo m_evoModuleInfo;

        #region IInterfaceModuleInfo
        /// <summary>
        /// Gets the interface unique id.
        /// </summary>
        string IInterfaceModuleInfo.InterfaceUniqueId => m_interfaceModuleUniqueId;

        /// <summary>
        /// unused
        /// </summary>
        string IInterfaceModuleInfo.ParentInterfaceUniqueId => default;

        /// <summary>
        /// unused
        /// </summary>
        Guid? IInterfaceModuleInfo.InterfaceEntityGuid => null;

        AccessControlInterfaceType IInterfaceModuleInfo.InterfaceType
        {
            get
            {
                return m_interfaceModuleType;
            }
            set
            {
                // The type can be set through the interface only while it is still Unspecified;
                // once known, later assignments are ignored.
                if (m_interfaceModuleType != AccessControlInterfaceType.Unspecified)
                    return;

                m_interfaceModuleType = value;
            }
        }

        /// <summary>
        /// Gets the interface name.
        /// </summary>
        string IInterfaceModuleInfo.InterfaceName => m_interfaceModuleName;
        /// <summary>
        /// Gets or sets the evo module.
        /// </summary>
        [XmlElement("EvoModule")]
        public Descriptor.EvoModuleInfo EvoModule
        {
            get { return m_evoModuleInfo; }
            set { m_evoModuleInfo = value; }
        }

        #endregion
    }
    #endregion DeviceDescriptorBase

    #region ReaderDescriptor
    /// <summary>
    /// Archiving Class - To Represent Card Reader
    /// </summary>
    [Serializable]
    [XmlRoot("Reader")]
    public class ReaderDescriptor
                 : DeviceDescriptorBase, IReader, ICloneable, IDeviceSpecificXMLFormatter
    {

        /***************Constructors******************/
        /// <summary>
        /// Initializes a new instance of the <see cref="ReaderDescriptor"/> class.
        /// </summary>
        public ReaderDescriptor() : base(BoardType.V2000,null,0)
        {
            // ctor
        }

        public ReaderDescriptor(string strDeviceSerial, byte nInterfaceID, byte nReaderPos, BoardType eBoard) : base(eBoard,null,nInterfaceID)
        {
            m_sDeviceSerial = strDeviceSerial;
            m_nReaderPosition = nReaderPos;
            // The base constructor only sees eBoard as a parameter; this stores it in the
            // XML-backed field that Board reads.
            Board = eBoard;             
        }

        /***************************************************/
        /********************Properties***********************/
        private int m_xmlBoardType = (int)BoardType.V2000;

        /// <summary>
        /// Gets or sets the type of the board.
        /// </summary>
        /// <value>The type of the board.</value>
        [XmlElement("BoardType")]
        public int XmlBoardType
        {
            get
            {
                return m_xmlBoardType;
            }
            set
            {
                m_xmlBoardType = value;
            }
        }

        /// <summary>
        /// Gets or sets the board.
        /// </summary>
        /// <value>The board.</value>
        [XmlIgnore]
        public BoardType Board
        {
            get { return (BoardType)m_xmlBoardType; }
            set { m_xmlBoardType = (int)value; }
        }

        /// <summary>
        /// Gets or sets the device GUID.
        /// </summary>
        /// <value>The device GUID.</value>
        [XmlElement("DeviceGuid")]
        public Guid DeviceGuid { get; set; }

        private string m_sDeviceSerial = string.Empty;

        /// <summary>
        /// Gets or sets the device serial.
        /// </summary>
        /// <value>The device serial.</value>
        [XmlElement("SerialNumber")]
        public string DeviceSerial
        {
            get { return m_sDeviceSerial; }
            set { m_sDeviceSerial = value; }       
        }

        /// <summary>
        /// Gets the friendly name.
        /// </summary>
        /// <value>The friendly name.</value>
        public string FriendlyName
        {
            get
            {
                // Returns null for board types not listed below; the reader number shown is the
                // zero-based position plus one.
                string strFriendlyName = null;
                switch (Board)
                {
                    case BoardType.V100:
                        // Example: V100, interface 5, position 0 gives "V100 [05] - <localized
                        // reader text> #1".
                        strFriendlyName = string.Format("{0} [{1:d2}] - {2} #{3}", Board, InterfaceID, Lantedor.Sentinel.Resources.TLanguage.GetString((int)SystemText.lblReader), m_nReaderPosition + 1);
                        break;
                    case BoardType.Edge_EVO:
                    case BoardType.Edge_ECP:
                    case BoardType.MV_400_L4:
                        strFriendlyName = string.Format("{0} - {1} #{2}", Board, Lantedor.Sentinel.Resources.TLanguage.GetString((int)SystemText.lblReader), m_nReaderPosition + 1);
                        break;
                }
                return strFriendlyName;
            }
        }

        /// <summary>
        /// Gets the physical name.
        /// </summary>
        /// <value>The physical name.</value>
        public string PhysicalName
        {
            get
            {
                // Same layout as FriendlyName but with the fixed English word "Reader"; null for
                // board types not listed.
                string strPhysicalName = null;
                switch (Board)
                {
                    case BoardType.V100:
                        strPhysicalName = string.Format("{0} [{1:d2}] - {2} #{3}", Board, InterfaceID, "Reader", m_nReaderPosition + 1);
                        break;
                    case BoardType.Edge_EVO:
                    case BoardType.Edge_ECP:
                    case BoardType.MV_400_L4:
                        strPhysicalName = string.Format("{0} - {1} #{2}", Board, "Reader", m_nReaderPosition + 1);
                        break;
                }
                return strPhysicalName;
            }
        }

        /// <summary>
        /// Gets or sets the specific XML info.
        /// </summary>
        /// <value>The specific XML info.</value>
        [XmlIgnore]
        public string SpecificXmlInfo { get; set; }

        public V100FunctionCode GreenLedCode
        {
            get
            {
                // Position 0 maps to reader 1; every other position, including out-of-range
                // values, falls to reader 2.
                switch (ReaderPosition)
                {
                    case 0:
                        return V100FunctionCode.ReaderPosition1LEDStatus;
                    default:
                        return V100FunctionCode.ReaderPosition2LEDStatus;
                }
            }
        }

        public V100FunctionCode HoldDataLineCode
        {
            get { return GetHoldDataLineCode(this.ReaderPosition); }
        }

        public static V100FunctionCode GetHoldDataLineCode(byte readerPosition)
        {
            switch (readerPosition)
            {
                case (byte)0:
                    return V100FunctionCode.HoldData1Code;
                case (byte)1:
                    return V100FunctionCode.HoldData2Code;
                default:
                    // Unlike the sibling code properties, positions other than 0 and 1 throw
                    // instead of falling back to reader 2.
                    throw new Exception("Invalid reader position: " + readerPosition);
            }
        }

        public V100FunctionCode PinRequestCode
        {
            get
            {
                switch (ReaderPosition)
                {
                    case 0:
                        return V100FunctionCode.ReaderDevice1BuzzerOff;
                    default:
                        return V100FunctionCode.ReaderDevice2BuzzerOff;
                }
            }
        }

        [XmlIgnore]
        public int DenyCode
        {
            get
            {
                // Returns -1 for board types without a deny code; Edge_EVO always uses the first
                // reader's code regardless of position.
                switch (Board)
                {
                    case BoardType.V100:
                    case BoardType.Edge_ECP:
                        switch (ReaderPosition)
                        {
                            case 0:
                                return (int)V100FunctionCode.Deny1AccessCode;
                            default:
                                return (int)V100FunctionCode.Deny2AccessCode;
                        }
                    case BoardType.MV_400_L4:
                        switch (ReaderPosition)
                        {
                            case 0:
                                return (int)V100FunctionCode.Deny1AccessCode;
                            default:
                                return (int)V100FunctionCode.Deny2AccessCode;
                        }
                    case BoardType.Edge_EVO:
                        return (int)V100FunctionCode.Deny1AccessCode;
                    default:
                        return -1;
                }
            }
        }

        #region EEPROM Address

        private byte m_nReaderPosition;
        /// <summary>
        /// Gets or sets the reader position.
        /// </summary>
        /// <value>The reader position.</value>
        [XmlElement("ReaderPosition")]
        public byte ReaderPosition
        {
            get { return m_nReaderPosition; }
            set { m_nReaderPosition = value; }
        }

        /// <summary>
        /// Gets the reader type eeprom address.
        /// </summary>
        /// <value>The reader type eeprom address.</value>
        public ushort ReaderTypeEepromAddress
        {
            get
            {
                switch (ReaderPosition)
                {
                    case 0:
                        return (ushort)HID_Vertx_V100_Settings_Address.Card_Reader_Config_Address;
                    default:
                        // The second reader's config block sits 6 bytes after the first; example:
                        // a base of 100 gives 106 for any non-zero position.
                        return (ushort)(HID_Vertx_V100_Settings_Address.Card_Reader_Config_Address + 6);
                }
            }
        }

        /// <summary>
        /// Gets the reader im alive time eeprom address.
        /// </summary>
        /// <value>The reader im alive time eeprom address.</value>
        public ushort ReaderImAliveTimeEepromAddress
        {
            get
            {
                switch (Board)
                {
                    case BoardType.MV_400_L4:
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_Edge_Settings_Address.Card_Reader_I_m_Alive_Time_Address : HID_Vertx_Edge_Settings_Address.Card_Reader_I_m_Alive_Time_Address + 6);
                    case BoardType.Edge_ECP:
                    case BoardType.V100:
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_V100_Settings_Address.Card_Reader_I_m_Alive_Time_Address : HID_Vertx_V100_Settings_Address.Card_Reader_I_m_Alive_Time_Address + 6);
                    case BoardType.Edge_EVO:
                        return (ushort)HID_Vertx_Eagle_Settings_Address.Card_Reader_I_m_Alive_Time_Address;
                }
                // Returns 0 for board types not handled above; Edge_EVO uses a single address
                // regardless of position.
                return 0;
            }
        }

        /// <summary>
        /// Gets the reader im alive enabled eeprom address.
        /// </summary>
        /// <value>The reader im alive enabled eeprom address.</value>
        public ushort ReaderImAliveEnabledEepromAddress
        {
            get
            {
                switch (Board)
                {
                    case BoardType.MV_400_L4:
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_Edge_Settings_Address.Card_Reader_I_m_Alive_Enabled_Address : HID_Vertx_Edge_Settings_Address.Card_Reader_I_m_Alive_Enabled_Address + 6);
                    case BoardType.Edge_ECP:
                    case BoardType.V100:
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_V100_Settings_Address.Card_Reader_I_m_Alive_Enabled_Address : HID_Vertx_V100_Settings_Address.Card_Reader_I_m_Alive_Enabled_Address + 6);
                    case BoardType.Edge_EVO:
                        return (ushort)HID_Vertx_Eagle_Settings_Address.Card_Reader_I_m_Alive_Enable_Address;
                }

                // Returns 0 for unhandled board types, as the other address properties do.
                return 0;
            }
        }

        /// <summary>
        /// Gets the reader im alive report enabled eeprom address.
        /// </summary>
        /// <value>The reader im alive report enabled eeprom address.</value>
        public ushort ReaderImAliveReportEnabledEepromAddress
        {
            get
            {
                switch (Board)
                {
                    case BoardType.MV_400_L4:
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_Edge_Settings_Address.Card_Reader_I_m_Alive_Report_Enabled_Address : HID_Vertx_Edge_Settings_Address.Card_Reader_I_m_Alive_Report_Enabled_Address + 6);
                    case BoardType.Edge_ECP:
                    case BoardType.V100:
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_V100_Settings_Address.Card_Reader_I_m_Alive_Report_Enabled_Address : HID_Vertx_V100_Settings_Address.Card_Reader_I_m_Alive_Report_Enabled_Address + 6);
                    case BoardType.Edge_EVO:
                        // Both branches give the same address, so on Edge_EVO the result does not
                        // depend on reader position.
                        return (ushort)(ReaderPosition == 0 ?
                            HID_Vertx_Eagle_Settings_Address.Card_Reader_I_m_Alive_Report_Enable_Address : HID_Vertx_Eagle_Settings_Address.Card_Reader_I_m_Alive_Report_Enable_Address);
                }

                // Returns 0 for unhandled board types.
                return 0;
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // Copies only serial, interface id, reader position and board; DeviceGuid, connection
            // state, evo module info and the descriptive properties take their defaults in the
            // copy.
            return new ReaderDescriptor()
            {
                m_sDeviceSerial = this.m_sDeviceSerial,
                InterfaceID = this.InterfaceID,
                m_nReaderPosition = this.m_nReaderPosition,
                Board = this.Board,
            };
        }

        #endregion

        #region IReader
        /// <summary>
        /// A reader counts as connected until told otherwise.
        /// </summary>
        bool m_isConnected = true;
        public bool Connected
        {
            get
            {
                return m_isConnected;
            }
            set
            {
                m_isConnected = value;
            }
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        /// <value>The unique ID.</value>
        public string UniqueID
        {
            // Example: interface 3, board value 7, position 1 gives "3|7|R1"; this string is also
            // what ToString returns.
            get { return string.Format("{0}|{1}|R{2}", InterfaceID, XmlBoardType, m_nReaderPosition); }
        }
        #endregion

        #region IDeviceSpecificXMLFormatter Members

        /// <summary>
        /// Gets or sets the XML data.
        /// </summary>
        /// <value>The XML data.</value>
        [XmlIgnore]
        public string XmlData
        {
            get
            {
                string strXML;

                using (StringWriter stringWritter = new StringWriter())
                {
                    // Serializes this whole object with the ReaderDescriptor root, so every public
                    // property without XmlIgnore is written.
                    XmlSerializer serializer = new XmlSerializer(typeof(ReaderDescriptor));
                    serializer.Serialize(stringWritter, this);

                    strXML = stringWritter.ToString();
                }

                return strXML;
            }//get

            set
            {
                using (StringReader sr = new StringReader(value))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ReaderDescriptor));
                    ReaderDescriptor _dev = null;
                    try
                    {
                        _dev = serializer.Deserialize(sr) as ReaderDescriptor;
                    }
                    catch
                    {
                    }//catch

                    if (_dev != null)
                    {
                        this.m_sDeviceSerial = _dev.m_sDeviceSerial;
                        this.InterfaceID = _dev.InterfaceID;
                        this.m_nReaderPosition = _dev.m_nReaderPosition;
                        this.m_xmlBoardType = _dev.XmlBoardType;
                    }
                }
            }//set

        }//XmlData

        #endregion

        /// <summary>
        /// Builds the device from XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns>IReader.</returns>
        public IDevice BuildDeviceFromXml(string xml, Type deviceType)
        {
            return null;
        }

        /// <summary>
        /// Determines whether [is preferred door lock] [the specified door lock descriptor].
        /// </summary>
        /// <param name="doorLockDescriptor">The door lock descriptor.</param>
        /// <param name="isCardInCardOutContext">if set to <c>true</c> [is card in card out context].</param>
        /// <returns><c>true</c> if [is preferred door lock] [the specified door lock descriptor]; otherwise, <c>false</c>.</returns>
        public bool IsPreferredDoorLock(IOutput doorLockDescriptor, bool isCardInCardOutContext)
        {
            // On Edge_ECP every output is accepted as the preferred lock, before the context or
            // side checks.
            if (Board == BoardType.Edge_ECP)
            {
                return true;
            }
            // In card-in/card-out context only the reader at position 0 may claim a door lock.
            if (isCardInCardOutContext && ReaderPosition != 0)
            {
                return false;
            }

            // Assumes the output is an OutputDescriptor; any other IOutput makes the cast yield
            // null and the property access throw.
            return (doorLockDescriptor as OutputDescriptor).PreferedReaderSide == this.ReaderPosition;
        }

        /// <summary>
        /// Gets the type of the XML board.
        /// </summary>
        /// <param name="interfaceType">Type of the interface.</param>
        /// <returns>Type.</returns>
        public Type GetXmlType(AccessControlInterfaceType interfaceType)
        {
            return null;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return UniqueID;
        }
    }
    #endregion ReaderDescriptor
}
