// The host's report framework lets its report plug-ins override its protected internal members (ReportResultBase.Initialize).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Lantedor.LicensePlateManagement.Reporting")]
