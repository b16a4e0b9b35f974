/*
 * Describes one output point of an access-control board so it can be written to and read back from
 * a device library. An output is identified by its interface ID, its board type (or module type
 * when module info is present) and its function code; UniqueID, FriendlyName and IOSignature are
 * built from these values. The EEPROM address, reader side and command code properties each switch
 * on Board and then on the function code, read through that board's own enumeration. Any board and
 * code pair without a case returns ushort.MaxValue for addresses or -1 for codes. XmlData, CopyTo
 * and Clone all move the same field set: serial, interface ID, function code, promiscuous flag,
 * board, module info, both grant times and the normally-open flag.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Config.Enumerations;
using FunctionCodes = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;
using StatusBits = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
   /// <summary>
   /// An Output written to the Sentinel library. This is really similar to the hardware representation, but 
   /// carries additional fields that are specific to the library.
   /// </summary>
   [Serializable]
   [XmlRoot("Output")]
   public class OutputDescriptor : DeviceDescriptorBase, IOutput, IDevice, IDeviceSpecificXMLFormatter, ICloneable, IIOSignature
   {   
      /// <summary>
      /// The serial number of the device.
      /// </summary>
      private string m_strDeviceSerial;

      /// <summary>
      /// The function code assigned to the output.
      /// </summary>
      private Int32 m_nFunctionCode;

      /// <summary>
      /// Whether the output was acquired from promiscuous mode.
      /// </summary>
      private bool m_fPromiscuous;

      /// <summary>
      /// The normally opened property.
      /// </summary>
      private bool m_fNormallyOpen = true;

      /// <summary>
      /// The time the output stays active when accessed by a person.
      /// </summary>
      private UInt32 m_nNormalGrantTime = 5;

      /// <summary>
      /// The time the output stays active when accessed by a disabled person.
      /// </summary>
      private UInt32 m_nExtendedGrantTime = 15;

      /// <summary>
      /// XmlSerializer needs this parameterless constructor to build instances, and Clone also uses
      /// it before copying fields in. The base receives BoardType.Unknown, null module info and
      /// interface 0, while this class's Board auto-property keeps its own default until it is
      /// assigned.
      /// </summary>
      public OutputDescriptor()
          : base(BoardType.Unknown, null, 0)
      { 
      }

      /// <summary>
      /// The interface ID is narrowed to a byte for the base in the default unchecked context, so
      /// only the low byte survives; for example, 300 becomes 44.
      /// </summary>
      public OutputDescriptor(string strDeviceSerial, Int32 nInterfaceID, BoardType eBoard, Descriptor.EvoModuleInfo evoModuleInfo, Int32 nFunctionCode)
        : base(eBoard, evoModuleInfo, (byte)nInterfaceID)
      {
         m_strDeviceSerial = strDeviceSerial;
         m_nFunctionCode = nFunctionCode;
         // Board is this class's own auto-property, so it is assigned here so that every lookup
         // below that switches on Board sees the board passed in.
         Board = eBoard;
      }

      /// <summary>
      /// Chains with null module info, so UniqueID and FriendlyName take their board-based formats
      /// for outputs built this way.
      /// </summary>
      public OutputDescriptor(string strDeviceSerial, Int32 nInterfaceID, BoardType eBoard, Int32 nFunctionCode)
        : this(strDeviceSerial, nInterfaceID, eBoard, null, nFunctionCode)
      {

      }

      /// <summary>
      /// The serial number of the device.
      /// </summary>
      [XmlElement("SerialNumber")]
      public string DeviceSerial
      {
         get { return m_strDeviceSerial; }
         set { m_strDeviceSerial = value; }
      }

      /// <summary>
      /// The function code assigned to the output.
      /// </summary>
      [XmlElement("FunctionCode")]
      public Int32 FunctionCode
      {
         get { return m_nFunctionCode; }
         set { m_nFunctionCode = value; }
      }

      /// <summary>
      /// Whether the output was acquired from promiscuous mode.
      /// </summary>
      [XmlElement("Promiscuous")]
      public bool Promiscuous
      {
         get { return m_fPromiscuous; }
         set { m_fPromiscuous = value; }
      }

      /// <summary>
      /// Serialized under the element name BoardType, and it is the first key in every address and
      /// code lookup in this class.
      /// </summary>
      [XmlElement("BoardType")]
      public BoardType Board { get; set; }

      /// <summary>
      /// Returns null whatever interface type is passed.
      /// </summary>
      public Type GetXmlType(AccessControlInterfaceType interfaceType)
      {
         return null;
      }

      [XmlIgnore]
      public string XmlData
      {
         get
         {
            // Starts empty but is always replaced inside the using block, because Serialize either
            // succeeds or throws.
            string sXmlData = string.Empty;
            using (StringWriter oStream = new StringWriter())
            {
               // Serializes this instance with a serializer for OutputDescriptor itself, so
               // XmlIgnore members such as DeviceGuid, SpecificXmlInfo and all computed properties
               // are left out of the text.
               XmlSerializer xmlSerializer = new XmlSerializer(typeof(OutputDescriptor));
               xmlSerializer.Serialize(oStream, this);
               sXmlData = oStream.ToString();
            }
            return sXmlData;
         }
         set
         {
            // A null or empty string leaves the object unchanged.
            if (!string.IsNullOrEmpty(value))
            {
               OutputDescriptor oDescriptor = null;

               StringReader oReader = new StringReader(value);
               XmlSerializer xmlSerializer = new XmlSerializer(typeof(OutputDescriptor));
               // Any exception from Deserialize is caught and discarded, so malformed text leaves
               // oDescriptor null and no field below is touched.
               try
               {
                  // The as cast also yields null when the root deserializes to some other type,
                  // which takes the same no-change path.
                  oDescriptor = xmlSerializer.Deserialize(oReader) as OutputDescriptor;
               }
               catch
               {

               }

               // Fields are copied into this existing instance one at a time rather than swapping
               // in the parsed object, so DeviceGuid and SpecificXmlInfo keep their current
               // values.
               if (oDescriptor != null)
               {
                  m_strDeviceSerial = oDescriptor.m_strDeviceSerial;
                  InterfaceID = oDescriptor.InterfaceID;
                  m_fPromiscuous = oDescriptor.m_fPromiscuous;
                  m_nFunctionCode = oDescriptor.m_nFunctionCode;
                  Board = oDescriptor.Board;                 
                  // Module info is read through the parsed object's EvoModule property and stored
                  // directly in the base field.
                  m_evoModuleInfo = oDescriptor.EvoModule;
                  m_nNormalGrantTime = oDescriptor.m_nNormalGrantTime;
                  m_nExtendedGrantTime = oDescriptor.m_nExtendedGrantTime;
                  m_fNormallyOpen = oDescriptor.m_fNormallyOpen;
               }
            }
         }
      }

      [XmlIgnore]
      public Guid DeviceGuid { get; set; }

      [XmlIgnore]
      public string SpecificXmlInfo { get; set; }

      [XmlIgnore]
      public string UniqueID
      {
         get
         {
            string strUniqueID = null;

            // With module info, the middle part is the module type formatted by its enum name;
            // without it, the middle part is the numeric value of Board.
            if (m_evoModuleInfo != null)
            {
               var evoModuleType = m_evoModuleInfo.ModuleType;
               strUniqueID = string.Format("{0}|{1}|O{2}", InterfaceID, evoModuleType, m_nFunctionCode);
            }
            else
            {
               // For example, interface 2 with function code 16 and no module info gives
               // "2|n|O16", where n is the board's integer value; ToString returns this same
               // string.
               strUniqueID = string.Format("{0}|{1}|O{2}", InterfaceID, (int)Board, m_nFunctionCode);
            }

            return strUniqueID;
         }
      }


      [XmlIgnore]
      public string FriendlyName
      {
         get
         {
            string strFriendlyName = null;
            // Board types not listed in either group leave the name null.
            switch (Board)
            {
               // These three board types include the interface ID in the name, padded to two
               // digits, so interface 7 appears as [07].
               case BoardType.V100:
               case BoardType.NULL:
               case BoardType.V300:
                  {
                     if (m_evoModuleInfo != null)
                     {
                        EdgeEvoModuleType moduleType = m_evoModuleInfo.ModuleType;
                        Int32 iGroup = m_evoModuleInfo.Group;

                        Int32 nInterfaceID = InterfaceID;
                        string strOutputName = DeviceHelper.GetOutputName(Board, m_nFunctionCode, m_evoModuleInfo);
                        // For example, group 1 on interface 7 gives "moduleType [GRP1][07] -
                        // outputName", where the output name comes from DeviceHelper using the
                        // board, the function code and the module info.
                        strFriendlyName = string.Format("{0} [GRP{1}][{2:d2}] - {3}", moduleType, iGroup, nInterfaceID, strOutputName);
                     }
                     else
                     {
                        // The same board group without module info drops the group tag and calls
                        // DeviceHelper with null module info.
                        strFriendlyName = string.Format("{0} [{1:d2}] - {2}", Board, InterfaceID, DeviceHelper.GetOutputName(Board, m_nFunctionCode, null));
                     }
                  }
                  break;
               // These board types carry no interface ID or group in the name, only the board and
               // the output name.
               case BoardType.EdgeEVO_EDGEE:
               case BoardType.V2000:
               case BoardType.EdgeEVO_ACTRL:
                  strFriendlyName = string.Format("{0} - {1}", Board, DeviceHelper.GetOutputName(Board, m_nFunctionCode, null));
                  break;
            }

            return strFriendlyName;
         }
      }

      /// <summary>
      /// N/O is true.
      /// N/C is false.
      /// </summary>
      [XmlElement(ElementName = "NormallyOpen")]
      public bool NormallyOpen
      {
         get
         {
            return m_fNormallyOpen;
         }
         set
         {
            m_fNormallyOpen = value;
         }
      }

      [XmlIgnore]
      public UInt16 EEPROMAddress_NormalGrantTime
      {
         get
         {
            // ushort.MaxValue (65535) is what callers receive for any board and function code pair
            // that has no case below.
            UInt16 nAddr = ushort.MaxValue;
            switch (Board)
            {
               // V100 and V2000 map their two outputs, OUTPUT0 and OUTPUT16, to 34 and 66, which
               // are 32 apart.
               case BoardType.V100:
               {
                  switch ((FunctionCodes.V100FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V100FunctionCode.OUTPUT0:
                        nAddr = 34;
                        break;
                     case FunctionCodes.V100FunctionCode.OUTPUT16:
                        nAddr = 66;
                        break;
                  }
               }
               break;
               case BoardType.V2000:
               {
                  switch ((FunctionCodes.V2000FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V2000FunctionCode.OUTPUT0:
                        nAddr = 34;
                        break;
                     case FunctionCodes.V2000FunctionCode.OUTPUT16:
                        nAddr = 66;
                        break;
                  }
               }
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  {
                     switch ((FunctionCodes.ACTRLFunctionCode)m_nFunctionCode)
                     {
                        case FunctionCodes.ACTRLFunctionCode.OUTPUT0:
                           nAddr = 34;
                           break;
                     }
                  }
                  break;
               // The NULL board type is read through the V200 function code enumeration.
               case BoardType.NULL:
               {
                  switch ((FunctionCodes.V200FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V200FunctionCode.OUTPUT0:
                        nAddr = 34;
                        break;
                     case FunctionCodes.V200FunctionCode.OUTPUT1:
                        nAddr = 66;
                        break;
                  }
               }
               break;
               // V300 outputs step by 32 from 34: OUTPUT0 is 34, OUTPUT1 is 66, and so on up to
               // OUTPUT11 at 34 + 11 × 32 = 386.
               case BoardType.V300:
               {
                  switch ((FunctionCodes.V300FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V300FunctionCode.OUTPUT0:
                        nAddr = 34;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT1:
                        nAddr = 66;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT2:
                        nAddr = 98;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT3:
                        nAddr = 130;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT4:
                        nAddr = 162;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT5:
                        nAddr = 194;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT6:
                        nAddr = 226;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT7:
                        nAddr = 258;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT8:
                        nAddr = 290;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT9:
                        nAddr = 322;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT10:
                        nAddr = 354;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT11:
                        nAddr = 386;
                        break;
                  }
               }
               break;
            }

            return nAddr;
         }
      }

      [XmlIgnore]
      public UInt16 EEPROMAddress_MinOpenTime
      {
         get
         {
            // Only V100, V2000 and EdgeEVO_ACTRL have cases here, so the NULL and V300 boards
            // always get ushort.MaxValue.
            UInt16 nAddr = ushort.MaxValue;
            switch (Board)
            {
               case BoardType.V100:
                  switch ((FunctionCodes.V100FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V100FunctionCode.OUTPUT0:
                        // Each address here is 4 above the normal grant time address of the same
                        // output, for example 34 + 4 = 38 for OUTPUT0.
                        nAddr = 38;
                        break;
                     case FunctionCodes.V100FunctionCode.OUTPUT16:
                        nAddr = 70;
                        break;
                  }
                  break;
               case BoardType.V2000:
                  switch ((FunctionCodes.V2000FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V2000FunctionCode.OUTPUT0:
                        nAddr = 38;
                        break;
                     case FunctionCodes.V2000FunctionCode.OUTPUT16:
                        nAddr = 70;
                        break;
                  }
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  {
                     switch ((FunctionCodes.ACTRLFunctionCode)m_nFunctionCode)
                     {
                        case FunctionCodes.ACTRLFunctionCode.OUTPUT0:
                           nAddr = 38;
                           break;
                     }
                  }
                  break;
            }

            return nAddr;
         }
      }

      /// <summary>
      /// Has no XmlIgnore attribute, yet as a getter-only property it is still not written by
      /// XmlSerializer.
      /// </summary>
      public Int32 PreferedReaderSide
      {
         get
         {
            // OUTPUT0 gives side 0 and OUTPUT16 gives side 1; every other pair, including all NULL
            // and V300 outputs, falls through to -1.
            switch (Board)
            {
               case BoardType.V100:
                  switch ((FunctionCodes.V100FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V100FunctionCode.OUTPUT0:
                        return 0;
                     case FunctionCodes.V100FunctionCode.OUTPUT16:
                        return 1;
                  }
                  break;
               case BoardType.V2000:
                  switch ((FunctionCodes.V2000FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V2000FunctionCode.OUTPUT0:
                        return 0;
                     case FunctionCodes.V2000FunctionCode.OUTPUT16:
                        return 1;
                  }
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  {
                     switch ((FunctionCodes.ACTRLFunctionCode)m_nFunctionCode)
                     {
                        case FunctionCodes.ACTRLFunctionCode.OUTPUT0:
                           return 0;
                     }
                  }
                  break;
            }

            return -1;
         }
      }

      [XmlIgnore]
      public UInt16 EEPROMAddress_DirectGrantTime
      {
         get
         {
            UInt16 nAddr = ushort.MaxValue;
            switch (Board)
            {
               // V100 and V2000 cover four outputs here, more than the other address lookups;
               // OUTPUT0 at 42 and OUTPUT16 at 74 are each 8 above their normal grant addresses.
               case BoardType.V100:
                  switch ((FunctionCodes.V100FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V100FunctionCode.OUTPUT0:
                        nAddr = 42; //Reader input 0
                        break;
                     case FunctionCodes.V100FunctionCode.OUTPUT1:
                        nAddr = 98; //Reader input 1
                        break;
                     case FunctionCodes.V100FunctionCode.OUTPUT16:
                        nAddr = 74; //keypad
                        break;
                     case FunctionCodes.V100FunctionCode.OUTPUT17:
                        nAddr = 130; //keypad
                        break;
                  }
                  break;
               // For the NULL and V300 boards, each direct grant address equals that output's
               // normal grant time address.
               case BoardType.NULL:
                  switch ((FunctionCodes.V200FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V200FunctionCode.OUTPUT0:
                        nAddr = 34;
                        break;
                     case FunctionCodes.V200FunctionCode.OUTPUT1:
                        nAddr = 66;
                        break;
                  }
                  break;
               case BoardType.V300:
                  switch ((FunctionCodes.V300FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V300FunctionCode.OUTPUT0:
                        nAddr = 34;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT1:
                        nAddr = 66;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT2:
                        nAddr = 98;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT3:
                        nAddr = 130;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT4:
                        nAddr = 162;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT5:
                        nAddr = 194;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT6:
                        nAddr = 226;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT7:
                        nAddr = 258;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT8:
                        nAddr = 290;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT9:
                        nAddr = 322;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT10:
                        nAddr = 354;
                        break;
                     case FunctionCodes.V300FunctionCode.OUTPUT11:
                        nAddr = 386;
                        break;
                  }
                  break;
               case BoardType.V2000:
                  switch ((FunctionCodes.V2000FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V2000FunctionCode.OUTPUT0:
                        nAddr = 42; //Reader input 0
                        break;
                     case FunctionCodes.V2000FunctionCode.OUTPUT1:
                        nAddr = 98; //Reader input 1
                        break;
                     case FunctionCodes.V2000FunctionCode.OUTPUT16:
                        nAddr = 74; //keypad
                        break;
                     case FunctionCodes.V2000FunctionCode.OUTPUT17:
                        nAddr = 130; //keypad
                        break;
                  }
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  {
                     // This board's function code is matched against EdgeFunctionCodeBits values
                     // rather than ACTRLFunctionCode, so Output0 and Output1 here are taken as
                     // that enumeration defines them.
                     switch ((StatusBits.EdgeFunctionCodeBits)m_nFunctionCode)
                     {
                        case StatusBits.EdgeFunctionCodeBits.Output0:
                           nAddr = 42;
                           break;
                        case StatusBits.EdgeFunctionCodeBits.Output1:
                           nAddr = 98;
                           break;
                     }
                  }
                  break;
            }

            return nAddr;
         }
      }

      [XmlIgnore]
      public UInt16 EEPROMAddress_ExtendedGrantTime
      {
         get
         {
            // As with the other lookups, an unmatched pair returns ushort.MaxValue, which covers
            // all NULL and V300 outputs here.
            UInt16 nAddr = ushort.MaxValue;
            switch (Board)
            {
               case BoardType.V100:
                  switch ((FunctionCodes.V100FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V100FunctionCode.OUTPUT0:
                        // Each address is 2 above the normal grant time address of the same
                        // output, so for OUTPUT0 the block reads normal 34, extended 36, minimum
                        // open 38.
                        nAddr = 36;
                        break;
                     case FunctionCodes.V100FunctionCode.OUTPUT16:
                        nAddr = 68;
                        break;
                  }
                  break;
               case BoardType.V2000:
                  switch ((FunctionCodes.V2000FunctionCode)m_nFunctionCode)
                  {
                     case FunctionCodes.V2000FunctionCode.OUTPUT0:
                        nAddr = 36;
                        break;
                     case FunctionCodes.V2000FunctionCode.OUTPUT16:
                        nAddr = 68;
                        break;
                  }
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  {
                     switch ((FunctionCodes.ACTRLFunctionCode)m_nFunctionCode)
                     {
                        case FunctionCodes.ACTRLFunctionCode.OUTPUT0:
                           nAddr = 36;
                           break;
                     }
                  }
                  break;
            }

            return nAddr;
         }
      }

      [XmlIgnore]
      public string IOSignature
      {
         get
         {
            // Uses the raw numbers only, so interface 3 with function code 16 gives "O(3,16)"
            // whatever the board or module.
            return string.Format("O({0},{1})", InterfaceID, FunctionCode);
         }
      }

      [XmlIgnore]
      public bool IsLicensed
      {
         get
         {
            // Only the NULL and V300 board types report true; every other board gets false.
            switch (Board)
            {
               case BoardType.NULL:
               case BoardType.V300:
                  return true;
            }
            return false;
         }
      }

      [XmlIgnore]
      public bool CanManageManualUnlock
      {
         // Returns true for every board and function code.
         get { return true; }
      }

      [XmlElement(ElementName = "NormalGrantTime")]
      public UInt32 NormalGrantTime
      {
         get
         {
            return m_nNormalGrantTime;
         }
         set
         {
            m_nNormalGrantTime = value;
         }
      }

      [XmlElement(ElementName = "ExtendedGrantTime")]
      public UInt32 ExtendedGrantTime
      {
         get
         {
            return m_nExtendedGrantTime;
         }
         set
         {
            m_nExtendedGrantTime = value;
         }
      }

      [XmlIgnore]
      public Int32 AccessModeCode
      {
         get
         {
            // OUTPUT0 maps to 6; on V100 and V2000, OUTPUT16 maps to 22, which is 16 higher. Every
            // other pair returns -1.
            switch (Board)
            {
               case BoardType.V100:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT0) return 6;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT16) return 22;
                  break;
               case BoardType.V2000:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT0) return 6;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT16) return 22;
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  if (m_nFunctionCode == (Int32)FunctionCodes.ACTRLFunctionCode.OUTPUT0) return 6;
                  break;
            }

            return -1;
         }
      }

      [XmlIgnore]
      public Int32 GrantCode
      {
         get
         {
            // Follows the same pattern as AccessModeCode, one higher: 7 for OUTPUT0, 23 for
            // OUTPUT16, -1 otherwise.
            switch (Board)
            {
               case BoardType.V100:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT0) return 7;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT16) return 23;
                  break;
               case BoardType.V2000:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT0) return 7;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT16) return 23;
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  if (m_nFunctionCode == (Int32)FunctionCodes.ACTRLFunctionCode.OUTPUT0) return 7;
                  break;
            }

            return -1;
         }
      }

      [XmlIgnore]
      public Int32 DenyCode
      {
         get
         {
            // Two higher than AccessModeCode: 8 for OUTPUT0, 24 for OUTPUT16, -1 otherwise.
            switch (Board)
            {
               case BoardType.V100:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT0) return 8;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT16) return 24;
                  break;
               case BoardType.V2000:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT0) return 8;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT16) return 24;
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  if (m_nFunctionCode == (Int32)FunctionCodes.ACTRLFunctionCode.OUTPUT0) return 8;                  
                  break;
            }

            return -1;
         }
      }

      [XmlIgnore]
      public Int32 RequestPinCode
      {
         get
         {
            // Three higher than AccessModeCode: 9 for OUTPUT0, 25 for OUTPUT16, -1 otherwise.
            switch (Board)
            {
               case BoardType.V100:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT0) return 9;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V100FunctionCode.OUTPUT16) return 25;
                  break;
               case BoardType.V2000:
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT0) return 9;
                  if (m_nFunctionCode == (Int32)FunctionCodes.V2000FunctionCode.OUTPUT16) return 25;
                  break;
               case BoardType.EdgeEVO_ACTRL:
                  if (m_nFunctionCode == (Int32)FunctionCodes.ACTRLFunctionCode.OUTPUT0) return 9;
                  break;
            }

            return -1;
         }
      }

      public void CopyTo(IOutput oDest)
      {
         OutputDescriptor oCast = oDest as OutputDescriptor;
         // A null destination also fails the is test, so both null and non-OutputDescriptor
         // targets throw ArgumentException before any field is written.
         if (!(oDest is OutputDescriptor))
         {
            throw new ArgumentException();
         }

         // Copies the same field set as the XmlData setter; DeviceGuid and SpecificXmlInfo are not
         // carried over.
         oCast.m_strDeviceSerial = m_strDeviceSerial;
         oCast.InterfaceID = InterfaceID;
         oCast.m_nFunctionCode = m_nFunctionCode;
         oCast.m_fPromiscuous = m_fPromiscuous;
         oCast.Board = Board;      
         // Module info is passed through the destination's EvoModule setter, while the XmlData
         // setter writes the base field directly.
         oCast.EvoModule = m_evoModuleInfo;
         oCast.NormalGrantTime = m_nNormalGrantTime;
         oCast.NormallyOpen = m_fNormallyOpen;
         oCast.ExtendedGrantTime = m_nExtendedGrantTime;         
      }

      public object Clone()
      {
         // The parameterless constructor supplies a blank object, and CopyTo then overwrites every
         // field it copies, so the clone matches this instance except for DeviceGuid and
         // SpecificXmlInfo.
         OutputDescriptor oClone = new OutputDescriptor();
         CopyTo(oClone);
         return oClone;
      }

      /// <summary>
      /// Ignores both arguments and returns null.
      /// </summary>
      public IDevice BuildDeviceFromXml(string xml, Type deviceType)
      {
         return null;
      }

      public override string ToString()
      {
         return UniqueID;
      }
   }
}
