using System;
using System.Xml.Serialization;
using System.IO;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
	/// <summary>
	/// Represents an input.
	/// </summary>
	[Serializable]
	[XmlRoot("Input")]
	public class InputDescriptor : DeviceDescriptorBase, IInput, IDevice, IDeviceSpecificXMLFormatter, ICloneable, IIOSignature
	{
		#region Member Variables

		/// <summary>
		/// The serial number.
		/// </summary>
		private string	m_sDeviceSerial;
		/// <summary>
		/// The input state bit number.
		/// </summary>
		private int 	m_nInputStateBit								= -1;
		/// <summary>
		/// The input trouble bit number.
		/// </summary>
		private int 	m_nInputTroubleBit								= -1;
		/// <summary>
		/// The input forced status bit number.
		/// </summary>
		private int 	m_nDoorForcedStatusBit							= -1;
		/// <summary>
		/// The serializable "BoardType" value for this instance.
		/// </summary>
		private int 	m_xmlBoardType									= (int)BoardType.Unknown;
		/// <summary>
		/// Whether the input is normally open.
		/// </summary>
		private bool	m_fNormallyOpen									= true;
		/// <summary>
		/// Unique Id generated from the module or the board type.  See 
		/// <see cref="UniqueID"/>
		/// </summary>
		private string m_sInputUniqueId;
		/// <summary>
		/// The supervised state of the input.
		/// </summary>
		protected ESupervisedInput m_eSupState;
		#endregion Member Variables

		#region Static Members

		/// <summary>
		/// Array of status bit masks used when converting the input status
		/// bytes into a value indicating the status of each bit.
		/// </summary>
		private static long[] m_aStatusBitMask;

		#endregion Static Members
		#region Static Methods

		/// <summary>
		/// Static type constructor.
		/// </summary>
		static InputDescriptor()
		{
			//
			// Set up array of 48 status bit masks.
			//
			m_aStatusBitMask = new long[48];
			// 
			// The zeroth byte (first one in the input status string) is always
			// Board 0 sensors.  The remaining bytes correspond to each
			// possible interface on the system.
			// The status bits come up in the string 0th to left, which is the
			// high bit, and counting down in order toward 0.
			//

			int n = 0;
			// Bytes are walked from the highest (5) down to 0, so mask index 0 is bit 40 and index
			// 8 is bit 32. Index 47 is bit 7 of byte 0, which is the lowest byte of the long.
			for (int nByte = 5; nByte >= 0; nByte--)
			{
				// Within one byte the bits rise, so indices 0..7 map to bits 40..47. A state bit
				// number indexes this table directly, so it must lie in 0..47.
				for (int nBit = 0; nBit < 8; nBit++)
				{
					long lBitMask = 1;
					// The shift is done on a long, so shifts up to 47 do not wrap the way an int
					// shift would. For example, byte 5, bit 3 gives 1L << 43.
					lBitMask <<= (nByte * 8) + nBit;
					m_aStatusBitMask[n++] = lBitMask;
				}
			}
		}

		/// <summary>
		/// Factory method that builds a device object from an XML string representation.
		/// </summary>
		/// <param name="xml">XML definition of device.</param>
		/// <param name="deviceType"> Type of device descriptor </param>
		/// <returns>Device object.</returns>
		public IDevice BuildDeviceFromXml(string xml, Type deviceType)
		{
			// Not used for this type of device.
			return null;
		}

		/// <summary>
		/// Generates unique id for input using evo module, board type, interface and
		/// input status id.
		/// </summary>
		/// <param name="evoModule"></param>
		/// <param name="xmlBoardType"></param>
		/// <param name="interfaceId"></param>
		/// <param name="inputStateBit"></param>
		/// <returns></returns>
		public static string GenerateUniqueId(Descriptor.EvoModuleInfo evoModule, int xmlBoardType, byte interfaceId, int inputStateBit)
		{
			// Without an evo module the board type number is used as the middle part, for example
			// "3|2|I5". With a module, the module type takes its place, so the same interface and
			// bit yield a different ID.
			if(evoModule == null)
				return $"{interfaceId}|{xmlBoardType}|I{inputStateBit}";
			return $"{interfaceId}|{evoModule.ModuleType}|I{inputStateBit}";
		}

		#endregion Static Methods

		#region ICloneable Members

		/// <summary>
		/// Clone method.
		/// </summary>
		public object Clone()
		{
			// The copy leaves out the cached friendly name, which is rebuilt on first read.
			var oInput = new InputDescriptor
			{
				m_sDeviceSerial = m_sDeviceSerial,
				InterfaceID = InterfaceID,
				m_nInputStateBit = m_nInputStateBit,
				m_nInputTroubleBit = m_nInputTroubleBit,
				m_nDoorForcedStatusBit = m_nDoorForcedStatusBit,
				NormallyOpen = m_fNormallyOpen,
				IsCustomContactType = IsCustomContactType,
				DeviceGuid = DeviceGuid,
				XmlBoardType = XmlBoardType,
				EvoModule = EvoModule,				
				Supervised = m_eSupState,
			};
			return oInput;
		}

		#endregion ICloneable Members

		#region IDeviceSpecificXMLFormatter Members

		/// <summary>
		/// Get or set an XML representation of the input descriptor.
		/// The XML representation contains the property management type of information.
		/// </summary>
		[XmlIgnore]
		public string XmlData
		{
			get
			{
				// The whole descriptor is serialized, including the elements marked XmlElement.
				// Members marked XmlIgnore are omitted.
				var sXmlData = (string)null;

				using (var writer = new StringWriter())
				{
					var xmlDoc = new XmlSerializer(typeof(InputDescriptor));
					xmlDoc.Serialize(writer, this);

					sXmlData = writer.ToString();
				}

				return sXmlData;
			}
			set
			{
				// Parse errors are swallowed. If the XML fails to deserialize, the current values
				// stay as they are and no exception reaches the caller.
				InputDescriptor inputDescriptor = null;
				var reader = new StringReader(value);

				var xmlDoc = new XmlSerializer(typeof(InputDescriptor));

				try
				{
					inputDescriptor = xmlDoc.Deserialize(reader) as InputDescriptor;
				}
				catch
				{
				}

				// Only the serial, interface, state bit, board type, module, NormallyOpen and
				// Supervised are copied back. The trouble bit is not applied to this instance.
				if (inputDescriptor != null)
				{
					m_sDeviceSerial = inputDescriptor.m_sDeviceSerial;
					InterfaceID = inputDescriptor.InterfaceID;
					m_nInputStateBit = inputDescriptor.m_nInputStateBit;
					m_xmlBoardType = inputDescriptor.XmlBoardType;
					EvoModule = inputDescriptor.EvoModule;
					m_fNormallyOpen = inputDescriptor.NormallyOpen;
					m_eSupState = inputDescriptor.Supervised;
				}
			}
		}

		/// <summary>
		/// Unique system-wide identifier for this device.
		/// </summary>
		[XmlIgnore]
		public Guid DeviceGuid
		{
			get;
			set;
		}
		#endregion IDeviceSpecificXMLFormatter Members

		#region IInput Members

		/// <summary>
		/// Get or set the serial number of this device.
		/// </summary>
		[XmlElement("SerialNumber")]
		public string DeviceSerial
		{
			get { return m_sDeviceSerial; }
			set { m_sDeviceSerial = value; }
		}

		/// <summary>
		/// Device interface.
		/// </summary>
		[XmlElement("Input")]
		public int InputID
		{
			get
			{
				//
				// The input ID is the same as the input state bit.
				//
				return m_nInputStateBit;
			}
			set
			{
				m_nInputStateBit = value;
			}
		}

		/// <summary>
		/// Returns the correct bit mask for this descriptor type.
		/// </summary>
		[XmlIgnore]
		public long StateBitMask
		{
			// This indexes the table without a range check. A state bit left at its default of -1,
			// or one above 47, throws IndexOutOfRangeException.
			get { return m_aStatusBitMask[m_nInputStateBit]; }
		}

		/// <summary>
		/// Returns the correct bit mask for this descriptor type.
		/// </summary>
		[XmlIgnore]
		public long TroubleBitMask
		{
			// A negative trouble bit means the input has no such status, and it yields an
			// empty mask of 0.
			get { return m_nInputTroubleBit < 0 ? 0 : m_aStatusBitMask[m_nInputTroubleBit]; }
		}

		/// <summary>
		/// Returns the correct bit mask for this descriptor type.
		/// </summary>
		[XmlIgnore]
		public long DoorForcedBitMask
		{
			get
			{
				// A negative door-forced bit means the input has no such status, and it yields an
				// empty mask of 0.
				if (m_nDoorForcedStatusBit < 0)
					return 0;
				return m_aStatusBitMask[m_nDoorForcedStatusBit];
			}
		}

		/// <summary>
		/// Gets or sets the serializable "BoardType" value.
		/// </summary>
		[XmlElement("BoardType")]
		public int XmlBoardType
		{
			get { return m_xmlBoardType; }
			set { m_xmlBoardType = value; }
		}

		/// <summary>
		/// Gets or sets enum <see cref="BoardType"/> values.
		/// </summary>
		[XmlIgnore]
		public BoardType Board
		{
			get { return (BoardType)m_xmlBoardType; }
			set { m_xmlBoardType = (int)value; }
		}

		/// <summary>
		/// A unique ID for this input.  This is composed of the interface ID,
		/// interface device type, and input status ID.
		/// </summary>
		public string UniqueID
		{
			get
			{
				return GenerateUniqueId(m_evoModuleInfo, XmlBoardType, InterfaceID, m_nInputStateBit);
			}
		}

		/// <summary>
		/// Friendly name for this input mixed with the board type and the interface status id
		/// [GRP{moduleGroup}][{interfaceId:d2}] - name
		/// 
		/// we use D2 so we always have 2 digits to make the string easier to read
		/// </summary>
		public string FriendlyName
		{
			get
			{
				// The name is cached on first read and never reset, so later changes to Board,
				// InterfaceID or the state bit do not change FriendlyName.
				if (m_sInputUniqueId == null)
				{
					// Board types not listed leave the cache null, so FriendlyName and ToString
					// return null and the name is rebuilt on every call.
					switch (Board)
					{
						case BoardType.V100:
						case BoardType.V200:
						case BoardType.V300:
							if(m_evoModuleInfo != null)
								m_sInputUniqueId = $"{m_evoModuleInfo.ModuleType} [GRP{m_evoModuleInfo.Group}][{InterfaceID:d2}] - {DeviceHelper.GetInputName(Board, m_nInputStateBit, m_evoModuleInfo)}";
							else
								m_sInputUniqueId = $"{Board} [{InterfaceID:d2}] - {DeviceHelper.GetInputName(Board, m_nInputStateBit)}";
							break;
						case BoardType.V1000:
						case BoardType.V2000:
						case BoardType.Edge:
							m_sInputUniqueId = $"{Board} - {DeviceHelper.GetInputName(Board, m_nInputStateBit)}";
							break;

					}
				}

				return m_sInputUniqueId;
			}
		}

		/// <summary>
		/// Returns whether the alarm input is normally open.
		/// </summary>
		[XmlElement(ElementName = "NormallyOpen")]
		public bool NormallyOpen
		{
			get { return m_fNormallyOpen; }
			set { m_fNormallyOpen = value; }
		}

		/// <summary>
		/// Returns the device's super vised state.
		/// </summary>
		[XmlElement(ElementName = "Supervised")]
		public ESupervisedInput Supervised
		{
			get { return m_eSupState; }
			set { m_eSupState = value; }
		}

		/// <summary>
		/// Returns whether the contact values for this alarm input are still custom.
		/// After entering the Wiring tab, an EEPROM read is done to validate whether
		/// the contact values are still custom.  If so, the value is set to true.  Then,
		/// the control panel checks this value before re-writing the defaults.
		/// </summary>
		[XmlIgnore]
		public bool IsCustomContactType { get; set; }
		#endregion IInput Members

		#region IOSignature
		/// <summary>
		/// Get the door forced function code for the input
		/// if the input is not a door monitor, returns -1
		/// </summary>
		public int DoorForcedFunctionCode
		{
			get
			{
				// These codes cover only the door monitor bits that IsDoorMonitorInput accepts.
				// Edge has one door, so it has no second code.
				switch (Board)
				{
					case BoardType.V100:
						if (m_nInputStateBit == (int)V100StatusBit.S_D0)
							return 11;
						if (m_nInputStateBit == (int)V100StatusBit.S_D1)
							return 27;
						break;
					case BoardType.V2000:
						if (m_nInputStateBit == (int)V2000StatusBit.S_D0)
							return 11;
						if (m_nInputStateBit == (int)V2000StatusBit.S_D1)
							return 27;
						break;
					case BoardType.Edge:
						if (m_nInputStateBit == (int)EdgeStatusBit.S_D0)
							return 11;
						break;
				}
				return -1;
			}
		}

		/// <summary>
		/// Gets a value indicates whether the input can detect force door
		/// </summary>
		[XmlIgnore]
		public bool CanDetectForceDoor
		{
			get { return IsDoorMonitorInput(this); }
		}

		/// <summary>
		/// Indicates if an input is a door monitor input or not.
		/// </summary>
		/// <param name="desc"> Input descriptor </param>
		private static bool IsDoorMonitorInput(InputDescriptor desc)
		{
			//Check that input is a door monitor input.
			bool isDoorMonitor = false;
			switch (desc.Board)
			{
				case BoardType.V100:
					if (desc.m_nInputStateBit == ((int)V100StatusBit.S_D0)) isDoorMonitor = true;
					if (desc.m_nInputStateBit == ((int)V100StatusBit.S_D1)) isDoorMonitor = true;
					break;
				case BoardType.V2000:
					if (desc.m_nInputStateBit == ((int)V2000StatusBit.S_D0)) isDoorMonitor = true;
					if (desc.m_nInputStateBit == ((int)V2000StatusBit.S_D1)) isDoorMonitor = true;
					break;
				case BoardType.Edge:
					if (desc.m_nInputStateBit == ((int)EdgeStatusBit.S_D0)) isDoorMonitor = true;
					break;
			}
			return isDoorMonitor;
		}

		/// <summary>
		/// Gets a value indicates whether the input can detect door open too long
		/// </summary>
		[XmlIgnore]
		public bool CanDetectDoorOpenTooLong
		{
			get { return IsDoorMonitorInput(this); }
		}
		#endregion IOSignature

		#region IO Signature
		/// <summary>
		/// Get the IO Signature
		/// </summary>
		[XmlIgnore]
		public string IOSignature
		{
			// This uses InputID, which is the state bit. For example, interface 3 and bit 12 give
			// "I(3,12)".
			get { return String.Format("I({0},{1})", InterfaceID, InputID); }
		}
		#endregion

		/// <summary>
		/// Gets whether the input belongs to a board type that requires a license.
		/// </summary>
		[XmlIgnore]
		public bool IsLicensed
		{
			get
			{
				switch (Board)
				{
					case BoardType.V200:
					case BoardType.V300:
						return true;
				}
				return false;
			}
		}

		#region Other methods

		/// <summary>
		/// Constructor.
		/// </summary>
		public InputDescriptor()
			: base(BoardType.Unknown, null, 0)
		{ }

		/// <summary>
		/// Constructor used to build a fully initialized object.
		/// </summary>
		/// <param name="sSerialNumber">Serial number of device.</param>
		/// <param name="nInterfaceID">Interface ID the device is connected on.</param>
		/// <param name="boardType">Integer representation of a board enum.</param>
		/// <param name="evoModuleInfo"> Evo module the input belong to.</param>
		/// <param name="nInputStateBit">Status bit ID.</param>
		/// <param name="nInputTroubleBit">Trouble status bit ID.</param>
		/// <param name="nDoorForcedStatusBit"> Forced Open status bit ID.</param>
		public InputDescriptor(string sSerialNumber, byte nInterfaceID, BoardType boardType,
					Descriptor.EvoModuleInfo evoModuleInfo, int nInputStateBit, int nInputTroubleBit, int nDoorForcedStatusBit)
			: base(boardType, evoModuleInfo, nInterfaceID)
		{
			m_sDeviceSerial = sSerialNumber;
			m_nInputStateBit = nInputStateBit;
			m_nInputTroubleBit = nInputTroubleBit;
			m_nDoorForcedStatusBit = nDoorForcedStatusBit;
			// This writes the board type again after the base constructor has received it, so
			// m_xmlBoardType is set for XML and for Board.
			Board = boardType;
		}

		/// <summary>
		/// Constructor used to build a fully initialized object.
		/// </summary>
		/// <param name="sSerialNumber">Serial number of device.</param>
		/// <param name="nInterfaceID">Interface ID the device is connected on.</param>
		/// <param name="boardType">Integer representation of a board enum.</param>
		/// <param name="nInputStateBit">Status bit ID.</param>
		/// <param name="nInputTroubleBit">Trouble status bit ID.</param>
		/// <param name="nDoorForcedStatusBit"> Forced Open status bit ID.</param>
		public InputDescriptor(string sSerialNumber, byte nInterfaceID, BoardType boardType,
					int nInputStateBit, int nInputTroubleBit, int nDoorForcedStatusBit)
			: this(sSerialNumber, nInterfaceID, boardType, null, nInputStateBit, nInputTroubleBit,
						nDoorForcedStatusBit)
		{ }

		/// <summary>
		/// Convert object into a string. Used for debugging.
		/// </summary>
		/// <returns>String which describes the object.</returns>
		public override string ToString()
		{
			return this.FriendlyName;
		}
		#endregion Other Methods

		#region Crosspanel input assignment methods
		/// <summary>
		/// Routine returns the data memory address for the input's REX open time.
		/// Note: We only exclude individual inputs which are not supported.
		/// </summary>
		/// <returns></returns>
		[XmlIgnore]
		public ushort RexOpenTimeEEPROMAddress
		{
			get
			{
				// A return of 0 means the input has no REX open time setting. Callers need to
				// treat 0 as "none" and not as an address. The Edge value 428 is given in decimal.
				switch (this.Board)
				{
					case BoardType.V100:
						if (this.InputID == (int)V100StatusBit.S_REX0) return 0x01AC;
						if (this.InputID == (int)V100StatusBit.S_REX1) return 0x01CC;
						break;
					case BoardType.V2000:
						if (this.InputID == (int)V2000StatusBit.S_REX0) return 0x01AC;
						if (this.InputID == (int)V2000StatusBit.S_REX1) return 0x01CC;
						break;
					case BoardType.Edge:
						if (this.InputID == (int)EdgeStatusBit.S_REX0) return 428;
						break;
				}
				return 0;
			}
		}
		/// <summary>
		/// Routine returns the memory location for the Automatic Request to exit input flag for the specified input - V100, V2000 or Edge
		/// </summary>
		/// <returns></returns>
		[XmlIgnore]
		public ushort AutomaticRequestToExitEEPROMAddress
		{
			get
			{
				// V100 and V2000 share the same two addresses for REX0 and REX1, and Edge has only
				// REX0. A return of 0 means the input has no such flag.
				switch (this.Board)
				{
					case BoardType.V100:
						if (this.InputID == (int)V100StatusBit.S_REX0) return 0x7E00;
						if (this.InputID == (int)V100StatusBit.S_REX1) return 0x7E01;
						break;
					case BoardType.V2000:
						if (this.InputID == (int)V2000StatusBit.S_REX0) return 0x7E00;
						if (this.InputID == (int)V2000StatusBit.S_REX1) return 0x7E01;
						break;
					case BoardType.Edge:
						if (this.InputID == (int)EdgeStatusBit.S_REX0) return 0x7E00;
						break;
				}
				return 0;
			}
		}
		/// <summary>
		/// Routine returns the data memory address for the input's held open time.
		/// </summary>
		/// <returns></returns>
		[XmlIgnore]
		public ushort HeldOpenTimeEEPROMAddress
		{
			get
			{
				// The Edge value 418 is given in decimal. All other boards return 0 for inputs
				// that are not door monitors.
				switch (this.Board)
				{
					case BoardType.V100:
						if (this.InputID == (int)V100StatusBit.S_D0) return 0x01A2;
						if (this.InputID == (int)V100StatusBit.S_D1) return 0x01C2;
						break;
					case BoardType.V2000:
						if (this.InputID == (int)V2000StatusBit.S_D0) return 0x01A2;
						if (this.InputID == (int)V2000StatusBit.S_D1) return 0x01C2;
						break;
					case BoardType.Edge:
						if (this.InputID == (int)EdgeStatusBit.S_D0) return 418;
						break;
				}
				return 0;
			}
		}
		#endregion
	}
}
