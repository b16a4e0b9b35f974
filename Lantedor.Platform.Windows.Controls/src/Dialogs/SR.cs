namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// The named texts of the maintenance mode dialog. The texts themselves are not in this tree: each is given by its
    /// name, as the named texts of the string table are.
    /// </summary>
    internal static class SR
    {
        internal static string Continue => nameof(Continue);

        internal static string IncorrectDate => nameof(IncorrectDate);

        internal static string MaintenanceEndDateIsPast => nameof(MaintenanceEndDateIsPast);

        internal static string MaintenanceExternalChanges => nameof(MaintenanceExternalChanges);

        internal static string MaintenanceModeTitle => nameof(MaintenanceModeTitle);

        internal static string OkButton => nameof(OkButton);
    }
}
