/*
 * Keeps the EEPROM settings of a VertX controller and its interface boards in step with what the
 * datastore configures, and writes only the values that differ from a per-unit XML cache file.
 * CommitEEPROM drives the flow. ConstructEepromValuesFromProxy turns the unit's doors, inputs,
 * outputs, elevators and readers into an EepromDescriptor. GetCachedDescriptor loads the last
 * known unit state; when no file exists, InitializeEepromCacheDescriptor and the ReadFromUnit
 * overloads build it first. The Get...Differences helpers compare the two, and the WriteToUnit
 * overloads push the changes before UpdateCachedDescriptor saves the cache. One lock object
 * serializes access to the cache file, while the in-memory table of values read or written per
 * interface has its own lock, and a failed commit leaves a ".recreate" marker so the next commit
 * rereads the whole unit.
 */
extern alias DirectoryProxy;
using System;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using PrefetchHelper = DirectoryProxy::Lantedor.Directory.Proxy.Helpers.PrefetchHelper;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    /// Disposable only for its two loggers. After Dispose, CommitEEPROM returns at once, while the
    /// other members keep working and log to the null logger.
    /// </summary>
    public class EepromManager : IDisposable
    {
        internal enum WriteEepromFailureBehavior
        {
            None,
            Ignore,
            Terminate
        }

        #region Fields

        /// <summary>
        /// Written to an HRUL address when its pair is marked disabled, and the HRUL value
        /// IsLocalA2DDisabled looks for; GetEEPROMDisabledValue decides which addresses get it.
        /// </summary>
        private const byte DisabledUpperLimitValue = 255;
        /// <summary>
        /// Written to every address outside the HRUL list in GetEEPROMDisabledValue when its pair
        /// is marked disabled, and the value the other three local limits must hold for
        /// IsLocalA2DDisabled to answer true.
        /// </summary>
        private const byte DisabledLowerLimitValue = 0;

        /// <summary>
        /// Legal addresses of a V100, and of the board type reported as AcrelInterfaceBoard,
        /// outside EVO mode, each with its memory type and display text. GetMappedSetting clones
        /// entries from here, so callers change copies and these entries keep their initial state.
        /// Only ByteSetting and WordSetting entries take part in commits; TryInitSettingWithValue
        /// turns StringSetting entries away.
        /// </summary>
        private static readonly RomSettingBase[] m_aV100AddressMap =
        {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                        , "Program Version"                      , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                 , "EEPROM Version"                       , 3),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1NormalGrantTime          , "Door 1 Normal Grant Access Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ExtGrantTime             , "Door 1 Ext Grant Access Time"           ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1MinimumOpenTime          , "Door 1 Min Open Time"                   ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DirectRelayMinimumTime   , "Door 1 Direct Relay Minimum Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2NormalGrantTime          , "Door 2 Normal Grant Access Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ExtGrantTime             , "Door 2 Ext Grant Access Time"           ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2MinimumOpenTime          , "Door 2 Min Open Time"                   ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2DirectRelayMinimumTime   , "Door 2 Direct Relay Minimum Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Aux1MinTime                   , "Aux 1 Min Time"                         ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Aux2MinTime                   , "Aux 2 Min Time"                         ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DoorHeldTime             , "Door 1 Door Held Time"                  ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexOpenTimeOption        , "Door 1 REX Open Time Option"            ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2DoorHeldTime             , "Door 2 Door Held Time"                  ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexOpenTimeOption        , "Door 2 REX Open Time Option"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReaderType            , "Reader 1 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveEnable          , "Reader 1 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReportEnabled          , "Reader 1 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveTime            , "Reader 1 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveMessage         , "Reader 1 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ReaderType             , "Reader 2 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveEnable          , "Reader 2 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ReportEnabled          , "Reader 2 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveTime            , "Reader 2 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveMessage         , "Reader 2 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsEnabledOrDisabled, "REX Switch 1 - A/D Limits Enabled/disabled"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrul         , "REX Switch 1 - A/D Limits HRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrll         , "REX Switch 1 - A/D Limits HRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrul         , "REX Switch 1 - A/D Limits LRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrll         , "REX Switch 1 - A/D Limits LRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsEnabledOrDisabled, "REX Switch 2 - A/D Limits Enabled/disabled"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsHrul         , "REX Switch 2 - A/D Limits HRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsHrll         , "REX Switch 2 - A/D Limits HRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsLrul         , "REX Switch 2 - A/D Limits LRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsLrll         , "REX Switch 2 - A/D Limits LRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsEnabledOrDisable, "Door Switch 1 - A/D Limits Enabled/disabled"       ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrul            , "Door Switch 1 - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrll            , "Door Switch 1 - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrul            , "Door Switch 1 - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrll            , "Door Switch 1 - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsEnabledOrDisable, "Door Switch 2 - A/D Limits Enabled/disabled"       ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsHrul            , "Door Switch 2 - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsHrll            , "Door Switch 2 - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsLrul            , "Door Switch 2 - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsLrll            , "Door Switch 2 - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsEnabledOrDisabl, "Tamper Switch - A/D Limits Enabled/disabled"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrul           , "Tamper Switch - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrll           , "Tamper Switch - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrul           , "Tamper Switch - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrll           , "Tamper Switch - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsEnabledOrDisabled   , "AC Failure - A/D Limits Enabled/disabled"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrul                , "AC Failure - A/D Limits HRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrll                , "AC Failure - A/D Limits HRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrul                , "AC Failure - A/D Limits LRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrll                , "AC Failure - A/D Limits LRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsEnabledOrDisab, "Battery Failure - A/D Limits Enabled/disabled"    ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrul           , "Battery Failure - A/D Limits HRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrll           , "Battery Failure - A/D Limits HRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrul           , "Battery Failure - A/D Limits LRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrll           , "Battery Failure - A/D Limits LRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexSwitchDebounce        , "REX Switch 1 - Debounce"                ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexSwitchDebounce        , "REX Switch 2 - Debounce"                ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1SwitchDebounce           , "Door Switch 1 - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2SwitchDebounce           , "Door Switch 2 - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperSwitchDebounce          , "Tamper Switch - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcSwitchDebounce              , "AC Failure Input - Debounce"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatterySwitchDebounce         , "Battery Failure - Debounce"             ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Rexud1Option                  , "REXUD1 Option"                          ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Rexud2Option                  , "REXUD2 Option"                          ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.DoorBehaviorOption            , "Door Behavior Option"                   ),
        };

        /// <summary>
        /// Chosen for a V100 when the EVO flag is set. It keeps the door 1, aux 1 and both reader
        /// entries of the full V100 map but drops every door 2, aux 2, REX 2, door switch 2 and
        /// tamper address, so GetMappedSetting rejects those addresses with
        /// ArgumentOutOfRangeException in that mode.
        /// </summary>
        private static readonly RomSettingBase[] m_aEvoV100AddressMap =
        {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                        , "Program Version"                      , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                 , "EEPROM Version"                       , 3),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1NormalGrantTime          , "Door 1 Normal Grant Access Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ExtGrantTime             , "Door 1 Ext Grant Access Time"           ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1MinimumOpenTime          , "Door 1 Min Open Time"                   ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DirectRelayMinimumTime   , "Door 1 Direct Relay Minimum Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Aux1MinTime                   , "Aux 1 Min Time"                         ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DoorHeldTime             , "Door 1 Door Held Time"                  ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexOpenTimeOption        , "Door 1 REX Open Time Option"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReaderType            , "Reader 1 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveEnable          , "Reader 1 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReportEnabled          , "Reader 1 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveTime            , "Reader 1 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveMessage         , "Reader 1 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ReaderType             , "Reader 2 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveEnable          , "Reader 2 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ReportEnabled          , "Reader 2 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveTime            , "Reader 2 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveMessage         , "Reader 2 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsEnabledOrDisabled, "REX Switch 1 - A/D Limits Enabled/disabled"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrul         , "REX Switch 1 - A/D Limits HRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrll         , "REX Switch 1 - A/D Limits HRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrul         , "REX Switch 1 - A/D Limits LRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrll         , "REX Switch 1 - A/D Limits LRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsEnabledOrDisable, "Door Switch 1 - A/D Limits Enabled/disabled"       ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrul            , "Door Switch 1 - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrll            , "Door Switch 1 - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrul            , "Door Switch 1 - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrll            , "Door Switch 1 - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsEnabledOrDisabled   , "AC Failure - A/D Limits Enabled/disabled"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrul                , "AC Failure - A/D Limits HRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrll                , "AC Failure - A/D Limits HRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrul                , "AC Failure - A/D Limits LRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrll                , "AC Failure - A/D Limits LRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsEnabledOrDisab, "Battery Failure - A/D Limits Enabled/disabled"    ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrul           , "Battery Failure - A/D Limits HRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrll           , "Battery Failure - A/D Limits HRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrul           , "Battery Failure - A/D Limits LRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrll           , "Battery Failure - A/D Limits LRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexSwitchDebounce        , "REX Switch 1 - Debounce"                ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1SwitchDebounce           , "Door Switch 1 - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcSwitchDebounce              , "AC Failure Input - Debounce"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatterySwitchDebounce         , "Battery Failure - Debounce"             ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Rexud1Option                  , "REXUD1 Option"                          ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.DoorBehaviorOption            , "Door Behavior Option"                   )
        };

        /// <summary>
        /// Map for a V200 outside EVO mode: two relay timer words, tamper, AC and battery limit
        /// sets, five limit bytes for each of sixteen input points, and one debounce byte per
        /// input.
        /// </summary>
        private static readonly RomSettingBase[] m_aV200AddressMap =
        {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                           , "Program Version"            , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                    , "EEPROM Version"             , 3),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay1TimerValue                   , "Relay 1 Timer Value "),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay2TimerValue                   , "Relay 2 Timer Value"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsEnabledOrDisabl      , "Tamper Switch - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrul                 , "Tamper Switch - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrll                 , "Tamper Switch - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrul                 , "Tamper Switch - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrll                 , "Tamper Switch - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsEnabledOrDisabled        , "AC Failure - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrul                     , "AC Failure - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrll                     , "AC Failure - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrul                     , "AC Failure - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrll                     , "AC Failure - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsEnabledOrDisab     , "Battery Failure - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrul               , "Battery Failure - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrll               , "Battery Failure - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrul               , "Battery Failure - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrll               , "Battery Failure - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsEnableOrDisabl          , "Input Point 1 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsHrul                   , "Input Point 1 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsHrll                   , "Input Point 1 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsLrul                   , "Input Point 1 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsLrll                   , "Input Point 1 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsEnableOrDisabl          , "Input Point 2 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsHrul                   , "Input Point 2 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsHrll                   , "Input Point 2 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsLrul                   , "Input Point 2 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsLrll                   , "Input Point 2 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsEnableOrDisabl          , "Input Point 3 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsHrul                   , "Input Point 3 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsHrll                   , "Input Point 3 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsLrul                   , "Input Point 3 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsLrll                   , "Input Point 3 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsEnableOrDisabl          , "Input Point 4 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsHrul                   , "Input Point 4 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsHrll                   , "Input Point 4 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsLrul                   , "Input Point 4 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsLrll                   , "Input Point 4 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint5ADLimitsEnableOrDisabl         , "Input Point 5 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint5ADLimitsHrul                   , "Input Point 5 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint5ADLimitsHrll                   , "Input Point 5 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint5ADLimitsLrul                   , "Input Point 5 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint5ADLimitsLrll                   , "Input Point 5 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint6ADLimitsEnableOrDisabl         , "Input Point 6 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint6ADLimitsHrul                   , "Input Point 6 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint6ADLimitsHrll                   , "Input Point 6 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint6ADLimitsLrul                   , "Input Point 6 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint6ADLimitsLrll                   , "Input Point 6 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint7ADLimitsEnableOrDisabl         , "Input Point 7 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint7ADLimitsHrul                   , "Input Point 7 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint7ADLimitsHrll                   , "Input Point 7 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint7ADLimitsLrul                   , "Input Point 7 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint7ADLimitsLrll                   , "Input Point 7 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint8ADLimitsEnableOrDisabl         , "Input Point 8 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint8ADLimitsHrul                   , "Input Point 8 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint8ADLimitsHrll                   , "Input Point 8 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint8ADLimitsLrul                   , "Input Point 8 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint8ADLimitsLrll                   , "Input Point 8 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint9ADLimitsEnableOrDisabl         , "Input Point 9 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint9ADLimitsHrul                   , "Input Point 9 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint9ADLimitsHrll                   , "Input Point 9 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint9ADLimitsLrul                   , "Input Point 9 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint9ADLimitsLrll                   , "Input Point 9 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint10ADLimitsEnableOrDisabl        , "Input Point 10 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint10ADLimitsHrul                  , "Input Point 10 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint10ADLimitsHrll                  , "Input Point 10 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint10ADLimitsLrul                  , "Input Point 10 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint10ADLimitsLrll                  , "Input Point 10 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint11ADLimitsEnableOrDisabl        , "Input Point 11 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint11ADLimitsHrul                  , "Input Point 11 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint11ADLimitsHrll                  , "Input Point 11 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint11ADLimitsLrul                  , "Input Point 11 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint11ADLimitsLrll                  , "Input Point 11 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint12ADLimitsEnableOrDisabl        , "Input Point 12 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint12ADLimitsHrul                  , "Input Point 12 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint12ADLimitsHrll                  , "Input Point 12 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint12ADLimitsLrul                  , "Input Point 12 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint12ADLimitsLrll                  , "Input Point 12 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint13ADLimitsEnableOrDisabl        , "Input Point 13 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint13ADLimitsHrul                  , "Input Point 13 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint13ADLimitsHrll                  , "Input Point 13 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint13ADLimitsLrul                  , "Input Point 13 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint13ADLimitsLrll                  , "Input Point 13 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint14ADLimitsEnableOrDisabl        , "Input Point 14 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint14ADLimitsHrul                  , "Input Point 14 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint14ADLimitsHrll                  , "Input Point 14 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint14ADLimitsLrul                  , "Input Point 14 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint14ADLimitsLrll                  , "Input Point 14 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint15ADLimitsEnableOrDisabl        , "Input Point 15 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint15ADLimitsHrul                  , "Input Point 15 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint15ADLimitsHrll                  , "Input Point 15 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint15ADLimitsLrul                  , "Input Point 15 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint15ADLimitsLrll                  , "Input Point 15 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint16ADLimitsEnableOrDisabl        , "Input Point 16 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint16ADLimitsHrul                  , "Input Point 16 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint16ADLimitsHrll                  , "Input Point 16 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint16ADLimitsLrul                  , "Input Point 16 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint16ADLimitsLrll                  , "Input Point 16 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperSwitchDebounce               , "Tamper Switch - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcSwitchDebounce                   , "A/C Failure - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatterySwitchDebounce              , "Battery Failure - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1Debounce                , "Input Point 1 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2Debounce                , "Input Point 2 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3Debounce                , "Input Point 3 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4Debounce                , "Input Point 4 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint5Debounce                , "Input Point 5 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint6Debounce                , "Input Point 6 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint7Debounce                , "Input Point 7 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint8Debounce                , "Input Point 8 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint9Debounce                , "Input Point 9 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint10Debounce               , "Input Point 10 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint11Debounce               , "Input Point 11 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint12Debounce               , "Input Point 12 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint13Debounce               , "Input Point 13 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint14Debounce               , "Input Point 14 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint15Debounce               , "Input Point 15 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint16Debounce               , "Input Point 16 - Debounce ")
        };

        /// <summary>
        /// V200 map used when the EVO flag is set. It has the relay timers plus limits and debounce
        /// for input points 1 to 4 only; tamper, AC and battery addresses are absent, so
        /// GetMappedSetting refuses them in that mode.
        /// </summary>
        private static readonly RomSettingBase[] m_aEvoV200AddressMap =
        {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                              , "Program Version"            , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                       , "EEPROM Version"             , 3),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay1TimerValue                      , "Relay 1 Timer Value "),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay2TimerValue                      , "Relay 2 Timer Value"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsEnableOrDisabl    , "Input Point 1 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsHrul              , "Input Point 1 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsHrll              , "Input Point 1 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsLrul              , "Input Point 1 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1ADLimitsLrll              , "Input Point 1 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsEnableOrDisabl    , "Input Point 2 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsHrul              , "Input Point 2 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsHrll              , "Input Point 2 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsLrul              , "Input Point 2 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2ADLimitsLrll              , "Input Point 2 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsEnableOrDisabl    , "Input Point 3 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsHrul              , "Input Point 3 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsHrll              , "Input Point 3 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsLrul              , "Input Point 3 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3ADLimitsLrll              , "Input Point 3 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsEnableOrDisabl    , "Input Point 4 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsHrul              , "Input Point 4 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsHrll              , "Input Point 4 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsLrul              , "Input Point 4 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4ADLimitsLrll              , "Input Point 4 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint1Debounce                   , "Input Point 1 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint2Debounce                   , "Input Point 2 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint3Debounce                   , "Input Point 3 - Debounce "),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.InputPoint4Debounce                   , "Input Point 4 - Debounce ")
        };

        /// <summary>
        /// Map for a V300, which has no EVO variant. It reuses the Door1Rex and Door1 addresses,
        /// shown here as input points 1 and 2, and adds twelve relay timer words.
        /// </summary>
        private static readonly RomSettingBase[] m_aV300AddressMap =
        {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                           , "Program Version"            , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                    , "EEPROM Version"             , 3),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay1TimerValue                   , "Relay 1 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay2TimerValue                   , "Relay 2 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay3TimerValue                   , "Relay 3 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay4TimerValue                   , "Relay 4 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay5TimerValue                   , "Relay 5 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay6TimerValue                   , "Relay 6 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay7TimerValue                   , "Relay 7 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay8TimerValue                   , "Relay 8 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay9TimerValue                   , "Relay 9 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay10TimerValue                  , "Relay 10 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay11TimerValue                  , "Relay 11 Timer Value"),
            new WordSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Relay12TimerValue                  , "Relay 12 Timer Value"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsEnabledOrDisabled   , "Input Point 1 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrul                , "Input Point 1 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrll                , "Input Point 1 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrul                , "Input Point 1 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrll                , "Input Point 1 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsEnabledOrDisable       , "Input Point 2 - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrul                   , "Input Point 2 - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrll                   , "Input Point 2 - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrul                   , "Input Point 2 - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrll                   , "Input Point 2 - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsEnabledOrDisabl       , "Tamper Switch - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrul                  , "Tamper Switch - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrll                  , "Tamper Switch - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrul                  , "Tamper Switch - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrll                  , "Tamper Switch - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsEnabledOrDisabled         , "AC Failure - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrul                      , "AC Failure - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrll                      , "AC Failure - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrul                      , "AC Failure - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrll                      , "AC Failure - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsEnabledOrDisab       , "Battery Failure - A/D Limits Enable/disable"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrul                 , "Battery Failure - A/D Limits HRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrll                 , "Battery Failure - A/D Limits HRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrul                 , "Battery Failure - A/D Limits LRUL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrll                 , "Battery Failure - A/D Limits LRLL"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexSwitchDebounce               , "Input Point 1 - Debounce"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.Door1SwitchDebounce                  , "Input Point 2 - Debounce"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.TamperSwitchDebounce                 , "Tamper Switch - Debounce"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.AcSwitchDebounce                     , "AC Failure Input - Debounce"),
            new ByteSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.BatterySwitchDebounce                , "Battery Failure - Debounce")
        };

        /// <summary>
        /// Map for a V2000 controller; it lists the same addresses, types and texts as
        /// m_aV100AddressMap.
        /// </summary>
        private static readonly RomSettingBase[] m_aV2000AddressMap =
       {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                        , "Program Version"                      , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                 , "EEPROM Version"                       , 3),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1NormalGrantTime          , "Door 1 Normal Grant Access Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ExtGrantTime             , "Door 1 Ext Grant Access Time"           ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1MinimumOpenTime          , "Door 1 Min Open Time"                   ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DirectRelayMinimumTime   , "Door 1 Direct Relay Minimum Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2NormalGrantTime          , "Door 2 Normal Grant Access Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ExtGrantTime             , "Door 2 Ext Grant Access Time"           ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2MinimumOpenTime          , "Door 2 Min Open Time"                   ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2DirectRelayMinimumTime   , "Door 2 Direct Relay Minimum Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Aux1MinTime                   , "Aux 1 Min Time"                         ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Aux2MinTime                   , "Aux 2 Min Time"                         ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DoorHeldTime             , "Door 1 Door Held Time"                  ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexOpenTimeOption        , "Door 1 REX Open Time Option"            ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2DoorHeldTime             , "Door 2 Door Held Time"                  ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexOpenTimeOption        , "Door 2 REX Open Time Option"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReaderType            , "Reader 1 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveEnable          , "Reader 1 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReportEnabled          , "Reader 1 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveTime            , "Reader 1 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveMessage         , "Reader 1 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ReaderType             , "Reader 2 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveEnable          , "Reader 2 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ReportEnabled          , "Reader 2 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveTime            , "Reader 2 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader2ImAliveMessage         , "Reader 2 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsEnabledOrDisabled, "REX Switch 1 - A/D Limits Enabled/disabled"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrul         , "REX Switch 1 - A/D Limits HRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrll         , "REX Switch 1 - A/D Limits HRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrul         , "REX Switch 1 - A/D Limits LRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrll         , "REX Switch 1 - A/D Limits LRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsEnabledOrDisabled, "REX Switch 2 - A/D Limits Enabled/disabled"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsHrul         , "REX Switch 2 - A/D Limits HRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsHrll         , "REX Switch 2 - A/D Limits HRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsLrul         , "REX Switch 2 - A/D Limits LRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexADLimitsLrll         , "REX Switch 2 - A/D Limits LRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsEnabledOrDisable, "Door Switch 1 - A/D Limits Enabled/disabled"       ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrul            , "Door Switch 1 - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrll            , "Door Switch 1 - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrul            , "Door Switch 1 - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrll            , "Door Switch 1 - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsEnabledOrDisable, "Door Switch 2 - A/D Limits Enabled/disabled"       ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsHrul            , "Door Switch 2 - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsHrll            , "Door Switch 2 - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsLrul            , "Door Switch 2 - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2ADLimitsLrll            , "Door Switch 2 - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsEnabledOrDisabl, "Tamper Switch - A/D Limits Enabled/disabled"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrul           , "Tamper Switch - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrll           , "Tamper Switch - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrul           , "Tamper Switch - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrll           , "Tamper Switch - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsEnabledOrDisabled   , "AC Failure - A/D Limits Enabled/disabled"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrul                , "AC Failure - A/D Limits HRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrll                , "AC Failure - A/D Limits HRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrul                , "AC Failure - A/D Limits LRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrll                , "AC Failure - A/D Limits LRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsEnabledOrDisab, "Battery Failure - A/D Limits Enabled/disabled"    ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrul           , "Battery Failure - A/D Limits HRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrll           , "Battery Failure - A/D Limits HRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrul           , "Battery Failure - A/D Limits LRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrll           , "Battery Failure - A/D Limits LRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexSwitchDebounce        , "REX Switch 1 - Debounce"                ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2RexSwitchDebounce        , "REX Switch 2 - Debounce"                ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1SwitchDebounce           , "Door Switch 1 - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door2SwitchDebounce           , "Door Switch 2 - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperSwitchDebounce          , "Tamper Switch - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcSwitchDebounce              , "AC Failure Input - Debounce"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatterySwitchDebounce         , "Battery Failure - Debounce"             ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Rexud1Option                  , "REXUD1 Option"                          ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Rexud2Option                  , "REXUD2 Option"                          ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.DoorBehaviorOption            , "Door Behavior Option"                   )
        };

        /// <summary>
        /// Map for Edge boards, also picked for EH400 by DebugReadAll. It holds the addresses of
        /// the EVO V100 map minus every reader 2 entry, plus the tamper limit set and tamper
        /// debounce.
        /// </summary>
        private static readonly RomSettingBase[] m_aEdgeAddressMap =
        {
            new StringSetting(MemoryType.Flash, (ushort)AddressMapVertx.Version                        , "Program Version"                      , 4),
            new StringSetting(MemoryType.EEPROM, (ushort)AddressMapVertx.EEPROMVersion                 , "EEPROM Version"                       , 3),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1NormalGrantTime          , "Door 1 Normal Grant Access Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ExtGrantTime             , "Door 1 Ext Grant Access Time"           ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1MinimumOpenTime          , "Door 1 Min Open Time"                   ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DirectRelayMinimumTime   , "Door 1 Direct Relay Minimum Time"        ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Aux1MinTime                   , "Aux 1 Min Time"                         ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1DoorHeldTime             , "Door 1 Door Held Time"                  ),
            new WordSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexOpenTimeOption        , "Door 1 REX Open Time Option"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReaderType            , "Reader 1 - Reader Type"                 ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveEnable          , "Reader 1 - I’m Alive Enable"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ReportEnabled          , "Reader 1 - Report Enabled"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveTime            , "Reader 1 - I’m Alive Time"              ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Reader1ImAliveMessage         , "Reader 1 - I’m Alive Message"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsEnabledOrDisabled, "REX Switch 1 - A/D Limits Enabled/disabled"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrul         , "REX Switch 1 - A/D Limits HRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsHrll         , "REX Switch 1 - A/D Limits HRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrul         , "REX Switch 1 - A/D Limits LRUL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexADLimitsLrll         , "REX Switch 1 - A/D Limits LRLL"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsEnabledOrDisable, "Door Switch 1 - A/D Limits Enabled/disabled"       ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrul            , "Door Switch 1 - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsHrll            , "Door Switch 1 - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrul            , "Door Switch 1 - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1ADLimitsLrll            , "Door Switch 1 - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsEnabledOrDisabl, "Tamper Switch - A/D Limits Enabled/disabled"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrul           , "Tamper Switch - A/D Limits HRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsHrll           , "Tamper Switch - A/D Limits HRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrul           , "Tamper Switch - A/D Limits LRUL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperADLimitsLrll           , "Tamper Switch - A/D Limits LRLL"        ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsEnabledOrDisabled   , "AC Failure - A/D Limits Enabled/disabled"         ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrul                , "AC Failure - A/D Limits HRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsHrll                , "AC Failure - A/D Limits HRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrul                , "AC Failure - A/D Limits LRUL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcADLimitsLrll                , "AC Failure - A/D Limits LRLL"           ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsEnabledOrDisab, "Battery Failure - A/D Limits Enabled/disabled"    ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrul           , "Battery Failure - A/D Limits HRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsHrll           , "Battery Failure - A/D Limits HRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrul           , "Battery Failure - A/D Limits LRUL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatteryADLimitsLrll           , "Battery Failure - A/D Limits LRLL"      ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1RexSwitchDebounce        , "REX Switch 1 - Debounce"                ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Door1SwitchDebounce           , "Door Switch 1 - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.TamperSwitchDebounce          , "Tamper Switch - Debounce"               ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.AcSwitchDebounce              , "AC Failure Input - Debounce"            ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.BatterySwitchDebounce         , "Battery Failure - Debounce"             ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.Rexud1Option                  , "REXUD1 Option"                          ),
            new ByteSetting  (MemoryType.EEPROM, (ushort)AddressMapVertx.DoorBehaviorOption            , "Door Behavior Option"                   )
        };

        /// <summary>
        /// Source of the datastore proxy, unit GUID, current descriptor, IO linker lock and log
        /// dump used here, and the object every RomSettingBase Read and Write receives.
        /// </summary>
        private readonly ExtensionBase m_extension;
        /// <summary>
        /// Direct API for the V1000 local A2D limits and debounce values and for the debug write;
        /// board settings go through RomSettingBase.Read and Write instead.
        /// </summary>
        private readonly VertXApiBase m_vertxApi;
        /// <summary>
        /// Instance logger for general messages; Dispose swaps it for the null logger, so calls
        /// made afterwards still succeed.
        /// </summary>
        private ILogger m_oLogger;
        /// <summary>
        /// Namespace logger that records each per-setting read or write, each failure and the
        /// difference counts of a commit.
        /// </summary>
        private ILogger m_commitLogger;
        /// <summary>
        /// Per interface ID, the settings fetched through Get or written by WriteToUnit, keyed by
        /// address. Get uses it as a read cache and GetEEPROMWriteCount reads write counters from
        /// it. Nothing in this class removes entries, so both last for the lifetime of the instance
        /// and survive ClearAll.
        /// </summary>
        private readonly Dictionary<int, Dictionary<ushort, RomSettingBase>> m_mapEepromTables =
            new Dictionary<int, Dictionary<ushort, RomSettingBase>>();

        /// <summary>
        /// Boards that were found and are neither V1000 nor EH400. FetchValue and DebugReadAll look
        /// boards up here by interface ID, and the first match wins.
        /// </summary>
        private readonly List<InterfaceBoard> m_lstInterfaces = new List<InterfaceBoard>();

        private bool m_isDisposed;
        /// <summary>
        /// Set by the caller. ReadFromUnit and WriteToUnit use it to choose the EVO maps for every
        /// V100 and V200 on the unit, whereas Get and DebugReadAll take their EVO choice from
        /// elsewhere.
        /// </summary>
        private readonly bool m_isEdgeEvo;

        /// <summary>
        /// Guards the cache file and the reread marker. Monitor locks are reentrant, so
        /// CommitEEPROM can hold this lock while ClearAll, GetCachedDescriptor,
        /// UpdateCachedDescriptor and the ClearCached methods take it again on the same thread.
        /// </summary>
        private readonly object m_cachedEEPROMSyncObject = new object();
        /// <summary>
        /// XML cache path derived from the full MAC address and fixed at construction; the reread
        /// marker is this path plus ".recreate".
        /// </summary>
        private readonly string m_eepromCacheFilePath;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the EepromManager class
        /// </summary>
        /// <remarks>
        /// The EepromManager acts as a cache for EEPROM values. Once a value is
        /// read, it is not read again from the Vertx unit.
        /// Any value written to the unit sets its cached value.
        /// </remarks>
        /// <param name="extension">the reference to the device extension</param>
        /// <param name="lstInterfaces">the list of all audited VertX interfaces</param>
        /// <param name="isEdgeEvo">indicates whether the controller is an Edge Evo</param>
        public EepromManager(ExtensionBase extension, IEnumerable<InterfaceBoard> lstInterfaces, bool isEdgeEvo)
        {
            // Get the VertX API
            VertXApiBase api = extension.ConfigManager.VertXManager;

            m_extension = extension;

            // Create the logger
            m_oLogger = EtwLog.LogManager.CreateInstanceLogger<VertXLogger>(this, "VertXEEPROM_" + api.ShortMacAddress, VertXLogger.Log, api);
            // Kept apart from the instance logger created above and used for every commit trace;
            // Dispose releases both.
            m_commitLogger = EtwLog.LogManager.GetNamespaceLogger<VertXLogger>("EEPROMCommit_" + api.ShortMacAddress, VertXLogger.Log, api);

            // Import the audited interfaces, skipping those that are not found
            foreach (InterfaceBoard board in lstInterfaces)
            {
                // V1000 and EH400 boards get no table, so Get, GetEEPROMWriteCount and
                // IncrementEEPROMWriteCount treat their interface IDs as unknown. Boards that were
                // not found are dropped as well.
                if (board.BoardFound && board.BoardType != BoardType.V1000 && board.BoardType != BoardType.EH400)
                {
                    m_lstInterfaces.Add(board);
                    // Dictionary.Add throws ArgumentException if two kept boards share an
                    // interface ID, which aborts construction.
                    m_mapEepromTables.Add((int)board.InterfaceID, new Dictionary<ushort, RomSettingBase>());
                }
            }

            m_vertxApi = api;
            m_isEdgeEvo = isEdgeEvo;

            // Throws IOException when the MAC address fails the checks in GetEEPROMCacheFilePath,
            // so an instance exists only with a usable cache path.
            m_eepromCacheFilePath = GetEEPROMCacheFilePath(m_vertxApi.MacAddress);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before anything else, so a repeated call does nothing more;
            // CommitEEPROM also checks the flag.
            if (m_isDisposed)
            {
                return;
            }
            m_isDisposed = true;

            // Only the loggers are released, and only on the Dispose() path; with disposing false
            // nothing beyond the flag changes.
            if (!disposing)
            {
                return;
            }

            // Both loggers go through DisposeLogger, so each field ends up holding the null
            // logger.
            DisposeLogger(ref m_oLogger);
            DisposeLogger(ref m_commitLogger);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private static void DisposeLogger(ref ILogger loggerToDispose)
        {
            // The field is pointed at the null logger before the old instance is disposed, so any
            // logging that still goes through the field after this reaches the null logger rather
            // than a disposed one.
            ILogger loggerRef = loggerToDispose;
            loggerToDispose = EtwLog.LogManager.NullLogger;
            ((IDisposable)loggerRef).Dispose();
        }

        #endregion

        #region Functions to be called from Extensions

        #region Debug methods

        [DebugMethod(DisplayName = "ReadEEPROM",
            Description = "Reads the EEPROM <shortMacAddress>, <interfaceID>")]
        public void ReadEEPROM(string sShortMac, int nInterfaceID)
        {
            // Any exception, from the lookup or from the unit reads, is written to the debug
            // output instead of propagating. Both short MACs are upper-cased before comparison, so
            // the match ignores case; a call aimed at another unit writes nothing.
            try
            {
                // Is the vertx this call targets ?
                if (m_vertxApi.ShortMacAddress.ToUpper().Equals(sShortMac.ToUpper()))
                {
                    // Reads every address of the board's map through Get, which fills the
                    // in-memory table as a side effect.
                    string sResponse = DebugReadAll(nInterfaceID);
                    DebugMethodContext.Output.AppendLine(sResponse);
                }
            }
            catch (Exception e)
            {
                // The full exception text, stack included, goes to the output along with the
                // interface and MAC that were asked for.
                DebugMethodContext.Output.AppendFormat("Error trying to read EEPROM values from interface {0} on unit <{1}>\r\n{2}\r\n", nInterfaceID, sShortMac, e);
            }
        }

        [DebugMethod(DisplayName = "WriteEEPROM",
            Description = "Writes the EEPROM <shortMacAddress>, <interfaceID>, <address (hex)>, <value (hex)>")]
        public void WriteEEPROM(string sShortMac, int nInterfaceID, bool isEvoContext, string strAddress, string strValue)
        {
            // Parse errors, API exceptions and a mismatched MAC are all handled inside this
            // method; only the API result code decides between the two success messages.
            try
            {
                // Is the vertx this call targets ?
                if (m_vertxApi.ShortMacAddress.ToUpper().Equals(sShortMac.ToUpper()))
                {
                    // Get the references
                    ushort usAddress = ushort.Parse(strAddress, NumberStyles.HexNumber);
                    // NumberStyles.HexNumber takes hex digits without a "0x" prefix, so "1F" gives
                    // 31; text above FFFF throws OverflowException and lands in the catch below.
                    // The isEvoContext parameter is not consulted.
                    ushort usValue = ushort.Parse(strValue, NumberStyles.HexNumber);

                    // Save the setting in EEPROM
                    int nErrorCode = m_vertxApi.WriteEEPROMData(nInterfaceID, usAddress, usValue, true);

                    // Log
                    if (nErrorCode != (int)ErrorCode.Success)
                    {
                        // A non-success code is turned into its readable description. The write
                        // goes straight to the API, so neither the in-memory table nor the cache
                        // file learns the new value in either case.
                        DebugMethodContext.Output.Append(string.Format("Write EEPROM failed." + Environment.NewLine + "{0}" + Environment.NewLine,
                            DeviceHelper.GetVertxErrorCodeDescription(nErrorCode)));
                    }
                    else
                    {
                        DebugMethodContext.Output.AppendLine("Write EEPROM succeeded.");
                    }
                }
            }
            catch (Exception ec)
            {
                // Covers parse failures as well as exceptions from the API call.
                DebugMethodContext.Output.Append(string.Format("Write EEPROM failed." + Environment.NewLine + "{0}" + Environment.NewLine, ec));
            }
        }
        #endregion

        #region getters
        /// <summary>
        /// Gets a string EEPROM value at a specified address
        /// </summary>
        /// <param name="eMemType">the memory type</param>
        /// <param name="nInterfaceID">the interface ID</param>
        /// <param name="isEvoContext">indicates whether the board is running in EVO mode</param>
        /// <param name="usAddress">the address of the specified string</param>
        /// <returns>The EEPROM value</returns>
        public string GetString(MemoryType eMemType, int nInterfaceID, bool isEvoContext, ushort usAddress)
        {
            // Get returns the stored setting object. The as-cast yields null for byte and word
            // settings, which then become an ArgumentException; an unknown address or interface
            // raises ArgumentOutOfRangeException from Get before this point.
            StringSetting stringSetting = Get(eMemType, nInterfaceID, isEvoContext, usAddress) as StringSetting;
            if (stringSetting == null)
            {
                throw new ArgumentException("This address does not reference a string value");
            }

            return stringSetting.Value;
        }

        /// <summary>
        /// Gets a an EEPROM value at a specified address
        /// </summary>
        /// <param name="eMemType">the memory type</param>
        /// <param name="nInterfaceID">the interface ID</param>
        /// <param name="isEvoContext">indicates whether the board is running in EVO mode</param>
        /// <param name="usAddress">the address of the specified value</param>
        /// <returns>The EEPROM value</returns>
        public object Get(MemoryType eMemType, int nInterfaceID, bool isEvoContext, ushort usAddress)
        {
            // The whole lookup, including a possible unit read in FetchValue, runs under the table
            // lock, so concurrent Get calls for any interface wait while a read is in progress.
            lock (m_mapEepromTables)
            {
                // eMemType only appears in the exception messages; the interface ID and address
                // alone select the setting.
                if (m_mapEepromTables.ContainsKey(nInterfaceID))
                {
                    Dictionary<ushort, RomSettingBase> mapInterfaceSettings = m_mapEepromTables[nInterfaceID];

                    // A miss causes one read from the unit; later calls are answered from the
                    // table, so a change made on the unit afterwards is not seen through Get.
                    if (!mapInterfaceSettings.ContainsKey(usAddress))
                    {
                        FetchValue(mapInterfaceSettings, nInterfaceID, isEvoContext, usAddress);
                    }

                    // Read errors and illegal addresses propagate out of FetchValue before this
                    // point; this check covers the case where FetchValue found no board for the ID
                    // and added nothing.
                    if (mapInterfaceSettings.ContainsKey(usAddress))
                    {
                        // The stored RomSettingBase itself is returned, not a copy, so callers see
                        // later counter changes made by IncrementEEPROMWriteCount.
                        return mapInterfaceSettings[usAddress];
                    }

                    throw new ArgumentOutOfRangeException("usAddress",
                        string.Format("[MemType: {0}, IF: {1}, Evo: {2}, Address: 0x{3:X4}]: No value found at the provided address",
                            eMemType, nInterfaceID, isEvoContext, usAddress));
                }

                // Reached for IDs of dropped boards (V1000, EH400, not found) as well as IDs no
                // board uses.
                throw new ArgumentOutOfRangeException("nInterfaceID",
                    string.Format("[MemType: {0}, IF: {1}, Evo: {2}, Address: 0x{3:X4}]: The provided interface ID does not exist",
                        eMemType, nInterfaceID, isEvoContext, usAddress));
            }
        }

        /// <summary>
        /// Four fixed addresses count as read-only: GetEEPROMDifferences and WriteToUnit skip them,
        /// and ReadFromUnit leaves them out of the cache. Every other address, including ones no
        /// map knows, counts as writable here.
        /// </summary>
        internal static bool IsWritableEepromAddress(ushort address)
        {
            switch (address)
            {
                case 32744:
                case 32748:
                case 32752:
                case 32759:
                    return false;
            }

            return true;
        }
        #endregion

        #region Push to controller

        /// <summary>
        /// Determines if the cached EEPROM cache file exists
        /// </summary>
        public bool DoesEEPROMCacheFileExist()
        {
            // File.Exists returns false instead of throwing when the path cannot be checked, so
            // callers treat an unreadable location as no cache.
            return File.Exists(m_eepromCacheFilePath);
        }

        /// <summary>
        /// Clears the EEPROM cache file.
        /// </summary>
        public void ClearAll()
        {
            // Removing both the cache and the reread marker sends the next CommitEEPROM down the
            // full read-from-unit path of InitializeEepromCacheDescriptor.
            lock (m_cachedEEPROMSyncObject)
            {
                try
                {
                    if (DoesEEPROMCacheFileExist())
                    {
                        File.Delete(m_eepromCacheFilePath);
                    }
                    if (IsRequestedEepromReread)
                    {
                        File.Delete(RequestEepromRereadPath);
                    }
                }
                catch (Exception ex)
                {
                    // A delete failure is only logged, so a locked file can leave the old cache or
                    // the marker in place.
                    m_oLogger.TraceInformation(ex, $"An error occurred while deleting the cached VertX Descriptor [{m_eepromCacheFilePath}]: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Clears a single cached EEPROM setting.
        /// </summary>
        /// <remarks>
        /// After clearing the value, a read will be attempted but the cached file will NOT be updated.
        /// Meaning if we were unable to read the value, nothing will be written to the cache file and
        /// the next time this value is read it will use the read-from-unit-then-cache implementation.
        /// </remarks>
        /// <param name="type">The type of Board</param>
        /// <param name="interfaceID">The ID of the interface board the setting belongs to (must exist on this unit).</param>
        /// <param name="address">The address of the setting.</param>
        public void ClearCachedEEPROMSetting(BoardType type, int interfaceID, ushort address)
        {
            // Each call loads the whole XML file, clears one entry and rewrites the file, which is
            // why the read and write loops that call it per setting touch the disk for every
            // address. With no cache file, nothing is cleared and no file is created.
            lock (m_cachedEEPROMSyncObject)
            {
                EepromDescriptor cache = GetCachedDescriptor();
                if (cache == null)
                {
                    return;
                }

                // The change lands on a freshly loaded copy, so an EepromDescriptor a caller
                // already holds, such as the one in CommitEEPROM, is not affected.
                cache.ClearEEPROMSetting(type, interfaceID, address);
                UpdateCachedDescriptor(cache);
            }
        }

        /// <summary>
        /// Clears multiple cached EEPROM settings.
        /// </summary>
        /// <remarks>
        /// After clearing the values, a read will be attempted but the cached file will NOT be updated.
        /// Meaning if we were unable to read the values, nothing will be written to the cache file and
        /// the next time those values are read it will use the read-from-unit-then-cache implementation.
        /// </remarks>
        /// <param name="eepromInterfaces">An enumerable containing the EepromInterface objects representing the values to clear.</param>
        /// <exception cref="ArgumentNullException">The enumerable cannot be null</exception>
        public void ClearCachedEEPROMSettings(IEnumerable<Descriptor.EEPROMInterface> eepromInterfaces)
        {
            // A null enumerable is an error here, unlike the two local-value clear methods, which
            // return quietly on null.
            if (eepromInterfaces == null)
            {
                throw new ArgumentNullException(nameof(eepromInterfaces));
            }

            // Empty input returns before the file is read or rewritten.
            if (!eepromInterfaces.Any())
            {
                return;
            }

            lock (m_cachedEEPROMSyncObject)
            {
                EepromDescriptor cache = GetCachedDescriptor();
                if (cache == null)
                {
                    return;
                }

                // All clears are made on one loaded copy, so the file is rewritten once for the
                // whole batch whatever the number of interfaces and settings.
                foreach (var interfaceSettings in eepromInterfaces)
                {
                    foreach (var setting in interfaceSettings.Settings)
                    {
                        cache.ClearEEPROMSetting(interfaceSettings.Type, interfaceSettings.InterfaceID, setting.Address);
                    }
                }

                UpdateCachedDescriptor(cache);
            }
        }

        /// <summary>
        /// Clears the cached Local A2D Limits of a V1000 on specific local A2D addresses.
        /// </summary>
        /// <remarks>
        /// After clearing the values, a read will be attempted but the cached file will NOT be updated.
        /// Meaning if we were unable to read the values, nothing will be written to the cache file and
        /// the next time those values are read it will use the read-from-unit-then-cache implementation.
        /// </remarks>
        /// <param name="localA2DAddresses">An enumerable containing the Local A2D Address objects representing the values to clear.</param>
        internal void ClearCachedLocalA2DLimits(IEnumerable<V1000LocalA2DAddress> localA2DAddresses)
        {
            // Null and empty input both return without touching the file.
            if (localA2DAddresses == null || !localA2DAddresses.Any())
            {
                return;
            }

            lock (m_cachedEEPROMSyncObject)
            {
                EepromDescriptor cache = GetCachedDescriptor();
                if (cache == null)
                {
                    return;
                }

                foreach (var lalAddress in localA2DAddresses)
                {
                    // Clears all four bounds and the disabled state of one local address in the
                    // loaded copy.
                    cache.ClearLocalA2DLimits(lalAddress);
                }

                UpdateCachedDescriptor(cache);
            }
        }

        /// <summary>
        /// Clears the cached Local Debounce Values of a V1000 on specific local A2D addresses.
        /// </summary>
        /// <remarks>
        /// After clearing the values, a read will be attempted but the cached file will NOT be updated.
        /// Meaning if we were unable to read the values, nothing will be written to the cache file and
        /// the next time those values are read it will use the read-from-unit-then-cache implementation.
        /// </remarks>
        /// <param name="localA2DAddresses">An enumerable containing the Local A2D Address objects representing the values to clear.</param>
        internal void ClearCachedLocalDebounceValues(IEnumerable<V1000LocalA2DAddress> localA2DAddresses)
        {
            // Same no-op rule for null or empty input as the limit variant.
            if (localA2DAddresses == null || !localA2DAddresses.Any())
            {
                return;
            }

            lock (m_cachedEEPROMSyncObject)
            {
                EepromDescriptor cache = GetCachedDescriptor();
                if (cache == null)
                {
                    return;
                }

                foreach (var lalAddress in localA2DAddresses)
                {
                    // One clear per address on the loaded copy; the file is rewritten once after
                    // the loop.
                    cache.ClearLocalDebounce(lalAddress);
                }

                UpdateCachedDescriptor(cache);
            }
        }

        /// <summary>
        /// Asks EepromDefaultValueInitializer for the settings of the controller and of each
        /// discovered interface board, then clears those entries from the cache file, V1000 local
        /// limits and debounce values through their own calls and everything else in one final
        /// batch. The differences at the next commit are then computed against that trimmed cache.
        /// A null argument makes the method a no-op, and an unexpected controller or interface
        /// board type throws ArgumentException.
        /// </summary>
        public static void InitializeDefaultValuesIfNeeded(EepromManager eepromManager, ConfigurationManagerBase configManager, Descriptor descriptor)
        {
            if (eepromManager == null || configManager == null || descriptor == null)
            {
                return;
            }

            //From the unit's descriptor, build a list the default values to initialize the eeprom cache file with
            //This will prevent us from reading and applying those values since they are the same as the 
            //eeprom cache file will be initialized with afterwards
            List<Descriptor.EEPROMInterface> settingsToClear = new List<Descriptor.EEPROMInterface>();

            //1K control board
            if (configManager.ControllerType == BoardType.V1000)
            {
                //Local A2D
                IEnumerable<V1000LocalA2DAddress> localA2DAddresses;
                //Debounce
                IEnumerable<V1000LocalA2DAddress> localDebounceAddresses;

                // The initializer fills both out lists; either may come back null or empty, which
                // the checks below allow for.
                EepromDefaultValueInitializer.InitializeDefaultValuesIfNeededV1000(descriptor, out localA2DAddresses, out localDebounceAddresses);

                //Clear the values we know we will be initializing to their defaults
                if (localA2DAddresses != null && localA2DAddresses.Any())
                {
                    // Limits and debounce values are cleared right away, each call rewriting the
                    // file once, before any interface board is examined.
                    eepromManager.ClearCachedLocalA2DLimits(localA2DAddresses);
                }
                if (localDebounceAddresses != null && localDebounceAddresses.Any())
                {
                    eepromManager.ClearCachedLocalDebounceValues(localDebounceAddresses);
                }
            }
            //V2000 control board
            else if (configManager.ControllerType == BoardType.V2000)
            {
                IEnumerable<Descriptor.EEPROMPair> defaultV2000SettingValues;
                // The controller itself is addressed as interface 0 in the V2000 and Edge cases.
                EepromDefaultValueInitializer.InitializeDefaultValuesIfNeededV100OrV2000(0, BoardType.V2000, descriptor, out defaultV2000SettingValues);

                if (defaultV2000SettingValues != null && defaultV2000SettingValues.Any())
                {
                    // We use array instead of list to prevent memory aliasing 
                    settingsToClear.Add(
                        new Descriptor.EEPROMInterface
                        {
                            Type = BoardType.V2000,
                            InterfaceID = 0,
                            Settings = defaultV2000SettingValues.ToArray()
                        });
                }
            }
            //Edge reader control board
            else if (configManager.ControllerType == BoardType.Edge)
            {
                IEnumerable<Descriptor.EEPROMPair> defaultEdgeSettingValues;
                EepromDefaultValueInitializer.InitializeDefaultValuesIfNeededEdge(0, descriptor, out defaultEdgeSettingValues);

                if (defaultEdgeSettingValues != null && defaultEdgeSettingValues.Any())
                {
                    // We use array instead of list to prevent memory aliasing 
                    settingsToClear.Add(
                        new Descriptor.EEPROMInterface
                        {
                            Type = BoardType.Edge,
                            InterfaceID = 0,
                            Settings = defaultEdgeSettingValues.ToArray()
                        });
                }
            }
            else if (configManager.ControllerType != BoardType.EH400)
            {
                // Only reached for controller types other than V1000, V2000, Edge and EH400. An
                // EH400 controller contributes no controller settings, but its interface boards
                // are still processed below.
                throw new ArgumentException("Unexpected controller board type while initializing the EEPROM default values.");
            }

            //Interface boards
            foreach (InterfaceBoard interfaceBoard in configManager.DiscoveredInterfaces != null ? configManager.DiscoveredInterfaces.InterfaceBoards : Enumerable.Empty<InterfaceBoard>())
            {
                // Boards that discovery lists but did not find are skipped; a null
                // DiscoveredInterfaces list behaves as an empty one.
                if (!interfaceBoard.BoardFound)
                {
                    continue;
                }

                IEnumerable<Descriptor.EEPROMPair> defaultInterfaceSettingValues;
                switch (interfaceBoard.BoardType)
                {
                    // V100 and the AcrelInterfaceBoard type share one path, and the cleared entry
                    // is recorded under the board's own type further down. An EH400 controller
                    // uses its own initializer for these boards.
                    case BoardType.V100:
                    case BoardType.AcrelInterfaceBoard: // the reader interface board the discovery names 'a', the V100
                        if (configManager.ControllerType == BoardType.EH400)
                        {
                            //Special case for EH-400 connected to a VX100
                            EepromDefaultValueInitializer.InitializeDefaultValuesIfNeeded_V100_for_EdgeEH400(interfaceBoard, descriptor, out defaultInterfaceSettingValues);
                        }
                        else
                        {
                            EepromDefaultValueInitializer.InitializeDefaultValuesIfNeededV100OrV2000(interfaceBoard.InterfaceID, BoardType.V100, descriptor, out defaultInterfaceSettingValues);
                        }
                        break;
                    // V200 boards also have a separate initializer when the controller is an
                    // EH400.
                    case BoardType.V200:
                        if (configManager.ControllerType == BoardType.EH400)
                        {
                            //Special case for EH-400 connected to a V200
                            EepromDefaultValueInitializer.InitializeDefaultValuesIfNeeded_V200_for_EdgeEH400(interfaceBoard.InterfaceID, descriptor, out defaultInterfaceSettingValues);
                        }
                        else
                        {
                            EepromDefaultValueInitializer.InitializeDefaultValuesIfNeededV200(interfaceBoard.InterfaceID, descriptor, out defaultInterfaceSettingValues);
                        }
                        break;
                    // V300 boards use one initializer whatever the controller type.
                    case BoardType.V300:
                        EepromDefaultValueInitializer.InitializeDefaultValuesIfNeededV300(interfaceBoard.InterfaceID, descriptor, out defaultInterfaceSettingValues);
                        break;
                    default:
                        // Any other found board type aborts the method before the interface
                        // settings are cleared; the V1000 clears already made above stay in
                        // effect.
                        throw new ArgumentException("Unexpected interface board type while initializing the EEPROM default values.");
                }

                // A board whose initializer returns no pairs adds no entry to the batch.
                if (defaultInterfaceSettingValues != null && defaultInterfaceSettingValues.Any())
                {
                    // We use array instead of list to prevent memory aliasing 
                    settingsToClear.Add(
                        new Descriptor.EEPROMInterface
                        {
                            Type = interfaceBoard.BoardType,
                            InterfaceID = interfaceBoard.InterfaceID,
                            Settings = defaultInterfaceSettingValues.ToArray()
                        });
                }
            }

            // A single ClearCachedEEPROMSettings call rewrites the file once for all collected
            // interfaces.
            if (settingsToClear.Count > 0)
            {
                //Clear the values we know we will be initializing to their defaults
                eepromManager.ClearCachedEEPROMSettings(settingsToClear);
            }
        }

        /// <summary>
        /// Gets the number of times an EEPROM setting at the specified address on the
        /// specified interface has been written.
        /// </summary>
        /// <remarks>
        /// The count is only valid since the last cache clear.
        /// </remarks>
        /// <param name="interfaceID">The interface ID.</param>
        /// <param name="eepromAddress">The setting address.</param>
        /// <returns>The number of times the setting has been written or 0.</returns>
        public uint GetEEPROMWriteCount(int interfaceID, ushort eepromAddress)
        {
            // Counts live only in m_mapEepromTables of this instance. They grow from the first
            // WriteToUnit of an address and are not reset by ClearAll. An address that is present
            // only because Get fetched it reports the counter of that fetched setting, which later
            // writes then increment.
            lock (m_mapEepromTables)
            {
                if (m_mapEepromTables.ContainsKey(interfaceID))
                {
                    Dictionary<ushort, RomSettingBase> mapInterfaceSettings = m_mapEepromTables[interfaceID];
                    if (mapInterfaceSettings.ContainsKey(eepromAddress))
                    {
                        var setting = mapInterfaceSettings[eepromAddress];
                        if (setting != null)
                        {
                            return setting.TimesWritten;
                        }
                    }
                }

                // An unknown interface, an unknown address and a null entry all report 0.
                return 0;
            }
        }

        /// <summary>
        /// Performs a FULL read of one interface memory map
        /// </summary>
        /// <remarks>
        /// This may take a while depending on the number of threads and partitions
        /// </remarks>
        /// <param name="nInterfaceID">the interface from which to fetch all EEPROM values</param>
        /// <returns>a string containing a description of all values</returns>
        public string DebugReadAll(int nInterfaceID)
        {
            DateTime dtStart = DateTime.UtcNow;
            StringBuilder sb = new StringBuilder();
            RomSettingBase[] mapMemeory = null;
            bool isEvo = false;

            // Only the board lookup runs under the table lock; each Get below takes the lock again
            // for its own read.
            lock (m_mapEepromTables)
            {
                foreach (InterfaceBoard board in m_lstInterfaces)
                {
                    if (board.InterfaceID == nInterfaceID)
                    {
                        // The EVO choice comes from the board's EvoModulesInfo list rather than
                        // from m_isEdgeEvo, so this report can read through a different map than
                        // the commit path uses.
                        isEvo = board.EvoModulesInfo != null && board.EvoModulesInfo.Count > 0;
                        switch (board.BoardType)
                        {
                            case BoardType.V100:
                                sb.AppendFormat("{1}V100 board at ID {0}\r\n",
                                    nInterfaceID,
                                    isEvo ? "EVO Emulated " : string.Empty);
                                // An EVO-emulated V100 is read through the reduced map, so its
                                // door 2 and tamper addresses are not listed.
                                mapMemeory = isEvo ? m_aEvoV100AddressMap : m_aV100AddressMap;
                                break;

                            case BoardType.V200:
                                sb.AppendFormat("{1}V200 board at ID {0}\r\n",
                                    nInterfaceID,
                                    isEvo ? "EVO Emulated " : string.Empty);
                                mapMemeory = isEvo ? m_aEvoV200AddressMap : m_aV200AddressMap;
                                break;

                            case BoardType.V300:
                                sb.AppendFormat("V300 board at ID {0}\r\n",
                                    nInterfaceID);
                                // V300 has a single map whatever the EVO state.
                                mapMemeory = m_aV300AddressMap;
                                break;

                            case BoardType.V2000:
                                sb.Append("V2000\r\n");
                                // The controller case prints no interface ID because the
                                // controller is not tied to one here.
                                mapMemeory = m_aV2000AddressMap;
                                break;

                            case BoardType.Edge:
                                sb.Append("EdgeReader\r\n");
                                mapMemeory = m_aEdgeAddressMap;
                                break;

                            case BoardType.EH400:
                                sb.Append("EdgeEH400Reader\r\n");
                                mapMemeory = m_aEdgeAddressMap;
                                break;
                        }

                        // Stops at the first board with the ID; an unlisted ID, or a board type
                        // without a case, leaves the map null.
                        break;
                    }
                }
            }

            if (mapMemeory != null)
            {
                // this could take a while
                foreach (RomSettingBase setting in mapMemeory)
                {
                    try
                    {
                        // Values come through Get, so addresses already in the table are reported
                        // from memory rather than reread, and new reads stay cached afterwards.
                        RomSettingBase val = Get(setting.MemType, nInterfaceID, isEvo, setting.Address) as RomSettingBase;
                        if (val != null)
                        {
                            sb.AppendFormat("{0}\r\n", val);
                        }
                    }
                    catch (Exception)
                    {
                        // A failing entry adds an error line naming the setting, and the loop
                        // carries on with the next address.
                        sb.AppendFormat("->!Error while reading {0}!<-\r\n", setting.Description);
                    }
                }

                TimeSpan duration = DateTime.UtcNow - dtStart;
                return sb.ToString();
            }
            else
            {
                // Returned for interface IDs that are not among the kept boards, which includes
                // V1000 and EH400 boards dropped by the constructor.
                return "This interface ID is unknown";
            }
        }
        #endregion

        #region Helper Functions
        #region File Management
        /// <summary>
        /// Gets the EEPROM cache file path.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        /// <returns>The path of the XML file of the VertX descriptor</returns>
        /// <exception cref="IOException">Unable to create the VertX EEPROM Cache folder. Mac address</exception>
        private static string GetEEPROMCacheFilePath(string macAddress)
        {
            // Both cases throw before any folder is looked up.
            if (string.IsNullOrEmpty(macAddress) || macAddress.Equals("00:00:00:00:00:00"))
            {
                throw new IOException("Could not create the VertX EEPROM Cache folder. Mac address is invalid.");
            }

            string eepromCachePath = VertXFileLocation.GetVertXEepromCachePath(true);
            // The MAC address is turned into a form usable in a file name, giving one XML file per
            // unit in the shared cache folder.
            string macAddressDirName = VertXFileLocation.ConvertMacAddressToValidPathFormat(macAddress);
            string eepromFileName = $@"{macAddressDirName}.xml";
            return Path.Combine(eepromCachePath, eepromFileName);
        }
        #endregion

        /// <summary>
        /// Returns, per interface of the desired descriptor, only the writable settings whose
        /// address, value or disabled flag differ from the cache. The interfaces are deep copies,
        /// so the caller can narrow them without touching the input. Interfaces absent from the
        /// cache come back whole, and cached interfaces missing from the desired side are ignored.
        /// Example: desired interface 1 holds three writable pairs and one has a new value, so one
        /// copy of interface 1 carrying only that pair comes back.
        /// </summary>
        private static List<Descriptor.EEPROMInterface> GetEEPROMDifferences(EepromDescriptor currentDescriptor, EepromDescriptor cachedDescriptor)
        {
            List<Descriptor.EEPROMInterface> modifiedInterfaces = new List<Descriptor.EEPROMInterface>();

            // Each side's list is fetched once; the lambdas below scan the cached list linearly
            // for each desired interface and for each setting.
            var currentInterfaces = currentDescriptor.GetEEPROMInterfaces();
            var cachedInterfaces = cachedDescriptor.GetEEPROMInterfaces();

            foreach (var currentInterface in currentInterfaces)
            {
                if (currentInterface.Type == BoardType.EH400)
                {
                    // EH400 EEPROM can't be modified. Skip it.
                    continue;
                }

                Descriptor.EEPROMInterface cachedInterface;
                // Interfaces match on board type and interface ID together; Single throws
                // InvalidOperationException if the cache holds the same combination twice.
                if (cachedInterfaces.Any(cache => cache.Type == currentInterface.Type && cache.InterfaceID == currentInterface.InterfaceID))
                {
                    cachedInterface = cachedInterfaces.Single(cache => cache.Type == currentInterface.Type && cache.InterfaceID == currentInterface.InterfaceID);
                }
                else
                {
                    // Without a cached counterpart every setting is copied, non-writable addresses
                    // included, because this path skips the IsWritableEepromAddress filter.
                    modifiedInterfaces.Add(currentInterface.DeepCopy());
                    continue;
                }

                List<Descriptor.EEPROMPair> modifiedSettings = new List<Descriptor.EEPROMPair>();
                foreach (var currentSetting in currentInterface.Settings)
                {
                    // Read-only addresses never count as changes, whatever their values.
                    if (!IsWritableEepromAddress(currentSetting.Address))
                    {
                        continue;
                    }

                    // When the cache lacks the address, SingleOrDefault returns the default pair
                    // and the comparison runs against it; two cached pairs with one address throw
                    // InvalidOperationException.
                    Descriptor.EEPROMPair cachedoSetting = cachedInterface.Settings.SingleOrDefault(cache => cache.Address == currentSetting.Address);
                    if (cachedoSetting.Address != currentSetting.Address || cachedoSetting.Value != currentSetting.Value || cachedoSetting.Disabled != currentSetting.Disabled)
                    {
                        modifiedSettings.Add(currentSetting);
                    }
                }

                if (modifiedSettings.Any())
                {
                    // The copy keeps the interface's other fields, EVO modules included, while its
                    // settings are narrowed to the changed pairs.
                    Descriptor.EEPROMInterface modifiedInterface = currentInterface.DeepCopy();
                    modifiedInterface.Settings = modifiedSettings.ToArray();
                    modifiedInterfaces.Add(modifiedInterface);
                }
            }

            return modifiedInterfaces;
        }

        /// <summary>
        /// Compares V1000 local A2D limit sets by address. A set counts as changed when any of its
        /// four bounds or its disabled flag differs from the cached set with that address. Only the
        /// desired side is walked, so cached sets without a desired counterpart are ignored.
        /// </summary>
        private static List<Descriptor.LocalA2DLimits> GetLocalA2DLimitDifferences(EepromDescriptor currentDescriptor, EepromDescriptor cachedDescriptor)
        {
            List<Descriptor.LocalA2DLimits> modifiedLimits = new List<Descriptor.LocalA2DLimits>();

            var currentInterfaceEepromSettings = currentDescriptor.GetLocalA2DLimits();
            var cachedInterfaceEepromSettings = cachedDescriptor.GetLocalA2DLimits();

            foreach (var currentSetting in currentInterfaceEepromSettings)
            {
                // SingleOrDefault throws if the cache holds two sets for one address.
                var cachedInterfaceSetting = cachedInterfaceEepromSettings.SingleOrDefault(cache => cache.Address == currentSetting.Address);

                if (cachedInterfaceSetting.Address != currentSetting.Address
                    || cachedInterfaceSetting.HRLL != currentSetting.HRLL
                    || cachedInterfaceSetting.HRUL != currentSetting.HRUL
                    || cachedInterfaceSetting.LRLL != currentSetting.LRLL
                    || cachedInterfaceSetting.LRUL != currentSetting.LRUL
                    || cachedInterfaceSetting.Disabled != currentSetting.Disabled)
                {
                    modifiedLimits.Add(currentSetting);
                }
            }

            return modifiedLimits;
        }

        /// <summary>
        /// Same comparison for V1000 local debounce values, on address and value only; debounce
        /// values carry no disabled flag.
        /// </summary>
        private static List<Descriptor.EEPROMPair> GetLocalDebounceDifferences(EepromDescriptor currentDescriptor, EepromDescriptor cachedDescriptor)
        {
            List<Descriptor.EEPROMPair> modifiedDebounceValues = new List<Descriptor.EEPROMPair>();

            var currentInterfaceEepromSettings = currentDescriptor.GetLocalDebounceValues();
            var cachedInterfaceEepromSettings = cachedDescriptor.GetLocalDebounceValues();

            foreach (var currentSetting in currentInterfaceEepromSettings)
            {
                var cachedInterfaceSetting = cachedInterfaceEepromSettings.SingleOrDefault(cache => cache.Address == currentSetting.Address);

                if (cachedInterfaceSetting.Address != currentSetting.Address
                    || cachedInterfaceSetting.Value != currentSetting.Value)
                {
                    modifiedDebounceValues.Add(currentSetting);
                }
            }
            return modifiedDebounceValues;
        }

        /// <summary>
        /// Decides what a disabled pair is written as: 255 for the HRUL addresses listed, 0 for any
        /// other address. The list is rebuilt on every call and repeats the shared HRUL addresses
        /// once per board family, which does not change the Contains result. Example: a disabled
        /// tamper limit set goes out as 255 for HRUL and 0 for HRLL, LRUL and LRLL.
        /// </summary>
        private static ushort GetEEPROMDisabledValue(ushort address)
        {
            List<ushort> ushortsMaxedForDisabled = new List<ushort>()
            {
                // V100
                (ushort)AddressMapVertx.AcADLimitsHrul,
                (ushort)AddressMapVertx.BatteryADLimitsHrul,
                (ushort)AddressMapVertx.Door1ADLimitsHrul,
                (ushort)AddressMapVertx.Door2ADLimitsHrul,
                (ushort)AddressMapVertx.Door1RexADLimitsHrul,
                (ushort)AddressMapVertx.Door2RexADLimitsHrul,
                (ushort)AddressMapVertx.TamperADLimitsHrul,
                // V200
                (ushort)AddressMapVertx.AcADLimitsHrul,
                (ushort)AddressMapVertx.BatteryADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint16ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint15ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint14ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint13ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint12ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint11ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint10ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint9ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint8ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint7ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint6ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint5ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint4ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint3ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint2ADLimitsHrul,
                (ushort)AddressMapVertx.InputPoint1ADLimitsHrul,
                (ushort)AddressMapVertx.TamperADLimitsHrul,
                // V300
                (ushort)AddressMapVertx.AcADLimitsHrul,
                (ushort)AddressMapVertx.BatteryADLimitsHrul,
                (ushort)AddressMapVertx.Door1RexADLimitsHrul,
                (ushort)AddressMapVertx.Door1ADLimitsHrul,
                (ushort)AddressMapVertx.TamperADLimitsHrul,
                // Edge
                (ushort)AddressMapVertx.AcADLimitsHrul,
                (ushort)AddressMapVertx.BatteryADLimitsHrul,
                (ushort)AddressMapVertx.Door1ADLimitsHrul,
                (ushort)AddressMapVertx.Door1RexADLimitsHrul,
                (ushort)AddressMapVertx.TamperADLimitsHrul,
                // V2000
                (ushort)AddressMapVertx.AcADLimitsHrul,
                (ushort)AddressMapVertx.BatteryADLimitsHrul,
                (ushort)AddressMapVertx.Door1ADLimitsHrul,
                (ushort)AddressMapVertx.Door2ADLimitsHrul,
                (ushort)AddressMapVertx.Door1RexADLimitsHrul,
                (ushort)AddressMapVertx.Door2RexADLimitsHrul,
                (ushort)AddressMapVertx.TamperADLimitsHrul,
            };

            // Only the HRUL addresses get the upper value; every other address, limit or not, gets
            // the lower one.
            if (ushortsMaxedForDisabled.Contains(address))
            {
                return DisabledUpperLimitValue;
            }
            else
            {
                return DisabledLowerLimitValue;
            }
        }

        /// <summary>
        /// Recognizes the disabled pattern read back from a V1000 local input: HRUL at 255 and the
        /// other three at 0. Any other combination, such as 255, 0, 0, 1, reads as enabled.
        /// </summary>
        private static bool IsLocalA2DDisabled(byte hrul, byte hrll, byte lrul, byte lrll)
        {
            return hrul == DisabledUpperLimitValue
                && hrll == DisabledLowerLimitValue
                && lrul == DisabledLowerLimitValue
                && lrll == DisabledLowerLimitValue;
        }

        /// <summary>
        /// Produces the same pattern for WriteToUnit, so a disabled set that is written and read
        /// back is recognized again by IsLocalA2DDisabled.
        /// </summary>
        private static void GetLocalA2DDisabledValues(out byte hrul, out byte hrll, out byte lrul, out byte lrll)
        {
            hrul = DisabledUpperLimitValue;
            hrll = DisabledLowerLimitValue;
            lrul = DisabledLowerLimitValue;
            lrll = DisabledLowerLimitValue;
        }


        #region Datastore-to-Unit converters
        /// <summary>
        /// Encodes the door's automatic request-to-exit flag: true gives 1, false gives 0.
        /// </summary>
        internal static ushort ConvertGrantOnRexToEepromValue(bool grantOnRex)
        {
            return (ushort)(grantOnRex ? 1 : 0);
        }

        /// <summary>
        /// Sets the REX mode and REX open time of one input wired to a REX access point. The mode
        /// is written only when the door has an AutoRequestToExitAccessPoint behavior; otherwise
        /// that address keeps the value built from the unit descriptor. The open time is always
        /// written, from the door's normal grant time unless an override applies. A missing input
        /// descriptor or door only logs and returns, leaving both addresses as built from the unit
        /// descriptor.
        /// </summary>
        private static void UpdateRexRelatedEepromValues(
            IDatastoreProxy proxy,
            IBOAccessPoint boAP,
            IBODevice boDevice,
            EepromDescriptor eepromValues,
            ILogger logger)
        {
            //Get the version 600 descriptor from the datastore
            InputDescriptor inputVertxDescriptor = DeviceExtensionManager.Instance.GetInput(ExtensionId.VertXReader, boDevice.XmlData) as InputDescriptor;

            if (inputVertxDescriptor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve the descriptor for input '{0}'", boDevice.EntityGuid);
                return;
            }

            //Get the door owning the access point
            IBODoor boDoor = proxy.EntityManager.GetEntity<IBODoor>(boAP.Door);
            // The door is resolved through the access point, not the device.
            if (boDoor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve door '{0}'", boAP.Door);
                return;
            }

            bool? automaticRequestToExit = null;

            //The REX input point should trigger a bypassing of the unit's credential verification
            IBehavior behavior = boDoor.GetBehavior(BehaviorType.AutoRequestToExitAccessPoint);
            if (behavior != null)
            {
                automaticRequestToExit = behavior.Active;
                // Active goes to the EEPROM whether true or false, so an inactive behavior still
                // writes 0.
                ushort grantOnRex = ConvertGrantOnRexToEepromValue(automaticRequestToExit.Value);

                //Set the operating mode (grantOnRex or ignore)
                eepromValues.SetEEPROMSetting(inputVertxDescriptor.Board,
                    (int)inputVertxDescriptor.InterfaceID,
                    inputVertxDescriptor.AutomaticRequestToExitEEPROMAddress,
                    grantOnRex);
            }

            //Set the REX open time
            uint rexOpenTime = boDoor.NormalGrantTime;
            uint overriddenRexOpenTime;
            // MustOverrideRexOpenTime takes no input from this door; when it answers true, its
            // value replaces the grant time for every REX input.
            if (VertXInputExtension.MustOverrideRexOpenTime(out overriddenRexOpenTime))
            {
                rexOpenTime = overriddenRexOpenTime;
            }
            // Example: a 5 s grant time becomes 200 ticks of 25 ms.
            ushort dlockTime = ConvertValueInSecondsToEepromValue(rexOpenTime);
            eepromValues.SetEEPROMSetting(
                inputVertxDescriptor.Board,
                (int)inputVertxDescriptor.InterfaceID,
                inputVertxDescriptor.RexOpenTimeEEPROMAddress, dlockTime);
        }

        /// <summary>
        /// Writes the door-held-open time of an input attached to a door sensor, but only when the
        /// door's DoorLeftOpenTooLong behavior exists, is active and its XML deserializes; in every
        /// other case the held time keeps the value built from the unit descriptor.
        /// </summary>
        private static void UpdateDoorSensorRelatedEepromValues(
            IDatastoreProxy proxy,
            IBOAccessPoint boAP,
            IBODevice boDevice,
            EepromDescriptor eepromValues,
            ILogger logger)
        {
            //Get the version 600 descriptor from the datastore
            InputDescriptor inputVertxDescriptor = DeviceExtensionManager.Instance.GetInput(ExtensionId.VertXReader, boDevice.XmlData) as InputDescriptor;
            if (inputVertxDescriptor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve the descriptor for input '{0}'", boDevice.EntityGuid);
                return;
            }

            //Get the door owning the access point
            IBODoor boDoor = proxy.EntityManager.GetEntity<IBODoor>(boAP.Door);
            if (boDoor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve door '{0}'", boAP.Door);
                return;
            }

            //Retrieve the door held open alarm time as configured by the user
            IBehavior behavior = boDoor.GetBehavior(BehaviorType.DoorLeftOpenTooLong);
            if (behavior != null && behavior.Active)
            {
                DoorOpenForTooLong dotBehavior = DoorOpenForTooLong.Deserialize(behavior.XmlData);
                if (dotBehavior != null)
                {
                    // The delay in seconds goes through the same 25 ms conversion and 1620 s cap
                    // as the grant times; 30 s gives 1200.
                    ushort value = ConvertValueInSecondsToEepromValue(dotBehavior.DoorOpenedForTooLongDelay);
                    eepromValues.SetEEPROMSetting(
                        inputVertxDescriptor.Board,
                        (int)inputVertxDescriptor.InterfaceID,
                        inputVertxDescriptor.HeldOpenTimeEEPROMAddress,
                        value);
                }
            }
        }

        /// <summary>
        /// The cap keeps the result at most 1620 * 1000 / 25 = 64800, below the 65535 a ushort
        /// holds; 2000 s is clamped to 1620 and also gives 64800. Zero stays zero, and the division
        /// is always exact because each whole second is 40 ticks.
        /// </summary>
        internal static ushort ConvertValueInSecondsToEepromValue(uint valueInSeconds)
        {
            // Clamp so that the value, counted in 25ms intervals, still fits in 16 bits
            const uint maxSupportedValueInSeconds = 1620;

            if (valueInSeconds > maxSupportedValueInSeconds)
            {
                valueInSeconds = maxSupportedValueInSeconds;
            }

            //Convert the seconds to 25ms intervals
            return Convert.ToUInt16((valueInSeconds * 1000) / 25);
        }

        /// <summary>
        /// For a door lock output, fills the normal grant, extended grant and minimum open time
        /// words from the door's normal grant time, extended grant time and relock delay, each in
        /// 25 ms ticks. A missing output descriptor or door only logs, leaving those addresses at
        /// the values built from the unit descriptor.
        /// </summary>
        private static void UpdateDoorLockRelatedEepromValues(
            IDatastoreProxy proxy,
            IBOAccessPoint boAP,
            IBODevice boDevice,
            EepromDescriptor eepromValues,
            ILogger logger)
        {
            //Get the version 600 descriptor from the datastore
            OutputDescriptor outputVertxDescriptor = DeviceExtensionManager.Instance.GetOutput(ExtensionId.VertXReader, boDevice.XmlData) as OutputDescriptor;

            if (outputVertxDescriptor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve the descriptor for output '{0}'", boDevice.EntityGuid);
                return;
            }

            //Get the door which owns this access point
            IBODoor boDoor = proxy.EntityManager.GetEntity<IBODoor>(boAP.Door);
            if (boDoor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve door '{0}'", boAP.Door);
                return;
            }

            // Example: a 3 s normal grant time writes 120.
            ushort normalTime = ConvertValueInSecondsToEepromValue(boDoor.NormalGrantTime);
            eepromValues.SetEEPROMSetting(outputVertxDescriptor.Board,
                (int)outputVertxDescriptor.InterfaceID,
                outputVertxDescriptor.EEPROMAddress_NormalGrantTime, normalTime);

            ushort extendedTime = ConvertValueInSecondsToEepromValue((uint)boDoor.ExtendedGrantTime);
            eepromValues.SetEEPROMSetting(outputVertxDescriptor.Board,
                (int)outputVertxDescriptor.InterfaceID,
                outputVertxDescriptor.EEPROMAddress_ExtendedGrantTime, extendedTime);

            // The relock delay is what feeds the minimum open time address.
            ushort minimumOpenTime = ConvertValueInSecondsToEepromValue((uint)boDoor.DoorRelockDelay);
            eepromValues.SetEEPROMSetting(outputVertxDescriptor.Board,
                (int)outputVertxDescriptor.InterfaceID,
                outputVertxDescriptor.EEPROMAddress_MinOpenTime, minimumOpenTime);
        }

        /// <summary>
        /// Builds the full set of EEPROM values the datastore asks for: it starts from the unit
        /// descriptor's own EepromDescriptor and then overwrites door, elevator and reader related
        /// addresses device by device. Lookup failures for single devices are logged and skipped,
        /// while a missing unit, a unit of another extension type or an unreadable unit descriptor
        /// throw; CommitEEPROM calls this before taking its lock, so such a throw touches neither
        /// cache nor unit.
        /// </summary>
        private EepromDescriptor ConstructEepromValuesFromProxy(IDatastoreProxy proxy, Guid unitId)
        {
            Lantedor.Guard.ArgumentNotNull(proxy, "proxy");
            Lantedor.Guard.NotEmptyGuid(unitId, "unitId");
            Lantedor.Guard.ArgumentNotNull(m_oLogger, "logger");

            m_oLogger.TraceInformation("Building the list of EEPROM values to push to unit '{0}' using the datastore proxy", unitId);

            //Get the unit from the datastore
            IBOAccessControlUnit boUnit = proxy.EntityManager.GetEntity<IBOAccessControlUnit>(unitId);
            // A unit that cannot be loaded is an argument error for the caller.
            if (boUnit == null)
            {
                throw new ArgumentException(string.Format("Unable to retrieve unit '{0}'", unitId));
            }

            if (boUnit.ExtensionType != ExtensionId.VertXReader)
            {
                throw new InvalidOperationException(string.Format("Unexpected extension type for unit '{0}'", boUnit.Name));
            }

            Stopwatch prefetchWatch = Stopwatch.StartNew();
            // Devices are prefetched with their base fields and XML in one batch ahead of the
            // per-device GetEntity calls in the loop; the elapsed time is traced.
            PrefetchHelper.PrefetchEntitiesStandard(proxy, boUnit.Devices, ValidFlags.Base | ValidFlags.XmlData);
            prefetchWatch.Stop();
            m_oLogger.TracePerformance("ConstructEepromValuesFromProxy: prefetch took {0} ms", prefetchWatch.ElapsedMilliseconds);

            Stopwatch buildWatch = Stopwatch.StartNew();

            //Get the version 600 descriptor from the datastore
            Descriptor unitVertxDescriptor = DeviceExtensionManager.Instance.GetDescriptor(ExtensionId.VertXReader, boUnit.SpecificExtensionXml) as Descriptor;
            if (unitVertxDescriptor == null)
            {
                throw new InvalidOperationException(string.Format("Unable to retrieve extension descriptor for unit '{0}'", boUnit.Name));
            }

            // This baseline holds every address the descriptor defines; the loop only overwrites
            // some of them, so an address no device touches keeps the descriptor's value.
            EepromDescriptor eepromValues = unitVertxDescriptor.ConstructEepromDescriptor();

            foreach (Guid deviceGuid in boUnit.Devices)
            {
                IBODevice boDevice = proxy.EntityManager.GetEntity<IBODevice>(deviceGuid);
                if (boDevice == null)
                {
                    m_oLogger.TraceInformation("Error: Unable to retrieve device '{0}'", deviceGuid);
                    continue;
                }

                // Devices without an access point list contribute nothing.
                if (boDevice.AccessPoint == null)
                {
                    continue;
                }

                switch (boDevice.DeviceType)
                {
                    case DeviceType.Input:
                    {
                        // Only the first access point of a device is used; an empty GUID skips the
                        // device. Inside the switch, continue moves on to the next device.
                        Guid accessPointGuid = boDevice.AccessPoint.FirstOrDefault();
                        if (accessPointGuid == Guid.Empty)
                        {
                            continue;
                        }

                        IBOAccessPoint boAP = proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
                        if (boAP == null)
                        {
                            m_oLogger.TraceInformation("Error: Unable to retrieve access point '{0}'", accessPointGuid);
                            continue;
                        }

                        // Other input access point types leave the input's addresses unchanged.
                        if (boAP.AccessPointType == AccessPointType.Rex)
                        {
                            UpdateRexRelatedEepromValues(proxy, boAP, boDevice, eepromValues, m_oLogger);
                        }
                        else if (boAP.AccessPointType == AccessPointType.DoorSensor)
                        {
                            UpdateDoorSensorRelatedEepromValues(proxy, boAP, boDevice, eepromValues, m_oLogger);
                        }
                        break;
                    }
                    case DeviceType.Output:
                    {
                        Guid accessPointGuid = boDevice.AccessPoint.FirstOrDefault();
                        if (accessPointGuid == Guid.Empty)
                        {
                            continue;
                        }

                        IBOAccessPoint boAP = proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
                        if (boAP == null)
                        {
                            m_oLogger.TraceInformation("Error: Unable to retrieve access point '{0}'", accessPointGuid);
                            continue;
                        }

                        // A floor output takes its grant times from the elevator relay timeout
                        // instead of from a door.
                        if (boAP.AccessPointType == AccessPointType.DoorLock)
                        {
                            UpdateDoorLockRelatedEepromValues(proxy, boAP, boDevice, eepromValues, m_oLogger);
                        }
                        else if (boAP.AccessPointType == AccessPointType.FloorOutput)
                        {
                            UpdateFloorOutputRelatedEepromValues(proxy, boAP, boDevice, eepromValues, m_oLogger);
                        }

                        // Independent of the type branch above: any output whose access point
                        // names an elevator also goes through the elevator update, which runs
                        // after the floor update and can zero the direct grant time.
                        if (boAP.Elevator != Guid.Empty)
                        {
                            UpdateElevatorRelatedEepromValues(proxy, boAP, boDevice, eepromValues, m_oLogger);
                        }
                        break;
                    }
                    case DeviceType.Reader:
                        UpdateReaderImAliveEepromValues(proxy, boUnit, boDevice, eepromValues, m_oLogger);
                        break;
                }
            }

            buildWatch.Stop();
            m_oLogger.TracePerformance("Building the list of EEPROM values to push took {0} ms", buildWatch.ElapsedMilliseconds);

            return eepromValues;
        }

        /// <summary>
        /// Uses the elevator's relay timeout for both the normal and the extended grant time of a
        /// floor output, so both words get the same tick count; a 10 s timeout writes 400 to each.
        /// </summary>
        private static void UpdateFloorOutputRelatedEepromValues(
            IDatastoreProxy proxy,
            IBOAccessPoint boAP,
            IBODevice boDevice,
            EepromDescriptor eepromValues,
            ILogger logger)
        {
            //Get the version 600 descriptor from the datastore
            OutputDescriptor outputVertxDescriptor = DeviceExtensionManager.Instance.GetOutput(ExtensionId.VertXReader, boDevice.XmlData) as OutputDescriptor;

            if (outputVertxDescriptor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve the descriptor for output '{0}'", boDevice.EntityGuid);
                return;
            }

            //Get the elevator which owns this access point
            IBOElevator boElevator = proxy.EntityManager.GetEntity<IBOElevator>(boAP.Elevator);
            // The elevator comes from the access point; a missing one leaves both grant times as
            // built from the unit descriptor.
            if (boElevator == null)
            {
                logger.TraceInformation("Error: Unable to retrieve elevator '{0}'", boAP.Elevator);
                return;
            }

            ushort globalTimeout = ConvertValueInSecondsToEepromValue((uint)boElevator.ElevatorRelayTimeout);
            eepromValues.SetEEPROMSetting(outputVertxDescriptor.Board,
                (int)outputVertxDescriptor.InterfaceID,
                outputVertxDescriptor.EEPROMAddress_NormalGrantTime, globalTimeout);

            eepromValues.SetEEPROMSetting(outputVertxDescriptor.Board,
                (int)outputVertxDescriptor.InterfaceID,
                outputVertxDescriptor.EEPROMAddress_ExtendedGrantTime, globalTimeout);
        }

        /// <summary>
        /// Acts only when the elevator grants free access on its normal output. The output's direct
        /// grant time is then set to 0 on V100, V200, V300, V2000 and Edge boards; other board
        /// types, and elevators without free access, keep the existing value.
        /// </summary>
        private static void UpdateElevatorRelatedEepromValues(
            IDatastoreProxy proxy,
            IBOAccessPoint boAP,
            IBODevice boDevice,
            EepromDescriptor eepromValues,
            ILogger logger)
        {
            //Get the version 600 descriptor from the datastore
            OutputDescriptor outputVertxDescriptor = DeviceExtensionManager.Instance.GetOutput(ExtensionId.VertXReader, boDevice.XmlData) as OutputDescriptor;

            if (outputVertxDescriptor == null)
            {
                logger.TraceInformation($"Error: Unable to retrieve the descriptor for output '{boDevice.EntityGuid}'");
                return;
            }

            //Get the elevator which owns this access point
            IBOElevator boElevator = proxy.EntityManager.GetEntity<IBOElevator>(boAP.Elevator);
            if (boElevator == null)
            {
                logger.TraceInformation($"Error: Unable to retrieve elevator '{boAP.Elevator}'");
                return;
            }

            //Free access on the normal output: no direct grant time on the boards supporting it
            if (boElevator.IsFreeAccessOnNormalOutput)
            {
                switch (outputVertxDescriptor.Board)
                {
                    case BoardType.V100:
                    case BoardType.V200:
                    case BoardType.V300:
                    case BoardType.V2000:
                    case BoardType.Edge:
                        // Zero is written as is, without going through the seconds conversion.
                        eepromValues.SetEEPROMSetting(outputVertxDescriptor.Board,
                            (int)outputVertxDescriptor.InterfaceID,
                            outputVertxDescriptor.EEPROMAddress_DirectGrantTime, 0);
                        break;
                }
            }
        }

        private void UpdateReaderImAliveEepromValues(
            IDatastoreProxy proxy,
            IBOAccessControlUnit boUnit,
            IBODevice boDevice,
            EepromDescriptor eepromValues,
            ILogger logger)
        {
            //Get the version 600 descriptor from the datastore
            Descriptor unitVertxDescriptor = DeviceExtensionManager.Instance.GetDescriptor(ExtensionId.VertXReader, boUnit.SpecificExtensionXml) as Descriptor;
            if (unitVertxDescriptor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve the descriptor for unit '{0}'", boUnit.EntityGuid);
                return;
            }

            //Get the V800.1 Reader Descriptor
            ReaderDescriptor readerVertxDescriptor = DeviceExtensionManager.Instance.GetReader(ExtensionId.VertXReader, boDevice.XmlData) as ReaderDescriptor;
            if (readerVertxDescriptor == null)
            {
                logger.TraceInformation("Error: Unable to retrieve the descriptor for reader '{0}'", boDevice.EntityGuid);
                return;
            }

            // The enable and report flags use the same condition, so they always carry the same
            // value.
            ushort enableImAlive = Convert.ToUInt16(
                unitVertxDescriptor.ReaderImAlive &&
                boDevice.AccessPoint.Count > 0 ?
                0 :
                255);

            ushort enableImAliveReport = Convert.ToUInt16(
                unitVertxDescriptor.ReaderImAlive &&
                boDevice.AccessPoint.Count > 0 ?
                0 :
                255);

            // The timeout is encoded by GetTimeoutValueFromSetting, so 30 seconds writes 30 and 2
            // minutes writes 130.
            ushort imAliveTimerSec = GetTimeoutValueFromSetting(
                unitVertxDescriptor.ReaderImAliveTimeout,
                unitVertxDescriptor.ReaderImAliveTimeoutUnit);

            //Only the V2000, V100 and Edge support I AM ALIVE
            if (readerVertxDescriptor.Board == BoardType.V2000 ||
                readerVertxDescriptor.Board == BoardType.V100 ||
                readerVertxDescriptor.Board == BoardType.Edge)
            {
                // Other board types get none of the three words, even though the values were
                // computed.
                eepromValues.SetEEPROMSetting(readerVertxDescriptor.Board,
                    (int)readerVertxDescriptor.InterfaceID,
                    readerVertxDescriptor.ReaderImAliveEnabledEepromAddress,
                    enableImAlive);

                eepromValues.SetEEPROMSetting(readerVertxDescriptor.Board,
                    (int)readerVertxDescriptor.InterfaceID,
                    readerVertxDescriptor.ReaderImAliveReportEnabledEepromAddress,
                    enableImAliveReport);

                eepromValues.SetEEPROMSetting(readerVertxDescriptor.Board,
                    (int)readerVertxDescriptor.InterfaceID,
                    readerVertxDescriptor.ReaderImAliveTimeEepromAddress,
                    imAliveTimerSec);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Label used in commit log lines: the unit's datastore name when a proxy unit is set,
        /// otherwise the short MAC.
        /// </summary>
        public string UnitDescription
        {
            get
            {
                return (m_extension.ProxyUnit == null) ? m_vertxApi.ShortMacAddress : m_extension.ProxyUnit.Name;
            }
        }

        /// <summary>
        /// Determines whether the EEPROM values in the datastore are different than
        /// those already known by the cache 
        /// </summary>
        /// <param name="eepromValues">The values in the datastore</param>
        /// <returns>Indicates whether there are any changes in the EEPROM that must be pushed</returns>
        public bool IsAnyEepromValueChanged(EepromDescriptor eepromValues = null)
        {
            if (eepromValues == null)
            {
                // With no argument, the desired values are rebuilt from the datastore, which
                // throws on the same unit errors as CommitEEPROM.
                eepromValues = ConstructEepromValuesFromProxy(m_extension.DSProxy, m_extension.UnitGuid.Value);
            }

            //Get the cache; with none yet (a unit's first connection), the commit reads the unit first and writes what differs
            EepromDescriptor cachedDescriptor = GetCachedDescriptor();
            if (cachedDescriptor == null)
            {
                return true;
            }

            //Determine the differences that are found between the values of the unit and the cached values of the descriptors.
            List<Descriptor.EEPROMInterface> differences = GetEEPROMDifferences(eepromValues, cachedDescriptor);
            // The same three comparisons CommitEEPROM makes, but nothing is written and the cache
            // file is left as it is.
            List<Descriptor.LocalA2DLimits> limitDifferences = GetLocalA2DLimitDifferences(eepromValues, cachedDescriptor);
            List<Descriptor.EEPROMPair> debounceDifferences = GetLocalDebounceDifferences(eepromValues, cachedDescriptor);

            m_commitLogger.TraceDebug($"Cached EEPROM settings differences {differences.Count} for unit [{UnitDescription}].");
            m_commitLogger.TraceDebug($"Cached Local A2D Limits differences {limitDifferences.Count} for unit [{UnitDescription}].");
            m_commitLogger.TraceDebug($"Cached Local Debounce Values differences {debounceDifferences.Count} for unit [{UnitDescription}].");

            // True when the current cache differs in any of the three kinds of values.
            return differences.Any() || limitDifferences.Any() || debounceDifferences.Any();
        }

        /// <summary>
        /// Marker file beside the cache; its existence alone, checked by IsRequestedEepromReread,
        /// makes the next CommitEEPROM discard the cache and reread the unit.
        /// </summary>
        private string RequestEepromRereadPath => $"{m_eepromCacheFilePath}.recreate";

        /// <summary>
        /// Utility to request that EEPROM be reread off of the unit during the next EEPROM commit.
        /// </summary>
        public void RequestEepromReread()
        {
            // Creates an empty marker only if none exists; the stream File.Create returns is
            // disposed at once so the file is not left open.
            if (!File.Exists(RequestEepromRereadPath))
            {
                File.Create(RequestEepromRereadPath).Dispose();
            }
        }

        /// <summary>
        /// Only existence matters; the marker's content is never read.
        /// </summary>
        internal bool IsRequestedEepromReread => File.Exists(RequestEepromRereadPath);

        /// <summary>
        /// Commits the EEPROM setting to Vertx
        /// </summary>
        public void CommitEEPROM()
        {
            // A disposed manager skips the commit without any log line.
            if (m_isDisposed)
            {
                return;
            }

            bool writeEepromFailure = false;
            // The desired values are built from the datastore before the cache lock is taken, so a
            // datastore failure throws without touching the cache or the unit.
            EepromDescriptor eepromValues = ConstructEepromValuesFromProxy(m_extension.DSProxy, m_extension.UnitGuid.Value);

            m_commitLogger.TracePerformance($"Start EEPROM setting processing on unit [{UnitDescription}].");

            // Begin critical section
            lock (m_cachedEEPROMSyncObject)
            {
                // A marker left by a failed commit or by RequestEepromReread wipes both cache and
                // marker here, so the code below rebuilds the cache by reading the unit.
                if (IsRequestedEepromReread)
                {
                    ClearAll();
                }

                EepromDescriptor cachedDescriptor = GetCachedDescriptor();
                if (cachedDescriptor == null)
                {
                    // With no cache, every writable byte and word setting of the current
                    // descriptor, plus the V1000 local limits and debounce values, is read from
                    // the unit and saved first. The comparison that follows then writes only what
                    // the datastore changes relative to the unit's actual contents.
                    InitializeEepromCacheDescriptor(m_extension.CurrentDescriptor);
                    cachedDescriptor = GetCachedDescriptor();
                }

                try
                {
                    //Determine the differences that are found between the values pushed by the proxy and the cached values of the descriptors.
                    //Only these values that are determined to be different will be re-committed.
                    List<Descriptor.EEPROMInterface> differences = GetEEPROMDifferences(eepromValues, cachedDescriptor);
                    List<Descriptor.LocalA2DLimits> limitDifferences = GetLocalA2DLimitDifferences(eepromValues, cachedDescriptor);
                    List<Descriptor.EEPROMPair> debounceDifferences = GetLocalDebounceDifferences(eepromValues, cachedDescriptor);

                    m_commitLogger.TraceDebug($"Cached EEPROM settings differences {differences.Count} for unit [{UnitDescription}].");
                    m_commitLogger.TraceDebug($"Cached Local A2D Limits differences {limitDifferences.Count} for unit [{UnitDescription}].");
                    m_commitLogger.TraceDebug($"Cached Local Debounce Values differences {debounceDifferences.Count} for unit [{UnitDescription}].");

                    // Nothing is written, and the unit is not locked, when all three lists are
                    // empty; the cache is still saved below.
                    if (differences.Any() || limitDifferences.Any() || debounceDifferences.Any())
                    {
                        lock (m_extension.ConfigManager.IOLinkerModificationLock)
                        {
                            // The writes also run under the IO linker lock. The || chain
                            // short-circuits, so once the interface writes report a failure, the
                            // A2D limit and debounce writes are not attempted in this commit.
                            writeEepromFailure = WriteToUnit(differences, cachedDescriptor)
                                || WriteToUnit(limitDifferences, cachedDescriptor)
                                || WriteToUnit(debounceDifferences, cachedDescriptor);
                        }

                        if (writeEepromFailure)
                        {
                            // Thrown after every attempted write has finished. Settings written by
                            // then are already in cachedDescriptor, but the catch below leaves the
                            // file unsaved and asks for a full reread.
                            throw new OfflineSyncException($"Failed to write EEPROM settings to unit");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the comparison or the writes, not only the one above,
                    // leaves the reread marker, so the next commit rebuilds the whole cache from
                    // the unit.
                    RequestEepromReread();
                    m_commitLogger.TraceInformation($"Error: Failed to write EEPROM settings to unit: {ex.Message}");
                    // Reraise the exception to be handled by the caller (ConfigManagerBase)
                    throw;
                }

                // Save the values read from unit (so we don't have to next time)
                UpdateCachedDescriptor(cachedDescriptor);

            } // End critical section
            // Only reached on success; a failed commit leaves this method through the rethrow.
            m_commitLogger.TracePerformance($"EEPROM setting processing ended on unit [{UnitDescription}].");
        }

        /// <summary>
        /// Initializes the EEPROM cache from the descriptor.
        /// All EEPROM values on the VertX unit(both read and write enabled) are read and the
        /// Cached EEPROM resource is updated.
        /// </summary>
        public void InitializeEepromCacheDescriptor(Descriptor descriptor)
        {
            m_oLogger.TraceInformation("Start Initialize EEPROM Cache Descriptor");
            EepromDescriptor cachedDescriptor = null;
            try
            {
                // An existing cache wins, and the method returns here without reading, writing or
                // logging the end messages.
                if (GetCachedDescriptor() != null)
                {
                    return;
                }
                // The descriptor supplies the addresses and the disabled flags; ReadFromUnit then
                // replaces the values with what the unit holds.
                cachedDescriptor = descriptor.ConstructEepromDescriptor();
                // An address whose read fails keeps the value the descriptor gave it in the cache
                // that gets saved.
                ReadFromUnit(cachedDescriptor.GetEEPROMInterfaces(), cachedDescriptor);
                ReadFromUnit(cachedDescriptor.GetLocalA2DLimits(), cachedDescriptor);
                // Interface settings, local limits and debounce values are read in that order,
                // each overload catching its own per-address errors.
                ReadFromUnit(cachedDescriptor.GetLocalDebounceValues(), cachedDescriptor);
            }
            catch (Exception e)
            {
                // Failures are logged, not thrown, so CommitEEPROM goes on with whatever was read.
                // If the descriptor could not even be built, cachedDescriptor stays null and
                // UpdateCachedDescriptor writes no file.
                m_oLogger.TraceInformation($"Error: Failed to initialize EEPROM Cache Descriptor {e.ToString()}");
            }

            m_oLogger.TraceInformation("End Initialize EEPROM Cache Descriptor");
            UpdateCachedDescriptor(cachedDescriptor);
            m_oLogger.TraceInformation("Updated EEPROM Cached Descriptor file");
        }

        /// <summary>
        /// Fills cachedDescriptor with values read from the unit for each writable byte or word
        /// setting of the given interfaces. Each setting is handled on its own: an address unknown
        /// to the map is cached with the descriptor's value, and any other failure is logged and
        /// leaves that address as it was.
        /// </summary>
        private void ReadFromUnit(IEnumerable<Descriptor.EEPROMInterface> interfaces, EepromDescriptor cachedDescriptor)
        {
            foreach (var interfaceSettings in interfaces)
            {
                if (interfaceSettings.Type == BoardType.EH400)
                {
                    // EH400 EEPROM can't be accessed. Skip it.
                    continue;
                }
                var newInterfaceSettings = interfaceSettings;

                //Prevent aliasing
                if (interfaceSettings.EvoModules != null)
                {
                    newInterfaceSettings.EvoModules = new Descriptor.EvoModuleInfo[interfaceSettings.EvoModules.Length];
                    interfaceSettings.EvoModules.CopyTo(newInterfaceSettings.EvoModules, 0);
                }

                List<Descriptor.EEPROMPair> readSettings = new List<Descriptor.EEPROMPair>();
                foreach (var eepromSetting in interfaceSettings.Settings)
                {
                    RomSettingBase setting = null;
                    try
                    {
                        // The board type comes from the interface, but the EVO choice comes from
                        // m_isEdgeEvo; an address outside the chosen map throws
                        // ArgumentOutOfRangeException, handled below, while V1000 and other
                        // unmapped board types throw ArgumentException into the general catch.
                        setting = GetMappedSetting(interfaceSettings.Type, m_isEdgeEvo, eepromSetting.Address);
                        Lantedor.Guard.NotNull(setting, "setting");

                        // Read-only addresses are skipped before any unit access and never reach
                        // the cache.
                        if (!IsWritableEepromAddress(eepromSetting.Address))
                        {
                            continue;
                        }

                        // Here TryInitSettingWithValue acts as a type filter: StringSetting
                        // entries return false and are not read, while byte and word settings get
                        // the datastore value, which the read then replaces. A byte value above
                        // 255 throws OverflowException and ends up in the general catch.
                        if (TryInitSettingWithValue(setting, eepromSetting))
                        {
                            // The file entry is cleared before the unit is accessed, so if
                            // anything stops after this, the file on disk no longer vouches for
                            // the old value.
                            ClearCachedEEPROMSetting(interfaceSettings.Type, interfaceSettings.InterfaceID, eepromSetting.Address);
                            setting.Read(m_extension, interfaceSettings.InterfaceID);
                            m_commitLogger.TraceDebug($"Read [{(m_isEdgeEvo ? "Evo|" : string.Empty)}IF{interfaceSettings.InterfaceID}]{setting}");

                            //This setting value may be different than what was in the datastore due to trimming of the digital value
                            //to a valid range.  If it's too high, the controller will clamp it.  If it's too low, the controller will set it to its lowest
                            //valid value.  We want to avoid committing this value next time instead of what was defined in the datastore.
                            cachedDescriptor.SetEEPROMSetting(interfaceSettings.Type, interfaceSettings.InterfaceID, setting.Address, GetValue(setting), eepromSetting.Disabled);
                            // The disabled flag is carried over from the descriptor rather than
                            // derived from the value read.
                            if (!readSettings.Contains(eepromSetting))
                            {
                                readSettings.Add(eepromSetting);
                            }
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        //There was an invalid setting found in the datastore.  To be consistent with the datastore even though we won't push this value, add it to the discovery cached value
                        //This ensures exceptionless failure the next time we send.  :P
                        m_commitLogger.TraceDebug($"Found an invalid setting [{(m_isEdgeEvo ? "Evo|" : string.Empty)}IF{interfaceSettings.InterfaceID}]{interfaceSettings.Type}|{eepromSetting.Address}. To be consistent with the datastore, we will add it to the cache even though it wasn't actually read from unit.");
                        cachedDescriptor.SetEEPROMSetting(interfaceSettings.Type, interfaceSettings.InterfaceID, eepromSetting.Address, eepromSetting.Value, eepromSetting.Disabled);
                        if (!readSettings.Contains(eepromSetting))
                        {
                            readSettings.Add(eepromSetting);
                        }
                    }
                    catch (Exception e)
                    {
                        // The setting text is empty when GetMappedSetting itself threw, since
                        // setting is still null then.
                        m_commitLogger.TraceInformation(e, $"Warning: Failed to Read [{(m_isEdgeEvo ? "Evo|" : string.Empty)}IF{interfaceSettings.InterfaceID}]{setting}. {e.Message}");
                    }
                }

                newInterfaceSettings.Settings = readSettings.ToArray();
            }
        }

        /// <summary>
        /// Reads each V1000 local A2D limit set through the API and caches the four bounds, with
        /// the disabled flag derived from them. A failed read, reported as a non-success code and
        /// turned into an exception, is logged and leaves that address as the descriptor had it.
        /// </summary>
        private void ReadFromUnit(IEnumerable<Descriptor.LocalA2DLimits> localA2DLimits, EepromDescriptor cachedDescriptor)
        {
            foreach (var a2dLimits in localA2DLimits)
            {
                // Declared outside the try so the warning in the catch can print whatever values
                // were obtained.
                byte HRUL = 0, HRLL = 0, LRUL = 0, LRLL = 0;
                // The descriptor's numeric address is cast to the V1000 local address enum the API
                // expects.
                V1000LocalA2DAddress address = (V1000LocalA2DAddress)a2dLimits.Address;

                try
                {
                    // Clear the cache on specific items before reading from the unit
                    ClearCachedLocalA2DLimits(new[] { address });

                    // Read the values.
                    if (m_vertxApi.GetLocalA2DLimits(address, out HRUL, out HRLL, out LRUL, out LRLL) != (int)ErrorCode.Success)
                    {
                        throw new InvalidOperationException($"Failed to write local A2D Limit [{address}] LRUL={LRUL}, HRLL={HRLL}, HRUL={HRUL}, LRLL {LRLL}");
                    }
                    m_commitLogger.TraceDebug($"Committed local A2D Limit [{address}] LRUL={LRUL}, HRLL={HRLL}, HRUL={HRUL}, LRLL {LRLL}");

                    // Example: reading 255, 0, 0, 0 caches the set as disabled. A datastore set
                    // marked disabled but stored with other bounds, say 200, 50, 40, 10, still
                    // differs on the bounds in GetLocalA2DLimitDifferences and is written at the
                    // next commit.
                    cachedDescriptor.SetLocalA2DLimits((V1000LocalA2DAddress)a2dLimits.Address, HRUL, HRLL, LRUL, LRLL, IsLocalA2DDisabled(HRUL, HRLL, LRUL, LRLL));
                }
                catch (Exception ex)
                {
                    // One failed address does not stop the loop.
                    m_commitLogger.TraceInformation(ex, $"Warning: Failed to commit local A2D Limit [{address}] LRUL={LRUL}, HRLL={HRLL}, HRUL={HRUL}, LRLL {LRLL}. {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Same pattern for V1000 local debounce values: clear the entry, read one byte through the
        /// API and cache it; failures are logged per address and do not stop the loop.
        /// </summary>
        private void ReadFromUnit(IEnumerable<Descriptor.EEPROMPair> localDebounceValues, EepromDescriptor cachedDescriptor)
        {
            foreach (var localDebouceValue in localDebounceValues)
            {
                V1000LocalA2DAddress address = (V1000LocalA2DAddress)localDebouceValue.Address;

                try
                {
                    // Clear the cache on specific items before reading from the unit
                    ClearCachedLocalDebounceValues(new[] { address });

                    // Read the values.
                    byte value = 0;
                    if (m_vertxApi.GetLocalDebounce(address, out value) != (int)ErrorCode.Success)
                    {
                        throw new InvalidOperationException($"Failed to write local debounce [{address}] Iterations={value}");
                    }
                    m_commitLogger.TraceDebug($"Committed local debounce [{address}] Iterations={value}");

                    cachedDescriptor.SetLocalDebounce((V1000LocalA2DAddress)localDebouceValue.Address, value);
                }
                catch (Exception ex)
                {
                    m_commitLogger.TraceInformation(ex, $"Warning: Failed to read local debounce [{address}]. {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Pushes the changed byte and word settings of each interface to the unit and records in
        /// cachedDescriptor what was committed. Returns true when any setting failed for a reason
        /// other than an unreachable interface or an address unknown to the map; those two are only
        /// logged, and only the second is still cached as committed.
        /// </summary>
        private bool WriteToUnit(IEnumerable<Descriptor.EEPROMInterface> interfaces, EepromDescriptor cachedDescriptor)
        {
            bool writeEepromFailure = false;
            foreach (var interfaceSettings in interfaces)
            {
                if (interfaceSettings.Type == BoardType.EH400)
                {
                    // EH400 EEPROM can't be modified. Skip it.
                    continue;
                }
                var newInterfaceSettings = interfaceSettings;

                //Prevent aliasing
                if (interfaceSettings.EvoModules != null)
                {
                    newInterfaceSettings.EvoModules = new Descriptor.EvoModuleInfo[interfaceSettings.EvoModules.Length];
                    interfaceSettings.EvoModules.CopyTo(newInterfaceSettings.EvoModules, 0);
                }

                List<Descriptor.EEPROMPair> committedSettings = new List<Descriptor.EEPROMPair>();

                // Where is lazy, so the filtered sequence is enumerated once by Last and again by
                // the loop.
                var settingsToWrite = interfaceSettings.Settings.Where(eepromPair => IsWritableEepromAddress(eepromPair.Address));

                // Mark the last key to commit in a block later. We don't want to risk verifying
                // incomplete blocks.
                Descriptor.EEPROMPair lastKey = settingsToWrite.Last();
                foreach (Descriptor.EEPROMPair eepromSetting in settingsToWrite)
                {
                    RomSettingBase setting = null;
                    bool isLastSettingToCommit = eepromSetting.Equals(lastKey);
                    try
                    {
                        //Take the descriptor value and match it with the setting address
                        //Sets the value of the eeprom setting to the descriptor value (only if the two are different)
                        setting = GetMappedSetting(interfaceSettings.Type, m_isEdgeEvo, eepromSetting.Address);
                        Lantedor.Guard.NotNull(setting, "setting");

                        // Pairs marked disabled get their disabled value here. A byte value above
                        // 255 throws OverflowException, which the general catch counts as a
                        // failure. StringSetting entries return false and are neither written nor
                        // cached.
                        if (TryInitSettingWithValue(setting, eepromSetting))
                        {
                            // The file entry is cleared before the write, so if the write or
                            // anything after it fails, the saved cache no longer claims the old
                            // value.
                            ClearCachedEEPROMSetting(interfaceSettings.Type, interfaceSettings.InterfaceID, eepromSetting.Address);
                            setting.Write(m_extension, interfaceSettings.InterfaceID, isLastSettingToCommit);
                            // The counter goes up only after Write returns. An interface ID with
                            // no table makes IncrementEEPROMWriteCount throw
                            // ArgumentOutOfRangeException, which the handler below treats like an
                            // illegal address and caches as committed.
                            IncrementEEPROMWriteCount(interfaceSettings.InterfaceID, setting);
                            m_commitLogger.TraceDebug($"Committed [{(m_isEdgeEvo ? "Evo|" : string.Empty)}IF{interfaceSettings.InterfaceID}]{setting}");

                            committedSettings.Add(eepromSetting);
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        //This setting target an interface board which is unreachable.
                        //This might happen in case of mis-configuration (the Board is connected to the right interface and the setting is for
                        //another interface board number)
                        //Or physical connection issue/firmware upgrade.
                        //Skip to next eepromPair.
                        m_commitLogger.TraceInformation($"Warning: Failed to commit [IF{interfaceSettings.InterfaceID}]{setting}. Interface is unreachable.");
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        //There was an invalid setting found in the datastore.  To be consistent with the datastore even though we won't push this value, add it to the discovery cached value
                        //This ensures exceptionless failure the next time we send.  :P
                        m_commitLogger.TraceDebug($"Found an invalid setting [{(m_isEdgeEvo ? "Evo|" : string.Empty)}IF{interfaceSettings.InterfaceID}]{interfaceSettings.Type}|{eepromSetting.Address}. To be consistent with the datastore, we will add it to the cache even though it wasn't actually pushed to the unit.");
                        committedSettings.Add(eepromSetting);
                    }
                    catch (Exception ex)
                    {
                        m_commitLogger.TraceInformation(ex, $"Warning: Failed to commit [{(m_isEdgeEvo ? "Evo|" : string.Empty)}IF{interfaceSettings.InterfaceID}]{setting}. {ex.Message}");
                        // Any other failure marks the batch as failed, but the loop carries on
                        // with the remaining settings.
                        writeEepromFailure = true;
                    }
                }

                // The cache takes the datastore value and disabled flag, not the substituted
                // disabled value, which is exactly what GetEEPROMDifferences compares next time.
                foreach (Descriptor.EEPROMPair committedSetting in committedSettings)
                {
                    // Save the values written to unit (so we don't have to next time)
                    cachedDescriptor.SetEEPROMSetting(interfaceSettings.Type, interfaceSettings.InterfaceID, committedSetting.Address, committedSetting.Value, committedSetting.Disabled);
                }

                newInterfaceSettings.Settings = committedSettings.ToArray();
            }

            return writeEepromFailure;
        }

        /// <summary>
        /// Writes changed V1000 local A2D limit sets one address at a time through the API and
        /// returns true if any failed; a failure triggers a log dump and does not stop the loop.
        /// </summary>
        private bool WriteToUnit(IEnumerable<Descriptor.LocalA2DLimits> localA2DLimits, EepromDescriptor cachedDescriptor)
        {
            bool writeEepromFailure = false;
            foreach (var a2dLimits in localA2DLimits)
            {
                byte HRUL = a2dLimits.HRUL, HRLL = a2dLimits.HRLL, LRUL = a2dLimits.LRUL, LRLL = a2dLimits.LRLL;

                // A disabled set is sent as 255, 0, 0, 0 whatever bounds the datastore holds.
                if (a2dLimits.Disabled)
                {
                    GetLocalA2DDisabledValues(out HRUL, out HRLL, out LRUL, out LRLL);
                }

                V1000LocalA2DAddress address = (V1000LocalA2DAddress)a2dLimits.Address;
                try
                {
                    // Clear the cache on specific items before committing to the unit
                    ClearCachedLocalA2DLimits(new[] { address });

                    // A non-success code becomes an exception, so the catch below handles API
                    // errors and thrown exceptions alike.
                    if (m_vertxApi.SetLocalA2DLimits(address, HRUL, HRLL, LRUL, LRLL) != (int)ErrorCode.Success)
                    {
                        throw new InvalidOperationException($"Failed to write local A2D Limit [{address}] LRUL={LRUL}, HRLL={HRLL}, HRUL={HRUL}, LRLL {LRLL}");
                    }
                    // After success the cache records the datastore bounds and disabled flag, not
                    // the 255, 0, 0, 0 actually sent, so the next GetLocalA2DLimitDifferences
                    // compares like with like.
                    m_commitLogger.TraceDebug($"Committed local A2D Limit [{address}] LRUL={LRUL}, HRLL={HRLL}, HRUL={HRUL}, LRLL {LRLL}");

                    //This setting value may be different than what was in the datastore due to trimming of the digital value
                    //to a valid range.  If it's too high, the controller will clamp it.  If it's too low, the controller will set it to its lowest
                    //valid value.  We want to avoid committing this value next time instead of what was defined in the datastore.
                    cachedDescriptor.SetLocalA2DLimits((V1000LocalA2DAddress)a2dLimits.Address, a2dLimits.HRUL, a2dLimits.HRLL, a2dLimits.LRUL, a2dLimits.LRLL, a2dLimits.Disabled);
                }
                catch (Exception ex)
                {
                    // A failure dumps the extension's logs to a timestamped file before the
                    // warning is logged.
                    m_extension.DumpLogs(ExtensionBase.DumpLogsStoreMethod.AddTimestampToFile);
                    m_commitLogger.TraceInformation(ex, $"Warning: Failed to commit local A2D Limit [{address}] LRUL={LRUL}, HRLL={HRLL}, HRUL={HRUL}, LRLL {LRLL}. {ex.Message}");
                    writeEepromFailure = true;
                }
            }
            return writeEepromFailure;
        }

        /// <summary>
        /// Writes changed V1000 local debounce values one by one and returns true if any failed,
        /// dumping the logs on each failure.
        /// </summary>
        private bool WriteToUnit(IEnumerable<Descriptor.EEPROMPair> localDebounceValues, EepromDescriptor cachedDescriptor)
        {
            bool writeEepromFailure = false;
            foreach (var localDebouceValue in localDebounceValues)
            {
                // The 16-bit descriptor value is narrowed to the single byte the API takes.
                byte debouceValue = (byte)localDebouceValue.Value;
                V1000LocalA2DAddress address = (V1000LocalA2DAddress)localDebouceValue.Address;

                try
                {
                    // Clear the cache on specific items before committing to the unit
                    ClearCachedLocalDebounceValues(new[] { address });

                    // As with the limits, a non-success code is turned into an exception for the
                    // shared catch.
                    if (m_vertxApi.SetLocalLocalDebounce(address, debouceValue) != (int)ErrorCode.Success)
                    {
                        throw new InvalidOperationException($"Failed to write local debounce [{address}] Iterations={debouceValue}");
                    }
                    m_commitLogger.TraceDebug($"Committed local debounce [{address}] Iterations={debouceValue}");

                    //This setting value may be different than what was in the datastore due to trimming of the digital value
                    //to a valid range.  If it's too high, the controller will clamp it.  If it's too low, the controller will set it to its lowest
                    //valid value.  We want to avoid committing this value next time instead of what was defined in the datastore.
                    cachedDescriptor.SetLocalDebounce((V1000LocalA2DAddress)localDebouceValue.Address, (byte)localDebouceValue.Value);
                }
                catch (Exception ex)
                {
                    m_extension.DumpLogs(ExtensionBase.DumpLogsStoreMethod.AddTimestampToFile);
                    m_commitLogger.TraceInformation(ex, $"Warning: Failed to commit local debounce [{address}] Iterations={debouceValue}. {ex.Message}");
                    writeEepromFailure = true;
                }
            }

            return writeEepromFailure;
        }
        #endregion

        #region Cache File Management

        /// <summary>
        /// Replaces the cache file with the XML serialization of the given descriptor. A null
        /// descriptor writes nothing and leaves any existing file alone. All I/O and serialization
        /// errors are logged here, so callers never receive an exception from this method.
        /// </summary>
        private void UpdateCachedDescriptor(EepromDescriptor descriptor)
        {
            if (descriptor == null)
            {
                return;
            }

            try
            {
                lock (m_cachedEEPROMSyncObject)
                {
                    // The old file is deleted first. If creating or serializing then fails, either
                    // no file or a partial one remains, and GetCachedDescriptor treats both as no
                    // cache.
                    if (DoesEEPROMCacheFileExist())
                    {
                        File.Delete(m_eepromCacheFilePath);
                    }

                    using (TextWriter writer = File.CreateText(m_eepromCacheFilePath))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(EepromDescriptor));
                        xmlSerializer.Serialize(writer, descriptor);
                    }
                }
            }
            catch (Exception ex)
            {
                m_oLogger.TraceInformation(ex, $"Error: An error occurred while updating the cached VertX Descriptor [{m_eepromCacheFilePath}]: {ex.Message}");
                // Do NOT allow this exception to be thrown, this implementation will eventually read directly from
                // unit if the cache is missing values.  This prevents exceptions from trickling up the call stack.
            }
        }

        /// <summary>
        /// Loads the cache file into a fresh EepromDescriptor on every call, so each caller gets
        /// its own object and changes reach disk only through UpdateCachedDescriptor. A missing
        /// file gives null; a file that cannot be read or parsed is deleted, together with the
        /// reread marker, through ClearAll, and null is returned.
        /// </summary>
        private EepromDescriptor GetCachedDescriptor()
        {
            lock (m_cachedEEPROMSyncObject)
            {
                if (!DoesEEPROMCacheFileExist())
                {
                    return null;
                }

                EepromDescriptor cachedDescriptor = null;
                try
                {
                    // The whole file is read into memory first, so the file handle is closed
                    // before deserialization starts.
                    StringReader stringReader = new StringReader(File.ReadAllText(m_eepromCacheFilePath));
                    XmlSerializer deserializer = new XmlSerializer(typeof(EepromDescriptor));

                    if (!(deserializer.Deserialize(stringReader) is EepromDescriptor result))
                    {
                        //This should NEVER happen because "If the deserializer cannot deserialize the object,
                        //it will throw an InvalidOperationException if the XML document is missing required content.
                        throw new NullReferenceException($"Cannot obtain a {nameof(Descriptor)} from XML: \"{m_eepromCacheFilePath}\"");
                    }
                    cachedDescriptor = result;
                }
                catch (Exception ex)
                {
                    // After this, the caller sees null exactly as for a missing file and rebuilds
                    // the cache from the unit.
                    m_oLogger.TraceInformation(ex, $"An error occurred while setting the XML of the VertX " +
                                                   $"Descriptor. Deleting the XML file {m_eepromCacheFilePath}]. {ex.Message}");

                    // Revert to factory settings.  If we are unable to read the cache file, the only way to remedy this problem
                    // is to delete the file itself.  The VertX stream will no longer have a connection to the VertX
                    // after this exception is raised. The VertX connection will never be re-established without this code.
                    ClearAll();
                }

                return cachedDescriptor;
            }
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Records a write in m_mapEepromTables. The first write of an address stores the passed
        /// setting itself with its counter raised; later writes raise the counter on the stored
        /// object only, so the stored value stays the one from the first write or Get fetch.
        /// </summary>
        private void IncrementEEPROMWriteCount(int interfaceID, RomSettingBase eepromSetting)
        {
            Lantedor.Guard.ArgumentNotNull(eepromSetting, nameof(eepromSetting));

            lock (m_mapEepromTables)
            {
                if (!m_mapEepromTables.ContainsKey(interfaceID))
                {
                    throw new ArgumentOutOfRangeException("interfaceID",
                        string.Format("[IF: {0}, Address: 0x{1:X4}]: The provided interface ID does not exist",
                             interfaceID, eepromSetting.Address));
                }
                Dictionary<ushort, RomSettingBase> mapInterfaceSettings = m_mapEepromTables[interfaceID];
                if (!mapInterfaceSettings.ContainsKey(eepromSetting.Address))
                {
                    eepromSetting.TimesWritten++;
                    mapInterfaceSettings.Add(eepromSetting.Address, eepromSetting);
                }
                else
                {
                    mapInterfaceSettings[eepromSetting.Address].TimesWritten++;
                }
            }
        }

        /// <summary>
        /// Loads a descriptor pair into a cloned setting before it is written or read, and returns
        /// whether the setting type is one the commit handles.
        /// </summary>
        private static bool TryInitSettingWithValue(RomSettingBase setting, Descriptor.EEPROMPair eepromPair)
        {
            ushort value = eepromPair.Value;

            //Check for the disabled flag.
            if (eepromPair.Disabled)
            {
                //Set the EEPROM value to the disabled value
                value = GetEEPROMDisabledValue(eepromPair.Address);
            }

            if (setting is ByteSetting)
            {
                // Convert.ToByte throws OverflowException above 255, so a byte address configured
                // with 300 never reaches the unit.
                byte newValue = System.Convert.ToByte(value);
                (setting as ByteSetting).Value = newValue;
                return true;
            }

            if (setting is WordSetting)
            {
                (setting as WordSetting).Value = value;
                return true;
            }

            // Strings are never pushed or read back by the commit path; false tells both callers
            // to skip the address without error.
            if (setting is StringSetting)
            {
                return false;
            }

            // Any other RomSettingBase subclass surfaces as ArgumentException, which ReadFromUnit
            // logs and WriteToUnit counts as a failure.
            throw new ArgumentException("Unexpected setting type", "setting");
        }

        /// <summary>
        /// Returns a byte or word setting as a 16-bit value for the cache; any other type,
        /// including StringSetting, yields 0.
        /// </summary>
        private static ushort GetValue(RomSettingBase setting)
        {
            if (setting is ByteSetting)
            {
                return System.Convert.ToUInt16((setting as ByteSetting).Value);
            }

            if (setting is WordSetting)
            {
                return (setting as WordSetting).Value;
            }
            return 0;
        }

        /// <summary>
        /// This function converts the provided timeout to the equivalent 
        /// EEPROM value allowed by the firmware
        /// </summary>
        /// <param name="timeout">the timeout from the descriptor</param>
        /// <param name="intervalUnit">the unit of the timeout</param>
        /// <returns>The timeout equivalent EEPROM value allowed by the firmware</returns>
        private static ushort GetTimeoutValueFromSetting(int timeout, IntervalUnit intervalUnit)
        {
            //Timeout is between 0 and 127 if unit is seconds.
            if (intervalUnit == IntervalUnit.Seconds)
            {
                // Seconds pass through unchanged, so 45 gives 45. Any unit other than seconds is
                // treated as minutes and offset by 128, so 3 minutes gives 131. The ranges in the
                // comments are not checked here; a negative result makes Convert.ToUInt16 throw
                // OverflowException.
                return System.Convert.ToUInt16(timeout);
            }

            //Timeout is between 128 and 255 if unit is minutes.
            return System.Convert.ToUInt16(128 + timeout);
        }

        /// <summary>
        /// Get the setting with a specific type and address.
        /// </summary>
        /// <remarks>
        /// This function will return a clone of the setting, which means that 
        /// it will return a similar yet different object than the one contained in the array.
        /// It will, however, have the exact same address and class instance
        /// </remarks>
        /// <param name="eBoardType">The interface board hardware type</param>
        /// <param name="isEvoContext">indicates whether the board is running in EVO mode</param>
        /// <param name="usAddress">the address of the setting</param>
        /// <returns>the setting cloned from the contained array</returns>
        internal static RomSettingBase GetMappedSetting(BoardType eBoardType, bool isEvoContext, ushort usAddress)
        {
            // The board type and EVO flag pick one of the static maps. V100 and
            // AcrelInterfaceBoard share the V100 maps, while V300, V2000 and Edge ignore the EVO
            // flag.
            RomSettingBase[] aMemoryMap = null;
            switch (eBoardType)
            {
                case BoardType.V100:
                case BoardType.AcrelInterfaceBoard:
                    aMemoryMap = isEvoContext ? m_aEvoV100AddressMap : m_aV100AddressMap;
                    break;
                case BoardType.V200:
                    aMemoryMap = isEvoContext ? m_aEvoV200AddressMap : m_aV200AddressMap;
                    break;
                case BoardType.V300:
                    aMemoryMap = m_aV300AddressMap;
                    break;
                case BoardType.V2000:
                    aMemoryMap = m_aV2000AddressMap;
                    break;
                case BoardType.Edge:
                    aMemoryMap = m_aEdgeAddressMap;
                    break;
                case BoardType.EH400:
                    // EH400 and V1000 boards have no map and are refused with ArgumentException,
                    // the same type as unknown boards, rather than the ArgumentOutOfRangeException
                    // used for illegal addresses, which ReadFromUnit and WriteToUnit handle
                    // differently.
                    throw new ArgumentException("Cannot read EEPROM on EH400", "eBoardType");
                case BoardType.V1000:
                    throw new ArgumentException("Cannot read EEPROM on V1000", "eBoardType");
                default:
                    throw new ArgumentException("Unknown board type", "eBoardType");
            }

            // Linear search in map order; the first entry with the address is cloned.
            foreach (RomSettingBase setting in aMemoryMap)
            {
                if (setting.Address == usAddress)
                {
                    return setting.Clone();
                }
            }

            // ReadFromUnit and WriteToUnit catch this exception type to cache the datastore value
            // for such addresses instead of failing.
            throw new ArgumentOutOfRangeException("usAddress", "Provided address is illegal");
        }

        /// <summary>
        /// Reads one address from the unit for the first board with the interface ID and stores the
        /// fresh setting in the given table; the caller, Get, holds the table lock. If no board
        /// matches, nothing happens and Get reports the address as missing, while read errors
        /// propagate to Get's caller.
        /// </summary>
        private void FetchValue(Dictionary<ushort, RomSettingBase> mapInterfaceSettings, int nInterfaceID, bool isEvoContext, ushort usAddress)
        {
            foreach (InterfaceBoard board in m_lstInterfaces)
            {
                if (board.InterfaceID == nInterfaceID)
                {
                    RomSettingBase setting = GetMappedSetting(board.BoardType, isEvoContext, usAddress);
                    // The EVO flag used to pick the map is the caller's, not m_isEdgeEvo.
                    setting.Read(m_extension, nInterfaceID);

                    Trace(string.Format("Fetched [{2}IF:{0}]{1}", nInterfaceID, setting, isEvoContext ? "Evo|" : string.Empty));

                    // Add cannot collide here because Get only calls this after finding the
                    // address absent, under the same lock.
                    mapInterfaceSettings.Add(setting.Address, setting);
                    return;
                }
            }
        }

        /// <summary>
        /// Shorthand used by FetchValue; writes to the instance logger, which is the null logger
        /// after Dispose.
        /// </summary>
        private void Trace(string s)
        {
            m_oLogger.TraceInformation(s);
        }
        #endregion
    }
}
