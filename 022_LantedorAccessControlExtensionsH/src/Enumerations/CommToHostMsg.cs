using Lantedor.Diagnostics;
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations
{
    /// <summary>
    /// Numeric message codes exchanged with the controller. The values must match what the
    /// controller expects, and the gaps in the numbering are intentional, so never renumber or fill
    /// them.
    /// </summary>
    public enum CommToHostMsg : int
    {
                    /// <summary>
                    /// -1 marks a code that could not be mapped to any message listed here.
                    /// </summary>
                    Unknown = -1,
            InterfaceOut = 1001,
            FlashInterfacePmg = 1003,
            FlashInterfaceEEPROM = 1004,
            SetInterfaceID = 1005,
            ReadInterfaceMemory = 1006,
            WriteInterfaceEEPROM = 1007,
            GetInterfaceAtoD = 1008,
            RebootInterface = 1009,
            DiscoverInterfaces = 1010,
            RestartTask = 1012,
            StopTask = 1013,
            SetLogicalValue = 1014,
            GetLogicalValue = 1015,
            GetCardRecord = 1016,
            SetTimeDate = 1018,
            GetTimeDate = 1019,
            AddModCardRecord = 1021,
            DeleteCardRecord = 1022,
            UndeleteCardRecord = 1023,
            GetFileStatus = 1028,
            SetFileStatus = 1029,
            SendFile = 1030,
            GetFileMore = 1033,
            GetFileEnd = 1034,
            IdentifyGateway = 1042,
            IdentifyEncryptedGateway = 1043,
            GetTimeZone = 1046,
            LocalOut = 1047,
            LocalIn = 1048,
            GetLocalOut = 1049,
            DBChangeOver = 1052,
            GetLocalAtoD = 1053,
            GetLocalAtoDLimits = 1054,
            SetLocalAtoDLimits = 1055,
            GetLocalRelayTimer = 1056,
            SetLocalRelayTimer = 1057,
            AlarmMessage = 1060,
            EventMessage = 1061,
            EventLog = 1062,
            MessageBundle = 1065,
            HeartBeat = 1069,
            ChkCard = 1073,
            HostChkCardAgain = 1075,
            GetCardholdStat = 1076,
            ResetCardholdStat = 1077,
            ResetAllCardholdStat = 1078,
            GatewayInfo = 1079,
            HereIAm = 1080,
            GetSavedOutputs = 1081,
            DriveSaveOutputs = 1082,
            GetLocalDebounce = 1083,
            SetLocalDebounce = 1084,
            GetLocalPollDelay = 1085,
            SetLocalPollDelay = 1086,
            GetTZ = 1087,
            SetTZ = 1088,
            GetNumCards = 1089,
            ErrorLog = 1090,
            InterfaceOut2 = 1091,
            DiscoverInterfaces2 = 1092,
            PostAccessToHost = 1093,
            InterfaceIn = 1095,
            Reboot = 1096,
            ReadA2D = 1097,
            SetHiOOperationMode = 1098,
            GetHiOOperationMode = 1099,
            /// <summary>
            /// Codes from 9910 up are control and error replies rather than commands.
            /// </summary>
            UnknownCommand = 9910,
            FileTransferError = 9980,
            Terminate = 9990
    }
}
