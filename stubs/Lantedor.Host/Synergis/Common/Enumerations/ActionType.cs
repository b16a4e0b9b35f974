// Stand-in for the host platform's action kinds.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ActionType
    {
        None = 0,
        SetOutputBehavior,
        TriggerOutput,
        Buzzer,
        BuzzerActiveIndefinitely,
        Custom,
        AlarmManagerAllow,
        Nothing,
        CustomAction,
        ExternalAction,
        SharpAction,
        SetThreatLevel,
        ChangeTileContext,
        NavigateToCameraInSecurityDesk,
        ExportReport,
        PrintReport,
        SetLockStateOfAccessPoint,
        GenerateReport,
        ForwardLprEvent,
        SendEmail,
        FirmwareUpgrade,
        DeleteExternalSystem,
        Delete,
        Undefined,
        GeneralCustomAction,
        Remove,
        UnitCreation,
        DisplayEntity,
        /// <summary>Tells the application which tile is current (UpdateCurrentTileContextAction).</summary>
        UpdateCurrentTileContext,
        ModifyMlpiRead,
        DeleteLprHit,
        ProtectLprEvent,
        UnprotectLprEvent,
        ExecuteActionPlan,
    }
}
