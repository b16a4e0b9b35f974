/*
 * Carries the settings of a maintenance period as plain public fields.
 */
using System;

namespace Lantedor.Platform.Windows.Controls.Dialogs;

public struct MaintenanceDefinition
{
    public DateTime? EndTime;

    public bool IsEnabled;

    public string Reason;

    public Guid ReasonId;
}
