using System;
using System.Linq;
using Lantedor.Diagnostics;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations
{
    /// <summary>
    /// This class contains offsets for variables without the use of the explicit 
    /// FileConstatnts struct
    /// </summary>
    public class EEPROMConstants
    {
        /// <summary>
        /// Constants for the ROM memory
        /// </summary>
        public class ROM
        {
            /// <summary>
            /// Interface type.
            /// </summary>
            public const UInt16 InterfaceType = 0x7FF0;

            /// <summary>
            /// 4-14 bytes represent the application firmware revision number
            /// </summary>
            public const UInt16 InterfaceAppVersion = 0x7FF7;
        }

        /// <summary>
        /// Constants for the EEPROM memory
        /// </summary>
        public class EEPROM
        {
            /// <summary>
            /// EEPROM version.
            /// </summary>
            public const UInt16 EEPROMVersion = 0x7FE8;

            /// <summary>
            /// Board unique ID
            /// </summary>
            public const UInt16 InterfaceID = 0x7FEC;
        }

        /// <summary>
        /// Constants for the V100 board
        /// </summary>
        public class V100EEPROM
        {
            /// <summary>
            /// 2 bytes  Normal grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1NormalGrantTime = 34;

            /// <summary>
            /// 2 bytes Extended grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1ExtendedGrantTime = 36;

            /// <summary>
            /// 2 bytes Maximum amount of time the door can remain safely open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1MinOpenTime = 38;

            /// <summary>
            /// 2 bytes Minimum time in MS to hold door strike relay open 
            /// (100 - open for one second) 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1DirectRelayMinTime = 42;

            /// <summary>
            /// 2 bytes Normal grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2NormalGrantTime = 66;

            /// <summary>
            /// 2 bytes Extended grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2ExtendedGrantTime = 68;

            /// <summary>
            /// 2 bytes Maximum amount of time the door can remain safely open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2MinOpenTime = 70;

            /// <summary>
            /// 2 bytes Minimum time in MS to hold door strike relay open 
            /// (100 - open for one second) 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2DirectRelayMinTime = 74;

            /// <summary>
            /// 2 bytes range 001 - 3276 Minimum time (in msec) to hold 
            /// an output closed (100 = one second)."""
            /// </summary>
            public const UInt16 Aux1MinTime = 98;

            /// <summary>
            /// 2 bytes range 001 - 3276 Minimum time (in msec) that an 
            /// aux input closure will send a report message."""
            /// </summary>
            public const UInt16 Aux2MinTime = 130;

            /// <summary>
            /// 2 bytes range 000 - 3276 Time in seconds that a door remains 
            /// open before reporting a door held open. 
            /// A zero disables this function."
            /// </summary>
            public const UInt16 Door1HeldTime = 418;

            /// <summary>
            /// 2 bytes range 000 - 3276 number of seconds which a request-to-exit 
            /// contact can leave the door open without a 'request-to-exit and 
            /// door forced' alarm. A zero disables this function.
            /// </summary>
            public const UInt16 Door1REXOpenTime = 428;

            /// <summary>
            /// Door Two Held Open
            /// see Door 1 Held Open
            /// </summary>
            public const UInt16 Door2HeldTime = 450;

            /// <summary>
            /// Door Two REX Time
            /// see Door 1 REX Time
            /// </summary>
            public const UInt16 Door2REXOpenTime = 460;

            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1Type = 30466;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveEnable = 30467;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1ReportEnabled = 30468;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveTime = 30469;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveMessage = 30470;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2Type = 30472;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2AliveEnable = 30473;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2ReportEnabled = 30474;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2AliveTime = 30475;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2AliveMessage = 30476;

            /// <summary>
            /// 1 bytes Enable REX 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 REX1Enabled = 30480;
            /// <summary>
            /// 1 bytes REX One High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX1HRUL = 30481;
            /// <summary>
            /// 1 bytes REX One High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX1HRLL = 30482;
            /// <summary>
            /// 1 bytes REX One Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX1LRUL = 30483;
            /// <summary>
            /// 1 bytes REX One Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX1LRLL = 30484;

            /// <summary>
            /// 1 byte Enable REX 2 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 REX2Enabled = 30485;
            /// <summary>
            /// 1 byte REX Two High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX2HRUL = 30486;
            /// <summary>
            /// 1 byte REX Two High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX2HRLL = 30487;
            /// <summary>
            /// 1 byte REX Two Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX2LRUL = 30488;
            /// <summary>
            /// 1 byte REX Two Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX2LRLL = 30489;

            /// <summary>
            /// 1 byte Enable Door 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 Door1Enabled = 30490;
            /// <summary>
            /// 1 byte Door One High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door1HRUL = 30491;
            /// <summary>
            /// 1 byte Door One High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door1HRLL = 30492;
            /// <summary>
            /// 1 byte Door One Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door1LRUL = 30493;
            /// <summary>
            /// 1 byte Door One Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door1LRLL = 30494;

            /// <summary>
            /// 1 byte Enable Door 2 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 Door2Enabled = 30495;
            /// <summary>
            /// 1 byte Door Two High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door2HRUL = 30496;
            /// <summary>
            /// 1 byte Door Two High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door2HRLL = 30497;
            /// <summary>
            /// 1 byte Door Two Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door2LRUL = 30498;
            /// <summary>
            /// 1 byte Door Two Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door2LRLL = 30499;

            /// <summary>
            /// 1 byte Enable Tamper 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 TamperEnabled = 30505;
            /// <summary>
            /// 1 byte Tamper High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperHRUL = 30506;
            /// <summary>
            /// 1 byte Tamper High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperHRLL = 30507;
            /// <summary>
            /// 1 byte Tamper Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperLRUL = 30508;
            /// <summary>
            /// 1 byte Tamper Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperLRLL = 30509;

            /// <summary>
            /// 1 byte Enable AC Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 ACFailEnabled = 30510;
            /// <summary>
            /// 1 byte AC Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailHRUL = 30511;
            /// <summary>
            /// 1 byte AC Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailHRLL = 30512;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailLRUL = 30513;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailLRLL = 30514;

            /// <summary>
            /// 1 byte Enable Battery Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 BatFailEnabled = 30515;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailHRUL = 30516;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailHRLL = 30517;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailLRUL = 30518;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailLRLL = 30519;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to REX(1).
            /// </summary>
            public const UInt16 REX1Debounce = 30696;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to REX(2).
            /// </summary>
            public const UInt16 REX2Debounce = 30697;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Door(1).
            /// </summary>
            public const UInt16 Door1Debounce = 30698;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Door(2).
            /// </summary>
            public const UInt16 Door2Debounce = 30699;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Tamper.
            /// </summary>
            public const UInt16 TamperDebounce = 30701;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to AC Fail.
            /// </summary>
            public const UInt16 ACFailDebounce = 30702;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Bat Fail.
            /// </summary>
            public const UInt16 BatFailDebounce = 30703;




            /// <summary>
            /// 1 byte Determine whether REX(1) will unlock doors.
            /// 0 = No - will not unlock doors
            /// 1 = Yes - will unlock doors
            /// </summary>
            public const UInt16 REX1UnlocksDoor = 0x7E00;



            /// <summary>
            /// 1 byte
            /// </summary>
            public const UInt16 REX2UnlocksDoor = 0x7E01;



            /// <summary>
            /// 2 bytes Select the Interface Board Operating Mode.
            /// 0 = REX Type 0x0001
            /// 1 = REX Type 0x0000
            /// 2 = Elevator Type 0x0002
            /// </summary>
            public const UInt16 DoorBehavior = 0x7E02;

            /// <summary>
            /// Firmware EEPROM Version
            /// </summary>
            public const UInt16 EEPROMVersion = 0x7FE8;

            /// <summary>
            /// Interface 4 bytes board unique hardware number.
            /// </summary>
            public const UInt16 InterfaceID = 0x7FEC;
        }

        /// <summary>
        /// Constants for the V200 board
        /// </summary>
        public class V200EEPROM
        {

            /// <summary>
            /// Relay 1 Timer
            /// </summary>
            public const UInt16 Relay1Timer = 34;

            /// <summary>
            /// Relay 2 Timer
            /// </summary>
            public const UInt16 Relay2Timer = 66;

            /// <summary>
            /// 1 byte Enable Tamper 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 TamperEnable = 30505;
            /// <summary>
            /// 1 byte Tamper High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperHRUL = 30506;
            /// <summary>
            /// 1 byte Tamper High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperHRLL = 30507;
            /// <summary>
            /// 1 byte Tamper Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperLRUL = 30508;
            /// <summary>
            /// 1 byte Tamper Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperLRLL = 30509;

            /// <summary>
            /// 1 byte Enable AC Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 ACFailEnable = 30510;
            /// <summary>
            /// 1 byte AC Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailHRUL = 30511;
            /// <summary>
            /// 1 byte AC Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailHRLL = 30512;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailLRUL = 30513;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailLRLL = 30514;

            /// <summary>
            /// 1 byte Enable Battery Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 BatFailEnable = 30515;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailHRUL = 30516;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailHRLL = 30517;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailLRUL = 30518;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailLRLL = 30519;

            /// <summary>
            /// Input 1 enabled
            /// </summary>
            public const UInt16 Input1Enable = 30720;
            /// <summary>
            /// 1 byte Input 1 Upper Limit Value
            /// </summary>
            public const UInt16 Input1HRUL = 30721;
            /// <summary>
            /// 1 byte Input 1 Lower Limit Value
            /// </summary>
            public const UInt16 Input1HRLL = 30722;
            /// <summary>
            /// 1 byte Input 1 Upper Limit Value
            /// </summary>
            public const UInt16 Input1LRUL = 30723;
            /// <summary>
            /// 1 byte Input 1 Lower Limit Value
            /// </summary>
            public const UInt16 Input1LRLL = 30724;

            /// <summary>
            /// Input 2 enabled
            /// </summary>
            public const UInt16 Input2Enable = 30725;
            /// <summary>
            /// 1 byte Input 2 Upper Limit Value
            /// </summary>
            public const UInt16 Input2HRUL = 30726;
            /// <summary>
            /// 1 byte Input 2 Lower Limit Value
            /// </summary>
            public const UInt16 Input2HRLL = 30727;
            /// <summary>
            /// 1 byte Input 2 Upper Limit Value
            /// </summary>
            public const UInt16 Input2LRUL = 30728;
            /// <summary>
            /// 1 byte Input 2 Lower Limit Value
            /// </summary>
            public const UInt16 Input2LRLL = 30729;

            /// <summary>
            /// Input 3 enabled
            /// </summary>
            public const UInt16 Input3Enable = 30730;
            /// <summary>
            /// 1 byte Input 3 Upper Limit Value
            /// </summary>
            public const UInt16 Input3HRUL = 30731;
            /// <summary>
            /// 1 byte Input 3 Lower Limit Value
            /// </summary>
            public const UInt16 Input3HRLL = 30732;
            /// <summary>
            /// 1 byte Input 3 Upper Limit Value
            /// </summary>
            public const UInt16 Input3LRUL = 30733;
            /// <summary>
            /// 1 byte Input 3 Lower Limit Value
            /// </summary>
            public const UInt16 Input3LRLL = 30734;

            /// <summary>
            /// Input 4 enabled
            /// </summary>
            public const UInt16 Input4Enable = 30735;
            /// <summary>
            /// 1 byte Input 4 Upper Limit Value
            /// </summary>
            public const UInt16 Input4HRUL = 30736;
            /// <summary>
            /// 1 byte Input 4 Lower Limit Value
            /// </summary>
            public const UInt16 Input4HRLL = 30737;
            /// <summary>
            /// 1 byte Input 4 Upper Limit Value
            /// </summary>
            public const UInt16 Input4LRUL = 30738;
            /// <summary>
            /// 1 byte Input 4 Lower Limit Value
            /// </summary>
            public const UInt16 Input4LRLL = 30739;

            /// <summary>
            /// Input 5 enabled
            /// </summary>
            public const UInt16 Input5Enable = 30740;
            /// <summary>
            /// 1 byte Input 5 Upper Limit Value
            /// </summary>
            public const UInt16 Input5HRUL = 30741;
            /// <summary>
            /// 1 byte Input 5 Lower Limit Value
            /// </summary>
            public const UInt16 Input5HRLL = 30742;
            /// <summary>
            /// 1 byte Input 5 Upper Limit Value
            /// </summary>
            public const UInt16 Input5LRUL = 30743;
            /// <summary>
            /// 1 byte Input 5 Lower Limit Value
            /// </summary>
            public const UInt16 Input5LRLL = 30744;

            /// <summary>
            /// Input 6 enabled
            /// </summary>
            public const UInt16 Input6Enable = 30745;
            /// <summary>
            /// 1 byte Input 6 Upper Limit Value
            /// </summary>
            public const UInt16 Input6HRUL = 30746;
            /// <summary>
            /// 1 byte Input 6 Lower Limit Value
            /// </summary>
            public const UInt16 Input6HRLL = 30747;
            /// <summary>
            /// 1 byte Input 6 Upper Limit Value
            /// </summary>
            public const UInt16 Input6LRUL = 30748;
            /// <summary>
            /// 1 byte Input 6 Lower Limit Value
            /// </summary>
            public const UInt16 Input6LRLL = 30749;

            /// <summary>
            /// Input 7 enabled
            /// </summary>
            public const UInt16 Input7Enable = 30750;
            /// <summary>
            /// 1 byte Input 7 Upper Limit Value
            /// </summary>
            public const UInt16 Input7HRUL = 30751;
            /// <summary>
            /// 1 byte Input 7 Lower Limit Value
            /// </summary>
            public const UInt16 Input7HRLL = 30752;
            /// <summary>
            /// 1 byte Input 7 Upper Limit Value
            /// </summary>
            public const UInt16 Input7LRUL = 30753;
            /// <summary>
            /// 1 byte Input 7 Lower Limit Value
            /// </summary>
            public const UInt16 Input7LRLL = 30754;

            /// <summary>
            /// Input 8 enabled
            /// </summary>
            public const UInt16 Input8Enable = 30755;
            /// <summary>
            /// 1 byte Input 8 Upper Limit Value
            /// </summary>
            public const UInt16 Input8HRUL = 30756;
            /// <summary>
            /// 1 byte Input 8 Lower Limit Value
            /// </summary>
            public const UInt16 Input8HRLL = 30757;
            /// <summary>
            /// 1 byte Input 8 Upper Limit Value
            /// </summary>
            public const UInt16 Input8LRUL = 30758;
            /// <summary>
            /// 1 byte Input 8 Lower Limit Value
            /// </summary>
            public const UInt16 Input8LRLL = 30759;

            /// <summary>
            /// Input 9 enabled
            /// </summary>
            public const UInt16 Input9Enable = 30760;
            /// <summary>
            /// 1 byte Input 9 Upper Limit Value
            /// </summary>
            public const UInt16 Input9HRUL = 30761;
            /// <summary>
            /// 1 byte Input 9 Lower Limit Value
            /// </summary>
            public const UInt16 Input9HRLL = 30762;
            /// <summary>
            /// 1 byte Input 9 Upper Limit Value
            /// </summary>
            public const UInt16 Input9LRUL = 30763;
            /// <summary>
            /// 1 byte Input 9 Lower Limit Value
            /// </summary>
            public const UInt16 Input9LRLL = 30764;

            /// <summary>
            /// Input 10 enabled
            /// </summary>
            public const UInt16 Input10Enable = 30765;
            /// <summary>
            /// 1 byte Input 10 Upper Limit Value
            /// </summary>
            public const UInt16 Input10HRUL = 30766;

            /// <summary>
            /// 1 byte Input 10 Lower Limit Value
            /// </summary>
            public const UInt16 Input10HRLL = 30767;
            /// <summary>
            /// 1 byte Input 10 Upper Limit Value
            /// </summary>
            public const UInt16 Input10LRUL = 30768;
            /// <summary>
            /// 1 byte Input 10 Lower Limit Value
            /// </summary>
            public const UInt16 Input10LRLL = 30769;

            /// <summary>
            /// Input 11 enabled
            /// </summary>
            public const UInt16 Input11Enable = 30770;
            /// <summary>
            /// 1 byte Input 11 Upper Limit Value
            /// </summary>
            public const UInt16 Input11HRUL = 30771;
            /// <summary>
            /// 1 byte Input 11 Lower Limit Value
            /// </summary>
            public const UInt16 Input11HRLL = 30772;
            /// <summary>
            /// 1 byte Input 11 Upper Limit Value
            /// </summary>
            public const UInt16 Input11LRUL = 30773;
            /// <summary>
            /// 1 byte Input 11 Lower Limit Value
            /// </summary>
            public const UInt16 Input11LRLL = 30774;

            /// <summary>
            /// Input 12 enabled
            /// </summary>
            public const UInt16 Input12Enable = 30775;
            /// <summary>
            /// 1 byte Input 12 Upper Limit Value
            /// </summary>
            public const UInt16 Input12HRUL = 30776;
            /// <summary>
            /// 1 byte Input 12 Lower Limit Value
            /// </summary>
            public const UInt16 Input12HRLL = 30777;
            /// <summary>
            /// 1 byte Input 12 Upper Limit Value
            /// </summary>
            public const UInt16 Input12LRUL = 30778;
            /// <summary>
            /// 1 byte Input 12 Lower Limit Value
            /// </summary>
            public const UInt16 Input12LRLL = 30779;

            /// <summary>
            /// Input 13 enabled
            /// </summary>
            public const UInt16 Input13Enable = 30780;
            /// <summary>
            /// 1 byte Input 13 Upper Limit Value
            /// </summary>
            public const UInt16 Input13HRUL = 30781;
            /// <summary>
            /// 1 byte Input 13 Lower Limit Value
            /// </summary>
            public const UInt16 Input13HRLL = 30782;
            /// <summary>
            /// 1 byte Input 13 Upper Limit Value
            /// </summary>
            public const UInt16 Input13LRUL = 30783;
            /// <summary>
            /// 1 byte Input 13 Lower Limit Value
            /// </summary>
            public const UInt16 Input13LRLL = 30784;

            /// <summary>
            /// Input 14 enabled
            /// </summary>
            public const UInt16 Input14Enable = 30785;
            /// <summary>
            /// 1 byte Input 14 Upper Limit Value
            /// </summary>
            public const UInt16 Input14HRUL = 30786;
            /// <summary>
            /// 1 byte Input 14 Lower Limit Value
            /// </summary>
            public const UInt16 Input14HRLL = 30787;
            /// <summary>
            /// 1 byte Input 14 Upper Limit Value
            /// </summary>
            public const UInt16 Input14LRUL = 30788;
            /// <summary>
            /// 1 byte Input 14 Lower Limit Value
            /// </summary>
            public const UInt16 Input14LRLL = 30789;

            /// <summary>
            /// Input 15 enabled
            /// </summary>
            public const UInt16 Input15Enable = 30790;
            /// <summary>
            /// 1 byte Input 15 Upper Limit Value
            /// </summary>
            public const UInt16 Input15HRUL = 30791;
            /// <summary>
            /// 1 byte Input 15 Lower Limit Value
            /// </summary>
            public const UInt16 Input15HRLL = 30792;
            /// <summary>
            /// 1 byte Input 15 Upper Limit Value
            /// </summary>
            public const UInt16 Input15LRUL = 30793;
            /// <summary>
            /// 1 byte Input 15 Lower Limit Value
            /// </summary>
            public const UInt16 Input15LRLL = 30794;

            /// <summary>
            /// Input 16 enabled
            /// </summary>
            public const UInt16 Input16Enable = 30795;
            /// <summary>
            /// 1 byte Input 16 Upper Limit Value
            /// </summary>
            public const UInt16 Input16HRUL = 30796;
            /// <summary>
            /// 1 byte Input 16 Lower Limit Value
            /// </summary>
            public const UInt16 Input16HRLL = 30797;
            /// <summary>
            /// 1 byte Input 16 Upper Limit Value
            /// </summary>
            public const UInt16 Input16LRUL = 30798;
            /// <summary>
            /// 1 byte Input 16 Lower Limit Value
            /// </summary>
            public const UInt16 Input16LRLL = 30799;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Tamper.
            /// </summary>
            public const UInt16 TamperDebounce = 30701;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to AC Fail.
            /// </summary>
            public const UInt16 ACFailDebounce = 30702;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Bat Fail.
            /// </summary>
            public const UInt16 BatFailDebounce = 30703;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 1.
            /// </summary>
            public const UInt16 Input1Debounce = 30704;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 2.
            /// </summary>
            public const UInt16 Input2Debounce = 30705;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 3.
            /// </summary>
            public const UInt16 Input3Debounce = 30706;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 4.
            /// </summary>
            public const UInt16 Input4Debounce = 30707;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 5.
            /// </summary>
            public const UInt16 Input5Debounce = 30708;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 6.
            /// </summary>
            public const UInt16 Input6Debounce = 30709;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 7.
            /// </summary>
            public const UInt16 Input7Debounce = 30710;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 8.
            /// </summary>
            public const UInt16 Input8Debounce = 30711;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 9.
            /// </summary>
            public const UInt16 Input9Debounce = 30712;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 10.
            /// </summary>
            public const UInt16 Input10Debounce = 30713;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 11.
            /// </summary>
            public const UInt16 Input11Debounce = 30714;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 12.
            /// </summary>
            public const UInt16 Input12Debounce = 30715;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 13.
            /// </summary>
            public const UInt16 Input13Debounce = 30716;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 14.
            /// </summary>
            public const UInt16 Input14Debounce = 30717;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 15.
            /// </summary>
            public const UInt16 Input15Debounce = 30718;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 16.
            /// </summary>
            public const UInt16 Input16Debounce = 30719;
            
            /// <summary>
            /// Firmware EEPROM Version
            /// </summary>
            public const UInt16 EEPROMVersion = 0x7FE8;

            /// <summary>
            /// Interface 4 bytes board unique hardware number.
            /// </summary>
            public const UInt16 InterfaceID = 0x7FEC;
        }

        /// <summary>
        /// Constants for the V300 board
        /// </summary>
        public class V300EEPROM
        {

            /// <summary>
            /// Relay 1 Timer
            /// </summary>
            public const UInt16 Relay1Timer = 34;
            /// <summary>
            /// Relay 2 Timer
            /// </summary>
            public const UInt16 Relay2Timer = 66;
            /// <summary>
            /// Relay 3 Timer
            /// </summary>
            public const UInt16 Relay3Timer = 98;
            /// <summary>
            /// Relay 4 Timer
            /// </summary>
            public const UInt16 Relay4Timer = 130;
            /// <summary>
            /// Relay 5 Timer
            /// </summary>
            public const UInt16 Relay5Timer = 162;
            /// <summary>
            /// Relay 6 Timer
            /// </summary>
            public const UInt16 Relay6Timer = 194;
            /// <summary>
            /// Relay 7 Timer
            /// </summary>
            public const UInt16 Relay7Timer = 226;
            /// <summary>
            /// Relay 8 Timer
            /// </summary>
            public const UInt16 Relay8Timer = 258;
            /// <summary>
            /// Relay 9 Timer
            /// </summary>
            public const UInt16 Relay9Timer = 290;
            /// <summary>
            /// Relay 10 Timer
            /// </summary>
            public const UInt16 Relay10Timer = 322;
            /// <summary>
            /// Relay 11 Timer
            /// </summary>
            public const UInt16 Relay11Timer = 354;
            /// <summary>
            /// Relay 12 Timer
            /// </summary>
            public const UInt16 Relay12Timer = 386;

            /// <summary>
            /// Input 1 enabled
            /// </summary>
            public const UInt16 Input1Enable = 30480;
            /// <summary>
            /// 1 byte Input 1 Upper Limit Value
            /// </summary>
            public const UInt16 Input1HRUL = 30481;
            /// <summary>
            /// 1 byte Input 1 Lower Limit Value
            /// </summary>
            public const UInt16 Input1HRLL = 30482;
            /// <summary>
            /// 1 byte Input 1 Upper Limit Value
            /// </summary>
            public const UInt16 Input1LRUL = 30483;
            /// <summary>
            /// 1 byte Input 1 Lower Limit Value
            /// </summary>
            public const UInt16 Input1LRLL = 30484;

            /// <summary>
            /// Input 2 enabled
            /// </summary>
            public const UInt16 Input2Enable = 30490;
            /// <summary>
            /// 1 byte Input 2 Upper Limit Value
            /// </summary>
            public const UInt16 Input2HRUL = 30491;
            /// <summary>
            /// 1 byte Input 2 Lower Limit Value
            /// </summary>
            public const UInt16 Input2HRLL = 30492;
            /// <summary>
            /// 1 byte Input 2 Upper Limit Value
            /// </summary>
            public const UInt16 Input2LRUL = 30493;
            /// <summary>
            /// 1 byte Input 2 Lower Limit Value
            /// </summary>
            public const UInt16 Input2LRLL = 30494;

            /// <summary>
            /// 1 byte Enable Tamper 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 TamperEnable = 30505;
            /// <summary>
            /// 1 byte Tamper High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperHRUL = 30506;
            /// <summary>
            /// 1 byte Tamper High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperHRLL = 30507;
            /// <summary>
            /// 1 byte Tamper Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperLRUL = 30508;
            /// <summary>
            /// 1 byte Tamper Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperLRLL = 30509;

            /// <summary>
            /// 1 byte Enable AC Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 ACFailEnable = 30510;
            /// <summary>
            /// 1 byte AC Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailHRUL = 30511;
            /// <summary>
            /// 1 byte AC Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailHRLL = 30512;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailLRUL = 30513;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailLRLL = 30514;

            /// <summary>
            /// 1 byte Enable Battery Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 BatFailEnable = 30515;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailHRUL = 30516;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailHRLL = 30517;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailLRUL = 30518;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailLRLL = 30519;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 1.
            /// </summary>
            public const UInt16 Input1Debounce = 30696;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Input 2.
            /// </summary>
            public const UInt16 Input2Debounce = 30698;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Tamper.
            /// </summary>
            public const UInt16 TamperDebounce = 30701;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to AC Fail.
            /// </summary>
            public const UInt16 ACFailDebounce = 30702;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Bat Fail.
            /// </summary>
            public const UInt16 BatFailDebounce = 30703;

            /// <summary>
            /// Firmware EEPROM Version
            /// </summary>
            public const UInt16 EEPROMVersion = 0x7FE8;

            /// <summary>
            /// Interface 4 bytes board unique hardware number.
            /// </summary>
            public const UInt16 InterfaceID = 0x7FEC;
        }

        /// <summary>
        /// Constants for the Edge board
        /// </summary>
        public class EdgeEEPROM
        {
            /// <summary>
            /// 2 bytes  Normal grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1NormalGrantTime = 34;

            /// <summary>
            /// 2 bytes Extended grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1ExtendedGrantTime = 36;

            /// <summary>
            /// 2 bytes Maximum amount of time the door can remain safely open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1MinOpenTime = 38;

            /// <summary>
            /// 2 bytes Minimum time in MS to hold door strike relay open 
            /// (100 - open for one second) 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1DirectRelayMinTime = 42;

            /// <summary>
            /// 2 bytes range 001 - 3276 Minimum time (in msec) to hold 
            /// an output closed (100 = one second)."""
            /// </summary>
            public const UInt16 Aux1MinTime = 98;

            /// <summary>
            /// 2 bytes range 000 - 3276 Time in seconds that a door remains 
            /// open before reporting a door held open. 
            /// A zero disables this function."
            /// </summary>
            public const UInt16 Door1HeldTime = 418;

            /// <summary>
            /// 2 bytes range 000 - 3276 number of seconds which a request-to-exit 
            /// contact can leave the door open without a 'request-to-exit and 
            /// door forced' alarm. A zero disables this function.
            /// </summary>
            public const UInt16 Door1REXOpenTime = 428;

            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1Type = 30466;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveEnable = 30467;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1ReportEnabled = 30468;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveTime = 30469;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveMessage = 30470;

            /// <summary>
            /// 1 bytes Enable REX 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 REX1Enabled = 30480;
            /// <summary>
            /// 1 bytes REX One High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX1HRUL = 30481;
            /// <summary>
            /// 1 bytes REX One High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX1HRLL = 30482;
            /// <summary>
            /// 1 bytes REX One Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX1LRUL = 30483;
            /// <summary>
            /// 1 bytes REX One Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX1LRLL = 30484;

            /// <summary>
            /// 1 byte Enable Door 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 Door1Enabled = 30490;
            /// <summary>
            /// 1 byte Door One High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door1HRUL = 30491;
            /// <summary>
            /// 1 byte Door One High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door1HRLL = 30492;
            /// <summary>
            /// 1 byte Door One Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door1LRUL = 30493;
            /// <summary>
            /// 1 byte Door One Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door1LRLL = 30494;

            /// <summary>
            /// 1 byte Enable Tamper 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 TamperEnabled = 30505;
            /// <summary>
            /// 1 byte Tamper High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperHRUL = 30506;
            /// <summary>
            /// 1 byte Tamper High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperHRLL = 30507;
            /// <summary>
            /// 1 byte Tamper Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperLRUL = 30508;
            /// <summary>
            /// 1 byte Tamper Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperLRLL = 30509;

            /// <summary>
            /// 1 byte Enable AC Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 ACFailEnabled = 30510;
            /// <summary>
            /// 1 byte AC Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailHRUL = 30511;
            /// <summary>
            /// 1 byte AC Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailHRLL = 30512;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailLRUL = 30513;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailLRLL = 30514;

            /// <summary>
            /// 1 byte Enable Battery Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 BatFailEnabled = 30515;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailHRUL = 30516;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailHRLL = 30517;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailLRUL = 30518;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailLRLL = 30519;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to REX(1).
            /// </summary>
            public const UInt16 REX1Debounce = 30696;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Door(1).
            /// </summary>
            public const UInt16 Door1Debounce = 30698;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Tamper.
            /// </summary>
            public const UInt16 TamperDebounce = 30701;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to AC Fail.
            /// </summary>
            public const UInt16 ACFailDebounce = 30702;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Bat Fail.
            /// </summary>
            public const UInt16 BatFailDebounce = 30703;




            /// <summary>
            /// 1 byte Determine whether REX(1) will unlock doors.
            /// 0 = No - will not unlock doors
            /// 1 = Yes - will unlock doors
            /// </summary>
            public const UInt16 REX1UnlocksDoor = 0x7E00;

            /// <summary>
            /// 2 bytes Select the Interface Board Operating Mode.
            /// 0 = REX Type 0x0001
            /// 1 = REX Type 0x0000
            /// 2 = Elevator Type 0x0002
            /// </summary>
            public const UInt16 DoorBehavior = 0x7E02;

            /// <summary>
            /// Firmware EEPROM Version
            /// </summary>
            public const UInt16 EEPROMVersion = 0x7FE8;

            /// <summary>
            /// Interface 4 bytes board unique hardware number.
            /// </summary>
            public const UInt16 InterfaceID = 0x7FEC;

        }

        /// <summary>
        /// Constants for the Edge EH400 board
        /// </summary>
        public class EdgeEH400EEPROM
        {
            /// <summary>
            /// Reports whether a write to the given address matters to the board. Only the ten
            /// V2000 reader addresses (30466-30470 and 30472-30476) return false; every other
            /// value, including ones never defined for any board, returns true. The check compares
            /// bare numbers, so any board whose reader fields sit at those same offsets gets the
            /// same answer, whatever class its constant comes from.
            /// </summary>
            public static bool IsCriticalAddress(UInt16 address)
            {
                // The case labels compile only because V2000EEPROM's fields are const. If they
                // become static readonly, this switch will no longer build.
                switch (address)
                {
                    // The listed reader fields are the ones documented as not used, so they are
                    // the only addresses treated as non-critical. Adding a case makes that address
                    // non-critical for every caller of this method.
                    case V2000EEPROM.Reader1Type:
                    case V2000EEPROM.Reader1AliveEnable:
                    case V2000EEPROM.Reader1ReportEnabled:
                    case V2000EEPROM.Reader1AliveTime:
                    case V2000EEPROM.Reader1AliveMessage:
                    case V2000EEPROM.Reader2Type:
                    case V2000EEPROM.Reader2AliveEnable:
                    case V2000EEPROM.Reader2ReportEnabled:
                    case V2000EEPROM.Reader2AliveTime:
                    case V2000EEPROM.Reader2AliveMessage:
                        // Every listed case falls through to this single return.
                        return false;
                }
                // The default is critical, so an address added to the board layout later is
                // critical until it is listed above.
                return true;
            }
        }

        /// <summary>
        /// Constants for the V2000 board
        /// </summary>
        public class V2000EEPROM
        {
            /// <summary>
            /// 2 bytes  Normal grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1NormalGrantTime = 34;

            /// <summary>
            /// 2 bytes Extended grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1ExtendedGrantTime = 36;

            /// <summary>
            /// 2 bytes Maximum amount of time the door can remain safely open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1MinOpenTime = 38;

            /// <summary>
            /// 2 bytes Minimum time in MS to hold door strike relay open 
            /// (100 - open for one second) 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door1DirectRelayMinTime = 42;

            /// <summary>
            /// 2 bytes Normal grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2NormalGrantTime = 66;

            /// <summary>
            /// 2 bytes Extended grant time in MS to keep the door strike open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2ExtendedGrantTime = 68;

            /// <summary>
            /// 2 bytes Maximum amount of time the door can remain safely open 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2MinOpenTime = 70;

            /// <summary>
            /// 2 bytes Minimum time in MS to hold door strike relay open 
            /// (100 - open for one second) 
            /// range from 001-3276 seconds.
            /// </summary>
            public const UInt16 Door2DirectRelayMinTime = 74;

            /// <summary>
            /// 2 bytes range 001 - 3276 Minimum time (in msec) to hold 
            /// an output closed (100 = one second)."""
            /// </summary>
            public const UInt16 Aux1MinTime = 98;

            /// <summary>
            /// 2 bytes range 001 - 3276 Minimum time (in msec) that an 
            /// aux input closure will send a report message."""
            /// </summary>
            public const UInt16 Aux2MinTime = 130;

            /// <summary>
            /// 2 bytes range 000 - 3276 Time in seconds that a door remains 
            /// open before reporting a door held open. 
            /// A zero disables this function."
            /// </summary>
            public const UInt16 Door1HeldTime = 418;

            /// <summary>
            /// 2 bytes range 000 - 3276 number of seconds which a request-to-exit 
            /// contact can leave the door open without a 'request-to-exit and 
            /// door forced' alarm. A zero disables this function.
            /// </summary>
            public const UInt16 Door1REXOpenTime = 428;

            /// <summary>
            /// Door Two Held Open
            /// see Door 1 Held Open
            /// </summary>
            public const UInt16 Door2HeldTime = 450;

            /// <summary>
            /// Door Two REX Time
            /// see Door 1 REX Time
            /// </summary>
            public const UInt16 Door2REXOpenTime = 460;

            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1Type = 30466;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveEnable = 30467;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1ReportEnabled = 30468;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveTime = 30469;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader1AliveMessage = 30470;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2Type = 30472;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2AliveEnable = 30473;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2ReportEnabled = 30474;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2AliveTime = 30475;
            /// <summary>
            /// Not used.
            /// </summary>
            public const UInt16 Reader2AliveMessage = 30476;

            /// <summary>
            /// 1 bytes Enable REX 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 REX1Enabled = 30480;
            /// <summary>
            /// 1 bytes REX One High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX1HRUL = 30481;
            /// <summary>
            /// 1 bytes REX One High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX1HRLL = 30482;
            /// <summary>
            /// 1 bytes REX One Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX1LRUL = 30483;
            /// <summary>
            /// 1 bytes REX One Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX1LRLL = 30484;

            /// <summary>
            /// 1 byte Enable REX 2 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 REX2Enabled = 30485;
            /// <summary>
            /// 1 byte REX Two High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX2HRUL = 30486;
            /// <summary>
            /// 1 byte REX Two High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX2HRLL = 30487;
            /// <summary>
            /// 1 byte REX Two Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 REX2LRUL = 30488;
            /// <summary>
            /// 1 byte REX Two Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 REX2LRLL = 30489;

            /// <summary>
            /// 1 byte Enable Door 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 Door1Enabled = 30490;
            /// <summary>
            /// 1 byte Door One High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door1HRUL = 30491;
            /// <summary>
            /// 1 byte Door One High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door1HRLL = 30492;
            /// <summary>
            /// 1 byte Door One Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door1LRUL = 30493;
            /// <summary>
            /// 1 byte Door One Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door1LRLL = 30494;

            /// <summary>
            /// 1 byte Enable Door 2 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 Door2Enabled = 30495;
            /// <summary>
            /// 1 byte Door Two High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door2HRUL = 30496;
            /// <summary>
            /// 1 byte Door Two High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door2HRLL = 30497;
            /// <summary>
            /// 1 byte Door Two Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 Door2LRUL = 30498;
            /// <summary>
            /// 1 byte Door Two Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 Door2LRLL = 30499;

            /// <summary>
            /// 1 byte Enable Tamper 1 supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 TamperEnabled = 30505;
            /// <summary>
            /// 1 byte Tamper High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperHRUL = 30506;
            /// <summary>
            /// 1 byte Tamper High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperHRLL = 30507;
            /// <summary>
            /// 1 byte Tamper Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 TamperLRUL = 30508;
            /// <summary>
            /// 1 byte Tamper Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 TamperLRLL = 30509;

            /// <summary>
            /// 1 byte Enable AC Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 ACFailEnabled = 30510;
            /// <summary>
            /// 1 byte AC Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailHRUL = 30511;
            /// <summary>
            /// 1 byte AC Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailHRLL = 30512;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 ACFailLRUL = 30513;
            /// <summary>
            /// 1 byte AC Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 ACFailLRLL = 30514;

            /// <summary>
            /// 1 byte Enable Battery Fail supervision
            /// 0 = Monitored
            /// 1 = Not Monitored
            /// </summary>
            public const UInt16 BatFailEnabled = 30515;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailHRUL = 30516;
            /// <summary>
            /// 1 byte Battery Fail High Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailHRLL = 30517;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Upper Limit Value 
            /// </summary>
            public const UInt16 BatFailLRUL = 30518;
            /// <summary>
            /// 1 byte Battery Fail Low Resistance Lower Limit Value 
            /// </summary>
            public const UInt16 BatFailLRLL = 30519;

            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to REX(1).
            /// </summary>
            public const UInt16 REX1Debounce = 30696;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to REX(2).
            /// </summary>
            public const UInt16 REX2Debounce = 30697;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Door(1).
            /// </summary>
            public const UInt16 Door1Debounce = 30698;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Door(2).
            /// </summary>
            public const UInt16 Door2Debounce = 30699;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Tamper.
            /// </summary>
            public const UInt16 TamperDebounce = 30701;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to AC Fail.
            /// </summary>
            public const UInt16 ACFailDebounce = 30702;
            /// <summary>
            /// 1 byte sample Length numbers of A to D samples 
            /// taken before a state change to Bat Fail.
            /// </summary>
            public const UInt16 BatFailDebounce = 30703;




            /// <summary>
            /// 1 byte Determine whether REX(1) will unlock doors.
            /// 0 = No - will not unlock doors
            /// 1 = Yes - will unlock doors
            /// </summary>
            public const UInt16 REX1UnlocksDoor = 0x7E00;


            /// <summary>
            /// 1 byte
            /// </summary>
            public const UInt16 REX2UnlocksDoor = 0x7E01;



            /// <summary>
            /// 2 bytes Select the Interface Board Operating Mode.
            /// 0 = REX Type 0x0001
            /// 1 = REX Type 0x0000
            /// 2 = Elevator Type 0x0002
            /// </summary>
            public const UInt16 DoorBehavior = 0x7E02;

            /// <summary>
            /// Firmware EEPROM Version
            /// </summary>
            public const UInt16 EEPROMVersion = 0x7FE8;

            /// <summary>
            /// Interface 4 bytes board unique hardware number.
            /// </summary>
            public const UInt16 InterfaceID = 0x7FEC;
        }
    }
}
